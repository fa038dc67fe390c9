using UnityEngine;

/// <summary>
/// Sends each receiver's method to its object with the sender as the argument; empty receivers are skipped.
/// </summary>
[System.Serializable]
public class Sender {
	public Receiver[] receivers = new Receiver[0];

	public void Send(MonoBehaviour sender) {
		foreach (Receiver receiver in receivers) {
			if (receiver.listener != null)
				receiver.listener.gameObject.SendMessage(receiver.method, sender, SendMessageOptions.DontRequireReceiver);
		}
	}
}
