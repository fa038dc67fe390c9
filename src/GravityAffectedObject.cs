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
       	// Min and Max let limit have negative components and still give a valid box.
       	limitBox.SetMinMax(Vector3.Min(transform.position, transform.position + limit),
       	                   Vector3.Max(transform.position, transform.position + limit));
	}
	
	void OnDrawGizmosSelected () {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube (limitBox.center, limitBox.size);
    }
	
	// Update is called once per frame
	void Update () {
	    // Each new position is clamped into the box, so the object stays in it; in the editor it
	    // stays put.
	    if(!Application.isPlaying || !limitBox.Contains(transform.position))return;
	    transform.Translate(Physics.gravity * Time.deltaTime * speed);
	    transform.position = Vector3.Max(limitBox.min, Vector3.Min(limitBox.max, transform.position));
	}
}
