/*
 * Passes entries and exits, as filtered by TriggerableObject, to the onEnter and onExit senders;
 * first it calls any listener arrays, logging a deprecation warning for each.
 */
using UnityEngine;

public class Trigger : TriggerableObject {

	public Sender			onEnter;
	public Sender			onExit;
	
	public Listener[]		enterListeners			= new Listener[0];
	public Listener[]		exitListeners			= new Listener[0];
	
	/// <summary>
	/// The warning repeats for every listener each time the trigger fires.
	/// </summary>
	protected override void OnEnter (Collider other) {
		foreach (Listener listener in enterListeners) {
			Debug.LogWarning (gameObject.name + ": 'Enter Listeners' are deprecated! Use 'On Enter' instead", gameObject);
			listener.Call ();
		}
		
		onEnter.Send (this);
	}
	
	protected override void OnExit (Collider other) {
		foreach (Listener listener in exitListeners) {
			Debug.LogWarning (gameObject.name + ": 'Exit Listeners' are deprecated! Use 'On Exit' instead", gameObject);
			listener.Call ();
		}

		onExit.Send (this);
	}
}
