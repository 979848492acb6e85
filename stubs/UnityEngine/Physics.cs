// Stand-in for the Unity engine: colliders, CharacterController.Move, triggers/collision callbacks, Raycast, LayerMask (axis-aligned boxes, no forces).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody => go.GetComponentInParent<Rigidbody>();
		/// <summary>World axis-aligned box around the collider.</summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		internal bool Live => enabled && !destroyed && go.activeInHierarchy;

		/// <summary>AABB of the rotated, scaled local box (center, size) of transform t.</summary>
		internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
		{
			Quaternion r = t.rotation;
			Vector3 s = t.lossyScale, h = Vector3.Scale(size, s) * 0.5f;
			Vector3 a = r * new Vector3(h.x, 0, 0), b = r * new Vector3(0, h.y, 0), c = r * new Vector3(0, 0, h.z);
			var ext = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
			return new Bounds(t.position + r * Vector3.Scale(center, s), ext * 2);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds => Box(transform, center, size);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		/// <summary>
		/// The sphere's box is built from a rotated cube scaled on each axis, so a rotated or
		/// unevenly scaled sphere gets a different box than in Unity. There, a sphere's bounds stay
		/// center ± radius times the largest scale axis on every axis.
		/// </summary>
		public override Bounds bounds => Box(transform, center, Vector3.one * radius * 2);
	}

	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float height = 2, radius = 0.5f, stepOffset = 0.3f, skinWidth = 0.08f, slopeLimit = 45;
		bool grounded;
		Vector3 vel;
		CollisionFlags flags;
		public bool isGrounded => grounded;
		public Vector3 velocity => vel;
		public CollisionFlags collisionFlags => flags;
		/// <summary>center ± (radius, height/2, radius) around transform.TransformPoint(center); rotation and scale ignored.</summary>
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), new Vector3(radius * 2, height, radius * 2));

		/// <summary>Moves through the solid colliders: y first, then x, then z, stepping up low boxes.
		/// Sends OnControllerColliderHit for each blocking collider during the call.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			if (!Live) return CollisionFlags.None;
			const float eps = 1e-4f;
			var t = transform;
			Vector3 start = t.TransformPoint(center), p = start, h = new Vector3(radius, height * 0.5f, radius);
			var pad = new Vector3(Math.Abs(motion.x), Math.Abs(motion.y), Math.Abs(motion.z)) + Vector3.one * (stepOffset + 0.1f);
			var region = new Bounds(start + motion * 0.5f, h * 2 + pad * 2);
			var solids = new List<(Collider c, Bounds b)>();
			foreach (var c in PlayerLoop.colliders)
			{
				if (c.isTrigger || !c.Live || c == this) continue;
				var b = c.bounds;
				if (b.Intersects(region) && !c.transform.IsChildOf(t)) solids.Add((c, b));
			}
			var hits = new List<ControllerColliderHit>();
			var fl = CollisionFlags.None;
			bool down = false;
			void Hit(Collider c, Bounds b, int axis, float dir)
			{
				var n = Vector3.zero;
				n[axis] = -Math.Sign(dir);
				var pt = p;
				for (int k = 0; k < 3; k++) pt[k] = k == axis ? (dir > 0 ? b.min[k] : b.max[k]) : Mathf.Clamp(p[k], b.min[k], b.max[k]);
				if (!hits.Exists(x => x.collider == c))
					hits.Add(new ControllerColliderHit { controller = this, collider = c, point = pt, normal = n, moveDirection = motion.normalized, moveLength = motion.magnitude });
			}
			// nearest blocking box along one axis: returns the allowed move and the blocker
			(float, Collider, Bounds) Sweep(Vector3 at, int axis, float d)
			{
				float best = d; Collider bc = null; Bounds bb = default;
				foreach (var (c, b) in solids)
				{
					bool across = true;
					for (int k = 0; k < 3; k++)
						if (k != axis && !(at[k] - h[k] < b.max[k] - eps && at[k] + h[k] > b.min[k] + eps)) { across = false; break; }
					if (!across) continue;
					if (d > 0)
					{
						float gap = b.min[axis] - (at[axis] + h[axis]);
						if (gap >= -eps && gap < best) { best = Math.Max(gap, 0); bc = c; bb = b; }
					}
					else
					{
						float gap = b.max[axis] - (at[axis] - h[axis]);
						if (gap <= eps && gap > best) { best = Math.Min(gap, 0); bc = c; bb = b; }
					}
				}
				return (best, bc, bb);
			}
			bool Free(Vector3 at)
			{
				foreach (var (_, b) in solids)
					if (at.x - h.x < b.max.x - eps && at.x + h.x > b.min.x + eps && at.y - h.y < b.max.y - eps && at.y + h.y > b.min.y + eps
						&& at.z - h.z < b.max.z - eps && at.z + h.z > b.min.z + eps) return false;
				return true;
			}
			if (motion.y != 0)
			{
				var (m, c, b) = Sweep(p, 1, motion.y);
				p.y += m;
				if (c != null)
				{
					Hit(c, b, 1, motion.y);
					if (motion.y < 0) { fl |= CollisionFlags.Below; down = true; } else fl |= CollisionFlags.Above;
				}
			}
			foreach (int axis in new[] { 0, 2 })
			{
				float d = motion[axis];
				if (d == 0) continue;
				var (m, c, b) = Sweep(p, axis, d);
				if (c != null)
				{
					float rise = b.max.y - (p.y - h.y);
					var up = p; up.y = b.max.y + h.y;
					if (rise > eps && rise <= stepOffset && Free(up))
					{
						p = up;
						(m, c, b) = Sweep(p, axis, d);
					}
				}
				p[axis] += m;
				if (c != null) { Hit(c, b, axis, d); fl |= CollisionFlags.Sides; }
			}
			t.position += p - start;
			vel = Time.deltaTime > 0 ? (p - start) / Time.deltaTime : Vector3.zero;
			grounded = down;
			flags = fl;
			foreach (var hit in hits)
				if (!destroyed && go.activeInHierarchy)
					foreach (var c in go.comps.ToArray())
						if (c is MonoBehaviour mb && !mb.destroyed) Msg.Send(mb, "OnControllerColliderHit", hit, true);
			return fl;
		}
	}

	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}

	/// <summary>State only: nothing moves by physics.</summary>
	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
		public bool isKinematic, useGravity = true;
		public Vector3 velocity;
		public float mass = 1;
	}

	public class ControllerColliderHit
	{
		public CharacterController controller { get; set; }
		public Collider collider { get; set; }
		public GameObject gameObject => collider?.gameObject;
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public Vector3 moveDirection { get; set; }
		public float moveLength { get; set; }
	}

	public class Collision
	{
		public Collider collider { get; set; }
		public GameObject gameObject => collider?.gameObject;
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
		public Vector3 relativeVelocity { get; set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
	}

	public struct LayerMask
	{
		/// <summary>Layer names by index; the host fills the game's layers.</summary>
		public static string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(layerNames, name);
		public static string LayerToName(int layer) => layer >= 0 && layer < layerNames.Length ? layerNames[layer] : "";
		public static int GetMask(params string[] names)
		{
			int m = 0;
			foreach (var n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
			return m;
		}
	}

	public static class Physics
	{
		/// <summary>
		/// DefaultRaycastLayers is -1 here, so the Ignore Raycast layer is hit by default. In Unity
		/// it is -5, which leaves that layer out.
		/// </summary>
		public const int AllLayers = -1, DefaultRaycastLayers = -1;

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(origin, direction, out _, maxDistance, layerMask);
		/// <summary>Nearest hit against the world boxes of enabled colliders (triggers too) on active objects in the mask.
		/// A ray starting inside a collider does not hit it.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			bool any = false;
			foreach (var h in Cast(origin, direction, maxDistance, layerMask))
				if (!any || h.distance < hitInfo.distance) { hitInfo = h; any = true; }
			return any;
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Cast(origin, direction, maxDistance, layerMask).ToArray();

		static List<RaycastHit> Cast(Vector3 o, Vector3 dir, float maxDistance, int mask)
		{
			var r = new List<RaycastHit>();
			var d = dir.normalized;
			if (d == Vector3.zero) return r;
			foreach (var c in PlayerLoop.colliders)
			{
				if (!c.Live || (mask & (1 << c.go.layer)) == 0) continue;
				var b = c.bounds;
				Vector3 lo = b.min, hi = b.max;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f) { miss = o[i] < lo[i] || o[i] > hi[i]; continue; }
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					if (t1 > t2) (t1, t2) = (t2, t1);
					if (t1 > tmin) { tmin = t1; axis = i; }
					tmax = Math.Min(tmax, t2);
				}
				if (miss || axis < 0 || tmin > tmax || tmin < 0 || tmin > maxDistance) continue;
				var n = Vector3.zero;
				n[axis] = d[axis] > 0 ? -1 : 1;
				r.Add(new RaycastHit { collider = c, distance = tmin, point = o + d * tmin, normal = n });
			}
			return r;
		}

		// ---- trigger and collision callbacks, once a frame ----
		static Dictionary<(Collider, Collider), bool> triggers = new(), contacts = new();

		internal static void Step()
		{
			var live = new List<(Collider c, Bounds b, Rigidbody rb)>();
			foreach (var c in PlayerLoop.colliders) if (c.Live) live.Add((c, c.bounds, c.attachedRigidbody));
			var nowT = new Dictionary<(Collider, Collider), bool>();
			var nowC = new Dictionary<(Collider, Collider), bool>();
			foreach (var a in live)
			{
				bool cc = a.c is CharacterController;
				if (!cc && a.rb == null) continue;
				foreach (var b in live)
				{
					if (a.c == b.c || a.c.go == b.c.go || (a.rb != null && a.rb == b.rb)) continue;
					bool trig = a.c.isTrigger || b.c.isTrigger;
					// Kinematic bodies are not told apart here, so a kinematic Rigidbody touching
					// a static collider gets collision callbacks, which Unity does not send.
					if (!trig && a.rb == null) continue;
					if (cc && b.c.transform.IsChildOf(a.c.transform)) continue;
					if (!Overlap(a.b, b.b)) continue;
					var key = a.c.id < b.c.id ? (a.c, b.c) : (b.c, a.c);
					(trig ? nowT : nowC)[key] = true;
				}
			}
			Dispatch(triggers, nowT, "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit", false);
			Dispatch(contacts, nowC, "OnCollisionEnter", "OnCollisionStay", "OnCollisionExit", true);
			triggers = nowT;
			contacts = nowC;
		}
		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 a0 = a.min, a1 = a.max, b0 = b.min, b1 = b.max;
			return a0.x < b1.x && a1.x > b0.x && a0.y < b1.y && a1.y > b0.y && a0.z < b1.z && a1.z > b0.z;
		}
		static void Dispatch(Dictionary<(Collider, Collider), bool> before, Dictionary<(Collider, Collider), bool> now, string enter, string stay, string exit, bool collision)
		{
			foreach (var (a, b) in now.Keys)
			{
				string m = before.ContainsKey((a, b)) ? stay : enter;
				Send(a, b, m, collision);
				Send(b, a, m, collision);
			}
			foreach (var (a, b) in before.Keys)
				if (!now.ContainsKey((a, b))) { Send(a, b, exit, collision); Send(b, a, exit, collision); }
		}
		static void Send(Collider to, Collider other, string message, bool collision)
		{
			if (to.destroyed || other.destroyed || !to.go.activeInHierarchy) return;
			// The Collision carries only the other collider, with relativeVelocity left at zero
			// and no contact points, unlike Unity, which fills both.
			object arg = collision ? new Collision { collider = other } : other;
			foreach (var c in to.go.comps.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Msg.Send(mb, message, arg, true);
		}
	}
}
