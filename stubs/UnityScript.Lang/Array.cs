// Stand-in for the UnityScript runtime's dynamic Array (UnityScript.Lang.Array): a growable list of objects.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		ArrayList m_items = new ArrayList();

		public Array()
		{
		}

		// copies the items of a collection (an ArrayList, a built-in array ...)
		public Array(IEnumerable items)
		{
			foreach (object item in items)
				m_items.Add(item);
		}

		public int length
		{
			get { return m_items.Count; }
		}

		public object this[int index]
		{
			get { return m_items[index]; }
			set { m_items[index] = value; }
		}

		public void Add(object value)
		{
			m_items.Add(value);
		}

		public object Pop()
		{
			object last = m_items[m_items.Count - 1];
			m_items.RemoveAt(m_items.Count - 1);
			return last;
		}

		public System.Array ToBuiltin(Type type)
		{
			return m_items.ToArray(type);
		}

		public IEnumerator GetEnumerator()
		{
			return m_items.GetEnumerator();
		}
	}
}
