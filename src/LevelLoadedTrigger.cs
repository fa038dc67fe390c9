/*
 * Fires the trigger event once, at Start, when the scene begins.
 */
using UnityEngine;

public class LevelLoadedTrigger : TriggerBase {

	void Start () {
		TriggerEvent ();
	}
}
