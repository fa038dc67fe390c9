/*
 * Moves like Translate, but the box is fixed in Awake from the start position and the limit
 * offset, and Game.pause stops it.
 */
using UnityEngine;

public class TranslateEx : MonoBehaviour {

	public float			speed;
	public Vector3			limit		= Vector3.zero;
	
	Bounds					box			= new Bounds ();
	
	void Awake () {
		
		// Min and Max keep the box valid for negative offsets: position (0,0,0) and limit (0,-5,0)
		// give min (0,-5,0) and max (0,0,0).
		Vector3 min			= Vector3.Min (transform.position + limit, transform.position);
		Vector3 max			= Vector3.Max (transform.position + limit, transform.position);
		box.SetMinMax (min, max);
	}
	
	void OnDrawGizmosSelected () {
		Gizmos.color = Color.blue;
		// Drawn from the current position, while box keeps the one taken in Awake.
		Gizmos.DrawWireCube (transform.position + limit / 2, limit);
	}
	
	void FixedUpdate () {
		if(Game.pause)
			return ;
		
		Vector3 gravity		= Physics.gravity;
		
		if(IsInside ()) {	
			
			Vector3 newPos		= transform.position + gravity.normalized * speed * Time.deltaTime;
			newPos.x			= Mathf.Clamp (newPos.x, box.min.x, box.max.x);
			newPos.y			= Mathf.Clamp (newPos.y, box.min.y, box.max.y);
			newPos.z			= Mathf.Clamp (newPos.z, box.min.z, box.max.z);
			
			transform.position	= newPos;
		}
	}
	
	bool	IsInside () {
		if(transform.position.x >= box.min.x && transform.position.x <= box.max.x)
			if(transform.position.y >= box.min.y && transform.position.y <= box.max.y)
				if(transform.position.z >= box.min.z && transform.position.z <= box.max.z)
					return true;
		return false;
	}
}
