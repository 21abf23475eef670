// Stand-in for the Unity player loop (not the real engine): one static world of objects, stepped a
// frame at a time by the host. Messages are found by name, coroutines, invokes, delayed destroys,
// clip events and scene loads are run in the order of a Unity frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// A fixed step of 1/60 s per frame; the Unity player's frame time varies with the device
		/// and its load.
		/// </summary>
		public const float FrameTime = 1f / 60f;

		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due, repeat;
		}

		internal class Pending
		{
			public Object target;
			public float due;
		}

		internal class ClipEvent
		{
			public GameObject target;
			public string function;
			public float due;
		}

		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Pending> destroys = new List<Pending>();
		internal static readonly List<ClipEvent> clipEvents = new List<ClipEvent>();
		static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static int? pendingScene;
		static readonly List<KeyValuePair<int, AsyncOperation>> pendingAdditive = new List<KeyValuePair<int, AsyncOperation>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		public static int frameCount { get; private set; }

		/// <summary>Clears the world, the clock, the input and the prefs: a fresh start.</summary>
		public static void Reset() {
			foreach (GameObject go in gameObjects) go.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			gameObjects.Clear();
			components.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			clipEvents.Clear();
			sceneBuilders.Clear();
			resources.Clear();
			pendingScene = null;
			pendingAdditive.Clear();
			Physics2D.Reset();
			Time.Reset();
			Input.Clear();
			PlayerPrefs.DeleteAll();
			Application.quitRequested = false;
			frameCount = 0;
		}

		public static void RegisterScene(int index, Action builder) { sceneBuilders[index] = builder; }

		public static void RegisterResource(string path, Object obj) { resources[path] = obj; }

		internal static Object LoadResource(string path) {
			Object obj;
			return resources.TryGetValue(path, out obj) ? obj : null;
		}

		/// <summary>Builds scene index at once over what is there, as the player does at launch.</summary>
		public static void BuildScene(int index) {
			Build(index);
			SceneManagement.SceneManager.loadedScene = index;
		}

		// Objects of a scene wake only once the whole scene is built and wired, as Unity loads them.
		static bool building;

		static void Build(int index) {
			int first = gameObjects.Count;
			building = true;
			try {
				sceneBuilders[index]();
			} finally {
				building = false;
			}
			foreach (GameObject go in gameObjects.Skip(first).ToArray()) {
				if (go.transform.parent == null) Activate(go);
			}
		}

		internal static void RequestScene(int index) { pendingScene = index; }

		internal static AsyncOperation RequestAdditive(int index) {
			var op = new AsyncOperation();
			pendingAdditive.Add(new KeyValuePair<int, AsyncOperation>(index, op));
			return op;
		}

		// ----- Messages

		static MethodInfo FindMethod(Type type, string name) {
			Dictionary<string, MethodInfo> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name);
				if (found != null) break;
			}
			byName[name] = found;
			return found;
		}

		internal static void Call(Component c, string name, params object[] args) {
			if (c.destroyed) return;
			MethodInfo m = FindMethod(c.GetType(), name);
			if (m == null) return;
			object[] actual = m.GetParameters().Length == 0 ? null : args;
			try {
				object result = m.Invoke(c, actual);
				if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}

		// ----- Activation

		internal static void Activate(GameObject go) {
			if (building || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Activate(c);
			foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
		}

		internal static void Activate(Component c) {
			Behaviour b = c as Behaviour;
			if (building || b == null || c.destroyed || !c.gameObject.activeInHierarchy) return;
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void Deactivate(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken && b.enabled) Call(b, "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToArray()) if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		// ----- Destroy

		internal static void Destroy(Object obj, float t) {
			if ((object)obj == null) return;
			destroys.Add(new Pending { target = obj, due = Time.time + t });
		}

		/// <summary>
		/// No OnDestroy is sent to anything destroyed here, unlike Unity, which calls it on each
		/// destroyed behaviour that has awoken; this stub calls only OnDisable.
		/// </summary>
		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				if (go.activeInHierarchy) Deactivate(go);
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				return;
			}
			Behaviour b = obj as Behaviour;
			if (b != null && b.awoken && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
			Component comp = obj as Component;
			if (comp != null) comp.gameObject.components.Remove(comp);
			obj.destroyed = true;
		}

		// ----- Instantiate

		internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map) {
			GameObject clone = CloneObjects(source, null, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = source.transform.position;
			clone.transform.rotation = source.transform.rotation;
			foreach (var pair in map.ToArray()) {
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			}
			return clone;
		}

		static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(source.name);
			go.activeSelf = false;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			if (parent != null) go.transform.SetParentOnly(parent);
			foreach (Component c in source.components) {
				Component copy;
				if (c is Transform) {
					if (c.GetType() != typeof(Transform)) go.AddComponent(c.GetType());
					copy = go.transform;
					((Transform)copy).CopyFrom((Transform)c);
				} else copy = go.AddComponent(c.GetType());
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) CloneObjects(child.gameObject, go.transform, map);
			go.activeSelf = source.activeSelf;
			return go;
		}

		static readonly HashSet<string> engineFields = new HashSet<string> { "_gameObject", "awoken", "started", "destroyed" };

		/// <summary>
		/// Copies every instance field but the engine's own, private and unserialized ones
		/// included, unlike Unity's Instantiate, which copies only serialized fields and leaves the
		/// rest to their field initializers.
		/// </summary>
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map) {
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (engineFields.Contains(f.Name)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map) {
			if (value == null) return null;
			Object obj = value as Object;
			if (obj != null) {
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type type = value.GetType();
			if (value is Array) {
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>))) {
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>)) {
				return Activator.CreateInstance(type, value);
			}
			if (type.IsClass && type.IsSerializable && !(value is string) && !(value is Delegate) && type.Assembly == typeof(Engine).Assembly) {
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, type, map);
				return copy;
			}
			return value;
		}

		// ----- Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static bool Alive(Coroutine co) { return !co.owner.destroyed && co.owner.gameObject.activeInHierarchy; }

		static void Advance(Coroutine co) {
			co.waitingFor = null;
			while (co.stack.Count > 0) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogError(e);
					more = false;
					co.stack.Clear();
					break;
				}
				if (!more) {
					co.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator) {
					co.stack.Push((IEnumerator)current);
					continue;
				}
				co.waitingFor = current;
				co.resumeFrame = frameCount + 1;
				WaitForSeconds wait = current as WaitForSeconds;
				if (wait != null) co.resumeTime = Time.time + wait.seconds;
				return;
			}
			co.done = true;
		}

		static bool Ready(Coroutine co, bool endOfFrame) {
			object w = co.waitingFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			// A thousandth of a second of slack: three frames of 1/60 s summed in floats may fall just short of 0.05 s.
			if (w is WaitForSeconds) return Time.time >= co.resumeTime - 0.001f && frameCount >= co.resumeFrame;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return frameCount >= co.resumeFrame;
		}

		static void RunCoroutines(bool endOfFrame) {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (!Alive(co)) {
					co.done = true;
					continue;
				}
				if (Ready(co, endOfFrame)) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ----- The frame

		static IEnumerable<Behaviour> Running() {
			return components.ToArray().OfType<MonoBehaviour>().Where(b => b.awoken && b.isActiveAndEnabled);
		}

		/// <summary>Runs one frame of 1/60 s in the order of a Unity frame.</summary>
		public static void Step() {
			frameCount++;
			Time.Advance(FrameTime);
			// Start comes before the physics step, as in Unity, so no contact reaches a script before its Start.
			Behaviour[] unstarted;
			while ((unstarted = Running().Where(b => !b.started).ToArray()).Length > 0) {
				foreach (Behaviour b in unstarted) {
					b.started = true;
					Call(b, "Start");
				}
			}
			// Physics steps once a frame over the whole frame time and no FixedUpdate is sent,
			// unlike Unity, which steps physics on a fixed timestep zero or more times a frame and
			// calls FixedUpdate before each step.
			Physics2D.Step(Time.deltaTime);
			foreach (Behaviour b in Running()) if (b.started) Call(b, "Update");
			RunCoroutines(false);
			foreach (Behaviour b in Running()) if (b.started) Call(b, "LateUpdate");
			RunCoroutines(true);
			foreach (Invocation inv in invokes.ToArray()) {
				if (inv.target.destroyed) {
					invokes.Remove(inv);
					continue;
				}
				if (Time.time < inv.due) continue;
				Call(inv.target, inv.method);
				if (inv.repeat > 0) inv.due += inv.repeat;
				else invokes.Remove(inv);
			}
			foreach (ClipEvent e in clipEvents.ToArray()) {
				if (Time.time < e.due) continue;
				clipEvents.Remove(e);
				if (!e.target.destroyed) e.target.SendMessage(e.function);
			}
			LoadPendingScenes();
			// After the load, so that what a new scene's Awake destroys is gone before its Start.
			foreach (Pending p in destroys.ToArray()) {
				if (Time.time < p.due) continue;
				destroys.Remove(p);
				DestroyNow(p.target);
			}
			components.RemoveAll(c => c.destroyed);
			gameObjects.RemoveAll(g => g.destroyed);
			Input.Clear();
		}

		static void LoadPendingScenes() {
			if (pendingScene.HasValue) {
				int index = pendingScene.Value;
				pendingScene = null;
				foreach (GameObject go in gameObjects.ToArray()) {
					if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
				}
				coroutines.RemoveAll(c => c.owner.destroyed);
				clipEvents.RemoveAll(e => e.target.destroyed);
				components.RemoveAll(c => c.destroyed);
				gameObjects.RemoveAll(g => g.destroyed);
				BuildScene(index);
				Loaded(index);
			}
			foreach (var pair in pendingAdditive.ToArray()) {
				pendingAdditive.Remove(pair);
				Build(pair.Key);
				SceneManagement.SceneManager.loadedScene = pair.Key;
				pair.Value.isDone = true;
			}
		}

		static void Loaded(int index) {
			foreach (Behaviour b in Running().ToArray()) Call(b, "OnLevelWasLoaded", index);
		}

		/// <summary>Sends OnApplicationFocus to every running behaviour, as when the app loses or regains focus.</summary>
		public static void Focus(bool focus) {
			foreach (Behaviour b in Running().ToArray()) Call(b, "OnApplicationFocus", focus);
		}

		internal static void AddClipEvent(GameObject target, string function, float delay) {
			clipEvents.Add(new ClipEvent { target = target, function = function, due = Time.time + delay });
		}
	}
}
