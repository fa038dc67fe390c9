/*
 * On entry it plays the pickup sound, deactivates item and its children, and sends OnWeaponPickup
 * to the entrant; then it marks itself used, so later entries do nothing.
 */
using UnityEngine;

public class WeaponPickup : TriggerableObject {
	public GameObject		item;
	public AudioClip		pickupSound;
	
	protected bool			used;
	
	protected override void OnEnter (Collider other) {
		if (!used) {
			HandleItem (other.transform);
		}
	}
	
	private void HandleItem (Transform player) {
		
		Sound.PlaySound (gameObject, pickupSound);
		
		item.SetActiveRecursively (false);
		player.SendMessage ("OnWeaponPickup");
		used		= true;
	}
}
