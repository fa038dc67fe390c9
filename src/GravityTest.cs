/*
 * Test controls: releasing numpad 2, 8, 4, 6, 5 or 3 sets gravity to a unit vector pointing down,
 * up, left, right, forward or back, then broadcasts "OnGravityChanged".
 */
using UnityEngine;

public class GravityTest : MonoBehaviour {

	void Update () {
		if(Input.GetKeyUp(KeyCode.Keypad2)){
			SwitchGravity(Vector3.down);
		}
		else if (Input.GetKeyUp(KeyCode.Keypad8)){
			SwitchGravity(Vector3.up);
		}
		else if (Input.GetKeyUp(KeyCode.Keypad4)){
			SwitchGravity(Vector3.left);
		}
		else if (Input.GetKeyUp(KeyCode.Keypad6)){
			SwitchGravity(Vector3.right);
		}
		else if (Input.GetKeyUp(KeyCode.Keypad5)){
			SwitchGravity(Vector3.forward);
		}
		else if (Input.GetKeyUp(KeyCode.Keypad3)){
			SwitchGravity(Vector3.back);
		}
	}
	
	void SwitchGravity (Vector3 direction){
		// Gravity has to be set before the broadcast, because the handlers read Physics.gravity.
		Physics.gravity = direction;
		Messenger.Invoke("OnGravityChanged");
	}
	
	void OnDrawGizmos () {
		Gizmos.DrawRay( new Ray(transform.position, Physics.gravity));
	}
}
