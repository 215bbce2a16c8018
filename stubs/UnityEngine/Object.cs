// Stand-in for the Unity engine's object model (Object with Unity's fake null, GameObject,
// Component, Behaviour, MonoBehaviour, Transform). Nothing is drawn; the frame loop is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) {
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public override bool Equals(object other) {
			return other is Object && this == (Object)other;
		}

		public override int GetHashCode() {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public int GetInstanceID() {
			// This stub returns the runtime identity hash code, which two live objects can share.
			// Unity gives each object its own instance ID.
			return GetHashCode();
		}

		public override string ToString() {
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj) {
			Destroy(obj, 0f);
		}

		/// <summary>Destroys at the end of the frame that is t seconds away.</summary>
		public static void Destroy(Object obj, float t) {
			if (obj != null) Host.DestroyLater(obj, t);
		}

		public static void DestroyImmediate(Object obj) {
			if (obj != null) Host.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			// This stub marks the root of whatever object it is given, even a child. Unity applies
			// DontDestroyOnLoad only to root GameObjects or components on them, and only warns
			// when it is called on anything else.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		/// <summary>The first active component of the type, or null.</summary>
		public static Object FindObjectOfType(Type type) {
			return Host.FindComponent(type);
		}

		/// <summary>Every active component of the type, in an array of that type.</summary>
		public static Object[] FindObjectsOfType(Type type) {
			List<Component> found = Host.FindComponents(type);
			Array array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; ++i) array.SetValue(found[i], i);
			return (Object[])array;
		}

		public static void DestroyObject(Object obj) {
			Destroy(obj);
		}

		public static Object Instantiate(Object original) {
			if (original is GameObject) return Host.Clone((GameObject)original);
			Component c = original as Component;
			if (c != null) {
				GameObject copy = Host.Clone(c.gameObject);
				int index = c.gameObject.components.IndexOf(c);
				return copy.components[index];
			}
			throw new ArgumentException("The Object you want to instantiate is null or not a GameObject/Component.");
		}

	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool asset;       // a template from Resources, never in the scene
		internal bool keepOnLoad;  // survives Application.LoadLevel
		bool active = true;
		Transform trans;

		/// <summary>
		/// In this stub, tag and layer are plain fields that take any value. Unity throws when a
		/// tag is set that is not defined in the tag manager, and logs an error instead of setting
		/// a layer outside 0 to 31.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) {
			this.name = name;
			asset = Host.buildingAsset;
			trans = new Transform();
			Attach(trans);
			Host.AddRoot(this);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				if (!active || asset || destroyed) return false;
				Transform p = trans.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			Host.Refresh(this);
		}

		internal void SetActiveFlag(bool value) {
			active = value;
		}

		internal void Attach(Component c) {
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Host.Register(c);
			Host.Refresh(this);
			return c;
		}

		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type) {
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T) found.Add((T)(object)c);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() {
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> found = new List<T>();
			Collect(trans, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> found) {
			GameObject go = t.gameObject;
			// A template's objects count as active by their own flag.
			if (!includeInactive && !(go.asset ? go.activeSelf : go.activeInHierarchy)) return;
			foreach (Component c in go.components)
				if (!c.destroyed && c is T) found.Add((T)(object)c);
			foreach (Transform child in t.children.ToArray())
				Collect(child, includeInactive, found);
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value) {
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			SendMessage(methodName, null, options);
		}

		/// <summary>Calls the method on every MonoBehaviour of this object; nothing reaches an inactive object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && Messages.Call(mb, methodName, value, true))
						received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>The first active object with the tag, or null.</summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			return Host.FindTagged(tag);
		}

		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>Finds an active object by name, or by path from a root when the name holds '/'.</summary>
		public static GameObject Find(string name) {
			return Host.FindActive(name);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner == null ? null : owner.transform; } }

		public override string name {
			get { return owner == null ? base.name : owner.name; }
			set { if (owner != null) owner.name = value; }
		}

		public Animation animation { get { return owner.GetComponent<Animation>(); } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (owner != null) Host.Refresh(owner);
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;
	}

	/// <summary>Holds its clips by name; Play names the one playing (nothing moves).</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

		public void AddClip(AnimationClip clip, string newName) {
			clips[newName] = clip;
		}

		public bool Play(string animation) {
			return clips.ContainsKey(animation);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Host.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value) {
			IEnumerator routine = Messages.Routine(this, methodName, value);
			if (routine == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Host.StartCoroutine(this, routine, methodName);
		}

		/// <summary>Stops the coroutines that were started by this name.</summary>
		public void StopCoroutine(string methodName) {
			Host.StopCoroutines(this, methodName);
		}

		public void Invoke(string methodName, float time) {
			Host.Invoke(this, methodName, time);
		}

		public void CancelInvoke() {
			Host.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName) {
			Host.CancelInvoke(this, methodName);
		}

	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		/// <summary>Kept, not applied.</summary>
		public Vector3 localEulerAngles = Vector3.zero;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		/// <summary>Moves this transform under another; with worldPositionStays its world position and scale are kept.</summary>
		public void SetParent(Transform value, bool worldPositionStays) {
			if (value == parentTransform) return;
			Vector3 world = position, scale = lossyScale;
			if (parentTransform != null) parentTransform.children.Remove(this);
			else Host.RemoveRoot(gameObject);
			parentTransform = value;
			if (value != null) {
				value.children.Add(this);
				SetAsset(this, value.gameObject.asset);
			} else {
				Host.AddRoot(gameObject);
			}
			if (worldPositionStays) {
				position = world;
				Vector3 p = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(scale.x, p.x), Div(scale.y, p.y), Div(scale.z, p.z));
			}
			Host.Refresh(gameObject);
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		static void SetAsset(Transform t, bool asset) {
			t.gameObject.asset = asset;
			foreach (Transform c in t.children) SetAsset(c, asset);
		}

		public Vector3 lossyScale {
			get {
				return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
			}
		}

		/// <summary>World position; rotation is not simulated, scale is.</summary>
		public Vector3 position {
			get {
				return parentTransform == null ? localPosition
					: parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
			}
			set {
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 d = value - parentTransform.position, s = parentTransform.lossyScale;
				localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}

		/// <summary>Rotation is not simulated: every transform faces +z.</summary>
		public Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public Transform root {
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		/// <summary>Finds a child by name, or a descendant by a path such as "a/b".</summary>
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) {
			return Find(name);
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}
}
