/*
 * After the base shot, sends OnHit with the hit point and normal to whatever the laser ray struck,
 * if it struck anything.
 */
using UnityEngine;

public class GravityGunPrimary : WeaponController {
	protected override void OnShot () {
		base.OnShot ();
		
		RaycastHit	hit	= laser.GetRaycast ();
		Transform	target	= hit.transform;
		
		if (target != null) {
			log (target.name);
			target.gameObject.SendMessage ("OnHit", new HitInfo (gameObject, hit.point, hit.normal), SendMessageOptions.DontRequireReceiver);
		}
	}
}
