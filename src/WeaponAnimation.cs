/*
 * Drives the weapon's Animation. Idle speed follows the player's movement. Show and Hide crossfade
 * their clips and schedule Idle or OnHidden for when the clip ends, and each of those runs
 * weaponCallback. Each cancels the other's pending end, so a quick reversal does not finish the
 * wrong way.
 */
using UnityEngine;

public class WeaponAnimation : MonoBehaviour {
	
	public Animation	target;
	public Renderer		graphics;
	
	public PhysicalWalker player;
	
	[HideInInspector]
	public float		speedModifier	= 1.0f;
	public float		animationSpeed	= 1.0f;
	
	public Callback		weaponCallback;
	
	public void UpdateAnimation () {
		
		if(player.isStanding) {
			// Standing plays idle at a tenth of animationSpeed: 1.0 gives 0.1. Moving scales it by
			// the player's movement modifier.
			speedModifier		= animationSpeed * 0.1f;
		}
		else {
			speedModifier		= animationSpeed * player.movementControl.movementModifier;
		}
		
		target["idle"].speed = speedModifier;
	}

	public void Show () {
		graphics.enabled = true;
		target.CrossFade ("show", .1f);
		
		CancelInvoke ("OnHidden");
		Invoke ("Idle", target["show"].length);
	}
	
	public void Hide () {
		target.CrossFade ("hide", .1f);
		
		CancelInvoke ("Idle");
		Invoke ("OnHidden", target["hide"].length);
	}
	
	public void ShowNow () {
		graphics.enabled = true;
		// As in Show, a pending hide end must not disable the graphics again.
		CancelInvoke ("OnHidden");
		Idle ();
	}
	
	public void HideNow () {
		target.Stop ();
		AnimationState state = target["hide"];
		state.enabled								= true;
		state.weight								= 1.0f;
		// With normalizedTime 1 and Sample, the hide clip's last frame is applied at once.
		state.normalizedTime 						= 1.0f;
		target.Sample ();
		
		OnHidden ();
	}
	
	public void Idle () {
		target.CrossFade ("idle", .1f);
		
		if(weaponCallback != null)
			weaponCallback ();
	}
	
	public void Fire () {
		target.Blend ("fire", 1.0f + speedModifier, 0.25f);
	}
	
	/// <summary>
	/// Hides the graphics and invokes the callback
	/// </summary>
	private void OnHidden () {
		graphics.enabled							= false;
		
		if(weaponCallback != null)
			weaponCallback ();
	}
}
