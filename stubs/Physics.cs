// Stand-in for the Unity engine's physics: a plain step, run every frame right after
// FixedUpdate, that moves rigid bodies by their forces and gravity, answers ray and line casts
// against world-aligned boxes and spheres, and sends trigger and collision messages for
// overlapping colliders. It is not a physics engine: nothing is pushed apart, and there is no
// friction and no contact solving.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Only Force and Impulse exist in this stub; Unity's ForceMode also has Acceleration and
	/// VelocityChange.
	/// </summary>
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public bool useGravity = true;
		public Vector3 centerOfMass = Vector3.zero;
		Vector3 linear, angular, force, torque;
		bool sleeping;

		public Vector3 velocity { get { return linear; } set { linear = value; if (value != Vector3.zero) sleeping = false; } }
		public Vector3 angularVelocity { get { return angular; } set { angular = value; if (value != Vector3.zero) sleeping = false; } }
		/// <summary>A plain inertia from the mass, the same about every axis.</summary>
		public float inertia { get { return mass * 0.2f; } }
		Vector3 worldCenter { get { return transform.TransformPoint(centerOfMass); } }

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode)
		{
			sleeping = false;
			switch (mode)
			{
				case ForceMode.Force: force += f; break;
				case ForceMode.Impulse: linear += f / mass; break;
			}
		}
		public void AddRelativeTorque(Vector3 t) { sleeping = false; torque += transform.TransformDirection(t); }
		public void AddForceAtPosition(Vector3 f, Vector3 position)
		{
			sleeping = false;
			force += f;
			torque += Vector3.Cross(position - worldCenter, f);
		}
		public Vector3 GetPointVelocity(Vector3 point) { return linear + Vector3.Cross(angular, point - worldCenter); }
		public void Sleep() { sleeping = true; linear = angular = force = torque = Vector3.zero; }
		public bool IsSleeping() { return sleeping; }

		internal void Step(float dt)
		{
			if (sleeping) return;
			linear += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			angular += torque / inertia * dt;
			force = torque = Vector3.zero;
			Vector3 c = worldCenter + linear * dt;
			Quaternion r = transform.rotation;
			float w = angular.magnitude;
			if (w > 1e-6f) r = Quaternion.AngleAxis(w * dt * 180f / Mathf.PI, angular) * r;
			transform.rotation = r;
			transform.position = c - r * centerOfMass;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		/// <summary>The Rigidbody on this object or the nearest parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}

		internal virtual Vector3 Center { get { return transform.position; } }
		/// <summary>Half extents of the world-aligned box, or the radius in x for a sphere.</summary>
		internal virtual Vector3 Extents { get { return Vector3.zero; } }
		internal virtual bool IsSphere { get { return false; } }
	}

	/// <summary>A box aligned with the world axes at its object's position.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Vector3 Center { get { return transform.TransformPoint(center); } }
		/// <summary>
		/// The box ignores its object's rotation and scale, unlike Unity, whose BoxCollider turns
		/// and scales with its transform.
		/// </summary>
		internal override Vector3 Extents { get { return size / 2; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Vector3 Center { get { return transform.TransformPoint(center); } }
		/// <summary>
		/// The radius is not scaled by the transform, unlike Unity, where a sphere grows with its
		/// object's largest scale axis.
		/// </summary>
		internal override Vector3 Extents { get { return new Vector3(radius, radius, radius); } }
		internal override bool IsSphere { get { return true; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	/// <summary>
	/// Only the other collider is carried; Unity's Collision also gives contact points and relative
	/// velocity.
	/// </summary>
	public class Collision
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<Tuple<Collider, Collider>> ignored = new HashSet<Tuple<Collider, Collider>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		public static void IgnoreCollision(Collider a, Collider b)
		{
			ignored.Add(Tuple.Create(a, b));
			ignored.Add(Tuple.Create(b, a));
		}

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Host.Objects)
				if (go.activeSelf)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed) list.Add((Collider)c);
			return list;
		}

		/// <summary>
		/// Unlike Unity, maxDistance has no default, and the default mask of -1 also keeps the
		/// Ignore Raycast layer, which Unity's default raycast skips.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask = -1)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t = c.IsSphere ? RaySphere(origin, d, c.Center, c.Extents.x) : RayBox(origin, d, c.Center, c.Extents);
				if (t >= 0 && t <= maxDistance && t < best)
				{
					best = t;
					hit.collider = c;
					hit.distance = t;
					hit.point = origin + d * t;
				}
			}
			return hit.collider != null;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask = -1)
		{
			return Raycast(start, end - start, out hit, (end - start).magnitude, layerMask);
		}

		// A ray that starts inside a shape does not hit it. -1 means no hit.
		static float RayBox(Vector3 o, Vector3 d, Vector3 c, Vector3 e)
		{
			float near = float.MinValue, far = float.MaxValue;
			float[] os = { o.x - c.x, o.y - c.y, o.z - c.z }, ds = { d.x, d.y, d.z }, es = { e.x, e.y, e.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (Math.Abs(os[i]) > es[i]) return -1;
					continue;
				}
				float t1 = (-es[i] - os[i]) / ds[i], t2 = (es[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : -1;
		}

		static float RaySphere(Vector3 o, Vector3 d, Vector3 c, float r)
		{
			Vector3 m = o - c;
			float b = Vector3.Dot(m, d), q = m.sqrMagnitude - r * r;
			if (q <= 0) return -1;
			float disc = b * b - q;
			if (disc < 0 || b > 0) return -1;
			return -b - (float)Math.Sqrt(disc);
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a.IsSphere && b.IsSphere)
			{
				float r = a.Extents.x + b.Extents.x;
				return (a.Center - b.Center).sqrMagnitude <= r * r;
			}
			if (a.IsSphere || b.IsSphere)
			{
				Collider s = a.IsSphere ? a : b, box = a.IsSphere ? b : a;
				Vector3 c = s.Center, bc = box.Center, e = box.Extents;
				Vector3 p = new Vector3(Mathf.Clamp(c.x, bc.x - e.x, bc.x + e.x), Mathf.Clamp(c.y, bc.y - e.y, bc.y + e.y), Mathf.Clamp(c.z, bc.z - e.z, bc.z + e.z));
				return (p - c).sqrMagnitude <= s.Extents.x * s.Extents.x;
			}
			Vector3 d = a.Center - b.Center, s2 = a.Extents + b.Extents;
			return Math.Abs(d.x) <= s2.x && Math.Abs(d.y) <= s2.y && Math.Abs(d.z) <= s2.z;
		}

		/// <summary>Moves the bodies, then sends the messages of the pairs that began, stayed or ended touching.</summary>
		internal static void Step()
		{
			foreach (GameObject go in Host.Objects.ToArray())
				if (go.activeSelf && go.rigidbody) go.rigidbody.Step(Time.fixedDeltaTime);
			List<Collider> all = Colliders();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if ((!a.attachedRigidbody && !b.attachedRigidbody) || ignored.Contains(Tuple.Create(a, b))) continue;
					if (Overlap(a, b)) now.Add(Tuple.Create(a, b));
				}
			foreach (Tuple<Collider, Collider> p in now)
				Notify(p.Item1, p.Item2, touching.Contains(p) ? "Stay" : "Enter");
			foreach (Tuple<Collider, Collider> p in touching)
				if (!now.Contains(p) && p.Item1 && p.Item2) Notify(p.Item1, p.Item2, "Exit");
			touching = now;
		}

		static void Notify(Collider a, Collider b, string phase)
		{
			bool trigger = a.isTrigger || b.isTrigger;
			// Triggers never get OnTriggerStay in this stub, while Unity sends it every physics
			// step for as long as they overlap.
			if (trigger && phase == "Stay") return;
			Send(a, b, trigger, phase);
			Send(b, a, trigger, phase);
		}

		// To the collider's object and to the object that carries its Rigidbody.
		static void Send(Collider self, Collider other, bool trigger, string phase)
		{
			object arg = trigger ? (object)other : new Collision { collider = other };
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			Host.Send(self.gameObject, message, arg);
			Rigidbody body = self.attachedRigidbody;
			if (body && body.gameObject != self.gameObject) Host.Send(body.gameObject, message, arg);
		}
	}
}
