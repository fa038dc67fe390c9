/*
 * Fires the trigger event and then the sender on the first collision that has a contact with
 * onCollisionWith; the collided flag then blocks repeats.
 */
using UnityEngine;

public class CollisionTrigger : TriggerBase {
	public string		colliderName		= string.Empty;
	public Sender		sender;
	
	public Collider		onCollisionWith;
	
	private bool		IsColliding;
	public bool collided {
		get { return IsColliding; }
		set { IsColliding = value; }
	}

	void OnCollisionEnter (Collision collision) {
		foreach (ContactPoint contact in collision.contacts)
			if(contact.otherCollider == onCollisionWith)
				if(IsColliding == false) {
					TriggerEvent ();
					sender.Send (this);
					IsColliding = true;
				}
	}
	
	/// <summary>
	/// Passing false lets the next matching collision fire again.
	/// </summary>
	void	SetCollided (bool collided) {
		this.collided		= collided;
	}
}
