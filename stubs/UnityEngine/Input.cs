// Stand-in for Unity's Input, KeyCode, Touch and TouchPhase: mouse, keys, one touch from the mouse, acceleration, axes, buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
		Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
		KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292,
		F12 = 293, F13 = 294, F14 = 295, F15 = 296,
		Numlock = 300, CapsLock = 301, ScrollLock = 302,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		RightApple = 309, RightCommand = 309, LeftApple = 310, LeftCommand = 310, LeftWindows = 311, RightWindows = 312,
		AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334,
		JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339,
		JoystickButton10 = 340, JoystickButton11 = 341, JoystickButton12 = 342, JoystickButton13 = 343, JoystickButton14 = 344,
		JoystickButton15 = 345, JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348, JoystickButton19 = 349,
		Joystick1Button0 = 350, Joystick1Button1 = 351, Joystick1Button2 = 352, Joystick1Button3 = 353, Joystick1Button4 = 354,
		Joystick1Button5 = 355, Joystick1Button6 = 356, Joystick1Button7 = 357, Joystick1Button8 = 358, Joystick1Button9 = 359,
		Joystick1Button10 = 360, Joystick1Button11 = 361, Joystick1Button12 = 362, Joystick1Button13 = 363, Joystick1Button14 = 364,
		Joystick1Button15 = 365, Joystick1Button16 = 366, Joystick1Button17 = 367, Joystick1Button18 = 368, Joystick1Button19 = 369,
		Joystick2Button0 = 370, Joystick2Button1 = 371, Joystick2Button2 = 372, Joystick2Button3 = 373, Joystick2Button4 = 374,
		Joystick2Button5 = 375, Joystick2Button6 = 376, Joystick2Button7 = 377, Joystick2Button8 = 378, Joystick2Button9 = 379,
		Joystick2Button10 = 380, Joystick2Button11 = 381, Joystick2Button12 = 382, Joystick2Button13 = 383, Joystick2Button14 = 384,
		Joystick2Button15 = 385, Joystick2Button16 = 386, Joystick2Button17 = 387, Joystick2Button18 = 388, Joystick2Button19 = 389,
		Joystick3Button0 = 390, Joystick3Button1 = 391, Joystick3Button2 = 392, Joystick3Button3 = 393, Joystick3Button4 = 394,
		Joystick3Button5 = 395, Joystick3Button6 = 396, Joystick3Button7 = 397, Joystick3Button8 = 398, Joystick3Button9 = 399,
		Joystick3Button10 = 400, Joystick3Button11 = 401, Joystick3Button12 = 402, Joystick3Button13 = 403, Joystick3Button14 = 404,
		Joystick3Button15 = 405, Joystick3Button16 = 406, Joystick3Button17 = 407, Joystick3Button18 = 408, Joystick3Button19 = 409,
		Joystick4Button0 = 410, Joystick4Button1 = 411, Joystick4Button2 = 412, Joystick4Button3 = 413, Joystick4Button4 = 414,
		Joystick4Button5 = 415, Joystick4Button6 = 416, Joystick4Button7 = 417, Joystick4Button8 = 418, Joystick4Button9 = 419,
		Joystick4Button10 = 420, Joystick4Button11 = 421, Joystick4Button12 = 422, Joystick4Button13 = 423, Joystick4Button14 = 424,
		Joystick4Button15 = 425, Joystick4Button16 = 426, Joystick4Button17 = 427, Joystick4Button18 = 428, Joystick4Button19 = 429
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		internal Vector2 m_position;
		internal Vector2 m_delta_position;
		internal float m_delta_time;
		internal int m_tap_count;
		internal TouchPhase m_phase;

		public int fingerId { get { return 0; } }
		public Vector2 position { get { return m_position; } }
		public Vector2 deltaPosition { get { return m_delta_position; } }
		public float deltaTime { get { return m_delta_time; } }
		public int tapCount { get { return m_tap_count; } }
		public TouchPhase phase { get { return m_phase; } }
	}

	public static class Input
	{
		// one change the host made, applied at the start of the next frame
		struct Change
		{
			public bool is_text;
			public bool has_pos;
			public Vector2 pos;
			public KeyCode key;
			public bool held;
			public char ch;
		}

		const float c_double_tap_time = 0.3f;
		const float c_double_tap_distance = 40f;

		static List<Change> s_changes = new List<Change>();
		static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_up = new HashSet<KeyCode>();
		static Vector2 s_mouse, s_prev_mouse;
		static string s_input_string = string.Empty;
		static Vector3 s_acceleration = Vector3.zero;
		static Touch[] s_touches = new Touch[0];
		static int s_tap_count;
		static float s_last_tap_time = -100f, s_last_frame_time;
		static Vector2 s_last_tap_pos;
		static Dictionary<string, KeyCode> s_key_names;
		internal static List<Event> s_events = new List<Event>();

		// named buttons for GetButton/GetButtonDown/GetButtonUp, with Unity's default input settings
		public static Dictionary<string, KeyCode> s_buttons = new Dictionary<string, KeyCode>
		{
			{ "Fire1", KeyCode.LeftControl },
			{ "Fire2", KeyCode.LeftAlt },
			{ "Fire3", KeyCode.LeftShift },
			{ "Jump", KeyCode.Space },
			{ "Submit", KeyCode.Return },
			{ "Cancel", KeyCode.Escape }
		};

		public static bool multiTouchEnabled = true;

		// ---------------------------------------------------------------------------------------------------------
		// the host's side

		// mouse (and finger 0) at pixel x,y with y from the bottom; held = left button down
		public static void SetMouse(float x, float y, bool held)
		{
			Change c = new Change();
			c.has_pos = true;
			c.pos = new Vector2(x, y);
			c.key = KeyCode.Mouse0;
			c.held = held;
			s_changes.Add(c);
		}

		// a key (KeyCode.Mouse0..Mouse6 are the mouse buttons) held or released
		public static void SetKey(KeyCode key, bool held)
		{
			Change c = new Change();
			c.key = key;
			c.held = held;
			s_changes.Add(c);
		}

		// text typed on the next frame: one character each ('\b' is Backspace, '\n' Return)
		public static void AddText(string text)
		{
			foreach (char ch in text)
			{
				Change c = new Change();
				c.is_text = true;
				c.ch = ch;
				s_changes.Add(c);
			}
		}

		public static void SetAcceleration(Vector3 a)
		{
			s_acceleration = a;
		}

		// forgets every key, button, touch and pending change, and the GUI's pressed control and keyboard focus
		public static void Reset()
		{
			GUI.ResetState();
			s_changes.Clear();
			s_held.Clear();
			s_down.Clear();
			s_up.Clear();
			s_events.Clear();
			s_mouse = s_prev_mouse = Vector2.zero;
			s_input_string = string.Empty;
			s_acceleration = Vector3.zero;
			s_touches = new Touch[0];
			s_tap_count = 0;
			s_last_tap_time = -100f;
		}

		// ---------------------------------------------------------------------------------------------------------
		// the frame: the host's changes become this frame's edges and GUI events. A key (or button) pressed and
		// released before the same frame is pressed on this frame and released on the next one.

		internal static void BeginFrame()
		{
			s_down.Clear();
			s_up.Clear();
			s_events.Clear();
			s_input_string = string.Empty;
			s_prev_mouse = s_mouse;
			int applied = 0;
			foreach (Change c in s_changes)
			{
				if (c.is_text)
				{
					TypeChar(c.ch);
				}
				else
				{
					bool is_held = s_held.Contains(c.key);
					if (c.held != is_held && (c.held ? s_up.Contains(c.key) : s_down.Contains(c.key)))
						break;
					if (c.has_pos && c.pos != s_mouse)
					{
						s_mouse = c.pos;
						int button = HeldMouseButton();
						if (button >= 0)
							s_events.Add(MouseEvent(EventType.MouseDrag, button));
					}
					if (c.held != is_held)
						SetHeld(c.key, c.held);
				}
				applied++;
			}
			s_changes.RemoveRange(0, applied);
			UpdateTouches();
			s_last_frame_time = Time.realtimeSinceStartup;
		}

		static void TypeChar(char ch)
		{
			s_input_string += ch;
			Event e = KeyEvent(EventType.KeyDown, KeyCode.None);
			if (ch == '\b')
				e.keyCode = KeyCode.Backspace;
			else if (ch == '\n' || ch == '\r')
			{
				e.keyCode = KeyCode.Return;
				e.character = '\n';
			}
			else
				e.character = ch;
			s_events.Add(e);
		}

		static void SetHeld(KeyCode key, bool held)
		{
			if (held)
			{
				s_held.Add(key);
				s_down.Add(key);
			}
			else
			{
				s_held.Remove(key);
				s_up.Add(key);
			}
			if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6)
				s_events.Add(MouseEvent(held ? EventType.MouseDown : EventType.MouseUp, key - KeyCode.Mouse0));
			else
				s_events.Add(KeyEvent(held ? EventType.KeyDown : EventType.KeyUp, key));
		}

		static int HeldMouseButton()
		{
			for (int i = 0; i <= 6; i++)
				if (s_held.Contains(KeyCode.Mouse0 + i))
					return i;
			return -1;
		}

		static Vector2 GuiMouse()
		{
			return new Vector2(s_mouse.x, Screen.height - s_mouse.y);
		}

		static Event MouseEvent(EventType type, int button)
		{
			Event e = new Event();
			e.type = type;
			e.m_mouse_position = GuiMouse();
			e.button = button;
			e.clickCount = 1;
			return e;
		}

		static Event KeyEvent(EventType type, KeyCode key)
		{
			Event e = new Event();
			e.type = type;
			e.m_mouse_position = GuiMouse();
			e.keyCode = key;
			return e;
		}

		static void UpdateTouches()
		{
			bool down = s_down.Contains(KeyCode.Mouse0), up = s_up.Contains(KeyCode.Mouse0), held = s_held.Contains(KeyCode.Mouse0);
			if (!down && !up && !held)
			{
				s_touches = new Touch[0];
				return;
			}
			float now = Time.realtimeSinceStartup;
			Touch t = new Touch();
			t.m_position = s_mouse;
			t.m_delta_time = now - s_last_frame_time;
			if (down)
			{
				t.m_phase = TouchPhase.Began;
				bool again = now - s_last_tap_time <= c_double_tap_time && (s_mouse - s_last_tap_pos).magnitude <= c_double_tap_distance;
				s_tap_count = again ? s_tap_count + 1 : 1;
			}
			else
			{
				t.m_delta_position = s_mouse - s_prev_mouse;
				t.m_phase = up ? TouchPhase.Ended : t.m_delta_position != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
			}
			if (up)
			{
				s_last_tap_time = now;
				s_last_tap_pos = s_mouse;
			}
			t.m_tap_count = s_tap_count;
			s_touches = new Touch[] { t };
		}

		// ---------------------------------------------------------------------------------------------------------
		// the game's side

		public static Vector3 mousePosition { get { return new Vector3(s_mouse.x, s_mouse.y, 0f); } }
		public static Vector3 acceleration { get { return s_acceleration; } }
		public static string inputString { get { return s_input_string; } }
		public static bool anyKey { get { return s_held.Count > 0; } }
		public static bool anyKeyDown { get { return s_down.Count > 0; } }

		/// <summary>
		/// The left mouse button is turned into one touch by UpdateTouches, so this reads 1 on its
		/// press and release frames and while it is held, whereas Unity on a desktop reports no
		/// touches for the mouse.
		/// </summary>
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= s_touches.Length)
				throw new IndexOutOfRangeException("Index out of bounds.");
			return s_touches[index];
		}

		static KeyCode MouseKey(int button)
		{
			if (button < 0 || button > 6)
				throw new ArgumentException("Invalid mouse button index.");
			return KeyCode.Mouse0 + button;
		}

		public static bool GetMouseButton(int button) { return s_held.Contains(MouseKey(button)); }
		public static bool GetMouseButtonDown(int button) { return s_down.Contains(MouseKey(button)); }
		public static bool GetMouseButtonUp(int button) { return s_up.Contains(MouseKey(button)); }

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool GetKey(string name) { return s_held.Contains(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return s_down.Contains(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return s_up.Contains(KeyFromName(name)); }

		static KeyCode ButtonKey(string name)
		{
			KeyCode key;
			if (name == null || !s_buttons.TryGetValue(name, out key))
				throw new ArgumentException("Input Button " + name + " is not setup.");
			return key;
		}

		/// <summary>
		/// Each button name maps to a single key here, so a mouse click does not press Fire1 or
		/// Fire2, while Unity's default input settings also give those buttons mouse 0 and mouse 1
		/// as alternate keys.
		/// </summary>
		public static bool GetButton(string name) { return s_held.Contains(ButtonKey(name)); }
		public static bool GetButtonDown(string name) { return s_down.Contains(ButtonKey(name)); }
		public static bool GetButtonUp(string name) { return s_up.Contains(ButtonKey(name)); }

		static float AxisValue(KeyCode neg, KeyCode neg_alt, KeyCode pos, KeyCode pos_alt)
		{
			float v = 0f;
			if (s_held.Contains(neg) || s_held.Contains(neg_alt))
				v -= 1f;
			if (s_held.Contains(pos) || s_held.Contains(pos_alt))
				v += 1f;
			return v;
		}

		// raw -1/0/1 from the keys; "Mouse X"/"Mouse Y" from the mouse movement of this frame
		public static float GetAxisRaw(string name)
		{
			switch (name)
			{
				case "Horizontal": return AxisValue(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
				case "Vertical": return AxisValue(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
				case "Mouse X": return (s_mouse.x - s_prev_mouse.x) * 0.1f;
				case "Mouse Y": return (s_mouse.y - s_prev_mouse.y) * 0.1f;
				// The scroll wheel always reads 0 in this stub, whereas Unity returns how far the
				// wheel moved this frame.
				case "Mouse ScrollWheel": return 0f;
			}
			KeyCode key;
			if (name != null && s_buttons.TryGetValue(name, out key))
				return s_held.Contains(key) ? 1f : 0f;
			throw new ArgumentException("Input Axis " + name + " is not setup.");
		}

		public static float GetAxis(string name)
		{
			// The raw value is returned, so keyboard axes jump straight between -1, 0 and 1,
			// whereas Unity's GetAxis eases toward the target using the axis's sensitivity and
			// gravity settings.
			return GetAxisRaw(name);
		}

		// ---------------------------------------------------------------------------------------------------------
		// Unity's key names ("a", "1", "space", "left shift", "up", "[1]", "f1", "mouse 0", "joystick button 0"...)

		static KeyCode KeyFromName(string name)
		{
			if (s_key_names == null)
				s_key_names = BuildKeyNames();
			KeyCode key;
			if (name == null || !s_key_names.TryGetValue(name, out key))
				throw new ArgumentException("Input Key named: " + name + " is unknown");
			return key;
		}

		static Dictionary<string, KeyCode> BuildKeyNames()
		{
			Dictionary<string, KeyCode> d = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase);
			for (KeyCode k = KeyCode.A; k <= KeyCode.Z; k++)
				d[((char)k).ToString()] = k;
			for (int i = 0; i <= 9; i++)
			{
				d[i.ToString()] = KeyCode.Alpha0 + i;
				d["[" + i + "]"] = KeyCode.Keypad0 + i;
			}
			for (int i = 1; i <= 15; i++)
				d["f" + i] = KeyCode.F1 + i - 1;
			for (int i = 0; i <= 6; i++)
				d["mouse " + i] = KeyCode.Mouse0 + i;
			for (int i = 0; i <= 19; i++)
			{
				d["joystick button " + i] = KeyCode.JoystickButton0 + i;
				for (int j = 1; j <= 4; j++)
					d["joystick " + j + " button " + i] = KeyCode.Joystick1Button0 + (j - 1) * 20 + i;
			}
			foreach (char ch in "!\"#$&'()*+,-./:;<=>?@[\\]^_`")
				d[ch.ToString()] = (KeyCode)ch;
			string[] names = {
				"backspace", "tab", "clear", "return", "pause", "escape", "space", "delete",
				"[.]", "[/]", "[*]", "[-]", "[+]", "enter", "equals",
				"up", "down", "right", "left", "insert", "home", "end", "page up", "page down",
				"numlock", "caps lock", "scroll lock", "right shift", "left shift", "right ctrl", "left ctrl",
				"right alt", "left alt", "right cmd", "left cmd", "left super", "right super", "alt gr",
				"help", "print", "sys req", "break", "menu" };
			KeyCode[] keys = {
				KeyCode.Backspace, KeyCode.Tab, KeyCode.Clear, KeyCode.Return, KeyCode.Pause, KeyCode.Escape, KeyCode.Space, KeyCode.Delete,
				KeyCode.KeypadPeriod, KeyCode.KeypadDivide, KeyCode.KeypadMultiply, KeyCode.KeypadMinus, KeyCode.KeypadPlus, KeyCode.KeypadEnter, KeyCode.KeypadEquals,
				KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.Insert, KeyCode.Home, KeyCode.End, KeyCode.PageUp, KeyCode.PageDown,
				KeyCode.Numlock, KeyCode.CapsLock, KeyCode.ScrollLock, KeyCode.RightShift, KeyCode.LeftShift, KeyCode.RightControl, KeyCode.LeftControl,
				KeyCode.RightAlt, KeyCode.LeftAlt, KeyCode.RightCommand, KeyCode.LeftCommand, KeyCode.LeftWindows, KeyCode.RightWindows, KeyCode.AltGr,
				KeyCode.Help, KeyCode.Print, KeyCode.SysReq, KeyCode.Break, KeyCode.Menu };
			for (int i = 0; i < names.Length; i++)
				d[names[i]] = keys[i];
			return d;
		}
	}
}
