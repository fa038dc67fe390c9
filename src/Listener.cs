using UnityEngine;

/// <summary>
/// Old-style wiring: a target object and the name of the method to send it.
/// </summary>
[System.Serializable]
public class Listener {
	public GameObject target;
	public string method;

	public void Call() {
		target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}
}
