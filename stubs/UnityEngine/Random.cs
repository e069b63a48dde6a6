// Part of the stand-in for Unity's UnityEngine (math types), written for this project.

namespace UnityEngine
{
	// All draws come from one System.Random; InitState / seed restart it so runs repeat.
	public sealed class Random
	{
		private static int s_Seed = System.Environment.TickCount;
		private static System.Random s_Rng = new System.Random(s_Seed);

		public static void InitState(int seed)
		{
			s_Seed = seed;
			s_Rng = new System.Random(seed);
		}

		public static int seed
		{
			get { return s_Seed; }
			set { InitState(value); }
		}

		// Uniform in [0, 1], both ends included.
		public static float value
		{
			get { return s_Rng.Next(0x1000000) / 16777215f; }
		}

		// Inclusive of both ends.
		public static float Range(float min, float max)
		{
			float t = value;
			return min + (max - min) * t;
		}

		// min included, max excluded; min when they are equal; in (max, min] when max < min.
		public static int Range(int min, int max)
		{
			if (min < max)
				return s_Rng.Next(min, max);
			if (min > max)
				return (int)(min - s_Rng.NextInt64(0, (long)min - max));
			return min;
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = insideUnitSphere;
					float sqr = v.sqrMagnitude;
					if (sqr > 1E-04f)
						return v / Mathf.Sqrt(sqr);
				}
			}
		}

		// Uniformly distributed rotation.
		public static Quaternion rotation
		{
			get
			{
				float u1 = value;
				float u2 = value * 2f * Mathf.PI;
				float u3 = value * 2f * Mathf.PI;
				float a = Mathf.Sqrt(1f - u1);
				float b = Mathf.Sqrt(u1);
				return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
			}
		}
	}
}
