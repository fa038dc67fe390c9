/*
 * On each "OnGravityChanged" broadcast while enabled, wakes the rigidbody and pushes it along the
 * new gravity, scaled by initialForce, in the chosen ForceMode. Any collision logs a message, asks
 * the main camera to shake and plays collisionSound.
 */
using UnityEngine;

public class RigidbodyHammer : MonoBehaviour, IGravityListener {

	public float initialForce = 10.0F;
	public ForceMode mode;
    public AudioClip collisionSound;
    
	void OnEnable () {
		Messenger.AddListener("OnGravityChanged", OnGravityChanged);
	}
	
	void OnDisable(){
		Messenger.RemoveListener("OnGravityChanged", OnGravityChanged);
	}
	
	// Wake up rigidbody on change
	public void OnGravityChanged () {
		rigidbody.WakeUp();
		rigidbody.AddForce(Physics.gravity * initialForce, mode);
	}
	
    void OnCollisionEnter () {
            Debug.Log("collided");
            Camera.main.gameObject.SendMessage("Shake", SendMessageOptions.DontRequireReceiver);
    	    Sound.PlaySound(this.gameObject, collisionSound);
    }
}
