// Part of the stand-in for Unity's UnityEngine (math types), written for this project.

namespace UnityEngine
{
	// Points p on the plane satisfy Dot(normal, p) + distance == 0.
	public struct Plane
	{
		private Vector3 m_Normal;
		private float m_Distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			m_Normal = inNormal.normalized;
			m_Distance = -Vector3.Dot(m_Normal, inPoint);
		}

		public Plane(Vector3 inNormal, float d)
		{
			m_Normal = inNormal.normalized;
			m_Distance = d;
		}

		// Set as given (not normalised), as Unity does.
		public Vector3 normal
		{
			get { return m_Normal; }
			set { m_Normal = value; }
		}

		public float distance
		{
			get { return m_Distance; }
			set { m_Distance = value; }
		}

		public float GetDistanceToPoint(Vector3 inPt)
		{
			return Vector3.Dot(m_Normal, inPt) + m_Distance;
		}

		public bool GetSide(Vector3 inPt)
		{
			return Vector3.Dot(m_Normal, inPt) + m_Distance > 0f;
		}

		// False with enter = 0 when the ray is parallel; false with a negative enter when the plane is behind.
		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, m_Normal);
			float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
			if (Mathf.Approximately(vdot, 0f))
			{
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}
	}
}
