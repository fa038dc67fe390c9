/*
 * On the first collision with an object named like colliderObject, sends each listener its
 * same-index method by SendMessage; IsColliding is never cleared here, so this fires once.
 */
using UnityEngine;

public class CollisionTriggerEx : MonoBehaviour {

	public GameObject	colliderObject;
	
	public GameObject[] listener			= new GameObject[0];
	public string[]		method				= new string[0];
	
	private bool		IsColliding;
	
	void OnCollisionEnter (Collision collision) {
		
		foreach (ContactPoint contact in collision.contacts) {
			if (contact.otherCollider.transform.name == colliderObject.gameObject.name)
				if (!IsColliding) {
					
					for (int i = 0; i < listener.Length; i ++)
						listener[i].SendMessage (method[i], null, SendMessageOptions.DontRequireReceiver);
					
					IsColliding	= true;
				}
		}
	}
}
