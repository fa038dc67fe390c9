/*
 * Passes trigger enter and exit to OnEnter and OnExit for subclasses, only for the player unless
 * playerOnly is off. With triggerOnce, the first exit blocks both until ResetTrigger.
 */
using UnityEngine;

public class TriggerableObject : UnityBehaviour {

	public bool				triggerOnce;
	private bool			triggered;
	
	public bool				playerOnly				= true;

	private void OnTriggerEnter (Collider other) {
		if(!playerOnly || (playerOnly && other.tag == "Player")) {
			if (triggerOnce && triggered)
				return ;
			
			OnEnter (other);
		}
	}

	private void OnTriggerExit (Collider other) {
		if(!playerOnly || (playerOnly && other.tag == "Player")) {
			if (triggerOnce && triggered)
				return ;
			
			OnExit (other);
			triggered	= true;
		}
	}
	
	protected virtual void OnEnter (Collider other) {
	}
	
	protected virtual void OnExit (Collider other) {
	}
	
	public void ResetTrigger () {
		triggered		= false;
	}
}
