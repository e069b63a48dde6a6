/*
 * Draws the in-game overlay in two modes: a plane-choice screen shown once after the level loads,
 * and the pause menu with its settings and exit-confirmation pages. OnGUI drives one integer state
 * machine, m_state, that both modes share. Even states are steady and odd or zero states are
 * half-second fades; a finished fade adds two to the state. OnShowPauseMenu must be called to
 * restart the machine at 0. Leaving either mode unpauses the world through player_controller, and
 * confirming exit sets a flag that makes the next OnGUI load the main menu level.
 */
using System;
using UnityEngine;

[Serializable]
public class gui_pause_menu : MonoBehaviour {
    public GUISkin mySkin;
    private gui_settings m_gui_settings;
    private float m_debug_pos;
    private int m_state;
    private float m_fade_in_start_time;
    private bool m_level_loaded_screen;
    private bool m_load_main_menu;
    /// <summary>
    /// Focus and key handler for the vertical list of pause menu buttons.
    /// </summary>
    private GUIMy m_gui_my;
    /// <summary>
    /// Separate handler, set to horizontal in Awake, for the Yes/No row, so its focus is kept apart
    /// from the main list.
    /// </summary>
    private GUIMy m_gui_exit;
    /// <summary>
    /// Selects which page OnGUI draws while the pause menu is up.
    /// </summary>
    private ePauseMenuType m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;
    public int level_length = 6500;
    public AudioSource pause_sound;

    public virtual void Awake() {
        m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
        m_gui_exit = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
        m_gui_exit.SetHorizontal(true);
        m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;
        m_gui_settings = GetComponent(typeof(gui_settings)) as gui_settings;
        // Lets the pause sound ignore the AudioListener volume, so it still plays when the rest of
        // the audio is turned down.
        if (pause_sound) pause_sound.ignoreListenerVolume = true;
    }

    public virtual void Start () {
        // The plane-choice screen appears only when the game came through the main menu or a debug
        // flag forces it. Otherwise music starts at once and this object is switched off until
        // something reactivates it.
        if (gui_main_menu.s_initialized || globals.s_debug_show_plane_select_always)
            m_level_loaded_screen = true;
        else {
            if (gui_settings.GetMusic())
                gui_settings.GetMusic().Play();
            gameObject.active = false;
        }
    }

    public virtual void OnGUI () {
        useGUILayout = false;
        GUI.skin = mySkin;
        float delta_time = 0;
        if (m_level_loaded_screen) {
	        // State 0 starts the plane-choice screen by stamping the fade clock and jumping
	        // straight to 2, with no fade-in.
	        if (m_state == 0) {
		        m_fade_in_start_time = Time.realtimeSinceStartup;
		        m_state = 2;
	        }

	        if (m_state == 2) {
		        // Whole half-seconds since startup; its parity toggles the start hint on and off
		        // every 0.5 s.
		        int blink_duration = (int) (Time.realtimeSinceStartup * 2);

		        GUI.color = new Color(0,0,0,0.75f);
		        GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_gui_settings.white_texture);

		        if (camera_movement.s_instance.hint_texture) {
			        GUI.color = new Color(1,1,1,1);
			        GUI.DrawTexture(PlatformUtils.GuiRectNS(0, 180, 320, 266), camera_movement.s_instance.hint_texture);
		        }

                GUI.color = new Color (1, 1, 1, 1);
                GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 186), "", new GUIStyle("box_2_empty"));
                GUI.color = new Color(0, 0, 0, 0.75f);
                GUI.DrawTexture(PlatformUtils.GuiRect(3, 3, 314, 180), m_gui_settings.white_texture);

		        GUI.color = new Color(1,1,1,1);
		        GUIMy.Label(PlatformUtils.GuiRect(0, 0, 320, 25), "Select plane", new GUIStyle("text_small"));

		        int plane_model_ix = player_controller.s_plane_model_ix;
                GUI.color = new Color(1, 1, 1, 0);
		        // The two invisible buttons cover the left and right halves of the panel. The
		        // arrow keys do the same job: left selects model 0 and right selects model 2, so
		        // index 1 is never offered here.
		        if (GUI.Button(PlatformUtils.GuiRect(0, 20, 160, 160), "") || m_gui_my.GetKeyDown(KeyCode.LeftArrow)) 
			        player_controller.s_plane_model_ix = 0;
		        else if (GUI.Button(PlatformUtils.GuiRect(160, 20, 160, 160), "") || m_gui_my.GetKeyDown(KeyCode.RightArrow)) 
			        player_controller.s_plane_model_ix = 2;

		        // Rebuilds the plane only when the index actually changed this frame.
		        if (plane_model_ix != player_controller.s_plane_model_ix)
			        player_controller.s_instance.UpdatePlaneModel();

		        GUI.color = new Color(1, 1, 1, 1);

		        if (player_controller.s_plane_model_ix == 0) 
			        GUI.Box(PlatformUtils.GuiRect(3, 23, 154, 154), "", new GUIStyle("box_2_empty"));
		        else if (player_controller.s_plane_model_ix == 2) 
			        GUI.Box(PlatformUtils.GuiRect(163, 23, 154, 154), "", new GUIStyle("box_2_empty"));

		        GUI.DrawTexture(PlatformUtils.GuiRect(5, 25, 150, 150), player_controller.s_instance.plane_models_list[0].selection_texture);
		        GUI.DrawTexture(PlatformUtils.GuiRect(165, 25, 150, 150), player_controller.s_instance.plane_models_list[2].selection_texture);

		        if (blink_duration % 2 == 0) {
			        GUI.color = new Color(1,1,1,1);
			        if (globals.s_sony_xperia && !globals.s_chinese_version) {
				        GUIMy.Label(PlatformUtils.GuiRect(10, camera_movement.s_instance.hint_texture ? 445 : 350, 300, 35), "Press  -  to start");
				        GUI.DrawTexture(PlatformUtils.GuiRect(125, (camera_movement.s_instance.hint_texture ? 445 : 350) + 4, 28, 28), new GUIStyle("icon_zeus_accept").normal.background);
			        }
			        else {
				        GUIMy.Label(PlatformUtils.GuiRect(10, camera_movement.s_instance.hint_texture ? 445 : 350, 300, 35), "Tap to start");
			        }
		        }

		        // Input is ignored for the first 0.3 s so that the press that led here does not
		        // dismiss the screen. A click counts only outside the 320x186 panel. Its y is
		        // flipped because Input.mousePosition starts at the bottom left, while GUI rects
		        // start at the top left.
		        if (Time.realtimeSinceStartup > m_fade_in_start_time + 0.3f)
		        if (Input.GetMouseButtonDown(0) && !PlatformUtils.GuiRect(0, 0, 320, 186).Contains(new Vector2(Input.mousePosition.x, PlatformUtils.GetScreenHeight () - Input.mousePosition.y)) ||
			        Input.GetKeyDown(KeyCode.Escape) || 
			        Input.GetKeyDown(KeyCode.Menu) || 
			        Input.GetKeyDown(KeyCode.Pause) || 
			        Input.GetKeyDown(KeyCode.Return) || 
			        Input.GetKeyDown(KeyCode.LeftShift) || 
			        Input.GetKeyDown(KeyCode.RightShift) || 
			        Input.GetKeyDown("joystick button 0") ||
			        Input.GetKeyDown("joystick button 3")) {
			        m_fade_in_start_time = Time.realtimeSinceStartup;
			        m_state = 3;
		        }
	        }

	        if (m_state == 3) {
		        // Elapsed time is doubled, so the fade lasts 0.5 s. After 0.25 s, for example,
		        // delta_time is 0.5 and the overlay alpha is (1-0.5)*0.75 = 0.375.
		        delta_time = 2.0f * (Time.realtimeSinceStartup - m_fade_in_start_time);
		        if (delta_time < 1) {
			        GUI.color = new Color(0,0,0,(1-delta_time)*0.75f);
			        GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_gui_settings.white_texture);
		        }
		        else {
			        m_fade_in_start_time = Time.realtimeSinceStartup;
			        // State 6 is idle: neither branch of OnGUI draws anything in it, and the world
			        // is unpaused here.
			        m_state = 6;
			        m_level_loaded_screen = false;
			        player_controller.s_instance.UpdatePlaneModel();
			        player_controller.WorldPause(false);
			        player_controller.PlayMusicAndSounds(true);
		        }
	        }
        }
        else {
	        // Fade states. 0 fades in and ends at 2 (menu shown). 3 fades out after Resume and
	        // ends at 5. States 1 and 4 also fade out and end at 3 and 6.
	        if (m_state == 0 || m_state == 3 || m_state == 1 || m_state == 4) {
		        delta_time = 2.0f * (Time.realtimeSinceStartup - m_fade_in_start_time);
		        if (delta_time < 1.0f) { // Fade out or in during 0.5 sec
			        if (m_state == 1 || m_state == 3 || m_state == 4) 
				        delta_time = 1.0f - delta_time;
			        GUI.color = new Color(1,1,1,delta_time);
		        }
		        else {
			        m_fade_in_start_time = Time.realtimeSinceStartup;
			        m_state++;
			        m_state++;  // 0 -> 2   3 -> 5 etc...
                    // Ads are shown once the fade-in has settled on the steady menu state.
                    if (m_state == 2) {
                        AdsUtils.ShowAds();
                        AdsUtils.RequestFreshAd();
                    }
		        }
	        }
    
	        if (m_load_main_menu) {
		        // Time.timeScale is reset before loading, so the main menu does not inherit a
		        // stopped clock. The flag is never cleared, which means this branch runs on every
		        // OnGUI until the level changes.
		        Time.timeScale = 1.0f;
		        globals.LoadLevelMy(globals.s_mainmenu_level_ix, false);
	        }
            else {
                // The menu is drawn during its fade-in, while steady, and during its fade-out.
                // Input is acted on only in state 2, as the checks inside each page show.
                if (m_state == 0 || m_state == 1 || m_state == 2 || m_state == 3) {
		            switch (m_menu_type) {
		            case ePauseMenuType.PAUSE_MENU_MAIN:
			            GUIPauseMenu();
			            break;
		            case ePauseMenuType.PAUSE_MENU_CONFIRM_EXIT:
			            GUIConfirmExit();
			            break;
		            case ePauseMenuType.PAUSE_MENU_SETTINGS:
			            m_gui_settings.GUIPlayerSettings ();
			            break;
		            }
                }

	            // The Resume fade has finished, so play resumes and the machine parks in idle
	            // state 6.
	            if (m_state == 5) {
		            m_state = 6;
		            player_controller.WorldPause(false);
		            player_controller.PlayMusicAndSounds(true);
	            }
            }
        }

    }

    public virtual void GUIPauseMenu() {
        GUI.Box(PlatformUtils.GuiRectFull(), " ");
        GUI.Box(PlatformUtils.GuiRectFull(), " ");

	    GUI.Box(PlatformUtils.GuiRect(0, 77, 320, 306), "", new GUIStyle("box_2_empty"));
        GUI.Box(PlatformUtils.GuiRect(3, 80, 314, 300), " ");

        globals.ShadowText(PlatformUtils.GuiRect(50, 80, 220, 50), "Pause", new Color(1,1,1,1));

	    // Debug-only controls, available while the menu is steady.
	    if (m_state == 2 && globals.s_debug) {
		    player_controller.s_fps_visible = GUI.Toggle(PlatformUtils.GuiRect(0, 10, 150, 50), player_controller.s_fps_visible, "FPS visible");


		    if (GUI.Button(PlatformUtils.GuiRect(160, 0, 160, 40), "Clear Stats", new GUIStyle("button_small"))) 
			    globals.ClearStatistics();
		    if (GUI.Button(PlatformUtils.GuiRect(160, 40, 160, 40), "Clear Achvmnts", new GUIStyle("button_small"))) 
			    Achievements.ClearAchievements();
	    }

	    m_gui_my.BeginKeys();
	    // Resume also answers the cancel, Pause and Menu keys. It acts only in state 2, which
	    // starts the 0.5 s fade-out (state 3) and replays the pause sound.
	    if (m_gui_my.Button(PlatformUtils.GuiRect(50, 130, 220, 50), "Resume") || 
            m_gui_my.GetCancelKeyDown() || 
            m_gui_my.GetKeyDown(KeyCode.Pause) || 
            m_gui_my.GetKeyDown(KeyCode.Menu)) {
		    if (m_state == 2) {
			    AdsUtils.HideAds();
			    m_state = 3;
			    if (globals.s_debug) camera_movement.s_instance.SeekTriggers(true);
			    m_fade_in_start_time = Time.realtimeSinceStartup;
			    if (pause_sound) {
				    pause_sound.Stop();
				    pause_sound.Play();
			    }
		    }
	    }
	    // Button is evaluated before the state test, so the button is drawn in every state but
	    // only triggers in state 2. Ads are hidden here and shown again by OnLeaveSettings.
	    if (m_gui_my.Button(PlatformUtils.GuiRect(50, 240, 220, 50), "Settings") && m_state == 2) {
			AdsUtils.HideAds ();
		    m_menu_type = ePauseMenuType.PAUSE_MENU_SETTINGS;
    	}
	    else if (m_gui_my.Button(PlatformUtils.GuiRect(50, 300, 220, 50), "Exit to menu") && m_state == 2) {
		    m_menu_type = ePauseMenuType.PAUSE_MENU_CONFIRM_EXIT;
		    // Resets the Yes/No row's focus each time the confirmation page opens.
		    m_gui_exit.InitFocus(1);
	    }
	    else {
		    // EndKeys is reached only when neither Settings nor Exit was chosen this frame.
		    m_gui_my.EndKeys();
		    if (m_state == 2 && globals.s_debug) {
			    // Slider from 0 to level_length that moves the camera through the level for
			    // debugging. It starts from the offset captured in OnShowPauseMenu.
			    m_debug_pos = GUI.HorizontalSlider(PlatformUtils.GuiRect(10, 400, 300, 50), m_debug_pos, 0, level_length);
			    camera_movement.s_instance.SetDebugPos(m_debug_pos);
		    }
	    }
    }

    public virtual void GUIConfirmExit() {
        GUI.Box(PlatformUtils.GuiRectFull(), " ");
        GUI.Box(PlatformUtils.GuiRectFull(), " ");

	    GUI.Box(PlatformUtils.GuiRect(17, 97, 286, 206), "", new GUIStyle("box_2_empty"));
        GUI.Box(PlatformUtils.GuiRect(20, 100, 280, 200), " ");

	    GUIMy.Label(PlatformUtils.GuiRect(50, 120, 220, 50), "Exit to menu?");

	    m_gui_exit.BeginKeys();
	    if (m_gui_exit.Button(PlatformUtils.GuiRect(30, 220, 100, 50), "Yes")) {
		    AdsUtils.HideAds ();
            // Only sets a flag; the level load happens in OnGUI.
            m_load_main_menu = true;
	    }
        else if (m_gui_exit.Button(PlatformUtils.GuiRect(190, 220, 100, 50), "No")) {
		    m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;
	    }
	    else m_gui_exit.EndKeys();
    }

    /// <summary>
    /// Called when the settings page is left; it returns to the main pause page and shows the ads
    /// again, which were hidden on entering Settings.
    /// </summary>
    public virtual void OnLeaveSettings()  {
	    m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;
		AdsUtils.ShowAds ();
    }

    public virtual void OnShowPauseMenu() {
        print("OnShowPauseMenu()");
	    // Records how far the camera has moved along z from its start, as the starting value for
	    // the debug slider.
	    m_debug_pos = camera_movement.s_camera_pos.z - player_controller.cam_start_position.z;

	    // Restarting at state 0 begins the 0.5 s fade-in of the pause menu. It also returns focus
	    // to the first button and pauses music and sounds.
	    m_state = 0;
	    m_gui_my.InitFocus(0);
	    m_fade_in_start_time = Time.realtimeSinceStartup;
	    player_controller.PauseMusicAndSounds();
	    if (pause_sound) {
		    pause_sound.Stop();
		    pause_sound.Play();
	    }
    }

	public virtual void Main(){}
}
