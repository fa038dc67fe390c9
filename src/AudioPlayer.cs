using UnityEngine;
using System.Collections;

/// <summary>
/// The level's music source.
/// </summary>
public class AudioPlayer : MonoBehaviour {
	public void FadeMusicOut() {
		StartCoroutine(FadeOut());
	}

	/// <summary>
	/// Lowers the volume to 0 over one second, then stops the music.
	/// </summary>
	IEnumerator FadeOut() {
		float rate = audio.volume;
		while (audio.volume > 0) {
			yield return null;
			audio.volume = Mathf.Max(0, audio.volume - rate * Time.deltaTime);
		}
		audio.Stop();
	}
}
