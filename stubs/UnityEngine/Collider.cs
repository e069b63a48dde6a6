// Stand-in for Unity's Collider, BoxCollider and SphereCollider: boxes and spheres in the object's world space.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool m_enabled = true;
		public bool isTrigger = false;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		// the rigidbody on this object or the nearest parent
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_parent)
				{
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb)
						return rb;
				}
				return null;
			}
		}

		public virtual Bounds bounds
		{
			// Unity gives the world box around a collider's actual shape; this base class gives a
			// zero-size box at the object's position. Only the box and sphere overrides below have
			// any extent.
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		internal bool IsLive()
		{
			return !m_destroyed && m_enabled && gameObject.m_active && !gameObject.m_destroyed;
		}

		internal virtual bool ContainsPoint(Vector3 worldPoint)
		{
			return false;
		}

		// ray with unit direction; no hit when the origin is inside the shape (as PhysX)
		internal virtual bool IntersectRay(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			distance = 0f;
			normal = Vector3.zero;
			return false;
		}

		// the point of this collider nearest to p (p itself when inside)
		internal virtual Vector3 ClosestPoint(Vector3 p)
		{
			return transform.position;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// world centre, unit axes and half sizes of the oriented box
		internal void Frame(out Vector3 c, out Vector3[] axes, out Vector3 half)
		{
			Transform t = transform;
			Quaternion r = t.rotation;
			Vector3 s = t.lossyScale;
			c = t.TransformPoint(center);
			axes = new Vector3[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
			half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 c, half;
				Vector3[] axes;
				Frame(out c, out axes, out half);
				Vector3 ext = Vector3.zero;
				for (int i = 0; i < 3; i++)
					ext += new Vector3(Mathf.Abs(axes[i].x), Mathf.Abs(axes[i].y), Mathf.Abs(axes[i].z)) * half[i];
				return new Bounds(c, ext * 2f);
			}
		}

		internal override bool ContainsPoint(Vector3 worldPoint)
		{
			Vector3 c, half;
			Vector3[] axes;
			Frame(out c, out axes, out half);
			Vector3 d = worldPoint - c;
			for (int i = 0; i < 3; i++)
				if (Mathf.Abs(Vector3.Dot(d, axes[i])) > half[i])
					return false;
			return true;
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c, half;
			Vector3[] axes;
			Frame(out c, out axes, out half);
			Vector3 d = p - c, res = c;
			for (int i = 0; i < 3; i++)
				res += axes[i] * Mathf.Clamp(Vector3.Dot(d, axes[i]), -half[i], half[i]);
			return res;
		}

		internal override bool IntersectRay(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			Vector3 c, half;
			Vector3[] axes;
			Frame(out c, out axes, out half);
			distance = 0f;
			normal = Vector3.zero;
			Vector3 d = origin - c;
			float t_in = float.NegativeInfinity, t_out = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = Vector3.Dot(d, axes[i]), v = Vector3.Dot(dir, axes[i]);
				if (Mathf.Abs(v) < 1e-8f)
				{
					if (Mathf.Abs(o) > half[i])
						return false;
					continue;
				}
				float t1 = (-half[i] - o) / v, t2 = (half[i] - o) / v;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				if (t1 > t_in)
				{
					t_in = t1;
					normal = axes[i] * (v > 0f ? -1f : 1f);
				}
				t_out = Mathf.Min(t_out, t2);
				if (t_in > t_out)
					return false;
			}
			if (t_in < 0f)
				return false;
			distance = t_in;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal float WorldRadius()
		{
			Vector3 s = transform.lossyScale;
			// Non-uniform scale makes the radius follow the largest axis, so a scale of (1, 3, 2)
			// with radius 0.5 gives a world radius of 1.5.
			return Mathf.Abs(radius) * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		}

		internal Vector3 WorldCenter()
		{
			return transform.TransformPoint(center);
		}

		public override Bounds bounds
		{
			get { return new Bounds(WorldCenter(), Vector3.one * (WorldRadius() * 2f)); }
		}

		internal override bool ContainsPoint(Vector3 worldPoint)
		{
			float r = WorldRadius();
			return (worldPoint - WorldCenter()).sqrMagnitude <= r * r;
		}

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 c = WorldCenter(), d = p - c;
			float r = WorldRadius();
			return d.sqrMagnitude <= r * r ? p : c + d.normalized * r;
		}

		internal override bool IntersectRay(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
		{
			Vector3 c = WorldCenter(), m = origin - c;
			float r = WorldRadius();
			distance = 0f;
			normal = Vector3.zero;
			float b = Vector3.Dot(m, dir), cc = m.sqrMagnitude - r * r;
			if (cc <= 0f)
				return false;
			float disc = b * b - cc;
			if (b > 0f || disc < 0f)
				return false;
			distance = -b - Mathf.Sqrt(disc);
			normal = (origin + dir * distance - c).normalized;
			return true;
		}
	}
}
