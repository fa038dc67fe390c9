using UnityEngine;

/// <summary>
/// Moves the object along gravity while it is inside a box spanning its start position to start
/// plus limit.
/// </summary>
[ExecuteInEditMode()]
public class GravityAffectedObject : MonoBehaviour {

	public Vector3 limit = Vector3.zero;
	public float speed;

	private Bounds limitBox = new Bounds();

	// Use this for initialization
	void Start () {
       	// SetMinMax expects min <= max on every axis, so negative limit components give a
       	// malformed box.
       	limitBox.SetMinMax(transform.position, transform.position + limit);
	}
	
	void OnDrawGizmosSelected () {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube (limitBox.center, limitBox.size);
    }
	
	// Update is called once per frame
	void Update () {
	    // Once the object leaves the box it stops for good, since nothing moves it back in.
	    if(!limitBox.Contains(transform.position))return;
	    transform.Translate(Physics.gravity * Time.deltaTime * speed);
	}
}
