/*
 * Calls the enter and exit listeners for colliders crossing this trigger, only for the player if
 * playerOnly is set; with useOnce it switches off after the first counted exit.
 */
using UnityEngine;

public class TriggerScript : MonoBehaviour {

	public bool				useOnce;
	
	public bool				activated				= true;
	public bool				playerOnly				= true;
	
	public Listener[]		onEnterListeners		= new Listener[0];
	public Listener[]		onExitListeners			= new Listener[0];

	void OnTriggerEnter (Collider other) {
		if(!activated)
			return ;
		
		if(playerOnly)
			if(other.tag != "Player")
				return ;
		
		foreach (Listener listener in onEnterListeners)
			listener.Call ();
	}
	
	void OnTriggerExit (Collider other) {
		if(!activated)
			return ;
		
		if(playerOnly)
			if(other.tag != "Player")
				return ;
		
		// Cleared before the exit listeners run, so this exit still calls them but later entries
		// and exits are ignored.
		if(useOnce)
			activated		= false;
		
		foreach (Listener listener in onExitListeners)
			listener.Call ();
	}

	void OnDrawGizmos () {
		Gizmos.DrawIcon (transform.position, "trigger.tif");
		
		// Only a BoxCollider gets its outline drawn.
		BoxCollider bc		= gameObject.GetComponent<BoxCollider>();
		if(bc == null)
			return ;
		
		Gizmos.color		= Color.magenta;
		// center is added straight to the world position, and the size grows by 0.05 on each axis.
		Gizmos.DrawWireCube (bc.center + transform.position, bc.size + Vector3.one * 0.05f);
	}
}
