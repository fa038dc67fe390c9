/*
 * Animates a scope zoom: enabling this component slides the weapon camera from the player camera's
 * pose and field of view to the zoom camera's over zoomTime seconds, then swaps cameras, hides the
 * gun and shows the scope. Disabling it runs the reverse on mainScript, only if that script is
 * enabled. zoomStart and zoomed are shared by both coroutines and mark the start time and
 * direction.
 */
using UnityEngine;
using System.Collections;

public class ZoomController : MonoBehaviour {
	
	public Camera PlayerCamera;
	public Camera WeaponCamera;
	public Camera ZoomCamera;
	public GameObject scopeObject;
	public Renderer gunRenderer;
	public GameObject animationTarget;
	public Weapon mainScript;
	private Transform targetPosition;
	private Transform defaultPosition;
	private float oldFOV;
	private float targetFOV;
	public float zoomTime = 1.0f;
	private bool zoomed;
	private float zoomStart;
	
	void Awake () {
		targetFOV = ZoomCamera.fov;
		oldFOV = WeaponCamera.fov;
		scopeObject.active = false;
		// Transforms are references, so both endpoints are read live each frame.
		defaultPosition = PlayerCamera.transform;
		targetPosition = ZoomCamera.transform;
	}
	
	void OnEnable () {
		zoomStart = Time.time;
		zoomed = false;
		StartCoroutine("ZoomCoroutine");
	}
	
	void OnDisable() {
		zoomStart = Time.time;
		zoomed = true;
		if(mainScript.enabled)
			mainScript.StartCoroutine(UnzoomCoroutine());
	}
	
	IEnumerator ZoomCoroutine () {
		if(animationTarget.animation.isPlaying)
			animationTarget.animation.Stop();
		
		while(!zoomed) {
			// With zoomTime 1 and 0.5 s elapsed, progress is 0.5; Lerp clamps values above 1.
			float progress = (Time.time - zoomStart) / zoomTime;
			WeaponCamera.transform.position = Vector3.Lerp(defaultPosition.position, targetPosition.position, progress);
			WeaponCamera.fov = Mathf.Lerp(oldFOV, targetFOV, progress);
			PlayerCamera.fov = WeaponCamera.fov;
			
			if(progress >= 1.0f) {
				PlayerCamera.enabled = false;
				ZoomCamera.enabled = true;
				gunRenderer.enabled = false;
				scopeObject.active = true;
				zoomed = true;
			}
			yield return null;
		}
	}
	
	IEnumerator UnzoomCoroutine() {
		if(!animationTarget.animation.isPlaying)
			animationTarget.animation.CrossFade("idle", 0.1f);
		while(zoomed) {
			float progress = (Time.time - zoomStart) / zoomTime;
			WeaponCamera.transform.position = Vector3.Lerp(targetPosition.position, defaultPosition.position, progress);
			WeaponCamera.fov = Mathf.Lerp(targetFOV, oldFOV, progress);
			PlayerCamera.fov = WeaponCamera.fov;
			
			// With zoomTime 1, views revert after 0.2 s while the field of view keeps widening.
			if(progress > 0.2f) {
				PlayerCamera.enabled = true;
				ZoomCamera.enabled = false;
				gunRenderer.enabled = true;
				scopeObject.active = false;
			}
			
			if(progress >= 1.0f) {
				zoomed = false;
			}
			yield return null;
		}
	}
}
