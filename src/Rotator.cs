using UnityEngine;
 
public class Rotator : MonoBehaviour {
 	public Vector3 RotationAxis = Vector3.zero;
 	public float RotationSpeed = 1.0f;
 	public Space RotationSpace = Space.Self;
 	
	// Update is called once per frame
	void Update () 
	{
		// The angle is in degrees, so RotationSpeed is degrees per second because it is scaled by
		// frame time.
		transform.Rotate(RotationAxis, RotationSpeed*Time.deltaTime, RotationSpace);
	}
}
