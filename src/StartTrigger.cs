/*
 * At Start it logs its name, then calls Invoke on each receiver's listener with that receiver's
 * method and a zero delay.
 */
using UnityEngine;

public class StartTrigger : MonoBehaviour {
	
	public Receiver[]	listeners			= new Receiver[0];
	
	void Start () {
		Debug.Log (gameObject.name + " starting");
		
		foreach (Receiver receiver in listeners)
			receiver.listener.Invoke (receiver.method, 0);
	}
}
