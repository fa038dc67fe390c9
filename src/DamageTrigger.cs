/*
 * Turns a trigger zone into a hazard for the entrant's PlayerLogic. On entry the scene's fog is
 * saved and replaced by triggerFog, and Damage starts repeating every period seconds after a
 * half-second wait. On exit the saved fog is put back and the repeat stops. The health field holds
 * the target and also marks the zone as occupied.
 */
using UnityEngine;

public class DamageTrigger : TriggerableObject {
	private PlayerLogic	health;
	public float		period		= 1.0f;
	public int 			damage 		= 10;
	
	[System.Serializable]
	public class FogSettings {
		public bool			fog;
		public FogMode		mode;
		public Color		color;
		public float		density;
		public float		startDistance;
		public float		endDistance;
	}
	
	public FogSettings	triggerFog		= new FogSettings ();
	private FogSettings	currentFog		= new FogSettings ();
	
	/// <summary>
	/// The current fog is saved first so that OnExit can restore it; while the player is inside,
	/// another collider entering or leaving changes nothing.
	/// </summary>
	protected override void OnEnter (Collider other) {
		if (health != null)
			return ;
		
		SaveFogSettings ();
		SetFogSettings (triggerFog);
		
		health		= other.GetComponent<PlayerLogic> ();
		InvokeRepeating ("Damage", 0.5f, period);
	}

	protected override void OnExit (Collider other) {
		// Only the collider whose PlayerLogic was stored ends the effect; while health is null,
		// any exit restores the fog.
		if (health != null && other.GetComponent<PlayerLogic> () != health)
			return ;
		
		SetFogSettings (currentFog);
		
		health		= null;
		
		// With no name given, CancelInvoke stops every pending invoke on this behaviour, including
		// the Damage repeat.
		CancelInvoke ();
	}
	
	private void Damage () {
		if(health != null)
			health.OnHit (new HitInfo (damage));
	}
	
	private void SaveFogSettings () {
		currentFog.fog				= RenderSettings.fog;
		currentFog.color			= RenderSettings.fogColor;
		currentFog.density			= RenderSettings.fogDensity;
		currentFog.mode				= RenderSettings.fogMode;
		currentFog.startDistance	= RenderSettings.fogStartDistance;
		currentFog.endDistance		= RenderSettings.fogEndDistance;
	}
	
	private void SetFogSettings (FogSettings settings) {
		RenderSettings.fog				= settings.fog;
		RenderSettings.fogColor			= settings.color;
		RenderSettings.fogDensity		= settings.density;
		RenderSettings.fogMode			= settings.mode;
		RenderSettings.fogStartDistance	= settings.startDistance;
		RenderSettings.fogEndDistance	= settings.endDistance;
	}
}
