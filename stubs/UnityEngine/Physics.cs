// Stand-in for Unity's Physics (raycasts, overlaps, rigidbody step, trigger/collision messages), RaycastHit, Collision, ContactPoint.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		Vector3 m_point;
		Vector3 m_normal;
		float m_distance;
		Collider m_collider;

		internal void Set(Collider collider, Vector3 point, Vector3 normal, float distance)
		{
			m_collider = collider;
			m_point = point;
			m_normal = normal;
			m_distance = distance;
		}

		public Vector3 point { get { return m_point; } set { m_point = value; } }
		public Vector3 normal { get { return m_normal; } set { m_normal = value; } }
		public float distance { get { return m_distance; } set { m_distance = value; } }
		public Collider collider { get { return m_collider; } }
		public Rigidbody rigidbody { get { return m_collider != null ? m_collider.attachedRigidbody : null; } }

		// the rigidbody's transform when the collider has one, else the collider's
		public Transform transform
		{
			get
			{
				Rigidbody rb = rigidbody;
				if (rb != null)
					return rb.transform;
				return m_collider != null ? m_collider.transform : null;
			}
		}
	}

	public struct ContactPoint
	{
		internal Vector3 m_point;
		internal Vector3 m_normal;
		internal Collider m_this;
		internal Collider m_other;

		public Vector3 point { get { return m_point; } }
		public Vector3 normal { get { return m_normal; } }
		public Collider thisCollider { get { return m_this; } }
		public Collider otherCollider { get { return m_other; } }
	}

	// what a receiver of OnCollisionEnter/Stay/Exit learns about the other collider
	public class Collision
	{
		internal Collider m_collider;
		internal Vector3 m_relative_velocity;
		internal ContactPoint[] m_contacts;

		public Collider collider { get { return m_collider; } }
		public GameObject gameObject { get { return m_collider != null ? m_collider.gameObject : null; } }
		public Rigidbody rigidbody { get { return m_collider != null ? m_collider.attachedRigidbody : null; } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : (m_collider != null ? m_collider.transform : null); } }
		public Vector3 relativeVelocity { get { return m_relative_velocity; } }
		public ContactPoint[] contacts { get { return m_contacts; } }

		public IEnumerator GetEnumerator()
		{
			return m_contacts.GetEnumerator();
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// trigger and collision pairs overlapping at the last step, keyed by the two colliders' ids
		static Dictionary<long, Collider[]> s_triggers = new Dictionary<long, Collider[]>();
		static Dictionary<long, Collider[]> s_collisions = new Dictionary<long, Collider[]>();

		static List<Collider> Live(int layerMask)
		{
			List<Collider> res = new List<Collider>();
			foreach (Collider c in Engine.ActiveComponents<Collider>())
				if (c.IsLive() && (layerMask & (1 << c.gameObject.layer)) != 0)
					res.Add(c);
			return res;
		}

		// ----------------------------------------------------------------------------------------------------------
		// queries

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, distance, layerMask);
		}

		// the nearest hit wins; triggers are hit too (Unity 3); a ray that starts inside a collider does not hit it
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit h in Cast(origin, direction, distance, layerMask))
				if (!found || h.distance < hitInfo.distance)
				{
					hitInfo = h;
					found = true;
				}
			return found;
		}

		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray.origin, ray.direction, out hit, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(ray.origin, ray.direction, distance, layerMask);
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(origin, direction, distance, layerMask);
			// Hits come back sorted nearest first in this stub, unlike Unity's RaycastAll, which
			// gives its hits in no set order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> res = new List<RaycastHit>();
			if (direction.sqrMagnitude == 0f || distance < 0f)
				return res;
			Vector3 dir = direction.normalized;
			foreach (Collider c in Live(layerMask))
			{
				float t;
				Vector3 normal;
				if (c.IntersectRay(origin, dir, out t, out normal) && t <= distance)
				{
					RaycastHit h = new RaycastHit();
					h.Set(c, origin + dir * t, normal, t);
					res.Add(h);
				}
			}
			return res;
		}

		// as Unity 3, tested against the colliders' bounding boxes
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> res = new List<Collider>();
			foreach (Collider c in Live(layerMask))
			{
				Bounds b = c.bounds;
				Vector3 p = Vector3.Max(b.min, Vector3.Min(b.max, position));
				if ((p - position).sqrMagnitude <= radius * radius)
					res.Add(c);
			}
			return res.ToArray();
		}

		// ----------------------------------------------------------------------------------------------------------
		// the step

		// shapes meet: sphere-sphere exact, sphere-box on the oriented box, other pairs by world bounding boxes
		static bool Overlap(Collider a, Collider b, Bounds ba, Bounds bb)
		{
			if (!ba.Intersects(bb))
				return false;
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa == null && sb != null)
			{
				sa = sb;
				sb = null;
				b = a;
			}
			if (sa == null)
				return true;
			Vector3 c = sa.WorldCenter();
			float r = sa.WorldRadius();
			if (sb != null)
			{
				float rr = r + sb.WorldRadius();
				return (sb.WorldCenter() - c).sqrMagnitude <= rr * rr;
			}
			if (b is BoxCollider)
				return (b.ClosestPoint(c) - c).sqrMagnitude <= r * r;
			return true;
		}

		static Vector3 Velocity(Rigidbody rb)
		{
			return rb != null ? rb.velocity : Vector3.zero;
		}

		// integrates the rigidbodies, breaks joints, then sends trigger and collision messages of overlapping pairs
		internal static void Simulate(float dt)
		{
			foreach (Rigidbody rb in Engine.ActiveComponents<Rigidbody>())
				if (!rb.m_destroyed)
					rb.Step(dt);
			foreach (Joint j in Engine.ActiveComponents<Joint>())
				if (!j.m_destroyed)
					j.CheckBreak();

			List<Collider> cols = Live(AllLayers);
			int n = cols.Count;
			Bounds[] bounds = new Bounds[n];
			Rigidbody[] bodies = new Rigidbody[n];
			for (int i = 0; i < n; i++)
			{
				bounds[i] = cols[i].bounds;
				Rigidbody rb = cols[i].attachedRigidbody;
				bodies[i] = rb;
			}
			int[] order = new int[n];
			for (int i = 0; i < n; i++)
				order[i] = i;
			Array.Sort(order, (x, y) => bounds[x].min.x.CompareTo(bounds[y].min.x));

			Dictionary<long, Collider[]> triggers = new Dictionary<long, Collider[]>();
			Dictionary<long, Collider[]> collisions = new Dictionary<long, Collider[]>();
			for (int oi = 0; oi < n; oi++)
			{
				int i = order[oi];
				float max_x = bounds[i].max.x;
				for (int oj = oi + 1; oj < n && bounds[order[oj]].min.x <= max_x; oj++)
				{
					int j = order[oj];
					Rigidbody ra = bodies[i], rb = bodies[j];
					if (ra == null && rb == null)
						continue;
					if (ra != null && (object)ra == rb)
						continue;
					bool trigger = cols[i].isTrigger || cols[j].isTrigger;
					if (!trigger && !((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic)))
						continue;
					if (!Overlap(cols[i], cols[j], bounds[i], bounds[j]))
						continue;
					Collider a = cols[i], b = cols[j];
					if (a.GetInstanceID() > b.GetInstanceID())
					{
						a = cols[j];
						b = cols[i];
					}
					(trigger ? triggers : collisions)[((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID()] = new Collider[] { a, b };
				}
			}

			Dictionary<long, Collider[]> old_triggers = s_triggers, old_collisions = s_collisions;
			s_triggers = triggers;
			s_collisions = collisions;
			// no exit message when a collider is gone (destroyed, inactive or disabled), as Unity
			foreach (KeyValuePair<long, Collider[]> p in old_triggers)
				if (!triggers.ContainsKey(p.Key) && p.Value[0].IsLive() && p.Value[1].IsLive())
					SendPair(p.Value, "OnTriggerExit", false);
			foreach (KeyValuePair<long, Collider[]> p in old_collisions)
				if (!collisions.ContainsKey(p.Key) && p.Value[0].IsLive() && p.Value[1].IsLive())
					SendPair(p.Value, "OnCollisionExit", true);
			foreach (KeyValuePair<long, Collider[]> p in triggers)
				SendPair(p.Value, old_triggers.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter", false);
			foreach (KeyValuePair<long, Collider[]> p in collisions)
				SendPair(p.Value, old_collisions.ContainsKey(p.Key) ? "OnCollisionStay" : "OnCollisionEnter", true);
		}

		static void SendPair(Collider[] pair, string message, bool collision)
		{
			for (int k = 0; k < 2; k++)
			{
				Collider self = pair[k], other = pair[1 - k];
				if (self.m_destroyed || other.m_destroyed)
					return;
				object arg = other;
				if (collision)
				{
					Collision info = new Collision();
					info.m_collider = other;
					info.m_relative_velocity = Velocity(other.attachedRigidbody) - Velocity(self.attachedRigidbody);
					// Only one contact point is reported: the point on the other collider closest
					// to this collider's bounds centre, with the normal pointing back toward that
					// centre. Unity reports the contacts its physics engine actually found
					// instead.
					ContactPoint cp = new ContactPoint();
					Vector3 c = self.bounds.center;
					cp.m_point = other.ClosestPoint(c);
					Vector3 nrm = c - cp.m_point;
					cp.m_normal = nrm.sqrMagnitude > 0f ? nrm.normalized : Vector3.up;
					cp.m_this = self;
					cp.m_other = other;
					info.m_contacts = new ContactPoint[] { cp };
					arg = info;
				}
				// the collider's object and, for a compound collider, the object of its rigidbody
				GameObject go = self.gameObject;
				Engine.SendTo(go, message, arg, true);
				Rigidbody rb = self.attachedRigidbody;
				if (rb != null && (object)rb.gameObject != go)
					Engine.SendTo(rb.gameObject, message, arg, true);
			}
		}
	}
}
