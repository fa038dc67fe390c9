/*
 * Wakes the rigidbody whenever "OnGravityChanged" is broadcast while enabled, so a sleeping body
 * responds to the new gravity.
 */
using UnityEngine;

public class RegisterRigidbody : MonoBehaviour, IGravityListener {

	void OnEnable () {
		Messenger.AddListener("OnGravityChanged", OnGravityChanged);
	}
	
	void OnDisable(){
		Messenger.RemoveListener("OnGravityChanged", OnGravityChanged);
	}
	
	// Wake up rigidbody on change
	public void OnGravityChanged () {
		rigidbody.WakeUp();
	}
}
