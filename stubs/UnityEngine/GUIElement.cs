// Stand-in for Unity's GUIElement, GUITexture, GUIText, TextAnchor and TextAlignment: screen rects and HitTest, no drawing.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2
	}

	public class GUIElement : Behaviour
	{
		// the element's rect in screen pixels, y from the bottom
		public Rect GetScreenRect() { return ScreenRect(); }
		public Rect GetScreenRect(Camera camera) { return ScreenRect(); }

		// the screen point (y from the bottom) is inside the element's rect (shown or not, as Unity's HitTest)
		public bool HitTest(Vector3 screenPosition) { return HitTest(screenPosition, null); }

		public bool HitTest(Vector3 screenPosition, Camera camera)
		{
			Rect r = ScreenRect();
			float x0 = Mathf.Min(r.xMin, r.xMax), x1 = Mathf.Max(r.xMin, r.xMax);
			float y0 = Mathf.Min(r.yMin, r.yMax), y1 = Mathf.Max(r.yMin, r.yMax);
			return screenPosition.x >= x0 && screenPosition.x < x1 && screenPosition.y >= y0 && screenPosition.y < y1;
		}

		internal virtual Rect ScreenRect()
		{
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width, p.y * Screen.height, 0f, 0f);
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		// the transform's scale is a fraction of the screen size centred on its position; pixelInset moves and grows it
		internal override Rect ScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w * 0.5f + pixelInset.x, p.y * Screen.height - h * 0.5f + pixelInset.y,
				w + pixelInset.width, h + pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public Font font;
		public int fontSize;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
		public Vector2 pixelOffset;
		public float lineSpacing = 1f;
		Material m_material;

		// the font material (made on first use, so its color can be set)
		public Material material
		{
			get { return m_material ?? (m_material = new Material(Shader.Find("GUI/Text Shader"))); }
			set { m_material = value; }
		}

		// the text's box at its anchor point; every character is fontSize*0.6 wide, a line fontSize*lineSpacing high
		internal override Rect ScreenRect()
		{
			Vector3 p = transform.position;
			float size = fontSize > 0 ? fontSize : 16f;
			string[] lines = (text ?? string.Empty).Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Mathf.Max(longest, line.Length);
			float w = longest * size * 0.6f, h = lines.Length * size * lineSpacing;
			int col = (int)anchor % 3, row = (int)anchor / 3;
			float x = p.x * Screen.width + pixelOffset.x - w * col * 0.5f;
			float top = p.y * Screen.height + pixelOffset.y + h * row * 0.5f;
			return new Rect(x, top - h, w, h);
		}
	}
}
