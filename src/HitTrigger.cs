/*
 * Forwards each OnHit message this object receives to the onHit sender.
 */
using UnityEngine;

public class HitTrigger : UnityBehaviour {
	public Sender	onHit		= new Sender ();
	
	void OnHit (HitInfo info) {
		log ("ON HIT!!!!");
		onHit.Send (this);
	}
}
