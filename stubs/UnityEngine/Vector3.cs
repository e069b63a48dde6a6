// Part of the stand-in for Unity's UnityEngine (math types), written for this project.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public const float kEpsilon = 1E-05f;

		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y)
		{
			this.x = x;
			this.y = y;
			z = 0f;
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
					default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: x = value; break;
					case 1: y = value; break;
					case 2: z = value; break;
					default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
				}
			}
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public Vector3 normalized { get { return Normalize(this); } }

		public void Set(float newX, float newY, float newZ)
		{
			x = newX;
			y = newY;
			z = newZ;
		}

		public void Normalize()
		{
			this = Normalize(this);
		}

		public static Vector3 Normalize(Vector3 value)
		{
			float mag = Magnitude(value);
			if (mag > kEpsilon)
				return value / mag;
			return zero;
		}

		public static float Magnitude(Vector3 a) { return Mathf.Sqrt(a.x * a.x + a.y * a.y + a.z * a.z); }
		public static float SqrMagnitude(Vector3 a) { return a.x * a.x + a.y * a.y + a.z * a.z; }

		public static float Dot(Vector3 lhs, Vector3 rhs)
		{
			return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z;
		}

		public static Vector3 Cross(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(lhs.y * rhs.z - lhs.z * rhs.y, lhs.z * rhs.x - lhs.x * rhs.z, lhs.x * rhs.y - lhs.y * rhs.x);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public static float Angle(Vector3 from, Vector3 to)
		{
			return Mathf.Acos(Mathf.Clamp(Dot(from.normalized, to.normalized), -1f, 1f)) * Mathf.Rad2Deg;
		}

		public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
		}

		// Spherical interpolation of direction and linear interpolation of length.
		public static Vector3 Slerp(Vector3 from, Vector3 to, float t)
		{
			t = Mathf.Clamp01(t);
			float fromMag = from.magnitude;
			float toMag = to.magnitude;
			if (fromMag < kEpsilon || toMag < kEpsilon)
				return Lerp(from, to, t);
			Vector3 a = from / fromMag;
			Vector3 b = to / toMag;
			float mag = fromMag + (toMag - fromMag) * t;
			float dot = Mathf.Clamp(Dot(a, b), -1f, 1f);
			if (dot > 1f - kEpsilon)
				return Lerp(a, b, t).normalized * mag;
			float angle = Mathf.Acos(dot) * t;
			Vector3 perp;
			if (dot < -1f + kEpsilon)
			{
				perp = Cross(a, Mathf.Abs(a.x) < 0.9f ? right : up).normalized;
			}
			else
			{
				perp = (b - a * dot).normalized;
			}
			return (a * Mathf.Cos(angle) + perp * Mathf.Sin(angle)) * mag;
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			Vector3 delta = target - current;
			float dist = delta.magnitude;
			if (dist <= maxDistanceDelta || dist == 0f)
				return target;
			return current + delta / dist * maxDistanceDelta;
		}

		// Rotates the direction of current towards target by at most maxRadiansDelta,
		// moving the length by at most maxMagnitudeDelta.
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			float curMag = current.magnitude;
			float tgtMag = target.magnitude;
			if (curMag < kEpsilon || tgtMag < kEpsilon)
				return MoveTowards(current, target, maxMagnitudeDelta);
			Vector3 a = current / curMag;
			Vector3 b = target / tgtMag;
			float mag = Mathf.MoveTowards(curMag, tgtMag, maxMagnitudeDelta);
			float dot = Mathf.Clamp(Dot(a, b), -1f, 1f);
			float angle = Mathf.Acos(dot);
			// A negative maxRadiansDelta turns the direction away from target here, and once the
			// two point opposite ways each further call still turns it by that amount, unlike
			// Unity, which stops at the opposite direction.
			if (angle <= maxRadiansDelta || dot > 1f - kEpsilon)
				return b * mag;
			Vector3 perp;
			if (dot < -1f + kEpsilon)
				perp = Cross(a, Mathf.Abs(a.x) < 0.9f ? right : up).normalized;
			else
				perp = (b - a * dot).normalized;
			return (a * Mathf.Cos(maxRadiansDelta) + perp * Mathf.Sin(maxRadiansDelta)) * mag;
		}

		public static Vector3 Project(Vector3 vector, Vector3 onNormal)
		{
			float sqrMag = Dot(onNormal, onNormal);
			if (sqrMag < Mathf.Epsilon)
				return zero;
			return onNormal * Dot(vector, onNormal) / sqrMag;
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public void Scale(Vector3 scale)
		{
			x *= scale.x;
			y *= scale.y;
			z *= scale.z;
		}

		public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
		{
			if (vector.sqrMagnitude > maxLength * maxLength)
				return vector.normalized * maxLength;
			return vector;
		}

		public static Vector3 Min(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(Mathf.Min(lhs.x, rhs.x), Mathf.Min(lhs.y, rhs.y), Mathf.Min(lhs.z, rhs.z));
		}

		public static Vector3 Max(Vector3 lhs, Vector3 rhs)
		{
			return new Vector3(Mathf.Max(lhs.x, rhs.x), Mathf.Max(lhs.y, rhs.y), Mathf.Max(lhs.z, rhs.z));
		}

		public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal)
		{
			return -2f * Dot(inNormal, inDirection) * inNormal + inDirection;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public static bool operator ==(Vector3 lhs, Vector3 rhs)
		{
			return SqrMagnitude(lhs - rhs) < 9.99999944E-11f;
		}

		public static bool operator !=(Vector3 lhs, Vector3 rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			if (!(other is Vector3))
				return false;
			Vector3 v = (Vector3)other;
			return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}

		public string ToString(string format)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})",
				x.ToString(format, CultureInfo.InvariantCulture), y.ToString(format, CultureInfo.InvariantCulture), z.ToString(format, CultureInfo.InvariantCulture));
		}
	}
}
