// Part of the stand-in for Unity's UnityEngine (math types), written for this project.
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float left, float top, float width, float height)
		{
			x = left;
			y = top;
			this.width = width;
			this.height = height;
		}

		// Setting a min edge keeps the matching max edge where it was.
		public float xMin
		{
			get { return x; }
			set
			{
				float oldMax = xMax;
				x = value;
				width = oldMax - x;
			}
		}

		public float yMin
		{
			get { return y; }
			set
			{
				float oldMax = yMax;
				y = value;
				height = oldMax - y;
			}
		}

		public float xMax
		{
			get { return x + width; }
			set { width = value - x; }
		}

		public float yMax
		{
			get { return y + height; }
			set { height = value - y; }
		}

		public Vector2 center
		{
			get { return new Vector2(x + width / 2f, y + height / 2f); }
			set
			{
				x = value.x - width / 2f;
				y = value.y - height / 2f;
			}
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public bool Contains(Vector3 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public static bool operator ==(Rect lhs, Rect rhs)
		{
			return lhs.x == rhs.x && lhs.y == rhs.y && lhs.width == rhs.width && lhs.height == rhs.height;
		}

		public static bool operator !=(Rect lhs, Rect rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			if (!(other is Rect))
				return false;
			Rect r = (Rect)other;
			return x.Equals(r.x) && y.Equals(r.y) && width.Equals(r.width) && height.Equals(r.height);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(left:{0:F2}, top:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}
}
