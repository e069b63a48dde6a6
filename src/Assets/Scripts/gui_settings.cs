/*
 * Runs the settings screen with Unity's immediate-mode GUI and keeps input, audio and font choices
 * in static and instance state that other code reads. Awake loads saved values from PlayerPrefs,
 * pushes the control values to player_controller, and sets up the music source and the listener
 * volume. GUIPlayerSettings is the per-frame entry point: it draws the main panel or hands off to
 * the calibration or button-layout subpanel, depending on m_menu_type. Control and volume values
 * are written to PlayerPrefs and player_controller only when the main panel's Back button is
 * pressed. Layout and bomb-button choices are written as soon as they change.
 */
using UnityEngine;

[System.Serializable]
public class gui_settings : MonoBehaviour {
	public	Texture					plane_front;
	public	Texture					white_texture;
	public	Texture					calibrate_slide_bar;
	public	AudioSource				button_sound;
	public	Texture					chain_texture;
	public	bool					in_game;

	public	Font		font_normal;
	public	Font		font_small;
	public	Font		font_2nd_normal;
	public	Font		font_2nd_small;

	public	Font		font_480_normal;
	public	Font		font_480_small;
	public	Font		font_480_2nd_normal;
	public	Font		font_480_2nd_small;

	public	Font		font_normal_chinese;
	public	Font		font_small_chinese;
	public	Font		font_480_normal_chinese;
	public	Font		font_480_small_chinese;

	/// <summary>
	/// Set in Awake; the static accessors below read it.
	/// </summary>
	public	static			gui_settings				s_instance;

	/// <summary>
	/// Platform-specific multiplier applied to the effects volume in ApplySoundVolume: 0.4 on
	/// iPhone/iPad, 0.7 on Android, otherwise 1.
	/// </summary>
	public	static			float						s_volume_ratio = 1.0f;

	private					eSettingsMenuType			m_menu_type = eSettingsMenuType.SMT_MAIN;
	private					float						m_controls_sensitivity = 0.35f;
	/// <summary>
	/// Tilt zero position, kept between -0.95 and 0.1 when it comes from calibration.
	/// </summary>
	private					float						m_controls_zero_pos = -0.5f;
	/// <summary>
	/// Stored control type: 0 Touch, 1 Tilt, 2 Relative Touch, 3 Joypad. This order differs from
	/// the selection grid order in s_controls_texts.
	/// </summary>
	private					int							m_controlls_type = 0;
	private					float						m_music_volume = 1.0f;
	private					float						m_sound_volume = 1.0f;
	public	static			int							s_joystick_y_pos = 320;
	public	static			float						s_relative_sensitivity = 1.5f;
	public	static			int							s_graphic_quality = 1;
	/// <summary>
	/// Low-pass filter state for the calibration indicator. It starts at 0, not at the saved zero
	/// position, so the indicator eases in from the middle.
	/// </summary>
	private					float						m_prev_zero_pos = 0;
	private					float						m_prev_music_volume = 1.0f;
	private					float						m_prev_sound_volume = 1.0f;
	public	static			int							s_buttons_layout = 0;
	/// <summary>
	/// Indexed 0 to 4 by GUIButtonLayout, so it needs at least five textures.
	/// </summary>
	public					Texture[]					buttons_layout_list;
	public	static			bool						s_bomb_btn_visible = true;

	public	static			string[]					s_controls_texts = {
		"Touch",
		"Relative Touch",
		"Tilt",
		"Joypad"
	};

	/// <summary>
	/// Same order as the selection grid cells. Awake overwrites it with localized text in the
	/// Chinese build.
	/// </summary>
	public	static			string[]					s_controls_texts_translated = {
		"Touch",
		"Relative Touch",
		"Tilt",
		"Joypad"
	};

	public	static			string[]					s_bomb_btn_visibility_texts =
	{
		"On",
		"Off",
	};

	private					AudioSource					m_music;
	private					float						m_original_music_volume = 1.0f;
	private					GUIMy						m_gui_my;

	public virtual void Awake()
	{
		s_instance = this;
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
		m_menu_type = eSettingsMenuType.SMT_MAIN;

		globals.CheckSonyXperiaPlay();
		if(globals.s_sony_xperia)
		{
			// Stored type 2 is Relative Touch, shown in grid cell 1.
			m_controlls_type = 2; // Touch Relative by default
			s_relative_sensitivity = 2;
		}

		if(globals.s_chinese_version)
		{
			// Loops over exactly four entries, matching both text arrays.
			for(var i = 0; i < 4; i++)
			{
				s_controls_texts_translated[i] = TextsLibrary.LocalizeText(s_controls_texts[i]);
			}
		}

		// Each control value is pushed to player_controller as soon as it loads, so gameplay uses
		// the saved settings before the settings screen is ever opened.
		if(PlayerPrefs.HasKey("controlls_type"))
		{
			m_controlls_type = PlayerPrefs.GetInt("controlls_type");
			player_controller.SetControllsType(m_controlls_type);
		}

		if(PlayerPrefs.HasKey("controlls_zero_pos"))
		{
			m_controls_zero_pos = PlayerPrefs.GetFloat("controlls_zero_pos");
			player_controller.SetControllsZeroPos(m_controls_zero_pos);
		}

		if(PlayerPrefs.HasKey("controlls_sensitivity"))
		{
			m_controls_sensitivity = PlayerPrefs.GetFloat("controlls_sensitivity");
			player_controller.SetControllsSensitivity(m_controls_sensitivity);
		}

		if(PlayerPrefs.HasKey("relative_sensitivity"))
			s_relative_sensitivity = PlayerPrefs.GetFloat("relative_sensitivity");
		if(PlayerPrefs.HasKey("music_volume"))
			m_music_volume = PlayerPrefs.GetFloat("music_volume");
		if(PlayerPrefs.HasKey("sound_volume"))
			m_sound_volume = PlayerPrefs.GetFloat("sound_volume");
		if(PlayerPrefs.HasKey("graphic_quality"))
			s_graphic_quality = PlayerPrefs.GetInt("graphic_quality");

		// Default is 30% of screen height, e.g. 960 px gives 288. A saved value replaces it.
		s_joystick_y_pos = (int)((float)PlatformUtils.GetScreenHeight() * 0.3f);
		if(PlayerPrefs.HasKey("joystick_y_pos"))
			s_joystick_y_pos = PlayerPrefs.GetInt("joystick_y_pos");

		if(PlayerPrefs.HasKey("buttons_layout"))
			s_buttons_layout = PlayerPrefs.GetInt("buttons_layout");

		if(PlayerPrefs.HasKey("bomb_btn_visible"))
			s_bomb_btn_visible = PlayerPrefs.GetInt("bomb_btn_visible") != 0;

		// Applied after loading, so the Chinese build hides the bomb button whatever was saved.
		if(globals.s_chinese_version)
		{
			s_bomb_btn_visible = false;
		}

		GameObject music = GameObject.Find("Music");
		m_music = music?music.audio : null;
		if(m_music)
		{
			// The source's authored volume becomes the 100% reference that SetMusicVolume scales.
			m_original_music_volume = m_music.volume;
			// Keeps AudioListener.volume, which ApplySoundVolume uses for effects, from also
			// scaling the music.
			m_music.ignoreListenerVolume = true;
			SetMusicVolume(m_music_volume);
		}

		if(PlatformUtils.IsIPhoneOrIPad())
			s_volume_ratio = 0.4f;
		else if(PlatformUtils.IsAndroid())
			s_volume_ratio = 0.7f;

		// Must run after s_volume_ratio is chosen, e.g. on Android with saved sound 0.5 the
		// listener volume becomes 0.35.
		ApplySoundVolume();
	}

	/// <summary>
	/// Draws the tilt calibration panel each frame. It sets m_controls_zero_pos only when Done is
	/// pressed, and the value is persisted later by Back on the main panel.
	/// </summary>
	public virtual void GUICalibration()
	{
		float output_val = 0;

		Vector3 acc_val	= Vector3.zero;
		if(PlatformUtils.GetAccelerationInput(ref acc_val))
		{
			output_val = acc_val.y;
		}
		else
		{
			// Without accelerometer data, the mouse height over a 480-pixel span stands in for
			// tilt: y=240 gives 0.5*2-1 = 0, and y=480 or more gives 1.
			output_val = Mathf.Clamp(Input.mousePosition.y / 480, 0, 1) * 2.0f - 1.0f;
		}

		// Exponential smoothing: 90% previous plus 10% of the clamped sample. Starting in range,
		// the result stays within -0.95 to 0.1.
		output_val = m_prev_zero_pos * 0.9f + Mathf.Clamp(output_val, -0.95f, 0.1f) * 0.1f;
		m_prev_zero_pos = output_val;

		Color bkp_clr = GUI.color;
		GUI.color = new Color(0, 0, 0, 0.9f);
		GUI.DrawTexture(PlatformUtils.GuiRectFull(), white_texture);
		GUI.color = bkp_clr;

		if(PlatformUtils.IsLandscape() == false)
			GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), string.Empty, new GUIStyle("box_2_empty"));

		if(calibrate_slide_bar)
			GUI.DrawTexture(PlatformUtils.GuiRect(148, 58, 24, 84), calibrate_slide_bar);

		GUI.color = bkp_clr;

		// Maps -0.95 to 0 and 0.1 to 1, so the plane icon moves from y=28 to y=108 alongside the
		// slide bar.
		float lab_pos = (output_val + 0.95f) / 1.05f;
		GUI.DrawTexture(PlatformUtils.GuiRect(128, 28 + lab_pos * 80, 64, 64), plane_front);

		GUIMy.Label(PlatformUtils.GuiRect(10, 200, 300, 150), "Hold Your Device at Desired Playing Angle");

		if(m_gui_my.ButtonAccept(PlatformUtils.GuiRect(80, 400, 160, 50), "Done"))
		{
			m_controls_zero_pos = Mathf.Clamp(output_val, -0.95f, 0.1f);
			m_menu_type = eSettingsMenuType.SMT_MAIN;
		}
	}

	/// <summary>
	/// Bomb visibility and layout changes are saved to PlayerPrefs in the same frame they happen.
	/// The snapshots taken first let the code detect a change.
	/// </summary>
	public virtual void GUIButtonLayout()
	{
		bool bomb_btn_on = s_bomb_btn_visible;
		if(!globals.s_chinese_version)
		{
			GUI.Box(PlatformUtils.GuiRect(4, 76, 312, 58),	string.Empty, new GUIStyle("box_2_empty"));
			globals.ShadowTextSmall(PlatformUtils.GuiRect(10, 80, 180, 50), "Bomb button", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER );
			// Grid index 0 is "On" and 1 is "Off", so the bool is converted to and from an index.
			s_bomb_btn_visible = GUI.SelectionGrid(PlatformUtils.GuiRect(180, 85,	120, 40), s_bomb_btn_visible?0:1, s_bomb_btn_visibility_texts, 2, "button_small_grid") == 0;
		}

		GUI.Box(PlatformUtils.GuiRect(4, 190, 312, 230), string.Empty, new GUIStyle("box_2_empty"));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(10, 200, 300, 50), "Buttons Layout", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER );
		int bkp_btn_layout = s_buttons_layout;

		// Buttons are laid out 1 and 3 on top, then 2, 0 and 4 below. Each selects its own layout
		// index, and the selected one is drawn with the button_selected style.
		if(GUI.Button(PlatformUtils.GuiRectNS(20, 260, 88, 88), buttons_layout_list[1],	new GUIStyle(s_buttons_layout != 1?"button_small":"button_selected")))
		{
			s_buttons_layout = 1;
		}
		if(GUI.Button(PlatformUtils.GuiRectNS(220, 260, 88, 88), buttons_layout_list[3],  new GUIStyle(s_buttons_layout != 3?"button_small":"button_selected")))
		{
			s_buttons_layout = 3;
		}
		if(GUI.Button(PlatformUtils.GuiRectNS(20, 340, 88, 88), buttons_layout_list[2],	new GUIStyle(s_buttons_layout != 2?"button_small":"button_selected")))
		{
			s_buttons_layout = 2;
		}
		if(GUI.Button(PlatformUtils.GuiRectNS(220, 340, 88, 88), buttons_layout_list[4], new GUIStyle(s_buttons_layout != 4?"button_small":"button_selected")))
		{
			s_buttons_layout = 4;
		}
		if(GUI.Button(PlatformUtils.GuiRectNS(120, 340, 88, 88), buttons_layout_list[0], new GUIStyle(s_buttons_layout != 0?"button_small":"button_selected")))
		{
			s_buttons_layout = 0;
		}
		if(m_gui_my.ButtonCancel(PlatformUtils.GuiRect(40, 425, 240, 50), "Back", globals.s_chinese_version?"button":"button_small"))
			m_menu_type = eSettingsMenuType.SMT_MAIN;

		if(bkp_btn_layout != s_buttons_layout)
			PlayerPrefs.SetInt("buttons_layout", s_buttons_layout);
		if(s_bomb_btn_visible != bomb_btn_on)
			PlayerPrefs.SetInt("bomb_btn_visible", s_bomb_btn_visible?1:0);

		// During gameplay, any change rebuilds the special weapon button textures through
		// player_controller.s_instance, which must exist when in_game is true.
		if(in_game)
			if( (bkp_btn_layout != s_buttons_layout) ||
				(s_bomb_btn_visible != bomb_btn_on))
				player_controller.s_instance.RecalcAllSpecialWeaponTextures((eButtonLayout)s_buttons_layout);
	}

	/// <summary>
	/// Per-frame entry point for the settings screen. It draws the frame, then either delegates to
	/// a subpanel and returns, or draws the main panel. On Back it applies and saves every setting
	/// and sends OnLeaveSettings to this GameObject.
	/// </summary>
	public virtual void GUIPlayerSettings()
	{
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRectFull(), " ");

		if(PlatformUtils.IsGuiScaled() && !PlatformUtils.IsLandscape())
		{
			GUI.Box(PlatformUtils.GuiRect(-3, -3, 326, 486), string.Empty, new GUIStyle("box_2_empty"));
			GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), " ");
			GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), " ");
		}
		else
		{
			GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), string.Empty, new GUIStyle("box_2_empty"));
			GUI.Box(PlatformUtils.GuiRect(3, 3, 314, 474), " ");
			GUI.Box(PlatformUtils.GuiRect(3, 3, 314, 474), " ");
		}

		if(m_menu_type == eSettingsMenuType.SMT_CALIBRATION)
		{
			GUICalibration();
			return;
		}

		if(m_menu_type == eSettingsMenuType.SMT_BUTTON_LAYOUT)
		{
			GUIButtonLayout();
			return;
		}

		GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 241), string.Empty, new GUIStyle("box_2"));
		GUI.Box(PlatformUtils.GuiRect(3, 3, 314, 235), " ");
		GUI.Box(PlatformUtils.GuiRect(3, 3, 314, 235), " ");

		globals.ShadowTextSmall(PlatformUtils.GuiRect(50, 5, 220, 30), "Control", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER );

		// Converts the stored type to its grid cell (stored 1↔cell 2, 2↔cell 1). The second switch
		// below converts back.
		int cameAngle = 0;
		switch (m_controlls_type)
		{
			case 0 : cameAngle = 0; break;
			case 1 : cameAngle = 2; break;
			case 2 : cameAngle = 1; break;
			case 3 : cameAngle = 3; break;
		}
		GUIStyle btn_style = new GUIStyle("button_small_grid");
		// In the Chinese landscape layout, the text is pushed 4 px down only while the grid is
		// drawn, then reset to 0.
		if(globals.s_chinese_version && PlatformUtils.IsLandscape())
		{
			float surrentOffset =  4;
			Vector2 finalOffset = btn_style.contentOffset;
			finalOffset.y = surrentOffset;
			btn_style.contentOffset = finalOffset;
		}
		cameAngle = GUI.SelectionGrid(PlatformUtils.GuiRect(-3, 30, 326, 100),	cameAngle, s_controls_texts_translated, 2, btn_style);
		if(globals.s_chinese_version && PlatformUtils.IsLandscape())
		{
			float surrentOffset =  0;
			Vector2 finalOffset = btn_style.contentOffset;
			finalOffset.y = surrentOffset;
			btn_style.contentOffset = finalOffset;
		}

		// Arrow keys move around the 2x2 grid: left and right switch columns, up and down switch
		// rows. Only one key is handled per frame, e.g. cell 1 plus Down gives cell 3 (Joypad).
		if( m_gui_my.GetKeyDown(KeyCode.LeftArrow) && (cameAngle % 2 != 0) )
			--cameAngle;
		else if( m_gui_my.GetKeyDown(KeyCode.RightArrow) && (cameAngle % 2 == 0) )
			++cameAngle;
		else if( m_gui_my.GetKeyDown(KeyCode.DownArrow) && (cameAngle < 2) )
			cameAngle += 2;
		else if( m_gui_my.GetKeyDown(KeyCode.UpArrow) && (cameAngle >= 2) )
			cameAngle -= 2;

		switch (cameAngle)   
		{  
			case 0 : m_controlls_type = 0; break;
			case 1 : m_controlls_type = 2; break;
			case 2 : m_controlls_type = 1; break;
			case 3 : m_controlls_type = 3; break;
		} 

		if(m_controlls_type == 1)
		{
			if(GUIMy.ButtonStatic(PlatformUtils.GuiRect(40, 130, 240, 50), "Calibrate Tilt", "button_small"))
				m_menu_type = eSettingsMenuType.SMT_CALIBRATION;

			globals.ShadowTextSmall(PlatformUtils.GuiRect(15, 183, 160, 50), "Tilt sensitivity", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER );
			// Tilt sensitivity ranges from 0.1 to 0.6 and reaches player_controller only on Back.
			m_controls_sensitivity = GUI.HorizontalSlider(PlatformUtils.GuiRectNS(160, 193,	160, 40), m_controls_sensitivity, 0.1f, 0.6f);
		}
		else if(m_controlls_type == 2)
		{
			globals.ShadowTextSmall(PlatformUtils.GuiRect(15, 153, 160, 50), "Touch sensitivity", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER );
			// Relative sensitivity ranges from 1 to 4. Because the field is static, code that
			// reads it sees the new value at once, although it is saved only on Back.
			s_relative_sensitivity = GUI.HorizontalSlider(PlatformUtils.GuiRectNS(160, 163, 160, 40), s_relative_sensitivity, 1.0f, 4.0f);
		}

		if(!globals.s_sony_xperia)
		{
			GUI.Box(PlatformUtils.GuiRect(0, 246, 320, 54), string.Empty, new GUIStyle("box_2"));
			GUI.Box(PlatformUtils.GuiRect(3, 249, 314, 48), " ");
			GUI.Box(PlatformUtils.GuiRect(3, 249, 314, 48), " ");

			// Returns right away so the rest of the main panel isn't drawn in the frame the
			// subpanel is opened.
			if(GUIMy.ButtonStatic(PlatformUtils.GuiRect(40, 250, 240, 50), "Buttons Layout", "button_small"))
			{
				m_menu_type = eSettingsMenuType.SMT_BUTTON_LAYOUT;
				return;
			}
		}

		GUI.Box(PlatformUtils.GuiRect(0, 303, 320, 114), string.Empty, new GUIStyle("box_2"));
		GUI.Box(PlatformUtils.GuiRect(3, 306, 314, 108), " ");
		GUI.Box(PlatformUtils.GuiRect(3, 306, 314, 108), " ");

		globals.ShadowTextSmall(PlatformUtils.GuiRect(10, 311, 150, 50), "Music volume", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER );

		// Takes a snapshot on press so the effects volume change can be detected on release.
		if(Input.GetMouseButtonDown(0))
		{
			m_prev_music_volume = m_music_volume;
			m_prev_sound_volume = m_sound_volume;
		}

		float	bkp_value	= m_music_volume;
		m_music_volume = GUI.HorizontalSlider(PlatformUtils.GuiRectNS(160, 320,	160, 40), m_music_volume, 0, 1);
		// Music is adjusted live while dragging.
		if((m_music_volume != bkp_value) && m_music)
		{
			SetMusicVolume(m_music_volume);
		}

		globals.ShadowTextSmall(PlatformUtils.GuiRect(10, 361, 150, 50), "Effects volume", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER );
		bkp_value	= m_sound_volume;
		m_sound_volume = GUI.HorizontalSlider(PlatformUtils.GuiRectNS(160, 370, 160,40), m_sound_volume, 0, 1);
		// Effects volume is applied only when the mouse is released and the value differs from the
		// one at press. A preview sound then plays at the new level.
		if(Input.GetMouseButtonUp(0))
		{
			if(m_prev_sound_volume != m_sound_volume)
			{
				ApplySoundVolume();
				button_sound.Play();
			}
		}

		// Persists graphic quality and joystick position along with the values edited here, even
		// though this panel doesn't change them.
		if(m_gui_my.ButtonCancel(PlatformUtils.GuiRect(40, 425, 240, 50), "Back", globals.s_chinese_version?"button":"button_small"))
		{
			m_menu_type = eSettingsMenuType.SMT_MAIN;
			player_controller.SetControllsType(m_controlls_type);
			PlayerPrefs.SetInt("controlls_type", m_controlls_type);
			player_controller.SetControllsZeroPos(m_controls_zero_pos);
			PlayerPrefs.SetFloat("controlls_zero_pos", m_controls_zero_pos);
			player_controller.SetControllsSensitivity(m_controls_sensitivity);
			PlayerPrefs.SetFloat("controlls_sensitivity", m_controls_sensitivity);
			PlayerPrefs.SetFloat("relative_sensitivity", s_relative_sensitivity);
			PlayerPrefs.SetFloat("music_volume", m_music_volume);
			PlayerPrefs.SetFloat("sound_volume", m_sound_volume);
			PlayerPrefs.SetInt("graphic_quality", s_graphic_quality);
			PlayerPrefs.SetInt("joystick_y_pos", s_joystick_y_pos);
			SendMessage("OnLeaveSettings");
		}
	}

	public static AudioSource GetMusic()
	{
		return s_instance?s_instance.m_music : null;
	}

	public static float GetMusicVolume()
	{
		// Dereferences s_instance without a check, so it relies on Awake having run.
		return s_instance.m_music_volume;
	}

	public static void ApplySoundVolume()
	{
		// Listener volume = platform ratio × effects slider. Music is excluded because it ignores
		// the listener volume.
		AudioListener.volume = s_volume_ratio * s_instance.m_sound_volume;
	}

	public virtual void SetMusicVolume(float _volume)
	{
		if(m_music)
		{
			// Scales the slider by the original volume, e.g. an original of 0.8 and a slider of
			// 0.5 give 0.4.
			m_music.volume = _volume * m_original_music_volume;
			// Setting both distances to 20000 means distance attenuation begins only at 20000
			// units, so a 3D music source keeps a constant level.
			m_music.minDistance = 20000.0f;
			m_music.maxDistance = 20000.0f;
		}
	}

	/// <summary>
	/// Mobile only. The skin font and each custom style's font are chosen in three ordered passes:
	/// strip Chinese fonts, pick the 480 or normal size, then reapply Chinese fonts in the Chinese
	/// build. Repeated calls therefore settle on the same result.
	/// </summary>
	public virtual void SetGuiFonts(GUISkin _skin)
	{
		if(PlatformUtils.IsIPhoneOrIPad()
		|| PlatformUtils.IsAndroid())
		{
			// Screens up to 512 px tall use the 480 font variants.
			bool is_small_screen = PlatformUtils.GetScreenHeight() <= 512;
			if(globals.s_chinese_version)
				_skin.font = is_small_screen?font_small_chinese:font_normal_chinese;
			else
				_skin.font = is_small_screen?font_480_normal:font_normal;

			// Pass one, run only when all four Chinese fonts are assigned: turns Chinese fonts
			// back into font_normal or font_small so the size pass below can match them. Styles
			// whose name contains "666" are left alone.
			if(font_480_normal_chinese && font_normal_chinese && font_480_small_chinese && font_small_chinese)
			{
				for(var i = 0; i < _skin.customStyles.Length; i++)
				{
					if(_skin.customStyles[i].name.IndexOf("666")!= -1/*use name to ignore 666 styles, not found a better way*/)
					{
						continue;
					}
					if(_skin.customStyles[i].font == font_480_normal_chinese ||
						_skin.customStyles[i].font == font_normal_chinese)
						_skin.customStyles[i].font = font_normal;
					else if(_skin.customStyles[i].font == font_480_small_chinese ||
						_skin.customStyles[i].font == font_small_chinese)
						_skin.customStyles[i].font = font_small;
				}
			}

			// Pass two swaps between 480 and normal variants, including the 2nd fonts, to match
			// the screen size.
			if(is_small_screen)
			{
				for(var i = 0; i < _skin.customStyles.Length; i++)
					if(_skin.customStyles[i].font == font_normal)
						_skin.customStyles[i].font = font_480_normal;
					else if(_skin.customStyles[i].font == font_small)
						_skin.customStyles[i].font = font_480_small;
					else if(_skin.customStyles[i].font == font_2nd_small)
						_skin.customStyles[i].font = font_480_2nd_small;
					else if(_skin.customStyles[i].font == font_2nd_normal)
						_skin.customStyles[i].font = font_480_2nd_normal;
			}
			else
			{
				for(var i = 0; i < _skin.customStyles.Length; i++)
					if(_skin.customStyles[i].font == font_480_normal)
						_skin.customStyles[i].font = font_normal;
					else if(_skin.customStyles[i].font == font_480_small)
						_skin.customStyles[i].font = font_small;
					else if(_skin.customStyles[i].font == font_480_2nd_small)
						_skin.customStyles[i].font = font_2nd_small;
					else if(_skin.customStyles[i].font == font_480_2nd_normal)
						_skin.customStyles[i].font = font_2nd_normal;
			}

			// Pass three. For example, on a small screen font_small_chinese becomes font_small,
			// then font_480_small, then font_480_small_chinese. Both normal sizes map to
			// font_normal_chinese, and the 2nd fonts keep their Latin font.
			if(globals.s_chinese_version && font_480_normal_chinese && font_normal_chinese && font_480_small_chinese && font_small_chinese)
			{
				for(var i = 0; i < _skin.customStyles.Length; i++)
				{
					if(_skin.customStyles[i].name.IndexOf("666") != -1/*use name to ignore 666 styles, not found a better way*/)
					{
						continue;
					}
					if(_skin.customStyles[i].font == font_normal ||
						_skin.customStyles[i].font == font_480_normal)
						_skin.customStyles[i].font = font_normal_chinese;
					else if(_skin.customStyles[i].font == font_small)
						_skin.customStyles[i].font = font_small_chinese;
					else if(_skin.customStyles[i].font == font_480_small)
						_skin.customStyles[i].font = font_480_small_chinese;
				}
			}
		}
	}
}
