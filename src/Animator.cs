using UnityEngine;

/// <summary>
/// Plays a named animation clip on an object.
/// </summary>
public class Animator {
	public static void Play(GameObject target, string clip) {
		target.animation.Play(clip);
	}
}
