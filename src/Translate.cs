/*
 * While inside the LimitMin to LimitMax box, it moves the object along gravity's direction at
 * speed units per second and clamps each step to the box.
 */
using UnityEngine;

public class Translate : MonoBehaviour {

	public float speed;
	public Vector3 LimitMin		= Vector3.zero;
	public Vector3 LimitMax		= Vector3.zero;
	
	void OnDrawGizmosSelected () {
		Gizmos.color = Color.blue;
		// Centre is the midpoint: min (0,0,0) and max (4,2,0) give centre (2,1,0) and size
		// (4,2,0).
		Gizmos.DrawWireCube ((LimitMax - LimitMin) / 2 + LimitMin, LimitMax - LimitMin);
	}
	
	void FixedUpdate () {
		if(GUIMainObject.paused)
			return ;
		
		Vector3 gravity		= Physics.gravity;
		
		// Clamping keeps the object on the box boundary, which still counts as inside; once
		// outside, it is never moved.
		if(IsInside ()) {	
			
			Vector3 newPos		= transform.position + gravity.normalized * speed * Time.deltaTime;
			newPos.x			= Mathf.Clamp (newPos.x, LimitMin.x, LimitMax.x);
			newPos.y			= Mathf.Clamp (newPos.y, LimitMin.y, LimitMax.y);
			newPos.z			= Mathf.Clamp (newPos.z, LimitMin.z, LimitMax.z);
			
			transform.position	= newPos;
		}
	}
	
	bool	IsInside () {
		if(transform.position.x >= LimitMin.x && transform.position.x <= LimitMax.x)
			if(transform.position.y >= LimitMin.y && transform.position.y <= LimitMax.y)
				if(transform.position.z >= LimitMin.z && transform.position.z <= LimitMax.z)
					return true;
		return false;
	}
}
