// Stand-in for UnityEngine's physics (the Unity engine is not on this machine): Rigidbody, Rigidbody2D
// (state only), Collider/BoxCollider as world axis-aligned boxes (rotation ignored), Collision, and a
// plain fixed step: gravity and velocity integration (sub-stepped against tunnelling), push-out from
// solid boxes, and OnTrigger*/OnCollision* Enter/Stay/Exit on both objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool useGravity { get; set; } = true;
		/// <summary>A kinematic body is not moved by velocity or gravity, and is not pushed.</summary>
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1;
	}

	/// <summary>2D body: state only, nothing simulates it.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public bool simulated { get; set; } = true;
		public bool isKinematic { get; set; }
	}

	public class Collider : Component
	{
		static int lastId;
		[NonSerialized] internal int id = ++lastId;
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		/// <summary>The nearest Rigidbody on this object or a parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}
		/// <summary>World axis-aligned box.</summary>
		public Bounds bounds => Box();
		internal virtual Bounds Box() => new Bounds(transform.position, Vector3.zero);
		internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds Box()
		{
			Vector3 s = Vector3.Scale(transform.lossyScale, size);
			return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
		}
	}

	/// <summary>What one side of a solid contact is told about the other.</summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public Rigidbody rigidbody => collider.attachedRigidbody;
		public Vector3 relativeVelocity { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>Extra distance at which resting solid boxes still count as touching.</summary>
		const float ContactOffset = 0.01f;
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		static Dictionary<(Collider, Collider), bool> pairs = new Dictionary<(Collider, Collider), bool>();

		internal static void Reset()
		{
			pairs.Clear();
			gravity = new Vector3(0, -9.81f, 0);
		}

		static bool Overlap(Bounds a, Bounds b, float margin)
		{
			Vector3 d = a.center - b.center, e = a.extents + b.extents;
			return Math.Abs(d.x) < e.x + margin && Math.Abs(d.y) < e.y + margin && Math.Abs(d.z) < e.z + margin;
		}

		static (Collider, Collider) Key(Collider a, Collider b) => a.id < b.id ? (a, b) : (b, a);

		/// <summary>One fixed step: integrate, collect touching pairs, send Exit, Enter and Stay messages.</summary>
		internal static void Step(float dt)
		{
			List<Collider> colliders = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled)
							colliders.Add(col);
						else if (c is Rigidbody rb)
							bodies.Add(rb);
			World world = new World { colliders = colliders };
			foreach (Collider c in colliders)
			{
				world.owner[c] = c.attachedRigidbody;
				world.box[c] = c.Box();
			}
			foreach (Rigidbody body in bodies)
				if (!body.isKinematic)
					Move(body, dt, world);
			foreach (Collider a in colliders)
				if (world.owner[a] != null)
					foreach (Collider b in colliders)
						if (b != a && world.owner[b] != world.owner[a] && !world.touching.ContainsKey(Key(a, b)))
						{
							// Solid contacts need a moving body on one side; a trigger needs any body.
							bool trigger = a.isTrigger || b.isTrigger;
							if ((trigger || world.Dynamic(a) || world.Dynamic(b)) && Overlap(world.box[a], world.box[b], trigger ? 0 : ContactOffset))
								world.touching[Key(a, b)] = trigger;
						}

			foreach (var pair in pairs)
				if (!world.touching.ContainsKey(pair.Key))
					Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
			foreach (var pair in world.touching)
				if (pair.Key.Item1.Live && pair.Key.Item2.Live)
					Send(pair.Key.Item1, pair.Key.Item2, pair.Value, pairs.ContainsKey(pair.Key) ? "Stay" : "Enter");
			pairs = world.touching;
		}

		/// <summary>The colliders of one step, their bodies and world boxes, and the pairs found touching (true: trigger).</summary>
		class World
		{
			internal List<Collider> colliders;
			internal Dictionary<Collider, Rigidbody> owner = new Dictionary<Collider, Rigidbody>();
			internal Dictionary<Collider, Bounds> box = new Dictionary<Collider, Bounds>();
			internal Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();
			internal bool Dynamic(Collider c) => owner[c] != null && !owner[c].isKinematic;
		}

		/// <summary>
		/// Moves a dynamic body in sub-steps no longer than half its smallest box side, pushing it out of solid
		/// boxes along the axis of least penetration and stopping its velocity into them.
		/// </summary>
		static void Move(Rigidbody body, float dt, World world)
		{
			if (body.useGravity)
				body.velocity += gravity * dt;
			List<Collider> own = world.colliders.FindAll(c => world.owner[c] == body);
			float smallest = float.MaxValue;
			foreach (Collider c in own)
			{
				Vector3 s = world.box[c].size;
				smallest = Math.Min(smallest, Math.Min(s.x, Math.Min(s.y, s.z)));
			}
			Vector3 delta = body.velocity * dt;
			int n = own.Count == 0 || smallest <= 1e-4f ? 1 : (int)Math.Min(64, Math.Ceiling(delta.magnitude / (smallest / 2)));
			n = Math.Max(n, 1);
			Transform t = body.transform;
			for (int i = 0; i < n; i++)
			{
				t.position += delta / n;
				foreach (Collider a in own)
				{
					Bounds ba = world.box[a] = a.Box();
					foreach (Collider b in world.colliders)
					{
						Bounds bb = world.box[b];
						if (world.owner[b] == body || !Overlap(ba, bb, 0))
							continue;
						bool trigger = a.isTrigger || b.isTrigger;
						world.touching[Key(a, b)] = trigger;
						if (trigger)
							continue;
						// Axis of least penetration, and the direction that separates a from b.
						Vector3 d = ba.center - bb.center, e = ba.extents + bb.extents;
						int axis = 0;
						float best = float.MaxValue;
						for (int k = 0; k < 3; k++)
						{
							float p = e[k] - Math.Abs(d[k]);
							if (p < best)
							{
								best = p;
								axis = k;
							}
						}
						float sign = d[axis] >= 0 ? 1 : -1;
						Vector3 push = Vector3.zero;
						push[axis] = sign * best;
						t.position += push;
						ba = world.box[a] = a.Box();
						Vector3 v = body.velocity;
						if (v[axis] * sign < 0)
						{
							v[axis] = 0;
							body.velocity = v;
						}
						if (delta[axis] * sign < 0)
							delta[axis] = 0;
					}
				}
			}
			foreach (Collider a in own)
				world.box[a] = a.Box();
		}

		static void Send(Collider a, Collider b, bool trigger, string phase)
		{
			if (trigger)
			{
				Deliver(a, "OnTrigger" + phase, b);
				Deliver(b, "OnTrigger" + phase, a);
			}
			else
			{
				Vector3 va = a.attachedRigidbody != null ? a.attachedRigidbody.velocity : Vector3.zero;
				Vector3 vb = b.attachedRigidbody != null ? b.attachedRigidbody.velocity : Vector3.zero;
				Deliver(a, "OnCollision" + phase, new Collision { collider = b, relativeVelocity = vb - va });
				Deliver(b, "OnCollision" + phase, new Collision { collider = a, relativeVelocity = va - vb });
			}
		}

		/// <summary>To the collider's object and, when another, the object of its rigidbody.</summary>
		static void Deliver(Collider to, string message, object arg)
		{
			if (to.gameObject == null || !to.gameObject.activeInHierarchy)
				return;
			Engine.Broadcast(to.gameObject, message, arg);
			Rigidbody body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject && body.gameObject.activeInHierarchy)
				Engine.Broadcast(body.gameObject, message, arg);
		}
	}
}
