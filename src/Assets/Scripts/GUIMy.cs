using UnityEngine;
using System.Collections.Generic;

//////////////////////////////////////////////////
// GUIMy.cs
//
// summary:	GUI buttons that keys and joypads can reach too (arrow keys move the focus, Return presses the
//			focused button, Escape cancels) and localized labels; keys are reported once a frame although
//			OnGUI runs several times a frame
//////////////////////////////////////////////////

public class GUIMy : MonoBehaviour
{
	int m_focus_ix = 0;
	int m_button_ix = 0;
	int m_buttons_cnt = 0;
	bool m_horizontal = false;
	Dictionary<KeyCode, int> m_key_down_frame = new Dictionary<KeyCode, int>();

	// true once a frame when the key went down this frame
	public virtual bool GetKeyDown(KeyCode _key)
	{
		if (!Input.GetKeyDown(_key))
			return false;
		int frame;
		if (m_key_down_frame.TryGetValue(_key, out frame) && frame == Time.frameCount)
			return false;
		m_key_down_frame[_key] = Time.frameCount;
		return true;
	}

	public virtual bool GetCancelKeyDown()
	{
		return GetKeyDown(KeyCode.Escape);
	}

	public virtual void InitFocus(int _ix)
	{
		m_focus_ix = _ix;
	}

	// true: Left/Right move the focus (buttons side by side), else Up/Down
	public virtual void SetHorizontal(bool _horizontal)
	{
		m_horizontal = _horizontal;
	}

	public virtual void BeginKeys()
	{
		m_button_ix = 0;
	}

	public virtual void EndKeys()
	{
		m_buttons_cnt = m_button_ix;
		if (m_buttons_cnt == 0)
			return;
		if (GetKeyDown(m_horizontal ? KeyCode.RightArrow : KeyCode.DownArrow))
			m_focus_ix = Mathf.Min(m_focus_ix + 1, m_buttons_cnt - 1);
		else if (GetKeyDown(m_horizontal ? KeyCode.LeftArrow : KeyCode.UpArrow))
			m_focus_ix = Mathf.Max(m_focus_ix - 1, 0);
	}

	public virtual bool Button(Rect _rect, string _text)
	{
		return Button(_rect, _text, GUI.skin.button);
	}

	public virtual bool Button(Rect _rect, string _text, string _style)
	{
		return Button(_rect, _text, (GUIStyle)_style);
	}

	bool Button(Rect _rect, string _text, GUIStyle _style)
	{
		bool focused = m_button_ix++ == m_focus_ix;
		bool pressed = GUI.Button(_rect, Localize(_text), _style);
		return pressed || (focused && GUI.enabled && GetKeyDown(KeyCode.Return));
	}

	public virtual bool ButtonAccept(Rect _rect, string _text)
	{
		bool pressed = GUI.Button(_rect, Localize(_text));
		return pressed || (GUI.enabled && GetKeyDown(KeyCode.Return));
	}

	public virtual bool ButtonCancel(Rect _rect, string _text)
	{
		bool pressed = GUI.Button(_rect, Localize(_text));
		return pressed || (GUI.enabled && GetCancelKeyDown());
	}

	public virtual bool ButtonCancel(Rect _rect, string _text, string _style)
	{
		bool pressed = GUI.Button(_rect, Localize(_text), _style);
		return pressed || (GUI.enabled && GetCancelKeyDown());
	}

	static string Localize(string _text)
	{
		return globals.s_chinese_version ? TextsLibrary.LocalizeText(_text) : _text;
	}

	public static void Label(Rect _rect, string _text)
	{
		GUI.Label(_rect, Localize(_text));
	}

	public static void Label(Rect _rect, string _text, GUIStyle _style)
	{
		GUI.Label(_rect, Localize(_text), _style);
	}

	public static void Box(Rect _rect, string _text, GUIStyle _style)
	{
		GUI.Box(_rect, Localize(_text), _style);
	}

	public static bool ButtonStatic(Rect _rect, string _text, string _style)
	{
		return GUI.Button(_rect, Localize(_text), _style);
	}

	// the landscape or Chinese version of a GUI texture, loaded by name; null when there is none
	public static Texture LoadGUITexture(string _name)
	{
		return Resources.Load(_name, typeof(Texture)) as Texture;
	}
}
