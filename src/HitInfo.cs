using UnityEngine;

/// <summary>
/// What an OnHit message carries: damage, or the shooter with the hit point and surface normal.
/// </summary>
public class HitInfo {
	public float damage;
	public GameObject sender;
	public Vector3 point;
	public Vector3 normal;

	public HitInfo(float damage) {
		this.damage = damage;
	}

	public HitInfo(GameObject sender, Vector3 point, Vector3 normal) {
		this.sender = sender;
		this.point = point;
		this.normal = normal;
	}
}
