/*
 * Fires the trigger event on each OnGravityChanged message while this component is enabled.
 */
using UnityEngine;

public class GravityChangedTrigger : TriggerBase {

	void OnEnable () {
		Messenger.AddListener ("OnGravityChanged", TriggerEvent);
	}
	
	void OnDisable () {
		Messenger.RemoveListener ("OnGravityChanged", TriggerEvent);
	}
}
