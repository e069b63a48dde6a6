// Joystick_2: the on-screen joystick of the Joypad control type.
using UnityEngine;

// A pad at the settings' joystick height (gui_settings.s_joystick_y_pos, screen pixels from the bottom) centred
// across the screen; the steering finger's offset from its centre, over its radius, is the position (-1..1).
[System.Serializable]
public class Joystick_2 : MonoBehaviour
{
	public GUIQuadObj gui_pad;
	public GUIQuadObj gui_stick;
	public float radius_ratio = 0.15f;		// of the screen width
	public float dead_zone = 0.1f;

	public Vector2 position = Vector2.zero;

	Vector2 m_center;
	float m_radius;

	public virtual void InitJoystick()
	{
		m_center = new Vector2(PlatformUtils.GetScreenWidth() * 0.5f, gui_settings.s_joystick_y_pos);
		m_radius = PlatformUtils.GetScreenWidth() * radius_ratio;

		if (gui_pad)
			gui_pad.Location = ScreenToLayout(m_center);

		ResetInternal();
	}

	public virtual void UpdateInternal()
	{
		Vector2 offset = Vector2.zero;

		if (PlatformUtils.GetTouchFingerId() != -1)
		{
			offset = (PlatformUtils.GetMovingTouchPos() - m_center) / m_radius;

			if (offset.sqrMagnitude > 1)
				offset.Normalize();
		}

		position.x = Mathf.Abs(offset.x) < dead_zone ? 0 : offset.x;
		position.y = Mathf.Abs(offset.y) < dead_zone ? 0 : offset.y;

		if (gui_stick)
			gui_stick.Location = ScreenToLayout(m_center + offset * m_radius);
	}

	public virtual void ResetInternal()
	{
		position = Vector2.zero;

		if (gui_stick)
			gui_stick.Location = ScreenToLayout(m_center);
	}

	// a screen point in the HUD layout of the quads
	Vector2 ScreenToLayout(Vector2 _screen_pos)
	{
		Vector3 point = GUIManager.s_instance.gui_camera.ScreenToWorldPoint(new Vector3(_screen_pos.x, _screen_pos.y, 1));

		return new Vector2(point.x, -point.y);
	}
}
