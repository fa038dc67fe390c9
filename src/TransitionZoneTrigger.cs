/*
 * Any collider entering broadcasts HideWeapon and resets gravity.
 */
using UnityEngine;

public class TransitionZoneTrigger : MonoBehaviour {

	void OnTriggerEnter () {
		Messenger.Invoke ("HideWeapon");
		Game.ResetGravity ();
	}
}
