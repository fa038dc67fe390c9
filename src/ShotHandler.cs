using UnityEngine;

/// <summary>
/// Raycasts for shots and wakes the rigidbody a shot hits.
/// </summary>
public static class ShotHandler {
	/// <summary>
	/// The hit along the ray, or an empty RaycastHit (no transform, distance 0) on a miss.
	/// </summary>
	public static RaycastHit Hit(Ray ray) {
		RaycastHit hit;
		if (!Physics.Raycast(ray, out hit))
			hit = new RaycastHit();
		return hit;
	}

	public static void HandleHit(RaycastHit hit) {
		if (hit.rigidbody != null)
			hit.rigidbody.WakeUp();
	}
}
