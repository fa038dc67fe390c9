// Plain stand-in for the Unity engine (its media, GUI and settings types), drawing nothing and playing no sound.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	#region Animation
	public class AnimationClip : Object {
		public AnimationClip() { }
		public float length { get; internal set; }
	}

	public class AnimationState {
		internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float normalizedTime {
			get { float l = length; return l > 0f ? time / l : 0f; }
			set { time = value * length; }
		}
		internal bool playing { get { return enabled && time < length; } }
	}

	public class Animation : Behaviour, IEnumerable {
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly Queue<string> queue = new Queue<string>();

		public AnimationClip clip { get; set; }

		public AnimationState this[string name] {
			get {
				foreach (AnimationState s in states) if (s.name == name) return s;
				return null;
			}
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(states).GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName) {
			if (clip == null) return;
			AnimationState state = this[newName];
			if (state != null) state.clip = clip;
			else states.Add(new AnimationState(newName, clip));
			if (this.clip == null) this.clip = clip;
		}

		public bool isPlaying {
			get {
				foreach (AnimationState s in states) if (s.playing) return true;
				return false;
			}
		}

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }

		public bool Play() {
			if (clip == null) return false;
			foreach (AnimationState s in states) if (ReferenceEquals(s.clip, clip)) return Play(s.name);
			AddClip(clip, clip.name);
			return Play(clip.name);
		}

		public bool Play(string name) {
			AnimationState state = this[name];
			if (state == null) return false;
			foreach (AnimationState s in states) if (s != state) { s.enabled = false; s.time = 0f; }
			state.time = 0f;
			state.enabled = true;
			state.weight = 1f;
			return true;
		}

		/// <summary>
		/// The fade length is ignored and the clip switches at once, whereas Unity fades the other
		/// clips out and this one in over the fade length.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }

		/// <summary>
		/// The weight is set at once and fadeLength is ignored; Unity moves the weight toward
		/// targetWeight over fadeLength seconds.
		/// </summary>
		public void Blend(string name, float targetWeight, float fadeLength) {
			AnimationState state = this[name];
			if (state == null) return;
			if (!state.enabled) { state.time = 0f; state.enabled = true; }
			state.weight = targetWeight;
		}

		public AnimationState PlayQueued(string name) {
			AnimationState state = this[name];
			if (state == null) return null;
			if (isPlaying) queue.Enqueue(name);
			else Play(name);
			return state;
		}

		public void Stop() {
			foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; }
			queue.Clear();
		}

		public void Stop(string name) {
			AnimationState state = this[name];
			if (state != null) { state.enabled = false; state.time = 0f; }
		}

		/// <summary>
		/// Does nothing here, whereas Unity applies the current state of every clip to the animated
		/// objects at once.
		/// </summary>
		public void Sample() { }

		internal override void Tick(float dt) {
			foreach (AnimationState s in states) {
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				// Clips play once: at their end they stop and rewind.
				if (s.time >= s.length) { s.enabled = false; s.time = 0f; }
			}
			while (!isPlaying && queue.Count > 0) Play(queue.Dequeue());
		}
	}
	#endregion

	#region Audio
	public class AudioClip : Object {
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour {
		bool playing, paused;
		readonly List<float> shots = new List<float>();

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public float time { get; set; }
		public bool isPlaying { get { return !paused && (playing || shots.Count > 0); } }

		public void Play() {
			// A playing clip restarts; a paused one resumes; a stopped one starts from time.
			if (playing && !paused) time = 0f;
			paused = false;
			playing = clip != null;
			if (!playing) time = 0f;
		}

		public void Pause() { paused = true; }

		public void Stop() { playing = false; paused = false; time = 0f; shots.Clear(); }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) {
			if (clip == null) return;
			shots.Add(clip.length);
		}

		internal override void Tick(float dt) {
			if (paused) return;
			float step = dt * Mathf.Abs(pitch);
			if (playing) {
				float length = clip != null ? clip.length : 0f;
				time += step;
				if (time >= length) {
					if (loop && length > 0f) time %= length;
					else { playing = false; time = 0f; }
				}
			}
			for (int i = shots.Count - 1; i >= 0; i--) {
				shots[i] -= step;
				if (shots[i] <= 0f) shots.RemoveAt(i);
			}
		}
	}

	public class AudioListener : Behaviour {
		public static float volume { get; set; } = 1f;
	}
	#endregion

	#region Rendering
	public class Renderer : Component {
		Material[] slots = new Material[1];

		public bool enabled { get; set; } = true;
		/// <summary>
		/// Reads and writes the same object as sharedMaterial; Unity's material getter instead
		/// gives the renderer its own copy of the shared material on first use.
		/// </summary>
		public Material material {
			get { return slots.Length > 0 ? slots[0] : null; }
			set { if (slots.Length == 0) slots = new Material[1]; slots[0] = value; }
		}
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials {
			get { return (Material[])slots.Clone(); }
			set { slots = value != null ? (Material[])value.Clone() : new Material[0]; }
		}
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer {
		internal Vector3[] positions = new Vector3[2];
		public bool useWorldSpace { get; set; } = true;
		public void SetPosition(int index, Vector3 position) {
			if (index >= positions.Length) Array.Resize(ref positions, index + 1);
			positions[index] = position;
		}
	}

	public class Material : Object {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		/// <summary>
		/// The shader source in contents is ignored and the colour starts white; Unity builds the
		/// material's shader from that text.
		/// </summary>
		public Material(string contents) { color = Color.white; }
		public Material(Material source) {
			color = source.color;
			foreach (KeyValuePair<string, float> p in source.floats) floats[p.Key] = p.Value;
			foreach (KeyValuePair<string, Vector2> p in source.offsets) offsets[p.Key] = p.Value;
		}

		public Color color { get; set; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; return floats.TryGetValue(propertyName, out v) ? v : 0f; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
	}

	public class Texture : Object {
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture {
		Color[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixels(Color[] colors) {
			if (colors == null || colors.Length != pixels.Length) throw new ArgumentException("Texture2D.SetPixels: expected " + pixels.Length + " colours");
			Array.Copy(colors, pixels, pixels.Length);
		}

		public void Apply() { }

		public Color GetPixel(int x, int y) {
			if (width <= 0 || height <= 0) return Color.clear;
			// The default wrap mode repeats coordinates outside the texture.
			x = ((x % width) + width) % width;
			y = ((y % height) + height) % height;
			return pixels[y * width + x];
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public class Camera : Behaviour {
		public float fov { get; set; } = 60f;

		public static Camera main {
			get {
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera))) {
					Camera c = o as Camera;
					if (c != null && c.enabled && c.gameObject != null && c.gameObject.active && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			// Camera space from position and rotation only, scale ignored.
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = (Screen.height / 2f) / Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad);
			return new Vector3(Screen.width / 2f + p.x / p.z * f, Screen.height / 2f + p.y / p.z * f, p.z);
		}
	}

	public static class Screen {
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
		public static bool lockCursor { get; set; }
	}

	public static class RenderSettings {
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity { get; set; } = 0.01f;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
	}

	public static class Gizmos {
		public static Color color { get; set; } = Color.white;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawRay(Ray r) { }
	}
	#endregion

	#region GUI
	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement {
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
	}

	public class GUIText : GUIElement {
		public string text { get; set; } = "";
	}

	public class GUIStyle { }

	public class Font : Object { }

	public static class GUI {
		internal static bool Record(string kind, Rect position, string text) {
			Engine.controls.Add(new Engine.Control { kind = kind, text = text, rect = position });
			return Engine.click.HasValue && position.Contains(Engine.click.Value);
		}

		public static void Box(Rect position, string text) { Record("Box", position, text); }
		public static bool Button(Rect position, string text) { return Record("Button", position, text); }
	}

	public static class GUILayout {
		/// <summary>
		/// Rows and cells have fixed sizes, so text length and style never change the layout,
		/// unlike Unity, which sizes each control from its content and style.
		/// </summary>
		const float Left = 10f, Top = 10f, RowHeight = 20f, RowWidth = 600f, CellWidth = 300f;
		static float x = Left, y = Top;
		static bool horizontal;

		internal static void BeginFrame() { x = Left; y = Top; horizontal = false; }

		static Rect Next() {
			if (!horizontal) { Rect row = new Rect(Left, y, RowWidth, RowHeight); y += RowHeight; return row; }
			Rect cell = new Rect(x, y, CellWidth, RowHeight);
			x += CellWidth;
			return cell;
		}

		public static void Label(string text) { GUI.Record("Label", Next(), text); }
		public static bool Button(string text) { return GUI.Record("Button", Next(), text); }
		public static void BeginHorizontal() { horizontal = true; x = Left; }
		public static void EndHorizontal() {
			if (horizontal && x > Left) y += RowHeight;
			horizontal = false;
			x = Left;
		}
	}
	#endregion

	#region Settings and assets
	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory for this run and are lost when it ends, unlike Unity, which
		/// saves them between sessions; GetInt also gives the default when the key holds a value
		/// that is not an int.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public class PhysicMaterial : Object { }

	public struct LayerMask {
		public int value { get; set; }
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { LayerMask m = new LayerMask(); m.value = intVal; return m; }
	}

	internal static class MediaState {
		internal static void Reset() {
			AudioListener.volume = 1f;
			Screen.width = 1024;
			Screen.height = 768;
			Screen.lockCursor = false;
			RenderSettings.fog = false;
			RenderSettings.fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			RenderSettings.fogDensity = 0.01f;
			RenderSettings.fogMode = FogMode.ExponentialSquared;
			RenderSettings.fogStartDistance = 0f;
			RenderSettings.fogEndDistance = 300f;
			Gizmos.color = Color.white;
			PlayerPrefs.DeleteAll();
			GUILayout.BeginFrame();
		}
	}
	#endregion
}
