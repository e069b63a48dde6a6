// Stand-in for the UnityScript runtime helpers that compiled UnityScript code calls (UnityScript.Lang).
using System.Collections;

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(System.Array a)
		{
			return a.Length;
		}
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj)
		{
			IEnumerable items = obj as IEnumerable;
			return items != null ? items.GetEnumerator() : new object[] { obj }.GetEnumerator();
		}

		// UnityScript writes a changed loop value back into value-type collections; nothing to do for objects
		public static void Update(IEnumerator e, object newValue)
		{
		}
	}
}
