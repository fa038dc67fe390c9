// Small working replacement for the community iTween script, written from this project's callers.
using System.Collections;
using UnityEngine;

/// <summary>
/// Linear move and colour tweens. A running tween is an iTween component on its target that ends
/// exactly on the target value and then removes itself; a time of 0 or less sets the value at once.
/// </summary>
public class iTween : MonoBehaviour {
	public enum EaseType { linear }

	enum Kind { position, localPosition, color }

	static GameObject cameraFade;

	Kind kind;
	Vector3 fromPosition, toPosition;
	Color fromColor, toColor;
	float time, elapsed;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>
	/// Reads "position", "time" (1 by default) and "islocal"; "easetype" is always linear here.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args) {
		bool local = args.Contains("islocal") && (bool)args["islocal"];
		float time = args.Contains("time") ? (float)args["time"] : 1f;
		Launch(target, local ? Kind.localPosition : Kind.position, (Vector3)args["position"], new Color(), time);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) {
		Launch(target, Kind.position, position, new Color(), time);
	}

	/// <summary>
	/// Tweens the GUITexture's colour if there is one, else the renderer's material colour.
	/// </summary>
	public static void ColorTo(GameObject target, Color color, float time) {
		Launch(target, Kind.color, Vector3.zero, color, time);
	}

	public static int Count(GameObject target) {
		int count = 0;
		foreach (iTween tween in target.GetComponents(typeof(iTween)))
			if (tween.enabled)
				count++;
		return count;
	}

	public static void Stop(GameObject target) {
		foreach (iTween tween in target.GetComponents(typeof(iTween)))
			tween.Remove();
	}

	/// <summary>
	/// Creates the full-screen, fully transparent fade object, or returns the one that exists.
	/// </summary>
	public static GameObject CameraFadeAdd() {
		if (cameraFade == null) {
			cameraFade = new GameObject("iTween Camera Fade", typeof(GUITexture));
			cameraFade.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
			cameraFade.guiTexture.color = new Color(0, 0, 0, 0);
		}
		return cameraFade;
	}

	public static void CameraFadeTo(float amount, float time) {
		GameObject fade = CameraFadeAdd();
		Color color = fade.guiTexture.color;
		color.a = amount;
		ColorTo(fade, color, time);
	}

	public static void CameraFadeFrom(float amount, float time) {
		GameObject fade = CameraFadeAdd();
		Color color = fade.guiTexture.color;
		color.a = amount;
		fade.guiTexture.color = color;
		color.a = 0;
		ColorTo(fade, color, time);
	}

	static void Launch(GameObject target, Kind kind, Vector3 position, Color color, float time) {
		if (time <= 0) {
			Apply(target, kind, position, color);
			return;
		}

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.time = time;
		tween.toPosition = position;
		tween.toColor = color;
		if (kind == Kind.position)
			tween.fromPosition = target.transform.position;
		else if (kind == Kind.localPosition)
			tween.fromPosition = target.transform.localPosition;
		else if (target.guiTexture != null)
			tween.fromColor = target.guiTexture.color;
		else if (target.renderer != null)
			tween.fromColor = target.renderer.material.color;
	}

	static void Apply(GameObject target, Kind kind, Vector3 position, Color color) {
		if (kind == Kind.position)
			target.transform.position = position;
		else if (kind == Kind.localPosition)
			target.transform.localPosition = position;
		else if (target.guiTexture != null)
			target.guiTexture.color = color;
		else if (target.renderer != null)
			target.renderer.material.color = color;
	}

	void Update() {
		elapsed += Time.deltaTime;
		if (elapsed >= time) {
			Apply(gameObject, kind, toPosition, toColor);
			Remove();
		} else {
			float t = elapsed / time;
			Apply(gameObject, kind, Vector3.Lerp(fromPosition, toPosition, t), Color.Lerp(fromColor, toColor, t));
		}
	}

	/// <summary>
	/// Disabled first, so it neither runs nor counts again before Destroy takes effect.
	/// </summary>
	void Remove() {
		enabled = false;
		Destroy(this);
	}
}
