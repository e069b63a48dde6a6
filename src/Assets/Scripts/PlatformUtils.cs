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
		return IsIPhoneOrIPad() && SystemInfo.deviceModel.StartsWith("iPad");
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
		return new Rect(s_gui_offset_x + _x * s_gui_scale, (_y + s_gui_ads_offset_y) * s_gui_scale, _width * s_gui_scale, _height * s_gui_scale);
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

	// touches: the finger that began a touch this frame, double taps, the finger that steers

	const float c_double_tap_time = 0.3f;
	const float c_ads_banner_height = 50f;

	static bool s_touch_began = false;
	static Vector2 s_began_touch_pos = Vector2.zero;
	static int s_began_finger_id = -1;
	static bool s_double_tap = false;
	static float s_last_tap_time = -1000f;
	static int s_locked_finger_id = -1;
	static int s_moving_finger_id = -1;
	static Vector2 s_moving_touch_pos = Vector2.zero;
	static bool s_secondary_touch_pad_visible = false;
	static float s_gui_ads_offset_y = 0f;

	public static void InitTouch()
	{
		TouchInternalReset();
		s_moving_touch_pos = new Vector2(GetScreenWidth() * 0.5f, 0);
	}

	public static void TouchInternalReset()
	{
		s_touch_began = false;
		s_double_tap = false;
		s_began_finger_id = -1;
		s_locked_finger_id = -1;
		s_moving_finger_id = -1;
		ClearDoubleTapTimer();
	}

	// once a frame: the touch that began, and whether it is the second tap of a double tap
	public static void UpdateTouches()
	{
		s_touch_began = false;
		s_double_tap = false;

		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);

			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				if (touch.fingerId == s_locked_finger_id)
					s_locked_finger_id = -1;
			}
			else if (touch.phase == TouchPhase.Began && !s_touch_began)
			{
				s_touch_began = true;
				s_began_touch_pos = touch.position;
				s_began_finger_id = touch.fingerId;
				s_double_tap = Time.realtimeSinceStartup - s_last_tap_time < c_double_tap_time;
				s_last_tap_time = s_double_tap ? -1000f : Time.realtimeSinceStartup;
			}
		}
	}

	public static bool GetTouchBegan()
	{
		return s_touch_began;
	}

	public static Vector2 GetBeganTouchPos()
	{
		return s_began_touch_pos;
	}

	// the finger that began now (on a button) does not steer
	public static void LockFingerId()
	{
		s_locked_finger_id = s_began_finger_id;

		if (s_moving_finger_id == s_locked_finger_id)
			s_moving_finger_id = -1;
	}

	public static void ClearDoubleTapTimer()
	{
		s_last_tap_time = -1000f;
	}

	public static bool GetTouchDoubleTap()
	{
		return s_double_tap;
	}

	// follows the steering finger: the first touch that is not locked, until it is lifted
	public static void UpdateMovingTouch()
	{
		bool found = false;

		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);

			if (touch.fingerId == s_locked_finger_id)
				continue;

			if (s_moving_finger_id == -1 && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
				s_moving_finger_id = touch.fingerId;

			if (touch.fingerId == s_moving_finger_id)
			{
				found = true;
				s_moving_touch_pos = touch.position;

				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					s_moving_finger_id = -1;
			}
		}

		if (!found)
			s_moving_finger_id = -1;
	}

	public static Vector2 GetMovingTouchPos()
	{
		return s_moving_touch_pos;
	}

	public static int GetTouchFingerId()
	{
		return s_moving_finger_id;
	}

	// false when the device has no accelerometer reading
	public static bool GetAccelerationInput(ref Vector3 _acceleration)
	{
		_acceleration = Input.acceleration;

		return _acceleration.sqrMagnitude > 0;
	}

	// the Xperia Play's touch pad
	public static bool IsSecondaryTouchPadVisible()
	{
		return s_secondary_touch_pad_visible;
	}

	// a finger on the left half of the touch pad steers around that half's centre
	public static void GetSecondaryTouchJoypadLeft(ref Vector3 _input_dir)
	{
		float half_width = AndroidInput.secondaryTouchWidth * 0.5f;
		float half_height = AndroidInput.secondaryTouchHeight * 0.5f;

		for (int i = 0; i < AndroidInput.touchCountSecondary; i++)
		{
			Vector2 pos = AndroidInput.GetSecondaryTouch(i).position;

			if (pos.x < half_width)
			{
				_input_dir.x = Mathf.Clamp((pos.x - half_width * 0.5f) / (half_width * 0.5f), -1, 1);
				_input_dir.z = Mathf.Clamp((pos.y - half_height) / half_height, -1, 1);
			}
		}
	}

	public static IEnumerator CheckSecondaryTouchPad()
	{
		while (true)
		{
			s_secondary_touch_pad_visible = AndroidInput.secondaryTouchEnabled;

			yield return new WaitForSeconds(0.5f);
		}
	}

	public static void EnableScreenSaver(bool _enable)
	{
		Screen.sleepTimeout = _enable ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
	}

	// moves the GUI down below the ad banner where one can show; true when it does
	public static bool GuiAdsOffset()
	{
		s_gui_ads_offset_y = (globals.s_ads_enabled && IsAndroid()) ? c_ads_banner_height : 0f;

		return s_gui_ads_offset_y != 0f;
	}

	public static void GuiAdsOffsetReset()
	{
		s_gui_ads_offset_y = 0f;
	}
}
