using UnityEngine;

/// <summary>
/// Wakes the body every physics step so it never falls asleep.
/// </summary>
public class KeepRigidbodyAwake : MonoBehaviour {
	// Fix rigidbody tired after wake up.
	void FixedUpdate () {
	    rigidbody.WakeUp();
	}
}
