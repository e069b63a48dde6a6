// Part of the stand-in for Unity's UnityEngine (math types), written for this project.

namespace UnityEngine
{
	public struct LayerMask
	{
		private int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}
	}
}
