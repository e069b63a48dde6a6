// Stand-in for the Boo runtime helpers that compiled UnityScript code calls (Boo.Lang, Boo.Lang.Runtime).
using System;

namespace Boo.Lang
{
	// converted scripts import this namespace but call nothing in it
	public static class Builtins
	{
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null)
				return lhs == rhs || (lhs is UnityEngine.Object && (UnityEngine.Object)lhs == null) || (rhs is UnityEngine.Object && (UnityEngine.Object)rhs == null);
			return lhs.Equals(rhs);
		}

		public static int UnboxInt32(object value)
		{
			return Convert.ToInt32(value);
		}
	}
}
