// Stand-in for the Unity engine's script runtime (the Unity engine is not on this machine): the object
// registry, lifecycle messages found by reflection (Awake, OnEnable, Start, Update, ...), SendMessage,
// coroutines, Destroy and the player loop that Player (the host hooks) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps the scene's GameObjects, MonoBehaviours and running coroutines in shared static lists
	/// and drives them as Unity's runtime would: lifecycle messages are found by reflection, cached
	/// per type, name and argument count, and sent as each behaviour's awoken, live and started
	/// flags change. Sync and SyncBehaviour react to activation changes. EndLoad finishes a scene
	/// load while loading holds Awake back. Frame runs one tick of fixed steps, Start, Update,
	/// coroutines, LateUpdate and camera rendering.
	/// </summary>
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool loading;
		static double fixedAccumulator;
		static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly HashSet<MethodInfo> withArgs = new HashSet<MethodInfo>();

		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			loading = false;
			fixedAccumulator = 0;
			Physics.Reset();
		}

		#region Messages

		/// <summary>The most derived method of that name (any access level) taking argc or no parameters.</summary>
		internal static MethodInfo FindMessage(Type type, string name, int argc)
		{
			if (messages.TryGetValue((type, name, argc), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo none = null;
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					int n = m.GetParameters().Length;
					if (n == argc && argc > 0)
						found = m;
					else if (n == 0)
						none = m;
				}
				found = found ?? none;
			}
			if (found != null && found.GetParameters().Length > 0)
				withArgs.Add(found);
			return messages[(type, name, argc)] = found;
		}

		/// <summary>Sends a message to one behaviour; an exception is logged and the caller goes on.</summary>
		internal static bool Call(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMessage(b.GetType(), name, hasArg ? 1 : 0);
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(b, withArgs.Contains(m) ? new[] { arg } : null);
				if (result is IEnumerator routine)
					StartCoroutine(b, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		/// <summary>To every script of an active object (disabled ones too, as in Unity).</summary>
		internal static void SendMessage(GameObject go, string name, object arg, bool hasArg)
		{
			if (!go.activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed)
					received |= Call(b, name, arg, hasArg);
			if (!received)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		/// <summary>Sends a message to every behaviour of the object (used for physics messages).</summary>
		internal static void Broadcast(GameObject go, string name, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && b.live && !b.destroyed)
					Call(b, name, arg, true);
		}

		#endregion

		#region Lifecycle

		/// <summary>Brings every behaviour of the subtree in line with its active state (Awake, OnEnable, OnDisable).</summary>
		internal static void Sync(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b)
					SyncBehaviour(b);
			foreach (Transform child in go.transform.children.ToArray())
				Sync(child.gameObject);
		}

		internal static void SyncBehaviour(MonoBehaviour b)
		{
			if (b.destroyed)
				return;
			if (!b.awoken)
			{
				if (loading || !b.gameObject.activeInHierarchy)
					return;
				b.awoken = true;
				Call(b, "Awake");
			}
			bool want = !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
			if (want && !b.live)
			{
				b.live = true;
				Call(b, "OnEnable");
			}
			else if (!want && b.live)
			{
				b.live = false;
				Call(b, "OnDisable");
				if (!b.gameObject.activeInHierarchy)
					StopCoroutines(b);
			}
		}

		/// <summary>End of a scene load: Awake on every active object in creation order, then OnEnable.</summary>
		internal static void EndLoad()
		{
			loading = false;
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b && !b.awoken && !b.destroyed && go.activeInHierarchy)
					{
						b.awoken = true;
						Call(b, "Awake");
					}
			foreach (MonoBehaviour b in behaviours.ToArray())
				SyncBehaviour(b);
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null)
				return;
			if (obj is GameObject go)
			{
				go.SetActive(false);
				go.transform.SetParent(null, false);
				DestroyTree(go);
			}
			else if (obj is Transform t)
				Destroy(t.gameObject);
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b)
				{
					b.enabled = false;
					if (b.awoken)
						Call(b, "OnDestroy");
					behaviours.Remove(b);
					StopCoroutines(b);
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else
				obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b)
				{
					if (b.awoken)
						Call(b, "OnDestroy");
					behaviours.Remove(b);
					StopCoroutines(b);
				}
			foreach (Transform child in go.transform.children.ToArray())
				DestroyTree(child.gameObject);
			foreach (Component c in go.components)
				c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>Objects of the type (GameObjects or components) as an array of that element type.</summary>
		internal static Object[] Find(Type type, bool includeInactive)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects)
			{
				if (go.destroyed || !includeInactive && !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			Array array = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
			for (int i = 0; i < found.Count; i++)
				array.SetValue(found[i], i);
			return (Object[])array;
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Step(co);
			if (!co.done)
				coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner)
					co.done = true;
			coroutines.RemoveAll(co => co.done);
		}

		/// <summary>Advances a routine until it yields something to wait for, or ends.</summary>
		static void Step(Coroutine co)
		{
			co.wait = null;
			while (co.stack.Count > 0)
			{
				bool more;
				try
				{
					more = co.stack.Peek().MoveNext();
				}
				catch (Exception e)
				{
					// An exception ends the whole routine, nested ones included.
					Debug.LogException(e);
					co.stack.Clear();
					break;
				}
				if (!more)
				{
					co.stack.Pop();
					continue;
				}
				object current = co.stack.Peek().Current;
				if (current is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				co.wait = current;
				if (current is WaitForSeconds w)
					co.until = Time.timeValue + w.seconds;
				else if (current is WaitForSecondsRealtime r)
					co.until = Time.realtimeValue + r.seconds;
				return;
			}
			co.done = true;
		}

		static void TickCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				// Any other yielded value, null or an object of any other type, counts as ready at
				// once and resumes after the next Update, where Unity would hold instructions such
				// as WaitForEndOfFrame or WaitForFixedUpdate for their own point in the loop.
				bool ready = co.wait is WaitForSeconds ? Time.timeValue >= co.until - 1e-9
					: co.wait is WaitForSecondsRealtime ? Time.realtimeValue >= co.until - 1e-9
					: co.wait is Coroutine other ? other.done
					: true;
				if (ready)
					Step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		#endregion

		#region Player loop

		static void RunStarts()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.live && !b.started && !b.destroyed)
				{
					b.started = true;
					Call(b, "Start");
				}
		}

		static void Run(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.live && b.started && !b.destroyed)
					Call(b, message);
		}

		/// <summary>One frame: fixed steps (FixedUpdate, physics, contact messages), Start, Update, coroutines, LateUpdate, then each enabled camera renders.</summary>
		internal static void Frame(float realSeconds)
		{
			Time.BeginFrame(realSeconds);
			RunStarts();
			fixedAccumulator += realSeconds * Time.timeScale;
			int steps = 0;
			// At most 16 fixed steps run per frame, and the accumulator is dropped only when time
			// is still owed after them, which is the one case where steps ends at 17; Unity
			// instead limits catch-up by capping the frame's time at Time.maximumDeltaTime.
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-7 && steps++ < 16)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Time.fixedTimeValue += Time.fixedDeltaTime;
				Run("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			if (steps > 16)
				fixedAccumulator = 0;
			RunStarts();
			Run("Update");
			TickCoroutines();
			Run("LateUpdate");
			foreach (Camera camera in Object.FindObjectsOfType<Camera>())
				if (camera.enabled)
					camera.Render();
			Input.EndFrame();
		}

		#endregion
	}
}
