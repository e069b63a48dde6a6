// Stand-in for Unity's GUISkin, GUIStyle, GUIStyleState, RectOffset and GUIContent: named styles that hold their values.
using System;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public Texture image;
		public string tooltip;

		/// <summary>
		/// This stub makes a new empty content on every get, so changing its fields affects nothing
		/// else. Unity's GUIContent.none is one shared static instance.
		/// </summary>
		public static GUIContent none { get { return new GUIContent(string.Empty); } }

		public GUIContent() : this(string.Empty, null, string.Empty) { }
		public GUIContent(string text) : this(text, null, string.Empty) { }
		public GUIContent(Texture image) : this(string.Empty, image, string.Empty) { }
		public GUIContent(string text, Texture image) : this(text, image, string.Empty) { }
		public GUIContent(string text, string tooltip) : this(text, null, tooltip) { }
		public GUIContent(Texture image, string tooltip) : this(string.Empty, image, tooltip) { }
		public GUIContent(GUIContent src) : this(src.text, src.image, src.tooltip) { }

		public GUIContent(string text, Texture image, string tooltip)
		{
			this.text = text;
			this.image = image;
			this.tooltip = tooltip;
		}
	}

	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset() { }

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }

		internal RectOffset Copy() { return new RectOffset(left, right, top, bottom); }

		public override string ToString()
		{
			return "RectOffset (l:" + left + " r:" + right + " t:" + top + " b:" + bottom + ")";
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;

		internal GUIStyleState Copy()
		{
			GUIStyleState s = new GUIStyleState();
			s.background = background;
			s.textColor = textColor;
			return s;
		}
	}

	public class GUIStyle
	{
		static GUIStyle s_none;

		public string name { get; set; }
		public GUIStyleState normal { get; set; }
		public GUIStyleState hover { get; set; }
		public GUIStyleState active { get; set; }
		public GUIStyleState focused { get; set; }
		public GUIStyleState onNormal { get; set; }
		public GUIStyleState onHover { get; set; }
		public GUIStyleState onActive { get; set; }
		public GUIStyleState onFocused { get; set; }
		public RectOffset border { get; set; }
		public RectOffset margin { get; set; }
		public RectOffset padding { get; set; }
		public RectOffset overflow { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public Vector2 contentOffset { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public bool stretchWidth { get; set; }
		public bool stretchHeight { get; set; }

		// the empty style
		public static GUIStyle none { get { return s_none ?? (s_none = new GUIStyle()); } }

		public GUIStyle()
		{
			name = string.Empty;
			normal = new GUIStyleState();
			hover = new GUIStyleState();
			active = new GUIStyleState();
			focused = new GUIStyleState();
			onNormal = new GUIStyleState();
			onHover = new GUIStyleState();
			onActive = new GUIStyleState();
			onFocused = new GUIStyleState();
			border = new RectOffset();
			margin = new RectOffset();
			padding = new RectOffset();
			overflow = new RectOffset();
			stretchWidth = true;
		}

		// a copy of another style
		public GUIStyle(GUIStyle other)
		{
			if (other == null)
				other = none;
			name = other.name;
			normal = other.normal.Copy();
			hover = other.hover.Copy();
			active = other.active.Copy();
			focused = other.focused.Copy();
			onNormal = other.onNormal.Copy();
			onHover = other.onHover.Copy();
			onActive = other.onActive.Copy();
			onFocused = other.onFocused.Copy();
			border = other.border.Copy();
			margin = other.margin.Copy();
			padding = other.padding.Copy();
			overflow = other.overflow.Copy();
			font = other.font;
			fontSize = other.fontSize;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			contentOffset = other.contentOffset;
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			stretchWidth = other.stretchWidth;
			stretchHeight = other.stretchHeight;
		}

		internal static GUIStyle Named(string name)
		{
			GUIStyle s = new GUIStyle();
			s.name = name;
			return s;
		}

		// a style name: the style of that name in the current GUI.skin (an error and GUIStyle.none when it has none)
		public static implicit operator GUIStyle(string str)
		{
			return GUI.skin.GetStyle(str);
		}

		public override string ToString()
		{
			return "GUIStyle '" + name + "'";
		}
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = GUIStyle.Named("box");
		public GUIStyle button = GUIStyle.Named("button");
		public GUIStyle toggle = GUIStyle.Named("toggle");
		public GUIStyle label = GUIStyle.Named("label");
		public GUIStyle textField = GUIStyle.Named("textfield");
		public GUIStyle textArea = GUIStyle.Named("textarea");
		public GUIStyle window = GUIStyle.Named("window");
		public GUIStyle horizontalSlider = GUIStyle.Named("horizontalslider");
		public GUIStyle horizontalSliderThumb = GUIStyle.Named("horizontalsliderthumb");
		public GUIStyle verticalSlider = GUIStyle.Named("verticalslider");
		public GUIStyle verticalSliderThumb = GUIStyle.Named("verticalsliderthumb");
		public GUIStyle horizontalScrollbar = GUIStyle.Named("horizontalscrollbar");
		public GUIStyle horizontalScrollbarThumb = GUIStyle.Named("horizontalscrollbarthumb");
		public GUIStyle horizontalScrollbarLeftButton = GUIStyle.Named("horizontalscrollbarleftbutton");
		public GUIStyle horizontalScrollbarRightButton = GUIStyle.Named("horizontalscrollbarrightbutton");
		public GUIStyle verticalScrollbar = GUIStyle.Named("verticalscrollbar");
		public GUIStyle verticalScrollbarThumb = GUIStyle.Named("verticalscrollbarthumb");
		public GUIStyle verticalScrollbarUpButton = GUIStyle.Named("verticalscrollbarupbutton");
		public GUIStyle verticalScrollbarDownButton = GUIStyle.Named("verticalscrollbardownbutton");
		public GUIStyle scrollView = GUIStyle.Named("scrollview");
		public GUIStyle[] customStyles = new GUIStyle[0];

		/// <summary>
		/// Apart from the 15-pixel scrollbars, every style here keeps zero margins, padding,
		/// borders and sizes and no font, while Unity's built-in skin gives its styles their own
		/// metrics. So SelectionGrid cells get no spacing here, and scrollbars take 15 pixels of a
		/// scroll view.
		/// </summary>
		public GUISkin()
		{
			horizontalScrollbar.fixedHeight = 15f;
			verticalScrollbar.fixedWidth = 15f;
		}

		GUIStyle[] Standard()
		{
			return new GUIStyle[] { box, button, toggle, label, textField, textArea, window, horizontalSlider, horizontalSliderThumb,
				verticalSlider, verticalSliderThumb, horizontalScrollbar, horizontalScrollbarThumb, horizontalScrollbarLeftButton,
				horizontalScrollbarRightButton, verticalScrollbar, verticalScrollbarThumb, verticalScrollbarUpButton,
				verticalScrollbarDownButton, scrollView };
		}

		// the style of that name (custom styles first, names compared ignoring case), or null
		public GUIStyle FindStyle(string styleName)
		{
			if (styleName == null)
				return null;
			if (customStyles != null)
				for (int i = customStyles.Length - 1; i >= 0; i--)
					if (customStyles[i] != null && string.Equals(customStyles[i].name, styleName, StringComparison.OrdinalIgnoreCase))
						return customStyles[i];
			foreach (GUIStyle s in Standard())
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase))
					return s;
			return null;
		}

		// like FindStyle, but a missing style is an error and gives GUIStyle.none
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s = FindStyle(styleName);
			if (s != null)
				return s;
			Debug.LogError("Unable to find style '" + styleName + "' in skin '" + name + "' " + (Event.current != null ? Event.current.type.ToString() : string.Empty));
			return GUIStyle.none;
		}
	}
}
