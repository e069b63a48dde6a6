// Stand-in for Unity's GUI class (immediate-mode controls answering the frame's events, scroll views) plus the draw list the host prints.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// one GUI call of the last Repaint pass
	public class GUIDrawCall
	{
		public string kind;		// "Label", "Box", "Button", "DrawTexture", "TextField", "Toggle", "HorizontalSlider", "ScrollView"...
		public Rect rect;		// on screen in GUI coordinates (y from the top), after scroll offsets, clipped to the scroll views
		public string text;		// the string shown, or null
		public string texture;	// the texture's name, or null
		public bool enabled;	// GUI.enabled at the call
		public string style;	// the style's name
		public bool on;			// a Toggle's state, the selected SelectionGrid cell
		public float value;		// a HorizontalSlider's value
	}

	public static class GUI
	{
		// an open scroll view
		class Clip
		{
			public Rect visible;	// the screen rect its content shows in
			public Vector2 offset;	// the screen position of its content's origin
		}

		/// <summary>
		/// The draw list is added by this stub and is not part of Unity's GUI. BeginEvent clears it
		/// when a Repaint begins, so it holds only the calls of the latest Repaint, in call order.
		/// </summary>
		public static List<GUIDrawCall> s_draw_list = new List<GUIDrawCall>();

		static GUISkin s_default_skin, s_skin;
		static List<Clip> s_clips = new List<Clip>();
		static EventType s_event_type;
		static int s_behaviour_ix, s_next_id, s_hot_control, s_keyboard_control;

		/// <summary>
		/// These colours only hold their values in this stub: no draw call records them. Unity
		/// tints the controls it draws with them.
		/// </summary>
		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		public static int depth { get; set; }

		// the skin of the GUI calls; null sets the default skin back
		public static GUISkin skin
		{
			get
			{
				if (!ReferenceEquals(s_skin, null))
					return s_skin;
				if (ReferenceEquals(s_default_skin, null))
				{
					s_default_skin = new GUISkin();
					s_default_skin.name = "GameSkin";
				}
				return s_default_skin;
			}
			set { s_skin = value; }
		}

		// ---------------------------------------------------------------------------------------------------------
		// called by the player loop (Engine.RunGUI)

		internal static void BeginEvent(Event e)
		{
			Event.current = e;
			s_event_type = e.type;
			s_behaviour_ix = 0;
			if (e.type == EventType.Repaint)
				s_draw_list.Clear();
		}

		internal static void BeginOnGUI()
		{
			s_skin = null;
			color = contentColor = backgroundColor = Color.white;
			enabled = true;
			changed = false;
			s_clips.Clear();
			s_behaviour_ix++;
			s_next_id = 0;
		}

		internal static void EndOnGUI()
		{
			if (s_clips.Count == 0)
				return;
			Debug.LogError("GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced)");
			s_clips.Clear();
		}

		internal static void ResetState()
		{
			s_hot_control = s_keyboard_control = 0;
			s_clips.Clear();
			Event.current = null;
		}

		internal static void EndEvent()
		{
			if (s_event_type == EventType.MouseUp)
				s_hot_control = 0;
			Event.current = null;
		}

		// ---------------------------------------------------------------------------------------------------------
		// helpers

		static Event Current()
		{
			Event e = Event.current;
			if (e == null)
				throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
			return e;
		}

		// the same control gets the same id in every event as long as the OnGUI code runs the same way
		static int NextId()
		{
			// Ids here are not made as Unity's GUIUtility.GetControlID makes them. BeginOnGUI
			// raises the OnGUI index before the first call, so the first control of the first
			// OnGUI gets 100001, and the third control of the second gets 200003.
			return s_behaviour_ix * 100000 + ++s_next_id;
		}

		internal static Vector2 ContentOffset()
		{
			return s_clips.Count > 0 ? s_clips[s_clips.Count - 1].offset : Vector2.zero;
		}

		static Rect ToScreen(Rect r)
		{
			Vector2 o = ContentOffset();
			return new Rect(r.x + o.x, r.y + o.y, r.width, r.height);
		}

		static Rect Intersect(Rect a, Rect b)
		{
			float x0 = Mathf.Max(a.xMin, b.xMin), y0 = Mathf.Max(a.yMin, b.yMin);
			float x1 = Mathf.Min(a.xMax, b.xMax), y1 = Mathf.Min(a.yMax, b.yMax);
			return new Rect(x0, y0, Mathf.Max(0f, x1 - x0), Mathf.Max(0f, y1 - y0));
		}

		// the event's mouse is over this screen rect, in the visible part of the open scroll views
		static bool MouseOver(Event e, Rect screen)
		{
			Vector2 m = e.m_mouse_position;
			return screen.Contains(m) && (s_clips.Count == 0 || s_clips[s_clips.Count - 1].visible.Contains(m));
		}

		// records the call in the draw list when the event is the Repaint; null when not recorded (or clipped away)
		static GUIDrawCall Record(Event e, string kind, Rect screen, string text, Texture image, GUIStyle style)
		{
			if (e.type != EventType.Repaint)
				return null;
			if (s_clips.Count > 0)
			{
				screen = Intersect(screen, s_clips[s_clips.Count - 1].visible);
				if (screen.width <= 0f || screen.height <= 0f)
					return null;
			}
			GUIDrawCall c = new GUIDrawCall();
			c.kind = kind;
			c.rect = screen;
			c.text = text;
			c.texture = image != null ? image.name : null;
			c.enabled = enabled;
			c.style = style != null ? style.name : null;
			s_draw_list.Add(c);
			return c;
		}

		static GUIContent Content(string text) { return new GUIContent(text); }
		static GUIContent Content(Texture image) { return new GUIContent(image); }

		// the click logic of buttons and toggles: true on the MouseUp of a press that went down and up over the control
		static bool Clicked(Event e, int id, Rect screen)
		{
			switch (e.type)
			{
				case EventType.MouseDown:
					if (enabled && MouseOver(e, screen))
					{
						s_hot_control = id;
						e.Use();
					}
					break;
				case EventType.MouseDrag:
					if (s_hot_control == id)
						e.Use();
					break;
				case EventType.MouseUp:
					if (s_hot_control == id)
					{
						s_hot_control = 0;
						e.Use();
						if (enabled && MouseOver(e, screen))
						{
							changed = true;
							return true;
						}
					}
					break;
			}
			return false;
		}

		// ---------------------------------------------------------------------------------------------------------
		// Label, Box

		public static void Label(Rect position, string text) { DoLabel(position, Content(text), skin.label, "Label"); }
		public static void Label(Rect position, Texture image) { DoLabel(position, Content(image), skin.label, "Label"); }
		public static void Label(Rect position, GUIContent content) { DoLabel(position, content, skin.label, "Label"); }
		public static void Label(Rect position, string text, GUIStyle style) { DoLabel(position, Content(text), style, "Label"); }
		public static void Label(Rect position, Texture image, GUIStyle style) { DoLabel(position, Content(image), style, "Label"); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { DoLabel(position, content, style, "Label"); }

		public static void Box(Rect position, string text) { DoLabel(position, Content(text), skin.box, "Box"); }
		public static void Box(Rect position, Texture image) { DoLabel(position, Content(image), skin.box, "Box"); }
		public static void Box(Rect position, GUIContent content) { DoLabel(position, content, skin.box, "Box"); }
		public static void Box(Rect position, string text, GUIStyle style) { DoLabel(position, Content(text), style, "Box"); }
		public static void Box(Rect position, Texture image, GUIStyle style) { DoLabel(position, Content(image), style, "Box"); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { DoLabel(position, content, style, "Box"); }

		static void DoLabel(Rect position, GUIContent content, GUIStyle style, string kind)
		{
			Event e = Current();
			Record(e, kind, ToScreen(position), content.text, content.image, style);
		}

		// ---------------------------------------------------------------------------------------------------------
		// Button, Toggle

		public static bool Button(Rect position, string text) { return DoButton(position, Content(text), skin.button); }
		public static bool Button(Rect position, Texture image) { return DoButton(position, Content(image), skin.button); }
		public static bool Button(Rect position, GUIContent content) { return DoButton(position, content, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(position, Content(text), style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return DoButton(position, Content(image), style); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return DoButton(position, content, style); }

		static bool DoButton(Rect position, GUIContent content, GUIStyle style)
		{
			Event e = Current();
			int id = NextId();
			Rect screen = ToScreen(position);
			Record(e, "Button", screen, content.text, content.image, style);
			return Clicked(e, id, screen);
		}

		public static bool Toggle(Rect position, bool value, string text) { return DoToggle(position, value, Content(text), skin.toggle); }
		public static bool Toggle(Rect position, bool value, Texture image) { return DoToggle(position, value, Content(image), skin.toggle); }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return DoToggle(position, value, content, skin.toggle); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return DoToggle(position, value, Content(text), style); }
		public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style) { return DoToggle(position, value, Content(image), style); }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) { return DoToggle(position, value, content, style); }

		static bool DoToggle(Rect position, bool value, GUIContent content, GUIStyle style)
		{
			Event e = Current();
			int id = NextId();
			Rect screen = ToScreen(position);
			GUIDrawCall c = Record(e, "Toggle", screen, content.text, content.image, style);
			if (c != null)
				c.on = value;
			return Clicked(e, id, screen) ? !value : value;
		}

		// ---------------------------------------------------------------------------------------------------------
		// DrawTexture

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0f); }

		/// <summary>
		/// This stub ignores scaleMode, alphaBlend and imageAspect, and the draw call keeps only
		/// the rect and the texture's name. Unity uses them to fit and blend the image in the rect.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			Event e = Current();
			if (e.type != EventType.Repaint)
				return;
			if (image == null)
			{
				Debug.LogWarning("null texture passed to GUI.DrawTexture");
				return;
			}
			Record(e, "DrawTexture", ToScreen(position), null, image, null);
		}

		// ---------------------------------------------------------------------------------------------------------
		// TextField: a click gives it the keyboard focus; it takes typed characters and Backspace, up to maxLength

		public static string TextField(Rect position, string text) { return DoTextField(position, text, -1, skin.textField); }
		public static string TextField(Rect position, string text, int maxLength) { return DoTextField(position, text, maxLength, skin.textField); }
		public static string TextField(Rect position, string text, GUIStyle style) { return DoTextField(position, text, -1, style); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return DoTextField(position, text, maxLength, style); }

		/// <summary>
		/// Unlike Unity's text field, this one has no cursor or selection. A typed character is
		/// always added at the end, Backspace always removes the last character, and other editing
		/// keys are not handled.
		/// </summary>
		static string DoTextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			Event e = Current();
			int id = NextId();
			Rect screen = ToScreen(position);
			if (text == null)
				text = string.Empty;
			switch (e.type)
			{
				case EventType.MouseDown:
					if (enabled && MouseOver(e, screen))
					{
						s_hot_control = s_keyboard_control = id;
						e.Use();
					}
					else if (s_keyboard_control == id)
						s_keyboard_control = 0;
					break;
				case EventType.MouseDrag:
					if (s_hot_control == id)
						e.Use();
					break;
				case EventType.MouseUp:
					if (s_hot_control == id)
					{
						s_hot_control = 0;
						e.Use();
					}
					break;
				case EventType.KeyDown:
					if (s_keyboard_control != id || !enabled)
						break;
					if (e.keyCode == KeyCode.Backspace)
					{
						if (text.Length > 0)
						{
							text = text.Substring(0, text.Length - 1);
							changed = true;
						}
						e.Use();
					}
					else if (e.character != '\0' && !char.IsControl(e.character))
					{
						if (maxLength < 0 || text.Length < maxLength)
						{
							text += e.character;
							changed = true;
						}
						e.Use();
					}
					break;
				case EventType.Repaint:
					Record(e, "TextField", screen, text, null, style);
					break;
			}
			return text;
		}

		// ---------------------------------------------------------------------------------------------------------
		// HorizontalSlider: a press on it sets the value at the mouse x, and it follows the mouse while held

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return HorizontalSlider(position, value, leftValue, rightValue, skin.horizontalSlider, skin.horizontalSliderThumb);
		}

		/// <summary>
		/// This stub ignores the thumb style and records only the track's draw call with its value.
		/// Unity draws the thumb with that style.
		/// </summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			Event e = Current();
			int id = NextId();
			Rect screen = ToScreen(position);
			switch (e.type)
			{
				case EventType.MouseDown:
					if (enabled && MouseOver(e, screen))
					{
						s_hot_control = id;
						value = SliderValue(e, screen, leftValue, rightValue);
						changed = true;
						e.Use();
					}
					break;
				case EventType.MouseDrag:
					if (s_hot_control == id)
					{
						value = SliderValue(e, screen, leftValue, rightValue);
						changed = true;
						e.Use();
					}
					break;
				case EventType.MouseUp:
					if (s_hot_control == id)
					{
						s_hot_control = 0;
						e.Use();
					}
					break;
				case EventType.Repaint:
					GUIDrawCall c = Record(e, "HorizontalSlider", screen, null, null, slider);
					if (c != null)
						c.value = value;
					break;
			}
			return value;
		}

		static float SliderValue(Event e, Rect screen, float leftValue, float rightValue)
		{
			float t = screen.width > 0f ? Mathf.Clamp01((e.m_mouse_position.x - screen.x) / screen.width) : 0f;
			return leftValue + t * (rightValue - leftValue);
		}

		// ---------------------------------------------------------------------------------------------------------
		// SelectionGrid: cells recorded as "Button"; the cell under the mouse at the end of a click becomes the selection

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return SelectionGrid(position, selected, texts, xCount, skin.button); }
		public static int SelectionGrid(Rect position, int selected, Texture[] images, int xCount) { return SelectionGrid(position, selected, images, xCount, skin.button); }
		public static int SelectionGrid(Rect position, int selected, GUIContent[] content, int xCount) { return SelectionGrid(position, selected, content, xCount, skin.button); }

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
		{
			return SelectionGrid(position, selected, Array.ConvertAll(texts, t => new GUIContent(t)), xCount, style);
		}

		public static int SelectionGrid(Rect position, int selected, Texture[] images, int xCount, GUIStyle style)
		{
			return SelectionGrid(position, selected, Array.ConvertAll(images, t => new GUIContent(t)), xCount, style);
		}

		public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
		{
			Event e = Current();
			int id = NextId();
			Rect screen = ToScreen(position);
			int count = contents.Length;
			if (count == 0)
				return selected;
			if (style == null)
				style = GUIStyle.none;
			if (xCount < 1)
				xCount = 1;
			int rows = (count + xCount - 1) / xCount;
			float space_x = Mathf.Max(style.margin.left, style.margin.right), space_y = Mathf.Max(style.margin.top, style.margin.bottom);
			float w = (screen.width - space_x * (xCount - 1)) / xCount, h = (screen.height - space_y * (rows - 1)) / rows;
			Rect[] cells = new Rect[count];
			int hit = -1;
			for (int i = 0; i < count; i++)
			{
				cells[i] = new Rect(screen.x + (i % xCount) * (w + space_x), screen.y + (i / xCount) * (h + space_y), w, h);
				if (hit < 0 && MouseOver(e, cells[i]))
					hit = i;
			}
			switch (e.type)
			{
				case EventType.MouseDown:
					if (enabled && hit >= 0)
					{
						s_hot_control = id;
						e.Use();
					}
					break;
				case EventType.MouseDrag:
					if (s_hot_control == id)
						e.Use();
					break;
				case EventType.MouseUp:
					if (s_hot_control == id)
					{
						s_hot_control = 0;
						e.Use();
						if (enabled && hit >= 0)
						{
							changed = true;
							return hit;
						}
					}
					break;
				case EventType.Repaint:
					for (int i = 0; i < count; i++)
					{
						GUIDrawCall c = Record(e, "Button", cells[i], contents[i].text, contents[i].image, style);
						if (c != null)
							c.on = i == selected;
					}
					break;
			}
			return selected;
		}

		// ---------------------------------------------------------------------------------------------------------
		// scroll views: what is inside is offset by the scroll position and clipped to the visible area

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return BeginScrollView(position, scrollPosition, viewRect, false, false);
		}

		/// <summary>
		/// The scrollbars are only recorded in the draw list here. Unlike Unity's, they take no
		/// clicks or drags, so the returned position is the given one clamped to the scrollable
		/// range. For example, content 500 high in a view 200 high clamps y to 0..300.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			Event e = Current();
			NextId();
			Rect screen = ToScreen(position);
			GUISkin sk = skin;
			float bar_w = sk.verticalScrollbar.fixedWidth + sk.verticalScrollbar.margin.left;
			float bar_h = sk.horizontalScrollbar.fixedHeight + sk.horizontalScrollbar.margin.top;
			bool need_v = alwaysShowVertical || viewRect.height > screen.height;
			bool need_h = alwaysShowHorizontal || viewRect.width > screen.width - (need_v ? bar_w : 0f);
			if (need_h && !need_v)
				need_v = viewRect.height > screen.height - bar_h;
			Rect visible = new Rect(screen.x, screen.y, screen.width - (need_v ? bar_w : 0f), screen.height - (need_h ? bar_h : 0f));
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(viewRect.width - visible.width, 0f));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(viewRect.height - visible.height, 0f));
			Record(e, "ScrollView", screen, null, null, sk.scrollView);
			if (need_v)
				Record(e, "VerticalScrollbar", new Rect(visible.xMax, screen.y, bar_w, visible.height), null, null, sk.verticalScrollbar);
			if (need_h)
				Record(e, "HorizontalScrollbar", new Rect(screen.x, visible.yMax, visible.width, bar_h), null, null, sk.horizontalScrollbar);
			Clip clip = new Clip();
			clip.visible = s_clips.Count > 0 ? Intersect(visible, s_clips[s_clips.Count - 1].visible) : visible;
			clip.offset = new Vector2(screen.x - viewRect.x - scrollPosition.x, screen.y - viewRect.y - scrollPosition.y);
			s_clips.Add(clip);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			EndScrollView(true);
		}

		/// <summary>
		/// This stub ignores handleScrollWheel and never turns ScrollWheel events into scrolling.
		/// Unity scrolls the view under the mouse when it is true.
		/// </summary>
		public static void EndScrollView(bool handleScrollWheel)
		{
			Current();
			if (s_clips.Count == 0)
			{
				Debug.LogError("GUI Error: You are popping more GUIClips than you are pushing. Make sure they are balanced)");
				return;
			}
			s_clips.RemoveAt(s_clips.Count - 1);
		}
	}
}
