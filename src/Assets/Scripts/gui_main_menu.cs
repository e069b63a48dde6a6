/*
 * Runs the game's front-end menu as one Unity component. Awake restores progress, high scores and
 * the mission list from PlayerPrefs. OnGUI then draws whichever screen m_menu_type names, and
 * Update feeds per-frame touch input to the mission and achievement lists. Screens switch by
 * assigning m_menu_type; the menu is left by setting m_level_ix, which the next OnGUI pass turns
 * into a level load. Scores and progress indices sit in static fields, so they outlive a reload of
 * this scene, and they are written back to PlayerPrefs when a score is entered or a mission is
 * started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class gui_main_menu : MonoBehaviour
{
	public GUISkin mySkin;
	public Texture hole_texture;
	public GUITexture debug_texture;
	public Texture[] green_textures;
	public Texture[] siberia_textures;
	public Texture[] egypt_textures;
	public Texture[] sea_textures;
	public Texture[] green_icons;
	public Texture[] siberia_icons;
	public Texture[] egypt_icons;
	public Texture[] sea_icons;
	public Texture help_screen_texture;
	public AudioSource button_sound;
	public Texture full_version_texture;
	public Texture background_texture;
	public Texture star_texture;
	public Texture achievement_locked_icon;
	public Texture mission_gradient_texture;
	public Texture korea_rating_info_texture;
	public Texture xperia_landscape_texture;
	public Texture xperia_portrait_texture;
	gui_settings m_gui_settings;
	public static string[] s_difficulty_texts = new string[] { "Easy", "Medium", "Hard" };
	/// <summary>
	/// Start as a separate copy of the English labels and are overwritten with localized text in
	/// Awake for the Chinese build; the selection grids always display these, never
	/// s_difficulty_texts.
	/// </summary>
	public static string[] s_difficulty_texts_translated = new string[] { "Easy", "Medium", "Hard" };
	public static string[] s_game_mode_texts = new string[] { "Arcade", "Survival" };
	public static string[] s_game_mode_texts_translated = new string[] { "Arcade", "Survival" };
	/// <summary>
	/// Selects the screen that OnGUI draws and that Update routes input for; every screen change in
	/// this class is a plain assignment to this field.
	/// </summary>
	eMenuType m_menu_type;
	/// <summary>
	/// -1 keeps the menu on screen; any other value makes OnGUI stop the music and load that scene
	/// index on its next pass.
	/// </summary>
	int m_level_ix;
	MissionData[] m_missions;
	GUIMy m_gui_keys_main;
	Texture m_orig_help_texture;
	Texture m_orig_background_texture;
	/// <summary>
	/// Set before this scene is entered; Awake reads and clears it to decide whether to open the
	/// score-entry screen.
	/// </summary>
	public static bool s_game_over = false;
	public static int s_mission_selected_ix;
	public static int s_mission_unlocked_ix;
	public static string s_player_name = "Player";
	const  int s_max_score_cnt = 10;
	/// <summary>
	/// Static and built only while null, so the ten-entry table is read from PlayerPrefs once per
	/// run and then reused across later loads of the menu.
	/// </summary>
	static Array s_score_data = null;
	/// <summary>
	/// Highest mission index counted as passed; in Survival mode every mission above it is locked
	/// in the mission list and cannot be started.
	/// </summary>
	public static int s_mission_passed_ix = -1;
	public static bool s_continue_enabled;
	public static bool s_initialized = false;
	/// <summary>
	/// While true, OnGUI draws nothing, so no layout is built against the old screen size during an
	/// orientation switch.
	/// </summary>
	public static bool s_wait_for_orientation_change = false;
	/// <summary>
	/// Reset to empty when the score screen opens; no other use appears in this class.
	/// </summary>
	string online_score;
	Vector2 m_list_scroll_pos;
	/// <summary>
	/// Achievement-list drag state, shared between UpdateAchievementSelect (which writes it) and
	/// GUIAchievements (which reads m_list_scroll_pos).
	/// </summary>
	int m_list_prev_mouse_pos_y;
	int m_list_start_mouse_pos_y;
	bool m_list_mouse_down;
	bool m_list_scrolling;
	bool m_list_wait_button_up;
	float m_list_scroll_speed;
	float m_prev_time;
	float m_prev_shift_delta;
	/// <summary>
	/// Height of one mission row in the 320x480 design units passed to PlatformUtils.GuiRect; row i
	/// starts at i * 175.
	/// </summary>
	int s_mission_select_height;
	/// <summary>
	/// Screen-space y where a drag in the mission list began; -666 marks that no press is being
	/// tracked, and the checks compare against -660 to absorb float error.
	/// </summary>
	float m_start_mouse_pos_y;
	/// <summary>
	/// True while AlignSelectedMission is animating; input handling stops stepping the selection
	/// until it finishes.
	/// </summary>
	bool m_moving;
	/// <summary>
	/// Vertical scroll offset of the mission list in design units; InitMissionSelect snaps it and
	/// AlignSelectedMission animates it to selected index * s_mission_select_height.
	/// </summary>
	float m_blabla;
	
	public gui_main_menu() : base()
	{
		// Defaults for field state; Awake sets the menu type and level index again, so these only
		// matter before Awake runs.
		this.m_menu_type = eMenuType.MENU_MAINMENU;
		this.m_level_ix = -1;
		this.online_score = string.Empty;
		this.m_list_scroll_pos = Vector2.zero;
		this.s_mission_select_height = 175;
		this.m_start_mouse_pos_y = -666f;
	}
	
	
	
	
	
	/// <summary>
	/// Restores all persistent menu state, builds the mission list and decides which screen to open
	/// first; it must run before OnGUI, which reads m_missions, s_score_data and m_gui_settings.
	/// </summary>
	public virtual void Awake()
	{
		gui_main_menu.s_initialized = true;
		this.useGUILayout = false;
		PlatformUtils.s_gui_max_size_x_resolved = false;
		// Every menu button that takes keyboard navigation goes through this GUIMy component
		// rather than through GUI.Button directly.
		this.m_gui_keys_main = (GUIMy)this.gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
		this.m_menu_type = eMenuType.MENU_MAINMENU;
		this.m_level_ix = -1;
		m_gui_settings = GetComponent(typeof( gui_settings )) as gui_settings;
		m_gui_settings.SetGuiFonts(mySkin);
		// Small portrait screens (under 500 pixels tall) drop to the fastest quality level.
		if ((!PlatformUtils.IsLandscape()) && (PlatformUtils.GetScreenHeight() < 500))
			QualitySettings.currentLevel = QualityLevel.Fast;
		// A saved checkpoint exists exactly when the "level_ix" key does; ClearCheckpoint deletes
		// that key, which disables Continue the next time the menu starts.
		gui_main_menu.s_continue_enabled = PlayerPrefs.HasKey("level_ix");
		// Restore the last difficulty and game mode chosen on the mission screen, defaulting to 0
		// and Arcade when nothing was saved.
		globals.s_difficulty = !PlayerPrefs.HasKey("MissionSelectDifficulty") ? 0 : PlayerPrefs.GetInt("MissionSelectDifficulty", 0);
		globals.s_game_mode = (int)(!PlayerPrefs.HasKey("MissionSelectGameMode") ? (int)eGameMode.GM_ARCADE : PlayerPrefs.GetInt("MissionSelectGameMode", 0));
		gui_main_menu.s_mission_unlocked_ix = !PlayerPrefs.HasKey("MissionUnlockedIx") ? 0 : PlayerPrefs.GetInt("MissionUnlockedIx", 0);
		if (globals.s_all_missions_unlocked)
			gui_main_menu.s_mission_unlocked_ix = globals.s_last_missions_ix;
		// Without a saved passed index, one is derived from the unlocked index: unlocked 3 gives
		// passed 2, while unlocked equal to globals.s_last_mission_ix_ver_1_0 gives that index
		// itself.
		gui_main_menu.s_mission_passed_ix = !PlayerPrefs.HasKey("MissionPassedIx") ? (gui_main_menu.s_mission_unlocked_ix != globals.s_last_mission_ix_ver_1_0 ? gui_main_menu.s_mission_unlocked_ix - 1 : globals.s_last_mission_ix_ver_1_0) : PlayerPrefs.GetInt("MissionPassedIx", -1);
		// Passing the highest unlocked mission unlocks the next one: passed 4 with unlocked 4 and
		// a last index of 8 raises unlocked to 5 and saves it; at the last index nothing changes.
		if ((gui_main_menu.s_mission_passed_ix == gui_main_menu.s_mission_unlocked_ix) && (gui_main_menu.s_mission_unlocked_ix < globals.s_last_missions_ix))
		{
			gui_main_menu.s_mission_unlocked_ix++;
			PlayerPrefs.SetInt("MissionUnlockedIx", gui_main_menu.s_mission_unlocked_ix);
		}
		int i = (int)0;
		if (globals.s_chinese_version)
		{
			for (i = (int)0; (i < gui_main_menu.s_difficulty_texts.Length); i++)
				gui_main_menu.s_difficulty_texts_translated[i] = TextsLibrary.LocalizeText(gui_main_menu.s_difficulty_texts[i]);
			for (i = (int)0; (i < gui_main_menu.s_game_mode_texts.Length); i++)
				gui_main_menu.s_game_mode_texts_translated[i] = TextsLibrary.LocalizeText(gui_main_menu.s_game_mode_texts[i]);
		}
		// Placeholder rows fill slots with no saved name and score, descending by 1000 from 10000
		// for slot 0 to 1000 for slot 9.
		if (RuntimeServices.EqualityOperator(gui_main_menu.s_score_data, null))
		{
			gui_main_menu.s_score_data = new Array();
			for (i = (int)0; (i < gui_main_menu.s_max_score_cnt); i++)
			{
				PlayerScoreData score = new PlayerScoreData();
				if ((PlayerPrefs.HasKey("ScoreName" + i.ToString()) && PlayerPrefs.HasKey("ScoreValue" + i.ToString())))
				{
					score.player_name = PlayerPrefs.GetString("ScoreName" + i.ToString());
					score.score = PlayerPrefs.GetInt("ScoreValue" + i.ToString());
				}
				else
				{
					score.player_name = "AirAttack";
					score.score = (int)((gui_main_menu.s_max_score_cnt - i) * 1000);
				}
				gui_main_menu.s_score_data.Add(score);
			}
			if (PlayerPrefs.HasKey("PlayerName"))
				gui_main_menu.s_player_name = PlayerPrefs.GetString("PlayerName");
		}
		// Mission scene indices start at 5 and step by 2, so the missions land on scenes 5, 7, 9
		// and so on. When s_android_part_2 is set, the first three are skipped and "White Storm -
		// Dam" takes scene 5.
		int mission_ix = 5;
		Array missions = new Array();
		MissionData m = null;
		if (!globals.s_android_part_2)
		{
			m = new MissionData();
			m.mission_name = "Green Fox - Castle";
			m.mission_texture = green_textures[0];
			m.mission_icon = green_icons[0];
			m.object_name = string.Empty;
			m.level_ix = (int)mission_ix;
			missions.Add(m);
			mission_ix += (int)2;
			m = new MissionData();
			m.mission_name = "Green Fox - Power Plant";
			m.mission_texture = green_textures[1];
			m.mission_icon = green_icons[1];
			m.object_name = string.Empty;
			m.level_ix = (int)mission_ix;
			missions.Add(m);
			mission_ix += (int)2;
			m = new MissionData();
			m.mission_name = "White Storm - Oil Field";
			m.mission_texture = siberia_textures[0];
			m.mission_icon = siberia_icons[0];
			m.object_name = string.Empty;
			m.level_ix = (int)mission_ix;
			missions.Add(m);
			mission_ix += (int)2;
		}
		m = new MissionData();
		m.mission_name = "White Storm - Dam";
		m.mission_texture = siberia_textures[1];
		m.mission_icon = siberia_icons[1];
		m.object_name = string.Empty;
		m.level_ix = (int)mission_ix;
		missions.Add(m);
		mission_ix += (int)2;
		m = new MissionData();
		m.mission_name = "Dark Sand - UberSoldier";
		m.mission_texture = egypt_textures[0];
		m.mission_icon = egypt_icons[0];
		m.object_name = string.Empty;
		m.level_ix = (int)mission_ix;
		missions.Add(m);
		mission_ix += (int)2;
		m = new MissionData();
		m.mission_name = "Dark Sand - Pyramid";
		m.mission_texture = egypt_textures[1];
		m.mission_icon = egypt_icons[1];
		m.object_name = string.Empty;
		m.level_ix = (int)mission_ix;
		missions.Add(m);
		mission_ix += (int)2;
		m = new MissionData();
		m.mission_name = "Red Sea - Harbour";
		m.mission_texture = sea_textures[0];
		m.mission_icon = sea_icons[0];
		m.object_name = string.Empty;
		m.level_ix = (int)mission_ix;
		missions.Add(m);
		mission_ix += (int)2;
		m = new MissionData();
		m.mission_name = "Red Sea - Volcano";
		m.mission_texture = sea_textures[1];
		m.mission_icon = sea_icons[1];
		m.object_name = string.Empty;
		m.level_ix = (int)mission_ix;
		missions.Add(m);
		mission_ix += (int)2;
		// Only non-Android builds add the final mission, so the list has one entry fewer on
		// Android; s_mission_unlocked_ix must stay below m_missions.Length because the mission
		// screen indexes the array with it.
		if (!PlatformUtils.IsAndroid())
		{
			m = new MissionData();
			m.mission_name = "Red Sea - Island";
			m.mission_texture = sea_textures[2];
			m.mission_icon = sea_icons[1];
			m.object_name = string.Empty;
			m.level_ix = (int)mission_ix;
			missions.Add(m);
			mission_ix += (int)2;
		}
		// Converts the dynamic list to a typed array; from here on a mission's position in
		// m_missions is its mission index used in PlayerPrefs keys and achievements.
		this.m_missions = ( MissionData[] )missions.ToBuiltin(typeof( MissionData ));
		missions = null;
		i = (int)0;
		for (; (i < this.m_missions.Length); i++)
		{
			// Best score and kill percentage are stored per mission and per game mode, keyed by
			// the mode's suffix plus the mission index, and read as 0 when absent.
			for (int game_mode = (int)0; game_mode < 2; game_mode++)
			{
				this.m_missions[i].score[game_mode] = PlayerPrefs.GetInt("mission_score_high" + globals.s_game_mode_sufix[(int)game_mode] + i.ToString(), (int)0);
				this.m_missions[i].kill_percentage[game_mode] = PlayerPrefs.GetInt("mission_kill_percentage_high" + globals.s_game_mode_sufix[(int)game_mode] + i.ToString(), (int)0);
			}
		}
		// After a finished game, the score-entry screen opens instead of the main menu if the last
		// score beats any stored entry.
		if (gui_main_menu.s_game_over)
		{
			gui_main_menu.s_game_over = false;
			i = (int)0;
			for (; (i < gui_main_menu.s_score_data.length); i++)
				if ((player_controller.s_player_score > (gui_main_menu.s_score_data[i] as PlayerScoreData) .score))
				{
					this.m_menu_type = eMenuType.MENU_ENTER_SCORE;
					break;
				}
		}
		// The inspector textures are kept so the orientation toggle in GUIMainMenu can return to
		// them later.
		m_orig_background_texture = background_texture;
		m_orig_help_texture = help_screen_texture;
		// For the Chinese build or a landscape screen, textures with the same names are loaded
		// through GUIMy.LoadGUITexture and replace the inspector ones only when found; the unload
		// then releases whatever is no longer referenced.
		if (globals.s_chinese_version || PlatformUtils.IsLandscape())
		{
			Texture tex = GUIMy.LoadGUITexture(m_orig_help_texture.name);
			if ((bool) tex)
				help_screen_texture = tex;
			tex = GUIMy.LoadGUITexture(m_orig_background_texture.name);
			if ((bool) tex)
				background_texture = tex;
			Resources.UnloadUnusedAssets();
		}
		AdsUtils.InitAds();
	}
	
	
	
	
	
	/// <summary>
	/// Called several times per frame by Unity; each call either triggers the pending level load or
	/// draws the background and the current screen.
	/// </summary>
	public virtual void OnGUI()
	{
		this.useGUILayout = false;
		GUI.skin = mySkin;
		if (gui_main_menu.s_wait_for_orientation_change)
			return;
		if (this.m_level_ix != -1)
		{
			GameObject music_obj = GameObject.Find("Music");
			if ((bool) music_obj && (bool) music_obj.audio)
				music_obj.audio.Stop();
			// Runs on every OnGUI pass while m_level_ix is set, until the new scene replaces this
			// one.
			globals.LoadLevelMy(this.m_level_ix, true);
		}
		else
		{
			GUI.Label(PlatformUtils.GuiRect((float)160, (float)240, (float)20, (float)20), ".");
			if ((bool) background_texture)
				GUI.DrawTexture(PlatformUtils.GuiRectFull(), background_texture, ScaleMode.StretchToFill, false);
			switch (this.m_menu_type)
			{
				// Coroutine screens are restarted on every OnGUI pass; their drawing code up to
				// the first yield runs right away inside this pass, and only the code after a
				// yield runs later.
				case eMenuType.MENU_MAINMENU:
				{
					StartCoroutine_Auto(GUIMainMenu());
					break;
				}
				case eMenuType.MENU_MISSION_SELECT:
				{
					this.GUIMissionSelect2();
					break;
				}
				case eMenuType.MENU_SCORE:
				{
					this.GUIScore();
					break;
				}
				case eMenuType.MENU_ACHIEVEMENTS:
				{
					this.GUIAchievements();
					break;
				}
				case eMenuType.MENU_SETTINGS:
				{
					m_gui_settings .GUIPlayerSettings();
					break;
				}
				case eMenuType.MENU_ENTER_SCORE:
				{
					this.GUIEnterScore();
					break;
				}
				case eMenuType.MENU_HELP:
				{
                    StartCoroutine_Auto(GUIHelp());
					break;
				}
                case eMenuType.MENU_INFO:
                {
                    StartCoroutine_Auto(GUIInfo());
                    break;
                }
				case eMenuType.MENU_DEBUG:
				{
					this.GUIDebug();
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Draws the main menu as a column of buttons hung on chain textures. Each row moves down by
	/// y_height + y_dist; for example, 62 + 3 = 65 design units on an unscaled, non-demo screen.
	/// After an orientation switch it resumes 0.2 seconds later to rebuild fonts and textures.
	/// </summary>
	public virtual IEnumerator GUIMainMenu()
	{
		int y_pos = (int)PlatformUtils.GetGuiInvYPos((float)((int)78));
        // Android demo and Korean-market builds use shorter rows (52) so their extra buttons fit.
        int y_height = (PlatformUtils.IsAndroid() && (globals.s_demo || globals.s_android_market_type == eAndroidMarketType.AMT_KOREA)) ? 52 : 62;
		int y_dist = (int)(PlatformUtils.IsGuiScaled() && !PlatformUtils.IsLandscape() ? (!globals.s_demo ? (float)8 : (float)8) : (!globals.s_demo ? (float)3 : (float)4));
		int x_width = (int)280;
		int x_pos = (int)20;
		if (!globals.s_sony_xperia)
		{
			GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + 50), (float)y_pos, (float)15, (float)64), m_gui_settings.chain_texture);
			GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + x_width - 50), (float)y_pos, (float)15, (float)64), m_gui_settings.chain_texture);
		}
		y_pos = (int)(y_pos + (!globals.s_demo ? 10 : 5));
		// Continue is greyed out, not hidden, when no checkpoint key exists; GUI.enabled is
		// restored right after so the following buttons stay active.
		if (!gui_main_menu.s_continue_enabled)
			GUI.enabled = false;
		this.m_gui_keys_main.BeginKeys();
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + x_width - 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
		if (this.m_gui_keys_main.Button(PlatformUtils.GuiRect((float)x_pos, (float)y_pos, (float)x_width, (float)y_height), "Continue"))
		{
			// LoadCheckpointStatic returns -1 when no checkpoint can be used, in which case the
			// menu stays put.
			int level_ix = player_controller.LoadCheckpointStatic();
			if (level_ix != -1)
				m_level_ix = level_ix;
		}
		if (!gui_main_menu.s_continue_enabled)
			GUI.enabled = true;
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + 20), (float)(y_pos + 20), (float)16, (float)16), hole_texture);
		y_pos = (int)(y_pos + (y_height + y_dist));
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + x_width - 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
		if (this.m_gui_keys_main.Button(PlatformUtils.GuiRect((float)x_pos, (float)y_pos, (float)x_width, (float)y_height), "New Game"))
		{
			// Entering mission select resets the list state first so the carousel starts at the
			// currently selected mission.
			this.InitMissionSelect();
			this.m_menu_type = eMenuType.MENU_MISSION_SELECT;
			if (!globals.s_use_survival)
			{
				AdsUtils.ShowAds();
				AdsUtils.RequestFreshAd();
			}
		}
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + x_width - 60), (float)(y_pos + 30), (float)16, (float)16), hole_texture);
		y_pos = (int)(y_pos + (y_height + y_dist));
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + x_width - 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
		if (this.m_gui_keys_main.Button(PlatformUtils.GuiRect((float)x_pos, (float)y_pos, (float)x_width, (float)y_height), (!PlatformUtils.IsAndroid() ? "Leaderboards" : "High Scores")))
		{
			this.online_score = string.Empty;
			this.m_menu_type = eMenuType.MENU_SCORE;
		}
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + x_width - 30), (float)(y_pos + 35), (float)16, (float)16), hole_texture);
		y_pos = (int)(y_pos + (y_height + y_dist));
		if (globals.s_use_achievements)
		{
			GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
			GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + x_width - 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
			if (this.m_gui_keys_main.Button(PlatformUtils.GuiRect((float)x_pos, (float)y_pos, (float)x_width, (float)y_height), "Achievements"))
			{
				this.InitMissionSelect();
				this.m_menu_type = eMenuType.MENU_ACHIEVEMENTS;
			}
			GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + 30), (float)(y_pos + 30), (float)16, (float)16), hole_texture);
			y_pos = (int)(y_pos + (y_height + y_dist));
		}
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + x_width - 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
		if (this.m_gui_keys_main.Button(PlatformUtils.GuiRect((float)x_pos, (float)y_pos, (float)x_width, (float)y_height), "Settings"))
			this.m_menu_type = eMenuType.MENU_SETTINGS;
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + x_width - 40), (float)(y_pos + 35), (float)16, (float)16), hole_texture);
		y_pos = (int)(y_pos + (y_height + y_dist));
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + x_width - 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
		if (this.m_gui_keys_main.Button(PlatformUtils.GuiRect((float)x_pos, (float)y_pos, (float)x_width, (float)y_height), "Help"))
			this.m_menu_type = eMenuType.MENU_HELP;
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + x_width - 70), (float)(y_pos + 20), (float)16, (float)16), hole_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + 40), (float)(y_pos + 35), (float)16, (float)16), hole_texture);
		y_pos = (int)(y_pos + (y_height + y_dist));
		if (globals.s_demo)
		{
			if (PlatformUtils.IsAndroid())
			{
				GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
				GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + x_width - 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
			}
			if (this.m_gui_keys_main.Button(PlatformUtils.GuiRect((float)x_pos, (float)y_pos, (float)x_width, (float)y_height), "Full Version Info"))
			{
				// Loads the last scene in the build, and flags the victory screen that it was
				// opened from the menu.
				this.m_level_ix = (int)(Application.levelCount - 1);
				gui_victory_finished_game_level.s_from_main_menu = true;
			}
			GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + x_width - 70), (float)(y_pos + 36), (float)16, (float)16), hole_texture);
			y_pos = (int)(y_pos + (y_height + y_dist));
		}
		if (PlatformUtils.IsAndroid())
		{
            if (globals.s_android_market_type == eAndroidMarketType.AMT_KOREA)
            {
                GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
                GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + x_width - 50), (float)(y_pos + 32), (float)15, (float)64), m_gui_settings.chain_texture);
                if (this.m_gui_keys_main.Button(PlatformUtils.GuiRect((float)x_pos, (float)y_pos, (float)x_width, (float)y_height), "Information"))
                    this.m_menu_type = eMenuType.MENU_INFO;
                y_pos = (int)(y_pos + (y_height + y_dist));
            }
			if (this.m_gui_keys_main.Button(PlatformUtils.GuiRect((float)x_pos, (float)y_pos, (float)x_width, (float)y_height), "Exit game"))
				Application.Quit();
			GUI.DrawTexture(PlatformUtils.GuiRect((float)(x_pos + 60), (float)(y_pos + 20), (float)16, (float)16), hole_texture);
			y_pos = (int)(y_pos + (y_height + y_dist));
		}
		if (globals.IsSonyXperiaPlay() && (bool) xperia_portrait_texture && (bool) xperia_landscape_texture)
		{
			if (PlatformUtils.IsLandscape())
			{
				// The toggle sits on the opposite orientation's layout: in landscape the portrait
				// button is placed left of the column, spanning two rows above the current y_pos.
				if (GUI.Button(PlatformUtils.GuiRect((float)(x_pos - 270), (float)(y_pos - (2 * (y_height + y_dist))),(float)80,(float)(2 * y_height + y_dist)),xperia_portrait_texture,new GUIStyle("button_clear_icon")))
				{
					// Switching orientation also saves the choice (1 for portrait, 0 for
					// landscape) and raises the wait flag, which blanks OnGUI until the code below
					// finishes.
					Screen.orientation = ScreenOrientation.Portrait;
					gui_main_menu.s_wait_for_orientation_change = true;
					PlayerPrefs.SetInt("xperia_screen_orientation",1);
				}
			}
			else
			{
				if (GUI.Button(PlatformUtils.GuiRect((float)x_pos,(float)y_pos,(float)68,(float)y_height),xperia_landscape_texture,new GUIStyle("button_clear_icon")))
				{
					Screen.orientation = ScreenOrientation.LandscapeLeft;
					PlayerPrefs.SetInt("xperia_screen_orientation",0);
					gui_main_menu.s_wait_for_orientation_change = true;
				}
			}
			if (gui_main_menu.s_wait_for_orientation_change)
			{
				// The cached GUI size is invalidated both before and after the wait, so it is
				// recomputed for the new screen dimensions once the orientation has changed.
				PlatformUtils.s_gui_max_size_x_resolved = false;
				yield return new WaitForSeconds(0.2f);
				PlatformUtils.s_gui_max_size_x_resolved = false;
				gui_main_menu.s_wait_for_orientation_change = false;
				globals.CheckSonyXperiaPlay();
				m_gui_settings.SetGuiFonts(mySkin);
				// In the device mode the name-matched textures are reloaded; otherwise the
				// inspector originals from Awake are restored.
				Texture tmp_texture = !globals.s_sony_xperia ? m_orig_help_texture : GUIMy.LoadGUITexture(m_orig_help_texture.name);
				if ((bool) tmp_texture)
					help_screen_texture = tmp_texture;
				tmp_texture = !globals.s_sony_xperia ? m_orig_background_texture : GUIMy.LoadGUITexture(m_orig_background_texture.name);
				if ((bool) tmp_texture)
					background_texture = tmp_texture;
				Resources.UnloadUnusedAssets();
			}
		}
		y_pos = (int)(y_pos + (y_height + y_dist));
		m_gui_keys_main.EndKeys();
	}
	
	/// <summary>
	/// Clears any drag or coast state and snaps the list offset to the selected mission, for
	/// example index 3 giving 3 * 175 = 525.
	/// </summary>
	public virtual void InitMissionSelect()
	{
		this.m_list_mouse_down = false;
		this.m_list_scrolling = false;
		this.m_list_wait_button_up = false;
		this.m_list_scroll_speed = 0;
		this.m_prev_shift_delta = 0;
		this.m_prev_time = Time.realtimeSinceStartup;
		this.m_blabla = gui_main_menu.s_mission_selected_ix * this.s_mission_select_height;
	}
	
	/// <summary>
	/// Turns a vertical drag inside the list area into one-step selection changes; it does nothing
	/// while an alignment animation runs.
	/// </summary>
	public virtual void UpdateMissionSelect2()
	{
		if (this.m_moving)
			return;
		if (Input.GetMouseButtonDown(0))
		{
			// Input.mousePosition counts y from the bottom, so it is flipped to top-down to
			// compare with the GuiRect list bounds.
			int mouse_y = (int)(PlatformUtils.GetScreenHeight() - Input.mousePosition.y);
			Rect pr = PlatformUtils.GuiRect((float)0,(float)165,(float)325,(float)260);
			if (!((mouse_y <= pr.y) || (mouse_y >= (pr.y + pr.height))))
				m_start_mouse_pos_y = Input.mousePosition.y;
			else
				m_start_mouse_pos_y = -666f;
		}
		if (Input.GetMouseButton(0) && (m_start_mouse_pos_y > -660f))
		{
			// Each drag of more than 10 pixels steps once; upward motion (positive delta) selects
			// the next mission. The start point is reset, and because the step starts an
			// animation, further steps wait until AlignSelectedMission resets it again.
			float delta = Input.mousePosition.y - m_start_mouse_pos_y;
			if (Mathf.Abs(delta) > 10)
			{
				m_start_mouse_pos_y = Input.mousePosition.y;
				SetNextMission(delta > 0);
			}
		}
	}
	
	/// <summary>
	/// Moves the selection by one and clamps it to 0 .. s_mission_unlocked_ix; the animation starts
	/// only when the index actually changes, so pushes at either end are ignored.
	/// </summary>
	public virtual void SetNextMission(bool _next)
	{
		int new_mission_ix = gui_main_menu.s_mission_selected_ix;
		if (_next)
		{
			new_mission_ix += 1;
			if (new_mission_ix > gui_main_menu.s_mission_unlocked_ix)
				new_mission_ix = gui_main_menu.s_mission_unlocked_ix;
		}
		else
		{
			new_mission_ix -= 1;
			if (new_mission_ix < 0)
				new_mission_ix = 0;
		}
		if (new_mission_ix != gui_main_menu.s_mission_selected_ix)
		{
			gui_main_menu.s_mission_selected_ix = new_mission_ix;
			StartCoroutine_Auto(AlignSelectedMission(new_mission_ix));
		}
	}
	
	/// <summary>
	/// Animates m_blabla from its current value to the new mission's row over 0.5 seconds. t =
	/// move_timer / 0.5 falls from 1 to 0, and with SmoothStep's from and to given in reverse order
	/// the value moves from the start toward the target.
	/// </summary>
	public virtual IEnumerator AlignSelectedMission(int _new_mission_ix)
	{   
		m_moving = true;
		float start_local_pos_x = m_blabla;
		float move_timer = (float)0.5;
		float inv_timer = (float)1.0 / move_timer;
		while (move_timer > 0)
		{
			m_blabla = Mathf.SmoothStep((float)_new_mission_ix * s_mission_select_height,start_local_pos_x, inv_timer * move_timer);
			move_timer = move_timer - Time.deltaTime;
			yield return null;
		}
		// Snaps exactly onto the row, since the last frame's t is rarely exactly 0, then
		// re-anchors the drag start so a held finger does not step again at once.
		m_blabla = (float)(_new_mission_ix * s_mission_select_height);
		m_start_mouse_pos_y = Input.mousePosition.y;
		m_moving = false;
	}
	
	/// <summary>
	/// Drag-and-fling scrolling for the achievement list, run from Update each frame;
	/// GUIAchievements only reads the resulting m_list_scroll_pos.
	/// </summary>
	public virtual void UpdateAchievementSelect()
	{
		int mouse_y = (int)(PlatformUtils.GetScreenHeight() - Input.mousePosition.y);
		// Both the content height and the visible rect go through GuiRect, so the clamp below
		// compares values on the same scale.
		int list_height = (int)PlatformUtils.GuiRect((float)0, (float)0, (float)310, (float)(Achievements.s_achievements.Length * 40 + 50)).height;
		Rect pr = PlatformUtils.GuiRect((float)0,(float)30,(float)320,(float)400);
		if (Input.GetMouseButtonDown(0))
		{
			// A press during a fling stops the list; m_list_wait_button_up records that this press
			// only caught the list.
			if (this.m_list_scroll_speed != 0)
				this.m_list_wait_button_up = true;
			this.m_list_scroll_speed = 0;
			this.m_list_scrolling = false;
			if (!((mouse_y <= pr.y) || (mouse_y >= (pr.y + pr.height))))
			{
				this.m_list_mouse_down = true;
				this.m_list_prev_mouse_pos_y = mouse_y;
				this.m_list_start_mouse_pos_y = mouse_y;
			}
		}
		float dt = Time.deltaTime;
		this.m_prev_time = Time.realtimeSinceStartup;
		if (this.m_list_mouse_down)
		{
			// Movement under 5 pixels counts as a tap; scrolling begins only once the finger has
			// moved further from where it went down.
			if ((!this.m_list_scrolling && (Mathf.Abs( (int)(this.m_list_start_mouse_pos_y - mouse_y)) > 5)))
			{
				this.m_list_scrolling = true;
			}
			if (this.m_list_scrolling)
			{
				int delta_y = (int)(mouse_y - this.m_list_prev_mouse_pos_y);
				this.m_list_scroll_pos.y = this.m_list_scroll_pos.y - delta_y;
				this.m_list_prev_mouse_pos_y = mouse_y;
				if (dt != 0)
					this.m_list_scroll_speed = Mathf.Lerp(this.m_list_scroll_speed, delta_y / dt, (float)0.2);
			}
		}
		// After release the list coasts, and speed loses speed * dt each frame, about 1/60 of
		// itself at 60 fps, until it drops below 10 and stops.
		if (!this.m_list_mouse_down && this.m_list_scroll_speed != 0)
		{
			float shift_delta = (float)(m_list_scroll_speed * dt);
			m_list_scroll_pos.y = m_list_scroll_pos.y - shift_delta;
			this.m_list_scroll_speed -= (1 * (m_list_scroll_speed * dt));
			if (Mathf.Abs(m_list_scroll_speed) < 10)
				m_list_scroll_speed = 0;
		}
		// Scrolling is clamped to 0 .. content height minus view height, and hitting either end
		// kills any remaining speed.
		if (m_list_scroll_pos.y < 0)
		{
			m_list_scroll_pos.y = 0;
			m_list_scroll_speed = 0;
		}
		if (m_list_scroll_pos.y > (list_height - pr.height))
		{
			m_list_scroll_pos.y = (float)(list_height - pr.height);
			m_list_scroll_speed = 0;
		}
		if (Input.GetMouseButtonUp(0) && this.m_list_mouse_down)
		{
			this.m_list_mouse_down = false;
			this.m_list_wait_button_up = false;
		}
	}
	
	/// <summary>
	/// Draws the mission carousel, the difficulty (and, with survival enabled, game mode) selectors
	/// and the Start/Back bar. Arrow keys step the selection only while no alignment animation
	/// runs.
	/// </summary>
	public virtual void GUIMissionSelect2()
	{
		Color prev_color = GUI.color;
		if (!m_moving)
		{
			if (this.m_gui_keys_main.GetKeyDown(KeyCode.DownArrow))
				SetNextMission(true);
			else if (this.m_gui_keys_main.GetKeyDown(KeyCode.UpArrow))
				SetNextMission(false);
		}
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRect((float)0, (float)160, (float)320, (float)270), string.Empty, new GUIStyle("box_2"));
		GUI.Box(PlatformUtils.GuiRect((float)3, (float)162, (float)314, (float)265), " ");
		GUI.Box(PlatformUtils.GuiRect((float)3, (float)162, (float)314, (float)265), " ");
		MissionData m = null;
		// The design-unit offset goes through GuiRect and is taken back as a height, so it is
		// scaled exactly like the rects of the rows inside the view.
		float local_pos_x = PlatformUtils.GuiRect(0,0,0,m_blabla).height;
		// The content is tall enough for every unlocked row plus 80 units of padding: unlocked
		// index 2 gives 3 * 175 + 80 = 605.
		Vector2 scroll_pos = GUI.BeginScrollView(PlatformUtils.GuiRect((float)0, (float)165, (float)325, (float)260),new Vector2(0,local_pos_x), PlatformUtils.GuiRect((float)0,(float)0,(float)320,(float)((gui_main_menu.s_mission_unlocked_ix + 1) * s_mission_select_height + 80)));
		// Only the selected mission and up to two rows on each side are drawn; selected 0 with
		// unlocked 5 draws rows 0 to 2.
		int first_ix = (int)Mathf.Clamp(gui_main_menu.s_mission_selected_ix - 2,0,gui_main_menu.s_mission_unlocked_ix);
		int last_ix = (int)Mathf.Clamp(gui_main_menu.s_mission_selected_ix + 2,0,gui_main_menu.s_mission_unlocked_ix);
		int i;
		Color default_content_color = GUI.contentColor;
		int icon_size = (int)12;
		GUIStyle style_3 = new GUIStyle("box_2");
		if (globals.s_chinese_version && PlatformUtils.IsLandscape())
		{
			style_3.contentOffset = new Vector2(style_3.contentOffset.x, 4);
		}
		for (i = first_ix; i <= last_ix; i++)
		{
			m = m_missions[i];
			if (m.mission_texture)
			{
				float light_mul = (float)1.0;
				GUI.color = new Color(light_mul,light_mul,light_mul,(float)1);
				GUI.contentColor = GUI.color;
				GUIMy.Box(PlatformUtils.GuiRect((float)4, (float)(i * s_mission_select_height + 40 + 140), (float)312, (float)30), m.mission_name, style_3);
				GUI.contentColor = default_content_color;
				GUI.DrawTexture(PlatformUtils.GuiRect((float)4, (float)(i * s_mission_select_height + 40), (float)312, (float)145), m.mission_texture, ScaleMode.StretchToFill, false);
				GUI.Box(PlatformUtils.GuiRect((float)4, (float)(i * s_mission_select_height + 40), (float)312, (float)145), string.Empty, new GUIStyle("box_2_empty"));
				// A mission counts as locked only in Survival mode and only above the passed
				// index; with passed 2, mission 3 is locked in Survival but open in Arcade.
				bool tmp_test = (int)globals.s_game_mode == (int)eGameMode.GM_SURVIVAL;
				if (tmp_test)
				{
					tmp_test = i > gui_main_menu.s_mission_passed_ix;
				}
				bool survival_mode_locked = tmp_test;
				if (!survival_mode_locked && !globals.s_chinese_version)
					globals.ShadowTextSmall2(PlatformUtils.GuiRect((float)(10 + icon_size + 5), (float)(i * s_mission_select_height + 44), (float)(320 - icon_size - 5), (float)icon_size), "Score: " + m.score[ (int)globals.s_game_mode].ToString() + "       Kill Percentage: " + m.kill_percentage[ (int)globals.s_game_mode].ToString() + "%", new Color(2,2,2,2) * light_mul);
				if (globals.s_use_achievements)
				{
					if (!survival_mode_locked)
					{
						AchievementMy achievement = null;
						// Row 0 under the picture holds the score line, so achievements start at
						// row 1 and each matching one takes the next 12-unit row.
						int achi_y_pos = (int)1;
						int li;
						int achi_done_cnt = (int)-1;
						for (li = 0; li < Achievements.s_achievements.Length; li++)
						{
							achievement = Achievements.s_achievements[li];
							// Only achievements tied to this mission and to the current game mode
							// are listed.
							if ((achievement.mission_ix == i) && ((int)achievement.game_mode == (int)globals.s_game_mode))
							{
								int item_y_pos = (int)(i * s_mission_select_height + 44 + achi_y_pos * icon_size);
								if (achievement.done)
								{
									// A completed achievement gets a star drawn twice: a black
									// copy 2 units larger and offset up-left as a shadow, then the
									// white star on top.
									GUI.color = new Color(0,0,0,1) * light_mul;
									GUI.DrawTexture(PlatformUtils.GuiRect((float)8, (float)(item_y_pos - 2), (float)(icon_size + 4), (float)(icon_size + 4)), star_texture);
									GUI.color = new Color(1,1,1,1) * light_mul;
									GUI.DrawTexture(PlatformUtils.GuiRect((float)10, (float)item_y_pos, (float)icon_size, (float)icon_size), star_texture);
									globals.ShadowTextSmall2(PlatformUtils.GuiRect((float)(10 + icon_size + 5), (float)item_y_pos, (float)(320 - icon_size - 5), (float)icon_size), achievement.text_1, new Color((float)1.5,(float)0.9,0,2) * light_mul);
									achi_done_cnt++;
								}
								else
								{
									GUI.color = new Color((float)0.3,(float)0.3,(float)0.3,(float)0.75) * light_mul;
									GUI.DrawTexture(PlatformUtils.GuiRect((float)8, (float)(item_y_pos - 2), (float)(icon_size + 4), (float)(icon_size + 4)), star_texture);
									GUI.color = new Color(light_mul,light_mul,light_mul,(float)1);
									globals.ShadowTextSmall2(PlatformUtils.GuiRect((float)(10 + icon_size + 5), (float)item_y_pos, (float)(320 - icon_size - 5), (float)icon_size), achievement.text_1, new Color(2,2,2,2) * light_mul);
								}
								achi_y_pos += (int)1;
							}
						}
					}
					else
					{
						int item_y_pos = (int)(i * s_mission_select_height + 44 + 1 * icon_size);
						globals.ShadowTextSmall2(PlatformUtils.GuiRect((float)(10 + icon_size + 5), (float)item_y_pos, (float)(320 - icon_size - 5), (float)icon_size), "Complete mission in Arcade mode to unlock", new Color(2,2,2,2) * light_mul);
						GUI.DrawTexture(PlatformUtils.GuiRectNS((float)96, (float)(i * s_mission_select_height + 40 + 8), (float)128, (float)128), achievement_locked_icon);
					}
				}
				GUI.color = prev_color;
			}
		}
		GUI.EndScrollView();
		if (globals.s_chinese_version && PlatformUtils.IsLandscape())
		{
			style_3.contentOffset = new Vector2(style_3.contentOffset.x, 0);
		}
		m = m_missions[ gui_main_menu.s_mission_selected_ix];
		// Gradients fade the carousel's top and bottom edges; the bottom one has a negative
		// height, so its rect extends upward from y 426 over the last 54 units.
		GUI.DrawTexture(PlatformUtils.GuiRect((float)3, (float)163, (float)314, (float)43), mission_gradient_texture);
		GUI.DrawTexture(PlatformUtils.GuiRect((float)3, (float)426, (float)314, (float)-54), mission_gradient_texture);
		if (globals.s_use_survival)
		{
			GUI.Box(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)80), string.Empty, new GUIStyle("box_2"));
			globals.ShadowTextSmall(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)40), "Difficulty", new Color(2,2,2,2), eTextAlign.TA_CENTER);
			globals.s_difficulty = GUI.SelectionGrid(PlatformUtils.GuiRect((float)0, (float)30, (float)320, (float)50), globals.s_difficulty, gui_main_menu.s_difficulty_texts_translated, (int)3, new GUIStyle("button_small"));
			GUI.DrawTexture(PlatformUtils.GuiRect((float)117, (float)42, (float)16, (float)16), hole_texture);
			GUI.DrawTexture(PlatformUtils.GuiRect((float)227, (float)58, (float)16, (float)16), hole_texture);
			GUI.DrawTexture(PlatformUtils.GuiRect((float)295, (float)45, (float)16, (float)16), hole_texture);
			GUI.Box(PlatformUtils.GuiRect((float)0, (float)80, (float)320, (float)80), string.Empty, new GUIStyle("box_2"));
			globals.ShadowTextSmall(PlatformUtils.GuiRect((float)0, (float)82, (float)320, (float)40), "Game Mode", new Color(2,2,2,2), eTextAlign.TA_CENTER);
			globals.s_game_mode = GUI.SelectionGrid(PlatformUtils.GuiRect((float)0, (float)110, (float)320, (float)50), globals.s_game_mode, gui_main_menu.s_game_mode_texts_translated, (int)2, new GUIStyle("button_small"));
		}
		else
		{
			GUI.Box(PlatformUtils.GuiRect((float)0, (float)80, (float)320, (float)80), string.Empty, new GUIStyle("box_2"));
			globals.ShadowTextSmall(PlatformUtils.GuiRect((float)0, (float)80, (float)320, (float)40), "Difficulty", new Color(2,2,2,2), eTextAlign.TA_CENTER);
			var diff_style = new GUIStyle("button_small");
			if (globals.s_chinese_version && PlatformUtils.IsLandscape())
			{
				diff_style.contentOffset = new Vector2(diff_style.contentOffset.x, 4);
			}
			globals.s_difficulty = GUI.SelectionGrid(PlatformUtils.GuiRect((float)0, (float)110, (float)320, (float)50), globals.s_difficulty, gui_main_menu.s_difficulty_texts_translated, (int)3, diff_style);
			if (globals.s_chinese_version && PlatformUtils.IsLandscape())
			{
				diff_style.contentOffset = new Vector2(diff_style.contentOffset.x, 0);
			}
			// Keyboard changes to difficulty are kept inside 0..2, the three entries of the
			// difficulty labels.
			if (m_gui_keys_main.GetKeyDown(KeyCode.LeftArrow) && globals.s_difficulty > 0)
				globals.s_difficulty = globals.s_difficulty - 1;
			else if (m_gui_keys_main.GetKeyDown(KeyCode.RightArrow) && globals.s_difficulty < 2)
				globals.s_difficulty = globals.s_difficulty + 1;
			GUI.DrawTexture(PlatformUtils.GuiRect((float)117, (float)122, (float)16, (float)16), hole_texture);
			GUI.DrawTexture(PlatformUtils.GuiRect((float)227, (float)138, (float)16, (float)16), hole_texture);
			GUI.DrawTexture(PlatformUtils.GuiRect((float)295, (float)125, (float)16, (float)16), hole_texture);
		}
		GUI.Box(PlatformUtils.GuiRect((float)0, (float)430, (float)320, (float)50), string.Empty, new GUIStyle("box_2"));
		// The Start button uses the same Survival lock rule as the rows, applied to the selected
		// mission.
		bool selected_locked_test = (int)globals.s_game_mode == (int)eGameMode.GM_SURVIVAL;
		if (selected_locked_test)
		{
			selected_locked_test = gui_main_menu.s_mission_selected_ix > gui_main_menu.s_mission_passed_ix;
		}
		bool selected_mission_locked = selected_locked_test;
		GUI.enabled = !selected_mission_locked;
		// Starting a mission saves the chosen difficulty and mode and deletes the checkpoint key;
		// the level itself loads on the next OnGUI pass through m_level_ix.
		if (m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect((float)170, (float)430, (float)140, (float)50), "Start"))
		{
			AdsUtils.HideAds();
			m_level_ix = m.level_ix;
			PlayerPrefs.SetInt("MissionSelectDifficulty", globals.s_difficulty);
			PlayerPrefs.SetInt("MissionSelectGameMode", globals.s_game_mode);
			ClearCheckpoint();
		}
		GUI.enabled = true;
		if (m_gui_keys_main.ButtonCancel(PlatformUtils.GuiRect((float)10, (float)430, (float)140, (float)50), "Back"))
		{
			AdsUtils.HideAds();
			this.m_menu_type = eMenuType.MENU_MAINMENU;
		}
	}
	
	public virtual void GUIMissionSelect_UNUSED()
	{
		Color prev_color = GUI.color;
		int list_height = (int)((gui_main_menu.s_mission_unlocked_ix + 1) * 50 + 50);
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRect((float)0, (float)230, (float)320, (float)200), string.Empty, new GUIStyle("box_2"));
		GUI.Box(PlatformUtils.GuiRect((float)3, (float)232, (float)314, (float)195), " ");
		GUI.Box(PlatformUtils.GuiRect((float)3, (float)232, (float)314, (float)195), " ");
		GUI.BeginScrollView(PlatformUtils.GuiRect((float)0, (float)235, (float)320, (float)190), this.m_list_scroll_pos, PlatformUtils.GuiRect((float)0, (float)0, (float)310, (float)list_height));
		MissionData m = null;
		int i = (int)0;
		for (; (i <= gui_main_menu.s_mission_unlocked_ix); i++)
		{
			m = m_missions[ i];
			if (m_list_scrolling || gui_main_menu.s_mission_selected_ix == i || m_list_wait_button_up)
			{
				GUI.Button(PlatformUtils.GuiRect((float)50, (float)(50 * i + 15), (float)270, (float)64), m.mission_name, new GUIStyle(gui_main_menu.s_mission_selected_ix != i ? "button_clear" : "button_selected"));
				GUI.Box(PlatformUtils.GuiRect((float)0, (float)(50 * i + 15), (float)64, (float)64), m.mission_icon, new GUIStyle(gui_main_menu.s_mission_selected_ix != i ? "button_clear_icon" : "button_selected_icon"));
			}
			else
			{
				if (gui_main_menu.s_mission_unlocked_ix < i)
					GUI.enabled = false;
				if (GUI.Button(PlatformUtils.GuiRect((float)50, (float)(50 * i + 15), (float)270, (float)64), m.mission_name, new GUIStyle("button_small")))
				{
					gui_main_menu.s_mission_selected_ix = i;
					print("s_mission_selected_ix = i;");
				}
				GUI.enabled = true;
				GUI.Box(PlatformUtils.GuiRect((float)0, (float)(50 * i + 15), (float)64, (float)64), m.mission_icon, new GUIStyle("button_small_icon"));
			}
		}
		GUI.EndScrollView();
		GUI.Box(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)230), string.Empty, new GUIStyle("box_2"));
		m = m_missions[ gui_main_menu.s_mission_selected_ix];
		if ((bool) m.mission_texture)
			GUI.DrawTexture(PlatformUtils.GuiRect((float)4, (float)81, (float)312, (float)145), m.mission_texture);
		GUI.Box(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)80), string.Empty, new GUIStyle("box_2"));
		GUI.color = new Color((float)0.4,(float)0.4,(float)0.2,(float)1);
		GUI.Label(PlatformUtils.GuiRect((float)2, (float)2, (float)320, (float)40), "Difficulty", new GUIStyle("text_small"));
		GUI.color = new Color((float)0.2,(float)0.2,(float)0.2,(float)1);
		GUI.Label(PlatformUtils.GuiRect((float)1, (float)1, (float)320, (float)40), "Difficulty", new GUIStyle("text_small"));
		GUI.color = new Color(2,2,2,1);
		GUI.Label(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)40), "Difficulty", new GUIStyle("text_small"));
		GUI.color = prev_color;
		globals.s_difficulty = GUI.SelectionGrid(PlatformUtils.GuiRect((float)0, (float)30, (float)320, (float)50), globals.s_difficulty, gui_main_menu.s_difficulty_texts_translated, (int)3, new GUIStyle("button_small"));
		GUI.Box(PlatformUtils.GuiRect((float)0, (float)430, (float)320, (float)50), string.Empty, new GUIStyle("box_2"));
		if (GUI.Button(PlatformUtils.GuiRect((float)180, (float)430, (float)120, (float)50), "Start"))
		{
			m_level_ix = m.level_ix;
			PlayerPrefs.SetInt("MissionSelectDifficulty", globals.s_difficulty);
			ClearCheckpoint();
		}
		if (GUI.Button(PlatformUtils.GuiRect((float)20, (float)430, (float)120, (float)50), "Back"))
			this.m_menu_type = eMenuType.MENU_MAINMENU;
	}
	
	public virtual void ClearCheckpoint()
	{
		PlayerPrefs.DeleteKey("level_ix");
	}
	
	/// <summary>
	/// Lists the in-memory score table one row every 30 units from y 90, so ten entries end at 360,
	/// above the Back button at 420.
	/// </summary>
	public virtual void GUIScore()
	{
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRect((float)-3, (float)-3, (float)326, (float)486), string.Empty, new GUIStyle("box_2_empty"));
		GUI.Box(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)480), " ");
		GUI.Box(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)480), " ");
		GUI.Box(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)80), string.Empty, new GUIStyle("box_2"));
		globals.ShadowText(PlatformUtils.GuiRect((float)50, (float)15, (float)220, (float)50), (!PlatformUtils.IsAndroid() ? "High Scores - Offline" : "High Scores"), new Color(1,1,1,1));
		int i = (int)0;
		for (; (i < gui_main_menu.s_score_data.length); i++)
		{
			globals.ShadowTextSmall(PlatformUtils.GuiRect((float)10, (float)(90 + i * 30), (float)30, (float)50), (i + 1).ToString() + ".", new Color(2,2,2,1), eTextAlign.TA_RIGHT, false);
			globals.ShadowTextSmall(PlatformUtils.GuiRect((float)50, (float)(90 + i * 30), (float)200, (float)50), (gui_main_menu.s_score_data[i] as PlayerScoreData).player_name, new Color(2,2,2,1), eTextAlign.TA_LEFT, false);
			globals.ShadowTextSmall(PlatformUtils.GuiRect((float)200, (float)(90 + i * 30), (float)100, (float)50), (gui_main_menu.s_score_data[i] as PlayerScoreData).score.ToString(), new Color(2,2,2,1), eTextAlign.TA_RIGHT, false);
		}
		if (m_gui_keys_main.ButtonCancel(PlatformUtils.GuiRect((float)60, (float)420, (float)200, (float)50), "Back"))
			this.m_menu_type = eMenuType.MENU_MAINMENU;
	}
	
	/// <summary>
	/// Debug screen: while it is drawn it sets the player's coins and score on every pass.
	/// </summary>
	public virtual void GUIDebug()
	{
		player_controller.s_player_coins = (int)5000;
		player_controller.s_player_score = (int)1000;
		GUI.DrawTexture(PlatformUtils.GuiRect((float)50, (float)10, (float)220, (float)50), (Texture)this.debug_texture.texture);
		GUI.Label(PlatformUtils.GuiRect((float)50, (float)10, (float)220, (float)50), "DEBUG");
		int ypos = (int)80;
		int button_height = (int)50;
		int button_spacing = (int)5;
		int button_width = (int)280;
		int x_pos = (int)20;
		if (GUI.Button(PlatformUtils.GuiRect((float)x_pos, (float)ypos, (float)button_width, (float)button_height), "Mission Select"))
		{
			// Unlocks and marks as passed every mission before opening mission select.
			gui_main_menu.s_mission_unlocked_ix = m_missions.Length - 1;
			gui_main_menu.s_mission_passed_ix = gui_main_menu.s_mission_unlocked_ix;
			this.InitMissionSelect();
			this.m_menu_type = eMenuType.MENU_MISSION_SELECT;
		}
		ypos = (int)(ypos + (button_height + button_spacing));
		if (GUI.Button(PlatformUtils.GuiRect((float)x_pos, (float)ypos, (float)button_width, (float)button_height), "Enter High Score"))
			this.m_menu_type = eMenuType.MENU_ENTER_SCORE;
		ypos = (int)(ypos + (button_height + button_spacing));
		if (GUI.Button(PlatformUtils.GuiRect((float)x_pos, (float)ypos, (float)button_width, (float)button_height), "Clear Score"))
		{
			int i;
			// Only the saved PlayerPrefs keys are removed; s_score_data in memory keeps its
			// current entries for the rest of the run.
			for (i = (int)0; (i < gui_main_menu.s_score_data.length); i++)
			{
				PlayerPrefs.DeleteKey("ScoreName" + i.ToString());
				PlayerPrefs.DeleteKey("ScoreValue" + i.ToString());
			}
		}
		ypos = (int)(ypos + (button_height + button_spacing));
		if (GUI.Button(PlatformUtils.GuiRect((float)x_pos, (float)ypos, (float)button_width, (float)button_height), "Clear Checkpoint"))
		{
			ClearCheckpoint();
			PlayerPrefs.DeleteKey("MissionUnlockedIx");
			PlayerPrefs.DeleteKey("MissionPassedIx");
		}
		ypos = (int)(ypos + (button_height + button_spacing));
		if (GUI.Button(PlatformUtils.GuiRect((float)x_pos, (float)ypos, (float)button_width, (float)button_height), "Clear Stats"))
			globals.ClearStatistics();
		ypos = (int)(ypos + (button_height + button_spacing));
		if (GUI.Button(PlatformUtils.GuiRect((float)x_pos, (float)ypos, (float)button_width, (float)button_height), "Clear Achvmts"))
			Achievements.ClearAchievements();
		ypos = (int)(ypos + (button_height + button_spacing));
		if (GUI.Button(PlatformUtils.GuiRect((float)x_pos, (float)ypos, (float)button_width, (float)button_height), "Complete Achvmts"))
			Achievements.CompleteAchievements();
		ypos = (int)(ypos + (button_height + button_spacing));
		if (GUI.Button(PlatformUtils.GuiRect((float)x_pos, (float)ypos, (float)button_width, (float)button_height), "Back"))
			this.m_menu_type = eMenuType.MENU_MAINMENU;
		ypos = (int)(ypos + (button_height + button_spacing));
	}
	
	/// <summary>
	/// Shows the help image until a tap or Escape.
	/// </summary>
	public virtual IEnumerator GUIHelp()
	{
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRect((float)-4, (float)-3, (float)326, (float)486), string.Empty, new GUIStyle("box_2_empty"));
		if (PlatformUtils.IsLandscape())
			GUI.DrawTexture(PlatformUtils.GuiRectFull() , help_screen_texture, ScaleMode.StretchToFill, false);
		else
			GUI.DrawTexture(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)480), help_screen_texture);
		// Doubling the clock makes the hint toggle every half second: t = 1.2 gives 2 (shown), t =
		// 1.7 gives 3 (hidden).
		int time_int = (int)(Time.realtimeSinceStartup*2);
		if(time_int % 2 == 0)
			if(PlatformUtils.IsGuiScaled())
				globals.ShadowTextSmall(PlatformUtils.GuiRect((float)80,(float)485,(float)180,(float)20),"Tap to continue",new Color(2,2,2,1),eTextAlign.TA_CENTER);
			else
				globals.ShadowTextSmall(PlatformUtils.GuiRect((float)80,(float)460,(float)180,(float)20),"Tap to continue",new Color(2,2,2,1),eTextAlign.TA_CENTER);

		// The switch back is delayed by two frames, so the main menu is drawn only after the frame
		// of the closing tap has passed.
		if (globals.s_sony_xperia && m_gui_keys_main.ButtonCancel(PlatformUtils.GuiRect((float)410, (float)430, (float)130, (float)50), "Back"))
		{
			yield return null;
			yield return null;
			this.m_menu_type = eMenuType.MENU_MAINMENU;
		}
		else if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
		{
			yield return null;
			yield return null;
			this.m_menu_type = eMenuType.MENU_MAINMENU;
		}
	}
	
	/// <summary>
	/// In the Korean market type with its texture assigned, shows the rating image over a white
	/// fill until a tap or Escape; otherwise shows the full-version image with a button that opens
	/// a web page and a Back button.
	/// </summary>
	public virtual IEnumerator GUIInfo()
	{
		if (globals.s_android_market_type == eAndroidMarketType.AMT_KOREA && korea_rating_info_texture)
        {
            Color prev_color = GUI.color;
            GUI.color = new Color(1,1,1,1);
            GUI.DrawTexture(PlatformUtils.GuiRectFull(), this.m_gui_settings.white_texture);
            GUI.color = prev_color;
            GUI.DrawTexture(PlatformUtils.GuiRectFull(), korea_rating_info_texture, ScaleMode.ScaleToFit);
			if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
			{
				yield return null;
				yield return null;
				this.m_menu_type = eMenuType.MENU_MAINMENU;
			}
			yield break;
		}
		GUI.DrawTexture(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)480), full_version_texture);
		if (GUI.Button(PlatformUtils.GuiRect((float)120,(float)420,(float)200,(float)60), "Visit AirAttack\nweb page", new GUIStyle("button_small")))
		{
			Application.OpenURL("http://www.studio.example/airattacklite.html");
			yield break;
		}
		if (GUI.Button(PlatformUtils.GuiRect((float)5,(float)420,(float)110,(float)60), "Back", new GUIStyle("button_small")))
		{
			this.m_menu_type = eMenuType.MENU_MAINMENU;
			yield break;
		}
	}
	
	/// <summary>
	/// Lets the player name a new high score and merges it into the table. The field accepts at
	/// most 13 characters.
	/// </summary>
	public virtual void GUIEnterScore()
	{
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRect((float)-3, (float)-3, (float)326, (float)486), string.Empty, new GUIStyle("box_2_empty"));
		GUI.Box(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)480), " ");
		GUI.Box(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)480), " ");
		GUI.Box(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)80), string.Empty, new GUIStyle("box_2"));
		globals.ShadowText(PlatformUtils.GuiRect((float)50, (float)15, (float)220, (float)50), "New High Score", new Color(1,1,1,1));
		globals.ShadowText(PlatformUtils.GuiRect((float)50, (float)100, (float)220, (float)50), "Score: " + player_controller.s_player_score.ToString(), new Color(2,2,2,1));
		globals.ShadowTextSmall(PlatformUtils.GuiRect((float)50, (float)240, (float)220, (float)50), "Tap to edit name", new Color(2,2,2,1), eTextAlign.TA_CENTER);
		gui_main_menu.s_player_name = GUI.TextField(PlatformUtils.GuiRect((float)50, (float)280, (float)220, (float)50), gui_main_menu.s_player_name, (int)13);
		if (m_gui_keys_main.ButtonAccept(PlatformUtils.GuiRect((float)60, (float)400, (float)200, (float)50), !globals.s_chinese_version ? "OK" : "Done"))
		{
			PlayerPrefs.SetString("PlayerName", gui_main_menu.s_player_name);
			PlayerScoreData score = new PlayerScoreData();
			score.player_name = gui_main_menu.s_player_name;
			score.score = player_controller.s_player_score;
			// The new entry makes 11 rows; they are sorted with ScoreComparer, the one it places
			// last is popped to get back to 10, and all ten slots are rewritten to PlayerPrefs.
			gui_main_menu.s_score_data.Add(score);
			System.Collections.ArrayList sort_arr = new System.Collections.ArrayList();
			int i = (int)0;
			for (; (i < gui_main_menu.s_score_data.length); i++)
				sort_arr.Add(gui_main_menu.s_score_data[i]);
			sort_arr.Sort(new ScoreComparer());
			gui_main_menu.s_score_data = new Array(sort_arr);
			gui_main_menu.s_score_data.Pop();
			i = (int)0;
			for (; (i < gui_main_menu.s_score_data.length); i++)
			{
				PlayerPrefs.SetString("ScoreName" + i.ToString(), (gui_main_menu.s_score_data[i] as PlayerScoreData) .player_name);
				PlayerPrefs.SetInt("ScoreValue" + i.ToString(), (gui_main_menu.s_score_data[i] as PlayerScoreData) .score);
			}
			this.m_menu_type = eMenuType.MENU_SCORE;
		}
	}
	
	/// <summary>
	/// Per-frame input that does not belong in OnGUI: the debug-screen shortcut and the drag
	/// handling of the two scrolling lists.
	/// </summary>
	public virtual void Update()
	{
		Vector3 mouse_position = Input.mousePosition;
		// In debug builds, a click on the debug texture while the main menu shows opens the debug
		// screen; list input is skipped during that click's frame.
		if (globals.s_debug && Input.GetMouseButtonDown(0) && (int)this.m_menu_type == (int)eMenuType.MENU_MAINMENU)
		{
			if (debug_texture && debug_texture.HitTest(mouse_position))
				this.m_menu_type = eMenuType.MENU_DEBUG;
		}
		else
		{
			if (this.m_menu_type == eMenuType.MENU_MISSION_SELECT)
				this.UpdateMissionSelect2();
			if (m_menu_type == eMenuType.MENU_ACHIEVEMENTS)
				UpdateAchievementSelect();
		}
	}
	
	/// <summary>
	/// Public way back to the main menu.
	/// </summary>
	public virtual void OnLeaveSettings()
	{
		this.m_menu_type = eMenuType.MENU_MAINMENU;
	}
	
	/// <summary>
	/// Draws every achievement as a row 40 units tall inside a view scrolled by m_list_scroll_pos,
	/// with the locked icon in place of the achievement's own icon until it is done.
	/// </summary>
	public virtual void GUIAchievements()
	{
		Color prev_color = GUI.color;
		int button_height = (int)40;
		// Content height is 40 units per achievement plus 50; UpdateAchievementSelect clamps
		// scrolling using the same formula.
		int list_height = (int)(Achievements.s_achievements.Length * button_height + 50);
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)480), string.Empty, new GUIStyle("box_2_empty"));
		GUI.Box(PlatformUtils.GuiRect((float)3, (float)3, (float)314, (float)474), " ");
		GUI.Box(PlatformUtils.GuiRect((float)3, (float)3, (float)314, (float)474), " ");
		GUI.Box(PlatformUtils.GuiRect((float)0, (float)0, (float)320, (float)30), string.Empty, new GUIStyle("box_2"));
		globals.ShadowTextSmall(PlatformUtils.GuiRect((float)50, (float)0, (float)220, (float)30), "Achievements - Offline", new Color(2,2,2,2), eTextAlign.TA_CENTER);
		GUI.Box(PlatformUtils.GuiRect((float)3, (float)30, (float)314, (float)400), string.Empty, new GUIStyle("box_2_empty"));
		GUI.BeginScrollView(PlatformUtils.GuiRect((float)0, (float)33, (float)320, (float)394), this.m_list_scroll_pos, PlatformUtils.GuiRect((float)0, (float)0, (float)310, (float)list_height));
		AchievementMy achievement = null;
		for (int i = (int)0; i < Achievements.s_achievements.Length; i++)
		{
			achievement = Achievements.s_achievements[ i];
			GUI.color = new Color(2,2,2,1);
			GUI.Label(PlatformUtils.GuiRect((float)50, (float)(button_height * i + 20), (float)270, (float)20), achievement.short_name, new GUIStyle("text_2"));
			GUI.color = new Color((float)1.2,(float)0.8,(float)0.4,(float)1);
			GUI.Label(PlatformUtils.GuiRect((float)50, (float)(button_height * i + 30), (float)270, (float)20), achievement.text_1, new GUIStyle("text_small_2"));
			GUI.color = prev_color;
			GUI.Box(PlatformUtils.GuiRect((float)6, (float)(button_height * i + 15), (float)40, (float)40), !achievement.done ? achievement_locked_icon : achievement.icon, new GUIStyle("button_hidden_icon"));
		}
		GUI.EndScrollView();
		if (GUI.Button(PlatformUtils.GuiRect((float)60, (float)430, (float)200, (float)50), "Back", new GUIStyle("button_small")))
			this.m_menu_type = eMenuType.MENU_MAINMENU;
	}
}
