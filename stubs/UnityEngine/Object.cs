// Stand-in for UnityEngine's object model (the Unity engine is not on this machine): Object with Unity's
// null semantics, GameObject with its components and active state, Component, Behaviour, MonoBehaviour
// with coroutines, and the inspector attributes. Lifecycle messages are sent by Engine (Player.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Models Unity's object graph: an Object counts as null once its destroyed flag is set, a
	/// GameObject keeps its Transform as component 0 and registers itself with Engine, and adding a
	/// MonoBehaviour, SetActive and enabled hand the affected behaviours to Engine so it sends
	/// Awake, OnEnable and OnDisable; Destroy goes straight to Engine.Destroy.
	/// </summary>
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	/// <summary>Base of every engine object. A destroyed object compares equal to null and is false.</summary>
	public class Object
	{
		[NonSerialized] string objectName = "";
		[NonSerialized] internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }
		public HideFlags hideFlags { get; set; }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";

		/// <summary>Deep copy of a GameObject (or of a component's GameObject) with its children and components.</summary>
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static Object Instantiate(Object original) => Cloner.Clone(original);

		/// <summary>
		/// Destruction happens at once, with OnDestroy sent and the object null from this call on;
		/// Unity's Destroy waits until the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj) => Engine.Destroy(obj);
		/// <summary>
		/// The delay t is ignored, so the object is destroyed immediately rather than after t
		/// seconds as in Unity.
		/// </summary>
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj);
		public static void DestroyImmediate(Object obj) => Engine.Destroy(obj);
		/// <summary>There is only one scene, so this only keeps the object alive (as everything is).</summary>
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>Loaded objects of the type on active GameObjects; the array has the requested element type.</summary>
		public static Object[] FindObjectsOfType(Type type) => Engine.Find(type, false);
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])Engine.Find(typeof(T), false);
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			this.components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
			foreach (Type type in components)
				AddComponent(type);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

		/// <summary>Runs OnEnable/OnDisable over the subtree (and Awake on first activation).</summary>
		public void SetActive(bool value)
		{
			if (active == value || destroyed)
				return;
			active = value;
			Engine.Sync(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && !(transform is RectTransform))
				return transform.ReplaceWith(new RectTransform());
			if (type == typeof(Transform) || type == typeof(RectTransform))
				return transform;
			Component c = AddRaw(type);
			if (c is MonoBehaviour b)
				Engine.SyncBehaviour(b);
			return c;
		}

		/// <summary>Attaches a new component without sending it any message.</summary>
		internal Component AddRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b)
				Engine.behaviours.Add(b);
			return c;
		}

		public T GetComponent<T>()
		{
			if (!typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsInterface)
				throw new ArgumentException("GetComponent: " + typeof(T).Name + " is neither a component nor an interface");
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T t)
					list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		/// <summary>Self first, then children depth-first in sibling order; inactive objects only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.components)
				if (c is T t)
					list.Add(t);
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, includeInactive, list);
		}

		public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false);
		public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value, true);
		/// <summary>
		/// options is ignored, so a missing receiver is logged as an error even with
		/// DontRequireReceiver, which in Unity silences it.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.SendMessage(this, methodName, value, true);

		/// <summary>The first active object with this name.</summary>
		public static GameObject Find(string name)
		{
			// Names are compared whole, so a path such as "Parent/Child" finds nothing, whereas
			// Unity's Find follows such a path through the hierarchy.
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectRef;

		public GameObject gameObject { get => gameObjectRef; internal set => gameObjectRef = value; }
		public Transform transform => gameObjectRef.transform;
		public override string name { get => gameObjectRef.name; set => gameObjectRef.name = value; }
		public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }
		public bool CompareTag(string t) => gameObjectRef.tag == t;

		public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
		public Component GetComponent(Type type) => gameObjectRef.GetComponent(type);
		public T[] GetComponents<T>() => gameObjectRef.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObjectRef.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => gameObjectRef.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName) => gameObjectRef.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObjectRef.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		/// <summary>Turning a script off or on sends OnDisable/OnEnable while its object is active.</summary>
		public bool enabled
		{
			get => enabledValue;
			set
			{
				if (enabledValue == value)
					return;
				enabledValue = value;
				if (this is MonoBehaviour b && gameObjectRef != null)
					Engine.SyncBehaviour(b);
			}
		}
		public bool isActiveAndEnabled => enabledValue && gameObjectRef != null && gameObjectRef.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, live, started;

		/// <summary>Runs the routine up to its first yield now, then once a frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(this);
		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }

	/// <summary>A running routine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal bool done;
	}

	/// <summary>Waits in scaled time (timeScale 0 holds it).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Waits in real time, ignoring timeScale.</summary>
	public class WaitForSecondsRealtime
	{
		internal float seconds;
		public WaitForSecondsRealtime(float time) { seconds = time; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
	[AttributeUsage(AttributeTargets.Field)]
	public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// The type argument is dropped, so adding the script does not add the required component as
	/// Unity does.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
