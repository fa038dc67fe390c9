/*
 * Shows target when a collider enters this trigger and hides it when one exits.
 */
using ExtensionMethods;

using UnityEngine;

public class ShowHideTrigger : MonoBehaviour {

	public	GameObject	target;
	
	void OnTriggerEnter () {
		target.Show (true);
	}
	
	void OnTriggerExit () {
		target.Show (false);
	}
}
