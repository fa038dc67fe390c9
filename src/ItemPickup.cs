/*
 * One-shot pickup trigger. The first entry while Event is non-empty plays the pickup sound,
 * deactivates the item object and its children, and passes Event to the entrant's
 * PlayerLogic.AddItem.
 */
using UnityEngine;

public class ItemPickup : TriggerableObject {
		
	public GameObject item;
	public AudioClip pickupSound;
	
	protected bool used;
	
	public string Event = string.Empty;
	
	protected override void OnEnter (Collider other){
	    if(! used && Event != string.Empty )
			HandleItem(other.transform, Event);
	}
	
	protected override void OnExit (Collider other){}
	
	void HandleItem (Transform player, string name){
		Sound.PlaySound(this.gameObject, pickupSound);
		
		item.SetActiveRecursively(false);
		player.GetComponent<PlayerLogic>().AddItem(Event);
		
		used = true;
	}
}
