// Stand-in for Unity's Texture, Texture2D, Font and ScaleMode: blank placeholders with a name and a size.
namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill = 0,
		ScaleAndCrop = 1,
		ScaleToFit = 2
	}

	public class Texture : Object
	{
		internal int m_width = 64;
		internal int m_height = 64;

		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
		}
	}

	public class Font : Object
	{
		public Font() { }

		public Font(string name)
		{
			this.name = name;
		}
	}
}
