/*
 * Exposes DoorScript's current state and logs it on each read.
 */
using UnityEngine;

public class LiftAgent : DoorScript {
		
		public DoorScript.States GetState () {
			Debug.Log(currentState.ToString());
			return currentState;
		}
}
