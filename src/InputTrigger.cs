/*
 * Notifies listeners on frames where the key goes down, comes up or, if enabled, is held; a single
 * frame can send twice.
 */
using UnityEngine;

public class InputTrigger : MonoBehaviour {

	public KeyCode key				= KeyCode.Space;
	public bool triggerOnDown		= true;
	public bool triggerOnUp			= true;
	public bool triggerOnHold;
	
	public Sender listeners = new Sender();
	
	void Update () {
		if (triggerOnDown)
			if(Input.GetKeyDown (key)) {
				listeners.Send(this);
			}	
		if (triggerOnUp)
			if(Input.GetKeyUp (key)) {
				listeners.Send(this);
			}
		if (triggerOnHold)
			if(Input.GetKey (key)) {
				listeners.Send(this);
			}
	}
}
