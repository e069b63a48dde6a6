using UnityEngine;
using System.Collections;

//////////////////////////////////////////////////
// PlatformUtils.cs
//
// summary:	screen size and orientation, the 320x480 GUI design mapped to the real screen, platform checks, touches
//////////////////////////////////////////////////

public static class PlatformUtils
{
	// the GUI is laid out in a 320x480 design space
	const float c_gui_width = 320f;
	const float c_gui_height = 480f;

	// false: the GUI scale is worked out again (after an orientation change)
	public static bool s_gui_max_size_x_resolved = false;
	static float s_gui_scale = 1f;
	static float s_gui_offset_x = 0f;
	static float s_gui_size_y = c_gui_height;

	public static int GetScreenWidth()
	{
		return Screen.width;
	}

	public static int GetScreenHeight()
	{
		return Screen.height;
	}

	public static bool IsLandscape()
	{
		return Screen.width > Screen.height;
	}

	public static bool IsAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static bool IsIPhoneOrIPad()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static bool IsiPad()
	{
		return IsIPhoneOrIPad() && Mathf.Max(Screen.width, Screen.height) >= 1024;
	}

	// fits the design to the screen: the width in portrait (the spare height goes below), the height otherwise,
	// centred horizontally
	static void ResolveGuiSize()
	{
		if (s_gui_max_size_x_resolved)
			return;
		s_gui_max_size_x_resolved = true;
		float width_scale = Screen.width / c_gui_width;
		float height_scale = Screen.height / c_gui_height;
		s_gui_scale = (!IsLandscape() && width_scale <= height_scale) ? width_scale : height_scale;
		s_gui_offset_x = (Screen.width - c_gui_width * s_gui_scale) * 0.5f;
		s_gui_size_y = Screen.height / s_gui_scale;
	}

	// true when the screen is taller than the design, so the GUI has room below y 480
	public static bool IsGuiScaled()
	{
		ResolveGuiSize();
		return s_gui_size_y > c_gui_height + 20f;
	}

	// a design y moved by half the spare screen height, so a block laid out for 480 stays centred
	public static float GetGuiInvYPos(float _y)
	{
		ResolveGuiSize();
		return _y + (s_gui_size_y - c_gui_height) * 0.5f;
	}

	public static Rect GuiRect(float _x, float _y, float _width, float _height)
	{
		ResolveGuiSize();
		return new Rect(s_gui_offset_x + _x * s_gui_scale, _y * s_gui_scale, _width * s_gui_scale, _height * s_gui_scale);
	}

	public static Rect GuiRectFull()
	{
		return new Rect(0, 0, Screen.width, Screen.height);
	}

	// not stretched: the same scale on both axes, kept centred on where GuiRect puts it
	public static Rect GuiRectNS(float _x, float _y, float _width, float _height)
	{
		Rect rect = GuiRect(_x, _y, _width, _height);
		float size_scale = Mathf.Min(rect.width / Mathf.Max(_width, 1f), rect.height / Mathf.Max(Mathf.Abs(_height), 1f));
		float width = _width * size_scale;
		float height = _height * size_scale;
		return new Rect(rect.x + (rect.width - width) * 0.5f, rect.y + (rect.height - height) * 0.5f, width, height);
	}

	// touches: members called by the player's controls; the behaviour is written with the mission-level work

	public static void InitTouch()
	{
	}

	public static void UpdateTouches()
	{
	}

	public static bool GetTouchBegan()
	{
		return false;
	}

	public static Vector2 GetBeganTouchPos()
	{
		return Vector2.zero;
	}

	public static void TouchInternalReset()
	{
	}

	public static void LockFingerId()
	{
	}

	public static void ClearDoubleTapTimer()
	{
	}

	public static bool GetTouchDoubleTap()
	{
		return false;
	}

	public static void UpdateMovingTouch()
	{
	}

	public static Vector2 GetMovingTouchPos()
	{
		return Vector2.zero;
	}

	public static int GetTouchFingerId()
	{
		return -1;
	}

	public static bool GetAccelerationInput(ref Vector3 _acceleration)
	{
		return false;
	}

	public static bool IsSecondaryTouchPadVisible()
	{
		return false;
	}

	public static void GetSecondaryTouchJoypadLeft(ref Vector3 _input_dir)
	{
	}

	public static IEnumerator CheckSecondaryTouchPad()
	{
		yield break;
	}

	public static void EnableScreenSaver(bool _enable)
	{
	}

	public static bool GuiAdsOffset()
	{
		return false;
	}

	public static void GuiAdsOffsetReset()
	{
	}
}
