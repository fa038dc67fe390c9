/*
 * Runs one weapon's firing in a coroutine loop that checks enabled. Each cycle has an optional
 * delay, a shot that fires the laser and tells the weapon, and a cooldown, each with its own sound
 * and length. Enabling starts the loop; disabling ends it at its next check and turns the laser
 * off.
 */
using System.Collections;

using UnityEngine;

public class WeaponController : UnityBehaviour {
	[System.Serializable]
	public class ShotSettings {
		public bool			absorbable;
		
		public float		damage;
		public float		impulse;
	}
	
	[System.Serializable]
	public class ShotPhaseInfo {
		public AudioClip	sound;
		
		public float		time;
		public bool			syncToSound;
		
		public bool IsInSync () {
			if(sound != null && syncToSound) {
				// With syncToSound and a clip, time is overwritten by the clip length, so the
				// phase lasts as long as its sound.
				time		= sound.length;
				return true;
			}
			return false;
		}
	}
	
	public Weapon			weapon;
	public Transform		forward;
	protected LaserRayController laser;
	
	public ShotSettings		shotInfo				= new ShotSettings ();
	
	public ShotPhaseInfo	delay					= new ShotPhaseInfo ();
	public ShotPhaseInfo	shot					= new ShotPhaseInfo ();
	public ShotPhaseInfo	cooldown				= new ShotPhaseInfo ();
	
	private bool			isFiring;
	
	private float			lastShotTime;
	
	public Transform[]		positions		= new Transform[0];
	
	void Awake () {
		if (laser == null) {
			laser = LaserRayController.CreateRay (positions, forward, 0.1f);
			laser.distanceMin = 3;
			laser.distanceMax = 15;
		}

		// Starting at minus the cooldown lets the first shot fire early: cooldown 2 gives -2, so
		// any Time.time above 0 passes.
		lastShotTime	= -cooldown.time;
	}
	
	void OnEnable () {
		StartCoroutine ("FireCoroutine");
	}
	
	void OnDisable () {
		if (laser != null) {
			this.laser.enabled = false;
		}
	}
	
	IEnumerator FireCoroutine () {
		while (enabled) {
			if (!isFiring && Time.time > lastShotTime + cooldown.time) {
				isFiring			= true;
				
				// A phase with no sync and a time of zero is skipped together with its hook, so a
				// zero shot time means OnShot never runs.
				if(delay.IsInSync () || delay.time > 0) {
					OnShotBegin ();
					yield return new WaitForSeconds (delay.time);
				}
				
				// A disable during the delay drops the shot.
				if(enabled && (shot.IsInSync () || shot.time > 0)) {
					OnShot ();
					yield return new WaitForSeconds (shot.time);
				}
				
				// Cleared before the cooldown; lastShotTime, set in OnShotEnd, is what holds back
				// the next shot.
				isFiring = false;
				
				if(cooldown.IsInSync () || cooldown.time > 0) {
					OnShotEnd ();
					yield return new WaitForSeconds (cooldown.time);
				}
			}
			
			yield return null;
		}
	}
	
	protected virtual void OnShotBegin () {
		if(delay.sound != null) {
			Sound.PlaySound (gameObject, delay.sound);
		}
	}
	
	protected virtual void OnShot () {
		weapon.OnFire (this);
		
		if(shot.sound != null) {
			Sound.PlaySound (gameObject, shot.sound);
		}
		
		laser.enabled = true;
		weapon.hitInfo = laser.GetRaycast ();
		laser.Hit ();
	}
	
	protected virtual void OnShotEnd () {
		lastShotTime	= Time.time;
		
		if(cooldown.sound != null) {
			Sound.PlaySound (gameObject, cooldown.sound);
		}
		
		laser.enabled = false;
	}
}
