// Stand-in for the Unity player loop: the frame step, MonoBehaviour messages, coroutines, Invoke,
// delayed Destroy, Instantiate and scene loading. Host is also the host-side API that the Player
// and the tests share: run frames, register and load scenes, tap, press a key, type, dump the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>A component that shows something on the screen dump (a label, sprite, input or button).</summary>
		public interface IScreenText
		{
			string ScreenText { get; }
		}

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double at;
		}

		class PendingDestroy
		{
			public Object obj;
			public double at;
		}

		const double Epsilon = 1e-5;

		internal static bool buildingAsset;
		internal static double now;
		internal static float deltaTime;
		internal static int frameCount;
		static int suspended;

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<PendingDestroy> destroyQueue = new List<PendingDestroy>();
		static readonly HashSet<Object> dying = new HashSet<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;
		static AsyncOperation pendingOperation;

		/// <summary>Every line written through Debug, in order.</summary>
		public static readonly List<string> Log = new List<string>();

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>The network the device has; NotReachable makes every WWW fail.</summary>
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>The folder that Resources.Load reads.</summary>
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>The file PlayerPrefs.Save writes; setting it reads what the file holds.</summary>
		public static string PlayerPrefsPath {
			get { return PlayerPrefs.path; }
			set { PlayerPrefs.path = value; PlayerPrefs.Read(); }
		}

		// ---- scenes ----

		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		internal static bool HasScene(string name) {
			return scenes.ContainsKey(name);
		}

		/// <summary>Destroys the scene's objects (but those kept on load) and builds the named scene now.</summary>
		public static void LoadScene(string name) {
			foreach (GameObject root in roots.ToArray())
				if (!root.keepOnLoad) DestroyNow(root);
			scenes[name]();
		}

		internal static AsyncOperation RequestScene(string name) {
			pendingScene = name;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		// ---- the frame ----

		public static void Frame() {
			Frame(1f / 60f);
		}

		/// <summary>Runs one frame of dt seconds: Start, Update, Invoke, coroutines, LateUpdate, Destroy, scene load.</summary>
		public static void Frame(float dt) {
			frameCount++;
			deltaTime = dt;
			now += dt;
			Input.BeginFrame();

			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (Alive(mb) && mb.onEnabled && !mb.started) {
					mb.started = true;
					Messages.Call(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Alive(mb) && mb.onEnabled && mb.started) Messages.Call(mb, "Update");

			foreach (Invocation inv in invocations.ToArray()) {
				if (inv.at > now + Epsilon || !inv.target.gameObject.activeInHierarchy) continue;
				invocations.Remove(inv);
				Messages.Call(inv.target, inv.method);
			}
			invocations.RemoveAll(i => i.target.destroyed);

			foreach (Coroutine co in coroutines.ToArray())
				if (Ready(co)) Step(co);
			coroutines.RemoveAll(c => c.done);

			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Alive(mb) && mb.onEnabled && mb.started) Messages.Call(mb, "LateUpdate");

			foreach (PendingDestroy p in destroyQueue.ToArray()) {
				if (p.at > now + Epsilon) continue;
				destroyQueue.Remove(p);
				DestroyNow(p.obj);
			}

			if (pendingScene != null) {
				string name = pendingScene;
				AsyncOperation op = pendingOperation;
				pendingScene = null;
				pendingOperation = null;
				LoadScene(name);
				op.isDone = true;
			}
		}

		/// <summary>Runs frames of 1/60 s until the given time has passed.</summary>
		public static void Run(float seconds) {
			int frames = Math.Max(1, (int)Math.Round(seconds * 60f));
			for (int i = 0; i < frames; ++i) Frame();
		}

		static bool Alive(MonoBehaviour mb) {
			return !mb.destroyed && mb.gameObject.activeInHierarchy;
		}

		/// <summary>Sends OnApplicationQuit to every behaviour, as the player does before it exits.</summary>
		public static void Quit() {
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Alive(mb)) Messages.Call(mb, "OnApplicationQuit");
		}

		public static void Pause(bool paused) {
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Alive(mb)) Messages.Call(mb, "OnApplicationPause", paused, true);
		}

		/// <summary>Destroys every object and clears time, queues, input, PlayerPrefs and the log (for tests).</summary>
		public static void Reset() {
			foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invocations.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			pendingScene = null;
			pendingOperation = null;
			now = 0;
			frameCount = 0;
			QuitRequested = false;
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Input.Clear();
			PlayerPrefs.DeleteAll();
			Log.Clear();
		}

		// ---- input ----

		/// <summary>
		/// Does what the UI camera does on a tap of the front-most object of that name or path (the
		/// last in the hierarchy, as it is drawn last): OnPress(true), OnPress(false), OnClick. An
		/// object whose collider is off is not hit.
		/// </summary>
		public static bool Tap(string target) {
			GameObject go = FindFront(target);
			if (go == null) return false;
			Collider collider = go.GetComponent<Collider>();
			if (collider != null && !collider.enabled) return false;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		/// <summary>Sends the typed characters to the object as OnInput ('\n' submits).</summary>
		public static bool Type(string target, string text) {
			GameObject go = FindFront(target);
			if (go == null) return false;
			go.SendMessage("OnInput", text, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		/// <summary>The key is down during the next frame.</summary>
		public static void PressKey(KeyCode key) {
			Input.Press(key);
		}

		// ---- the screen ----

		/// <summary>One line per active object that shows something: its path, then what it shows.</summary>
		public static string Dump() {
			StringBuilder sb = new StringBuilder();
			foreach (GameObject root in roots.ToArray()) DumpTree(root.transform, sb);
			return sb.ToString();
		}

		static void DumpTree(Transform t, StringBuilder sb) {
			GameObject go = t.gameObject;
			if (!go.activeInHierarchy) return;
			List<string> parts = new List<string>();
			foreach (Component c in go.components) {
				IScreenText shown = c as IScreenText;
				Behaviour b = c as Behaviour;
				if (shown != null && (b == null || b.enabled)) {
					string s = shown.ScreenText;
					if (!string.IsNullOrEmpty(s)) parts.Add(s);
				}
			}
			if (parts.Count > 0) sb.Append(PathOf(go)).Append("  ").Append(string.Join("  ", parts)).Append('\n');
			foreach (Transform child in t.children.ToArray()) DumpTree(child, sb);
		}

		public static string PathOf(GameObject go) {
			string path = go.name;
			for (Transform p = go.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
			return path;
		}

		/// <summary>The front-most (last in the hierarchy) active object that FindActive would match.</summary>
		static GameObject FindFront(string target) {
			List<GameObject> found = ActiveMatches(target);
			return found.Count > 0 ? found[found.Count - 1] : null;
		}

		/// <summary>The first active object of the name, or whose path ends in the name when it holds '/' ('/' first: from a root).</summary>
		internal static GameObject FindActive(string name) {
			List<GameObject> found = ActiveMatches(name);
			return found.Count > 0 ? found[0] : null;
		}

		static List<GameObject> ActiveMatches(string target) {
			List<GameObject> found = new List<GameObject>();
			string end = target.StartsWith("/") ? target : "/" + target;
			foreach (GameObject root in roots.ToArray()) Match(root.transform, end, found);
			return found;
		}

		static void Match(Transform t, string end, List<GameObject> found) {
			if (!t.gameObject.activeInHierarchy) return;
			if (("/" + PathOf(t.gameObject)).EndsWith(end)) found.Add(t.gameObject);
			foreach (Transform child in t.children.ToArray()) Match(child, end, found);
		}

		// ---- objects ----

		internal static Component FindComponent(Type type) {
			foreach (GameObject root in roots.ToArray())
				foreach (Component c in root.GetComponentsInChildren<Component>())
					if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		internal static List<Component> FindComponents(Type type) {
			List<Component> found = new List<Component>();
			foreach (GameObject root in roots.ToArray())
				foreach (Component c in root.GetComponentsInChildren<Component>())
					if (type.IsInstanceOfType(c)) found.Add(c);
			return found;
		}

		internal static GameObject FindTagged(string tag) {
			foreach (GameObject root in roots.ToArray())
				foreach (Transform t in root.GetComponentsInChildren<Transform>())
					if (t.gameObject.tag == tag) return t.gameObject;
			return null;
		}

		internal static void AddRoot(GameObject go) {
			if (!go.asset && !roots.Contains(go)) roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go) {
			roots.Remove(go);
		}

		internal static void Register(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) behaviours.Add(mb);
		}

		/// <summary>Sends Awake, OnEnable and OnDisable to the behaviours of the tree as their state asks.</summary>
		internal static void Refresh(GameObject go) {
			if (suspended > 0 || go.destroyed) return;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || dying.Contains(mb)) continue;
				bool active = go.activeInHierarchy;
				if (active && !mb.awoken) {
					mb.awoken = true;
					Messages.Call(mb, "Awake");
				}
				bool on = !mb.destroyed && mb.enabled && go.activeInHierarchy;
				if (on && !mb.onEnabled) {
					mb.onEnabled = true;
					Messages.Call(mb, "OnEnable");
				} else if (!on && mb.onEnabled) {
					mb.onEnabled = false;
					Messages.Call(mb, "OnDisable");
				}
				if (!go.activeInHierarchy) StopCoroutines(mb, null);
			}
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void DestroyLater(Object obj, float t) {
			destroyQueue.Add(new PendingDestroy { obj = obj, at = now + t });
		}

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed || dying.Contains(obj)) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				List<GameObject> tree = new List<GameObject>();
				Subtree(go.transform, tree);
				foreach (GameObject g in tree) dying.Add(g);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray()) Disable(c as MonoBehaviour);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray()) Finish(c);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				RemoveRoot(go);
				foreach (GameObject g in tree) {
					g.destroyed = true;
					dying.Remove(g);
				}
				return;
			}
			if (obj is Transform) {
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			Component comp = obj as Component;
			if (comp != null) {
				Disable(comp as MonoBehaviour);
				Finish(comp);
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Disable(MonoBehaviour mb) {
			if (mb == null || !mb.onEnabled) return;
			mb.onEnabled = false;
			Messages.Call(mb, "OnDisable");
		}

		static void Finish(Component c) {
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				dying.Add(mb);
				StopCoroutines(mb, null);
				if (mb.awoken) Messages.Call(mb, "OnDestroy");
				behaviours.Remove(mb);
				dying.Remove(mb);
			}
			c.destroyed = true;
		}

		static void Subtree(Transform t, List<GameObject> list) {
			list.Add(t.gameObject);
			foreach (Transform child in t.children) Subtree(child, list);
		}

		/// <summary>Deep copy of a GameObject tree; references inside the tree point at the copies.</summary>
		internal static GameObject Clone(GameObject original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component[]> pairs = new List<Component[]>();
			GameObject copy;
			suspended++;
			try {
				copy = CopyTree(original, null, map, pairs);
				copy.name = original.name + "(Clone)";
				foreach (Component[] pair in pairs) Fields.Copy(pair[0], pair[1], map);
			} finally {
				suspended--;
			}
			Refresh(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component[]> pairs) {
			bool wasAsset = buildingAsset;
			buildingAsset = false;
			GameObject dst = new GameObject(src.name);
			buildingAsset = wasAsset;
			dst.SetActiveFlag(src.activeSelf);
			dst.tag = src.tag;
			dst.layer = src.layer;
			map[src] = dst;
			map[src.transform] = dst.transform;
			if (parent != null) dst.transform.SetParent(parent, false);
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component d = dst.AddComponent(c.GetType());
				map[c] = d;
				pairs.Add(new Component[] { c, d });
			}
			foreach (Transform child in src.transform.children)
				CopyTree(child.gameObject, dst.transform, map, pairs);
			return dst;
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, name);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name) {
			foreach (Coroutine co in coroutines)
				if (co.owner == owner && (name == null || co.name == name)) co.done = true;
		}

		static bool Ready(Coroutine co) {
			if (co.done || co.steppedFrame >= frameCount || co.resumeAt > now + Epsilon) return false;
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) {
				co.done = true;
				return false;
			}
			Coroutine inner = co.waitFor as Coroutine;
			if (inner != null && !inner.done) return false;
			AsyncOperation op = co.waitFor as AsyncOperation;
			return op == null || op.isDone;
		}

		/// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs nested at once.</summary>
		static void Step(Coroutine co) {
			co.steppedFrame = frameCount;
			while (!co.done) {
				if (co.stack.Count == 0) {
					co.done = true;
					return;
				}
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (!more) {
					co.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					co.stack.Push((IEnumerator)y);
					continue;
				}
				WaitForSeconds w = y as WaitForSeconds;
				co.resumeAt = w != null ? now + w.seconds : now;
				co.waitFor = y;
				return;
			}
		}

		internal static void Invoke(MonoBehaviour target, string method, float time) {
			invocations.Add(new Invocation { target = target, method = method, at = now + time });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method) {
			invocations.RemoveAll(i => i.target == target && (method == null || i.method == method));
		}

	}

	/// <summary>Finds and calls message methods by name, at any visibility, as Unity does.</summary>
	internal static class Messages
	{
		static readonly Dictionary<string, MethodInfo[]> cache = new Dictionary<string, MethodInfo[]>();

		static MethodInfo[] Find(Type type, string name) {
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] found;
			if (cache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) list.Add(m);
			found = list.ToArray();
			cache[key] = found;
			return found;
		}

		static MethodInfo Pick(MonoBehaviour mb, string name, object value, bool withValue) {
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in Find(mb.GetType(), name)) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; }
				else if (one == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
			}
			if (withValue && value != null) return one ?? none;
			return none ?? one;
		}

		internal static bool Call(MonoBehaviour mb, string name) {
			return Call(mb, name, null, false);
		}

		/// <summary>Calls the method if the behaviour has it; an exception in it is logged, as Unity does.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object value, bool withValue) {
			MethodInfo m = Pick(mb, name, value, withValue);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			try {
				object result = m.Invoke(mb, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null && mb.gameObject.activeInHierarchy) Host.StartCoroutine(mb, routine, null);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		internal static IEnumerator Routine(MonoBehaviour mb, string name, object value) {
			MethodInfo m = Pick(mb, name, value, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			return (IEnumerator)m.Invoke(mb, args);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string name;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal double resumeAt;
		internal int steppedFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			this.owner = owner;
			this.name = name;
			stack.Push(routine);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Unlike Unity's AsyncOperation, this stub exposes only isDone and has no progress value.
		/// </summary>
		public bool isDone { get; internal set; }
	}
}
