// Part of the stand-in for Unity's UnityEngine (math types), written for this project.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion
	{
		public const float kEpsilon = 1E-06f;

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return x;
					case 1: return y;
					case 2: return z;
					case 3: return w;
					default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					case 3: w = value; break;
					default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
				}
			}
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public void Set(float newX, float newY, float newZ, float newW)
		{
			x = newX;
			y = newY;
			z = newZ;
			w = newW;
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		// Rotates the point by the rotation matrix of the (unit) quaternion.
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x2 = rotation.x * 2f;
			float y2 = rotation.y * 2f;
			float z2 = rotation.z * 2f;
			float xx = rotation.x * x2;
			float yy = rotation.y * y2;
			float zz = rotation.z * z2;
			float xy = rotation.x * y2;
			float xz = rotation.x * z2;
			float yz = rotation.y * z2;
			float wx = rotation.w * x2;
			float wy = rotation.w * y2;
			float wz = rotation.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
				(xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
				(xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
		}

		public static bool operator ==(Quaternion lhs, Quaternion rhs)
		{
			return Dot(lhs, rhs) > 0.999999f;
		}

		public static bool operator !=(Quaternion lhs, Quaternion rhs)
		{
			return !(lhs == rhs);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = Dot(a, b);
			return Mathf.Acos(Mathf.Min(Mathf.Abs(dot), 1f)) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float mag = axis.magnitude;
			if (mag < Vector3.kEpsilon)
				return identity;
			Vector3 n = axis / mag;
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = Mathf.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(half));
		}

		// Rotation about Z first, then X, then Y: Y * X * Z.
		public static Quaternion Euler(float x, float y, float z)
		{
			float hx = x * Mathf.Deg2Rad * 0.5f;
			float hy = y * Mathf.Deg2Rad * 0.5f;
			float hz = z * Mathf.Deg2Rad * 0.5f;
			Quaternion qx = new Quaternion(Mathf.Sin(hx), 0f, 0f, Mathf.Cos(hx));
			Quaternion qy = new Quaternion(0f, Mathf.Sin(hy), 0f, Mathf.Cos(hy));
			Quaternion qz = new Quaternion(0f, 0f, Mathf.Sin(hz), Mathf.Cos(hz));
			return qy * qx * qz;
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		public Vector3 eulerAngles
		{
			get { return ToEuler(this); }
			set { this = Euler(value); }
		}

		// Rotation matrix R = Ry * Rx * Rz, so m12 = -sin(x), m02 / m22 give y, m10 / m11 give z.
		private static Vector3 ToEuler(Quaternion q)
		{
			float sqr = Dot(q, q);
			if (sqr < kEpsilon)
				return Vector3.zero;
			float s = 2f / sqr;
			float m00 = 1f - s * (q.y * q.y + q.z * q.z);
			float m02 = s * (q.x * q.z + q.w * q.y);
			float m10 = s * (q.x * q.y + q.w * q.z);
			float m11 = 1f - s * (q.x * q.x + q.z * q.z);
			float m12 = s * (q.y * q.z - q.w * q.x);
			float m20 = s * (q.x * q.z - q.w * q.y);
			float m22 = 1f - s * (q.x * q.x + q.y * q.y);
			float cosX = Mathf.Sqrt(m02 * m02 + m22 * m22);
			float ex, ey, ez;
			ex = Mathf.Atan2(-m12, cosX);
			if (cosX > 1E-05f)
			{
				ey = Mathf.Atan2(m02, m22);
				ez = Mathf.Atan2(m10, m11);
			}
			else
			{
				// Gimbal lock: put the whole rotation about the vertical into y.
				ey = Mathf.Atan2(-m20, m00);
				ez = 0f;
			}
			return new Vector3(MakePositive(ex * Mathf.Rad2Deg), MakePositive(ey * Mathf.Rad2Deg), MakePositive(ez * Mathf.Rad2Deg));
		}

		// Maps an angle in -180..180 into 0..360, leaving tiny negatives (rounding noise around 0) alone.
		private static float MakePositive(float angle)
		{
			if (angle < -0.0001f)
				angle += 360f;
			else if (angle > 360f)
				angle -= 360f;
			return angle;
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 from = fromDirection.normalized;
			Vector3 to = toDirection.normalized;
			if (from == Vector3.zero || to == Vector3.zero)
				return identity;
			float dot = Vector3.Dot(from, to);
			if (dot >= 1f - kEpsilon)
				return identity;
			if (dot <= -1f + kEpsilon)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, from);
				if (axis.sqrMagnitude < kEpsilon)
					axis = Vector3.Cross(Vector3.up, from);
				axis.Normalize();
				return new Quaternion(axis.x, axis.y, axis.z, 0f);
			}
			Vector3 c = Vector3.Cross(from, to);
			return Normalized(new Quaternion(c.x, c.y, c.z, 1f + dot));
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			// A zero forward vector silently gives identity in this stub, unlike Unity, which also
			// logs that the viewing vector is zero.
			if (f == Vector3.zero)
				return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1E-10f)
				return FromToRotation(Vector3.forward, f);
			r.Normalize();
			Vector3 u = Vector3.Cross(f, r);
			return FromAxes(r, u, f);
		}

		public void SetLookRotation(Vector3 view)
		{
			this = LookRotation(view);
		}

		public void SetLookRotation(Vector3 view, Vector3 up)
		{
			this = LookRotation(view, up);
		}

		public void SetFromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			this = FromToRotation(fromDirection, toDirection);
		}

		// Quaternion of the orthonormal basis whose columns are right, up, forward.
		private static Quaternion FromAxes(Vector3 r, Vector3 u, Vector3 f)
		{
			float m00 = r.x, m01 = u.x, m02 = f.x;
			float m10 = r.y, m11 = u.y, m12 = f.y;
			float m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = Mathf.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = Mathf.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = Mathf.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = Mathf.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalized(q);
		}

		private static Quaternion Normalized(Quaternion q)
		{
			float mag = Mathf.Sqrt(Dot(q, q));
			if (mag < Mathf.Epsilon)
				return identity;
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		public static Quaternion Slerp(Quaternion from, Quaternion to, float t)
		{
			return SlerpUnclamped(from, to, Mathf.Clamp01(t));
		}

		private static Quaternion SlerpUnclamped(Quaternion from, Quaternion to, float t)
		{
			float dot = Dot(from, to);
			if (dot < 0f)
			{
				dot = -dot;
				to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			}
			float wa, wb;
			if (dot > 0.9999f)
			{
				wa = 1f - t;
				wb = t;
			}
			else
			{
				float angle = Mathf.Acos(Mathf.Min(dot, 1f));
				float sin = Mathf.Sin(angle);
				wa = Mathf.Sin((1f - t) * angle) / sin;
				wb = Mathf.Sin(t * angle) / sin;
			}
			return Normalized(new Quaternion(
				from.x * wa + to.x * wb,
				from.y * wa + to.y * wb,
				from.z * wa + to.z * wb,
				from.w * wa + to.w * wb));
		}

		public static Quaternion Lerp(Quaternion from, Quaternion to, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(from, to) < 0f)
				to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			return Normalized(new Quaternion(
				from.x + (to.x - from.x) * t,
				from.y + (to.y - from.y) * t,
				from.z + (to.z - from.z) * t,
				from.w + (to.w - from.w) * t));
		}

		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle(from, to);
			if (angle == 0f)
				return to;
			float t = Mathf.Min(1f, maxDegreesDelta / angle);
			return SlerpUnclamped(from, to, t);
		}

		public override bool Equals(object other)
		{
			if (!(other is Quaternion))
				return false;
			Quaternion q = (Quaternion)other;
			return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
