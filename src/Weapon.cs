/*
 * Owns a weapon's crosshair, visibility and fire switches. Firing turns the primary and secondary
 * fire behaviours on or off, and showing or hiding runs WeaponAnimation and fades the crosshair.
 * The hidden flag gates firing: Hide sets it at once, but Show clears it only when the animator's
 * callback reaches OnShowed. A HideWeapon message hides the weapon, H toggles it, and pause turns
 * the crosshair off.
 */
using System.Collections;
using System;
using UnityEngine;

public class Weapon : MonoBehaviour {
	
	[Serializable]
	public class CrosshairSettings {
		public  bool          show;
		public  GameObject    crosshair;
		public  Texture2D     crosshairTexture;

		public CrosshairSettings() {
		}

		/// <summary>
		/// Makes a GUITexture at viewport centre (0.5, 0.5) with zero scale, so its 32 by 32 pixel
		/// inset, offset by -16, is what centres it.
		/// </summary>
		public void Create () {
			crosshair                      = new GameObject("Crosshair", typeof(GUITexture));
			crosshair.layer                = Layers.Weapon;
			crosshair.transform.position   = new Vector3(0.5f, 0.5f, 0);
			crosshair.transform.localScale = new Vector3(0, 0, 1);
			crosshair.guiTexture.texture   = crosshairTexture;
			crosshair.guiTexture.pixelInset = new Rect(-16, -16, 32, 32);
		}

		/// <summary>
		/// Show means half alpha and Hide means zero; the timed forms stop any running tween and
		/// then tween to the same colours.
		/// </summary>
		public void Show () {
			crosshair.guiTexture.color     = new Color(.5f, .5f, .5f, .5f);
		}

		public void Hide () {
			crosshair.guiTexture.color     = new Color(.5f, .5f, .5f, 0);
		}

		public void Hide (float time) {
			iTween.Stop(crosshair);
			iTween.ColorTo(crosshair, new Color(.5f, .5f, .5f, 0), time);
		}

		public void Show (float time) {
			iTween.Stop(crosshair);
			iTween.ColorTo(crosshair, new Color(.5f, .5f, .5f, .5f), time);
		}
	}

	public MonoBehaviour		primaryFireBehaviour;
	public MonoBehaviour		secondaryFireBehaviour;
	
	public WeaponAnimation 		weaponAnimator;
	public CrosshairSettings	crosshair				= new CrosshairSettings ();

	protected			bool		hidden;
	
	[HideInInspector]
	public RaycastHit	hitInfo;
	public LayerMask layerMask;

	protected void Awake () {
		crosshair.Create ();
	}
	
	protected void OnEnable () {
		Messenger.AddListener ("HideWeapon", Hide);
	}

	protected void OnDisable () {
		Messenger.RemoveListener ("HideWeapon", Hide);
	}
	
	private void Start () {
		// show weapons or hide weapons if wanted
		if(!hidden) {
			weaponAnimator.ShowNow ();
			crosshair.Show (0);
		} else {
			weaponAnimator.HideNow ();
			crosshair.Hide (0);
		}
	}

	protected void Update () {
		if (Game.pause) {
			// While paused, the crosshair object is off and UpdateGun is skipped, so H and the
			// idle speed update do nothing.
			crosshair.crosshair.active = false;
			return;
		}
		crosshair.crosshair.active = true;

		UpdateGun ();
	}
	
	public virtual void UpdateGun () {
		// H acts on release; hidden stays true during a show, so pressing H mid-show calls Show
		// again.
		if(Input.GetKeyUp(KeyCode.H))
			if(!hidden)
				Hide ();
			else
				Show ();

		weaponAnimator.UpdateAnimation ();
	}

	#region Firearms
	/// <summary>
	/// Called when trying to fire weapon
	/// </summary>
	protected void FirePrimaryStart () {
		// Only the start of firing checks hidden; the end calls always pass, so a fire behaviour
		// can still be switched off.
		if (hidden)
			return ;
				
		PrimaryStart ();
	}

	protected void FirePrimaryEnd () {
		PrimaryStop ();
	}

	protected void FireSecondaryStart () {
		if (hidden)
			return ;
				
		SecondaryStart ();
	}

	protected void FireSecondaryEnd () {
		SecondaryStop ();
	}
	#endregion
	#region Default Primary and Secondary Fire
	/// <summary>
	/// Each fire behaviour runs through its own enable and disable hooks; a null one makes these
	/// calls do nothing.
	/// </summary>
	public virtual void PrimaryStart () {
		if (primaryFireBehaviour != null)
			primaryFireBehaviour.enabled = true;
	}
	
	public virtual void PrimaryStop () {
		if (primaryFireBehaviour != null)
			primaryFireBehaviour.enabled = false;
	}
	
	public virtual void SecondaryStart () {
		if (secondaryFireBehaviour != null)
			secondaryFireBehaviour.enabled = true;
	}
	
	public virtual void SecondaryStop () {
		if (secondaryFireBehaviour != null)
			secondaryFireBehaviour.enabled = false;
	}
	#endregion
	#region Shots
	public void OnFire (MonoBehaviour sender) {
		weaponAnimator.Fire ();
	}
	#endregion
	#region Weapon Show/Hide
	/// <summary>
	/// Shows this weapon.
	/// </summary>
	public void Show () {
		// Acts only when hidden. The callback is set after the animator's Show because Idle runs
		// later by Invoke and then calls OnShowed.
		if(hidden) {
			crosshair.Show (0.5f);
			weaponAnimator.Show ();
			weaponAnimator.weaponCallback			= OnShowed;
		}
	}

	/// <summary>
	/// Hides this weapon.
	/// </summary>
	public void Hide () {
		// Unlike Show, hidden is set at once, so firing stops as the hide begins; OnHidden sets it
		// again when the clip ends.
		if(!hidden) {
			hidden				= true;
			crosshair.Hide (0.5f);
			weaponAnimator.Hide ();
			weaponAnimator.weaponCallback			= OnHidden;
		}
	}

	/// <summary>
	/// Show weapon
	/// </summary>
	/// <param name="immediate">If set to <c>true</c> immediate.</param>
	public void Show (bool immediate) {
		if (!immediate) {
			Show ();
		} else {
			ShowWeaponImmediate ();
		}
	}

	/// <summary>
	/// Hide weapon
	/// </summary>
	/// <param name="immedate">If set to <c>true</c> immedate.</param>
	public void Hide (bool immedate) {
		if (!immedate) {
			Hide ();
		} else {
			HideWeaponImmediate ();
		}
	}
	
	/// <summary>
	/// Sets the hidden flag to true
	/// </summary>
	private void OnHidden () {
		hidden							= true;
		weaponAnimator.weaponCallback	= null;
	}
	
	/// <summary>
	/// Sets the hidden flag to false
	/// </summary>
	private void OnShowed () {
		hidden							= false;
		weaponAnimator.weaponCallback	= null;
	}
	
	/// <summary>
	/// Coroutine show weapon
	/// </summary>
	/// <returns>The weapon coroutine.</returns>
	private IEnumerator ShowWeaponCoroutine () {
		float			length;
		
		// Plays the show clip on this object's own Animation and fades the crosshair over the clip
		// length, then plays idle and clears hidden.
		length						= animation["show"].length;
		crosshair.Show (length);
		
		gameObject.animation["show"].speed	= 1.0f;
		gameObject.animation.Play ("show");
		
		yield return new WaitForSeconds (length);
		
		animation.Play ("idle");
		hidden						= false;
	}
		
	/// <summary>
	/// Coroutine hide weapon
	/// </summary>
	/// <returns>The weapon coroutine.</returns>
	private IEnumerator HideWeaponCoroutine () {
		float			length;
		
		length		= animation["hide"].length;
		crosshair.Hide (length);
		
		gameObject.animation["hide"].speed	= 1.0f;
		gameObject.animation.Play ("hide");
		
		yield return new WaitForSeconds (animation["hide"].length);
		
		animation.Stop ();
		hidden		= true;
	}
	
	/// <summary>
	/// Hides the weapon immediate.
	/// </summary>
	private void HideWeaponImmediate () {
		// Jumps to the hide pose's last frame and sets hidden and the crosshair at once, with no
		// fade.
		weaponAnimator.HideNow ();
		hidden = true;
		
		crosshair.Hide ();		
	}
	
	/// <summary>
	/// Shows the weapon immediate.
	/// </summary>
	private void ShowWeaponImmediate () {
		weaponAnimator.ShowNow ();
		hidden = false;
		
		crosshair.Show ();
	}
	#endregion
	#region Static
	public static Transform FindTransform (Transform root, string name) {
		// Searches depth first, going through each child's subtree before the next sibling; root
		// is never compared, and null means no descendant matched.
		foreach (Transform child in root) {
			
			if (child.name == name)
				return child;
			
			// Searches child's own subtree, so every level below root is reached.
			Transform result = FindTransform(child, name);
			
			if (result != null)
				return result;
		}
		
		return null;
	}
	#endregion
}
