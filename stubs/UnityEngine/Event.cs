// Stand-in for Unity's GUI Event and EventType: the events of a frame that OnGUI sees, built from the host's input.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseMove = 2,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		DragUpdated = 9,
		DragPerform = 10,
		Ignore = 11,
		Used = 12,
		ValidateCommand = 13,
		ExecuteCommand = 14,
		DragExited = 15,
		ContextClick = 16
	}

	public sealed class Event
	{
		static Event s_current;

		internal Vector2 m_mouse_position; // GUI screen coordinates (y from the top), before scroll views
		public EventType type;
		public Vector2 delta;
		public int button;
		public int clickCount;
		public KeyCode keyCode;
		public char character;

		public static Event current
		{
			get { return s_current; }
			set { s_current = value; }
		}

		// in the coordinates of the current scroll view's content, like Unity's GUI clips
		public Vector2 mousePosition
		{
			get { return m_mouse_position - GUI.ContentOffset(); }
			set { m_mouse_position = value + GUI.ContentOffset(); }
		}

		public bool isMouse
		{
			get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag || type == EventType.ScrollWheel; }
		}

		public bool isKey
		{
			get { return type == EventType.KeyDown || type == EventType.KeyUp; }
		}

		public void Use()
		{
			type = EventType.Used;
		}

		public override string ToString()
		{
			if (isKey)
				return "Event:" + type + "   Character:" + (int)character + "   KeyCode:" + keyCode;
			if (isMouse)
				return "Event: " + type + "   Position: " + m_mouse_position + " button:" + button;
			return "Event: " + type;
		}

		// this frame's GUI events: one per input event of the frame (Input.BeginFrame made them), then Repaint
		internal static List<Event> BuildFrameEvents()
		{
			List<Event> res = new List<Event>();
			foreach (Event e in Input.s_events)
				res.Add(e.Copy());
			Event repaint = new Event();
			repaint.type = EventType.Repaint;
			repaint.m_mouse_position = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			res.Add(repaint);
			return res;
		}

		Event Copy()
		{
			return (Event)MemberwiseClone();
		}
	}
}
