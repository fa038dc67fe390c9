/*
 * Common firing point for triggers: TriggerEvent calls each old-style listener with a warning,
 * then sends onTrigger.
 */
using UnityEngine;

public class TriggerBase : MonoBehaviour {
	
	public Listener[]		listeners				= new Listener[0];
	public Sender			onTrigger				= new Sender ();
	
	public void TriggerEvent () {
		foreach (Listener listener in listeners) {
			Debug.LogWarning (name + ": Listener class is deprecated use Sender class instead", gameObject);
			listener.Call ();
		}
		
		onTrigger.Send (this);
	}
}
