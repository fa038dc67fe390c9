// Plain stand-in for the Unity engine: the player loop, time, input, level loading and logging.
// Engine is the host's part, for tests and the example only: it builds levels, steps frames, feeds input,
// delivers the physics messages that this stand-in does not detect, and resets everything between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
	}

	public static class Input {
		internal static readonly HashSet<object> held = new HashSet<object>(), down = new HashSet<object>(), up = new HashSet<object>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// A button name that was never pressed reads as false here, while Unity throws an
		/// ArgumentException for a button missing from its input settings.
		/// </summary>
		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		/// <summary>
		/// An axis reads back exactly the value SetAxis gave, or 0 if it was never set, with none
		/// of the smoothing Unity applies to keyboard axes and without Unity's exception for an
		/// axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
	}

	public static class Application {
		internal static object pendingLevel;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isPlaying { get { return true; } }

		public static void LoadLevel(int index) { pendingLevel = index; }
		public static void LoadLevel(string name) { pendingLevel = name; }
		public static void Quit() { Engine.quitRequested = true; }
		/// <summary>
		/// Only logs the address, while Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Engine.Write(Convert.ToString(message)); }
		/// <summary>
		/// The context object is ignored in these overloads, while Unity uses it to point at the
		/// object from the editor's console.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Engine.Write("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Engine.Write("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		/// <summary>
		/// Both DrawRay overloads draw nothing here, while Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Engine {
		public struct Control { public string kind; public string text; public Rect rect; }

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Component> pending = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<string> scenes = new List<string>();
		static int building;
		static float fixedTime;
		internal static bool quitRequested;
		internal static Vector2? click;
		internal static readonly List<Control> controls = new List<Control>();

		class Invocation { public MonoBehaviour owner; public string method; public float time, rate; public int frame; }

		/// <summary>Every line that Debug and print logged since the last reset.</summary>
		public static readonly List<string> log = new List<string>();
		public static int frameCount { get; private set; }
		public static bool hasQuit { get; private set; }
		/// <summary>What OnGUI drew in the last frame.</summary>
		public static List<Control> drawn { get { return new List<Control>(controls); } }

		#region Host
		public static void Reset() {
			foreach (GameObject go in scene.ToArray()) Destroy(go);
			scene.Clear(); pending.Clear(); coroutines.Clear(); invokes.Clear(); timedDestroys.Clear();
			builders.Clear(); scenes.Clear(); log.Clear(); controls.Clear();
			Input.held.Clear(); Input.down.Clear(); Input.up.Clear(); Input.axes.Clear(); Input.mousePosition = Vector3.zero;
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1; fixedTime = 0; frameCount = 0; building = 0;
			Physics.gravity = new Vector3(0, -9.81f, 0);
			Application.pendingLevel = null; Application.loadedLevel = 0; Application.loadedLevelName = ""; Application.platform = RuntimePlatform.LinuxPlayer;
			quitRequested = hasQuit = false; click = null;
			MediaState.Reset();
		}

		/// <summary>Builds a level as a scene load would: all objects and fields first, then Awake and OnEnable for all.</summary>
		public static void Build(Action build) {
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0) WakePending();
		}

		/// <summary>Takes a built object out of the scene: it gets no messages, is not found, and Instantiate makes live copies.</summary>
		public static void MarkPrefab(GameObject go) {
			go.prefab = true;
			scene.Remove(go);
			pending.RemoveAll(c => c.gameObject == go);
			foreach (Transform child in go.transform) MarkPrefab(child.gameObject);
		}

		/// <summary>The scene names in build order; a builder fills a scene when it is loaded.</summary>
		public static void SetScenes(params string[] names) { scenes.Clear(); scenes.AddRange(names); }
		public static void SetBuilder(string sceneName, Action build) { builders[sceneName] = build; }

		public static void Press(KeyCode key) { Press((object)key); }
		public static void Release(KeyCode key) { Release((object)key); }
		public static void Press(string button) { Press((object)button); }
		public static void Release(string button) { Release((object)button); }
		static void Press(object input) { Input.held.Add(input); Input.down.Add(input); }
		static void Release(object input) { Input.held.Remove(input); Input.up.Add(input); }
		public static void Tap(KeyCode key) { Press(key); Release(key); }
		public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }
		public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }

		/// <summary>Clicks the object: OnMouseDown, then OnMouseUp, when its collider is enabled.</summary>
		public static void Click(GameObject go) {
			Collider c = go.collider;
			if (c == null || !c.enabled || !go.active) return;
			Send(go, "OnMouseDown", false, null, SendMessageOptions.DontRequireReceiver);
			Send(go, "OnMouseUp", false, null, SendMessageOptions.DontRequireReceiver);
		}
		/// <summary>Clicks the GUI at a point (origin top-left) in the next frame's OnGUI.</summary>
		public static void ClickGUI(float x, float y) { click = new Vector2(x, y); }

		public static void Trigger(string message, GameObject receiver, Collider other) {
			Send(receiver, message, true, other, SendMessageOptions.DontRequireReceiver);
		}
		/// <summary>Delivers a contact; like the engine's solver, it stops the receiver's body from moving into the surface.</summary>
		public static void Collide(string message, GameObject receiver, Collider other, Vector3 point, Vector3 normal) {
			Rigidbody body = receiver.rigidbody;
			if (body != null && message != "OnCollisionExit" && Vector3.Dot(body.velocity, normal) < 0)
				body.velocity -= Vector3.Project(body.velocity, normal);
			Collision collision = new Collision(other, new ContactPoint[] { new ContactPoint(point, normal, receiver.collider, other) });
			Send(receiver, message, true, collision, SendMessageOptions.DontRequireReceiver);
		}

		public static AudioClip Sound(string name, float length) { AudioClip c = new AudioClip(); c.name = name; c.length = length; return c; }
		public static AnimationClip Clip(string name, float length) { AnimationClip c = new AnimationClip(); c.name = name; c.length = length; return c; }

		/// <summary>Runs frames of frameTime seconds for the given time.</summary>
		public static void Run(float seconds, float frameTime = 0.02f) {
			int frames = Math.Max(1, (int)Math.Round(seconds / frameTime));
			for (int i = 0; i < frames; i++) Frame(frameTime);
		}

		public static void Frame(float dt = 0.02f) {
			frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			ForEachBehaviour(b => { if (!b.started) { b.started = true; Call(b, "Start"); } });
			// Unlike Unity, which caps catch-up with Time.maximumDeltaTime, there is no cap here.
			// A long frame runs every fixed step it covers: Frame(1) with the default 0.02 step
			// runs 50 FixedUpdate rounds.
			while (Time.timeScale > 0 && fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f) {
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				ForEachBehaviour(b => Call(b, "FixedUpdate"));
				Physics.Step(Time.fixedDeltaTime);
				ResumeCoroutines(true);
			}
			Time.deltaTime = dt * Time.timeScale;
			ForEachBehaviour(b => Call(b, "Update"));
			foreach (GameObject go in SceneObjects())
				if (go.active) foreach (Component c in go.components.ToArray())
					if (!(c is MonoBehaviour) && (!(c is Behaviour) || ((Behaviour)c).enabled)) c.Tick(Time.deltaTime);
			ResumeCoroutines(false);
			RunInvokes();
			ForEachBehaviour(b => Call(b, "LateUpdate"));
			controls.Clear();
			// OnGUI runs once per behaviour per frame here, while Unity calls it several times a
			// frame, once for each GUI event such as Layout and Repaint.
			ForEachBehaviour(b => { GUILayout.BeginFrame(); Call(b, "OnGUI"); });
			click = null;
			Input.down.Clear(); Input.up.Clear();
			foreach (KeyValuePair<Object, float> d in timedDestroys.ToArray())
				if (d.Value <= Time.time) { timedDestroys.Remove(d); Destroy(d.Key); }
			if (Application.pendingLevel != null) LoadPendingLevel();
			if (quitRequested && !hasQuit) {
				hasQuit = true;
				ForEachBehaviour(b => Call(b, "OnApplicationQuit"));
			}
		}
		#endregion

		#region Objects
		internal static void Write(string line) { log.Add(line); Console.WriteLine(line); }

		internal static List<GameObject> SceneObjects() { return new List<GameObject>(scene); }

		internal static void Created(GameObject go) { scene.Add(go); }

		internal static void Added(Component c) {
			if (!(c is MonoBehaviour)) return;
			if (building > 0) pending.Add(c);
			else if (c.gameObject.active && !c.gameObject.prefab) Wake(new List<Component> { c });
		}

		static void WakePending() {
			List<Component> list = new List<Component>(pending);
			pending.Clear();
			Wake(list);
		}

		static void Wake(List<Component> list) {
			list = list.FindAll(c => !c.destroyed && c.gameObject.active && !c.gameObject.prefab && !((Behaviour)c).awoken);
			// Every Awake in the batch runs before any OnEnable here, while Unity calls each
			// behaviour's OnEnable right after that behaviour's own Awake.
			foreach (Component c in list) { ((Behaviour)c).awoken = true; Call(c, "Awake"); }
			foreach (Component c in list)
				if (!c.destroyed && c.gameObject.active && ((Behaviour)c).enabled) Call(c, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go) {
			if (go.prefab || go.destroyed) return;
			List<Component> asleep = go.components.FindAll(c => c is MonoBehaviour && !((Behaviour)c).awoken);
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && ((Behaviour)c).awoken && ((Behaviour)c).enabled) Call(c, go.m_Active ? "OnEnable" : "OnDisable");
			if (!go.m_Active) coroutines.RemoveAll(co => co.owner.gameObject == go);
			else if (building > 0) pending.AddRange(asleep);
			else Wake(asleep);
		}

		/// <summary>
		/// Destruction takes effect at once, with OnDisable and OnDestroy called inside this call,
		/// while Unity's Object.Destroy delays the actual destruction until after the current
		/// Update loop.
		/// </summary>
		internal static void Destroy(Object obj) {
			if ((object)obj == null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform) Destroy(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.destroyed = true;
				if (go.transform.m_Parent != null) go.transform.m_Parent.children.Remove(go.transform);
				scene.Remove(go);
			}
			else if (obj is Component) {
				DestroyComponent((Component)obj);
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c) {
			Behaviour b = c as Behaviour;
			if (c is MonoBehaviour && b.awoken && b.enabled && c.gameObject.active) Call(c, "OnDisable");
			if (c is MonoBehaviour && b.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
			coroutines.RemoveAll(co => co.owner == c);
			invokes.RemoveAll(i => i.owner == c);
		}

		internal static void DestroyLater(Object obj, float t) { timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		static void LoadPendingLevel() {
			object level = Application.pendingLevel;
			Application.pendingLevel = null;
			int index = level is int ? (int)level : scenes.IndexOf((string)level);
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Level '" + level + "' couldn't be loaded"); return; }
			foreach (GameObject go in scene.ToArray()) if (go.transform.m_Parent == null) Destroy(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index];
			Write("Loaded level " + index + " " + scenes[index]);
			Action build;
			if (builders.TryGetValue(scenes[index], out build)) Build(build);
		}

		/// <summary>Gives null [Serializable] and array fields of a new component an empty instance, as a saved scene holds them.</summary>
		internal static void FillSerializable(object target) {
			if (target.GetType().Namespace == "UnityEngine") return;
			foreach (FieldInfo f in SerializedFields(target.GetType())) {
				if (f.GetValue(target) != null) continue;
				Type t = f.FieldType;
				// Only arrays and [Serializable] classes are filled. A null List<T> field stays
				// null here, while Unity's serializer gives it an empty list.
				if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
					&& t.GetConstructor(Type.EmptyTypes) != null) {
					object value = Activator.CreateInstance(t);
					FillSerializable(value);
					f.SetValue(target, value);
				}
			}
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type) {
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType))
						yield return f;
		}
		#endregion

		#region Instantiate
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = null;
			Build(() => {
				copy = CopyTree(source, null, map);
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
				copy.name = source.name + "(Clone)";
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			});
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map) {
			GameObject go = new GameObject(source.name);
			go.tag = source.tag; go.layer = source.layer; go.m_Active = source.m_Active;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.m_Parent = parent;
			if (parent != null) parent.children.Add(go.transform);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				copy.m_GameObject = go;
				go.components.Add(copy);
				map[c] = copy;
				Added(copy);
			}
			foreach (Transform child in source.transform) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map) {
			Type type = source.GetType();
			if (source is Behaviour) ((Behaviour)target).m_Enabled = ((Behaviour)source).m_Enabled;
			IEnumerable<FieldInfo> fields = type.Namespace == "UnityEngine" && !(source is MonoBehaviour) ? AllFields(type) : SerializedFields(type);
			foreach (FieldInfo f in fields) f.SetValue(target, CopyValue(f.GetValue(source), map));
		}

		static IEnumerable<FieldInfo> AllFields(Type type) {
			for (Type t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static object CopyValue(object value, Dictionary<object, object> map) {
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object) { object mapped; return map.TryGetValue(value, out mapped) ? mapped : value; }
			if (value is Array) {
				Array source = (Array)value, copy = Array.CreateInstance(value.GetType().GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			if (value is IList) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (value is IDictionary) {
				IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
				foreach (DictionaryEntry e in (IDictionary)value) copy.Add(e.Key, CopyValue(e.Value, map));
				return copy;
			}
			Type type = value.GetType();
			bool engine = type.Namespace == "UnityEngine";
			if (!engine && !type.IsDefined(typeof(SerializableAttribute), false)) return value;
			object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			foreach (FieldInfo f in engine ? AllFields(type) : SerializedFields(type)) f.SetValue(clone, CopyValue(f.GetValue(value), map));
			if (!engine)
				for (Type t = type; t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
						if (f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) f.SetValue(clone, f.GetValue(value));
			return clone;
		}
		#endregion

		#region Messages
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			return methodCache[key] = list.ToArray();
		}

		/// <summary>The method of that name that fits the arguments: one taking the value, else one taking none.</summary>
		internal static MethodInfo Find(Type type, string name, object[] args) {
			MethodInfo[] methods = Methods(type, name);
			if (args.Length == 1)
				foreach (MethodInfo m in methods) {
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 1 && (args[0] == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(args[0]))) return m;
				}
			foreach (MethodInfo m in methods) if (m.GetParameters().Length == 0) return m;
			if (args.Length == 0)
				foreach (MethodInfo m in methods) if (m.GetParameters().Length == 1) return m;
			return null;
		}

		internal static bool Call(Component target, string name, params object[] args) {
			MethodInfo m = Find(target.GetType(), name, args);
			if (m == null) return false;
			ParameterInfo[] p = m.GetParameters();
			object[] pass = p.Length == 0 ? null : new object[] { args.Length == 1 ? args[0] : (p[0].ParameterType.IsValueType ? Activator.CreateInstance(p[0].ParameterType) : null) };
			object result;
			try { result = m.Invoke(target, pass); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is IEnumerator) StartCoroutine((MonoBehaviour)target, (IEnumerator)result, null);
			return true;
		}

		internal static void Send(GameObject go, string name, bool hasValue, object value, SendMessageOptions options) {
			bool received = false;
			if (go.active && !go.prefab)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed) received |= hasValue ? Call(c, name, value) : Call(c, name);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static void ForEachBehaviour(Action<MonoBehaviour> action) {
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed && b.awoken && b.enabled && go.active && !go.destroyed) action(b);
				}
		}
		#endregion

		#region Coroutines and Invoke
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			Coroutine co = new Coroutine { owner = owner, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			if (co.done) coroutines.Remove(co);
			return co;
		}

		static void Advance(Coroutine co) {
			while (co.stack.Count > 0) {
				if (!co.stack.Peek().MoveNext()) { co.stack.Pop(); continue; }
				object current = co.stack.Peek().Current;
				if (current is IEnumerator) { co.stack.Push((IEnumerator)current); continue; }
				co.wait = current;
				co.frame = frameCount;
				if (current is WaitForSeconds) co.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
				return;
			}
			co.done = true;
		}

		static void ResumeCoroutines(bool fixedStep) {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || !coroutines.Contains(co)) continue;
				bool ready;
				if (co.wait is WaitForFixedUpdate) ready = fixedStep;
				else if (fixedStep) ready = false;
				else if (co.wait is WaitForSeconds) ready = Time.time >= co.resumeTime - 1e-5f;
				else if (co.wait is Coroutine) ready = ((Coroutine)co.wait).done;
				else ready = co.frame < frameCount;
				if (!ready) continue;
				Advance(co);
				if (co.done) coroutines.Remove(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName) {
			foreach (Coroutine co in coroutines.FindAll(c => c.owner == owner && (methodName == null || c.methodName == methodName))) {
				co.done = true;
				coroutines.Remove(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) {
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, rate = rate, frame = frameCount });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method) {
			invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		static void RunInvokes() {
			foreach (Invocation i in invokes.ToArray()) {
				if (!invokes.Contains(i) || i.frame >= frameCount || i.time > Time.time + 1e-5f || !i.owner.gameObject.active) continue;
				if (i.rate > 0) i.time += i.rate; else invokes.Remove(i);
				Call(i.owner, i.method);
			}
		}
		#endregion
	}
}
