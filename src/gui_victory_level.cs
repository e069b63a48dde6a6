/*
 * Shows the level-complete screen with score, coins and, when kill stats exist, a per-enemy kill
 * percentage grid. Awake sets up music and ads and picks the enemy icon set from a static type
 * name. Start fills fake stats in debug builds. The Continue button only sets a flag. The
 * following OnGUI call either jumps to the last scene, when the full-version info flag is set, or
 * loads the checkpoint level.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class gui_victory_level : MonoBehaviour
{
	public GUISkin mySkin;
	public Texture gui_victory_texture;

	public Texture[] enemy_textures;
	public Texture[] enemy_textures_siberia;
	public Texture[] enemy_textures_egypt;
	public Texture[] enemy_textures_sea;
	/// <summary>
	/// Chooses the icon set in Awake. "siberia", "sea" and "egypt" pick their own arrays, and any
	/// other value uses enemy_textures.
	/// </summary>
	public static string s_stast_type_name = "green";

	/// <summary>
	/// When true, Continue leads to the last scene in the build instead of the next level.
	/// </summary>
	public static bool s_show_full_version_info;

	private bool m_load_next_level;
	private Texture[] m_enemy_textures;
	private GUIMy m_gui_my;

	public virtual void Awake()
	{
		// Additional GUI style support
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
		
		// Sounds
		float music_volume = 1.0f;
		if(PlayerPrefs.HasKey("music_volume"))
			music_volume = PlayerPrefs.GetFloat("music_volume");
		GameObject music_go = GameObject.Find("Music");
		AudioSource music = music_go ? music_go.audio : null;
		if(music)
		{
			music.ignoreListenerVolume = true;
			// The stored preference replaces the music volume outright instead of scaling it. The
			// default is 1.
			music.volume = music_volume;
			music.minDistance = 20000;
			music.maxDistance = 20000;
		}

		// Debug stats
		if(s_stast_type_name == "siberia")
			m_enemy_textures = enemy_textures_siberia;
		else if(s_stast_type_name == "sea")
			m_enemy_textures = enemy_textures_sea;
		else if(s_stast_type_name == "egypt")
			m_enemy_textures = enemy_textures_egypt;
		else
			m_enemy_textures = enemy_textures;

		// Texture replacement
		// Chinese should always be localized
		if(globals.s_chinese_version || PlatformUtils.IsLandscape())
		{
			// Check if we have a special texture for this GUI
			Texture texture_res = GUIMy.LoadGUITexture(gui_victory_texture.name);
			if(texture_res)
				gui_victory_texture = texture_res;
		}

		// Ads, if any
		AdsUtils.ShowAds();
		// Ads are hidden again when Continue is pressed.
		AdsUtils.RequestFreshAd();
	}

	public virtual void Start()
	{
		// Debug builds fill every type except index 0 with fake numbers. Example: index 3 gets 3
		// killed of 8 spawned, which shows as 37 %.
		if(globals.s_debug)
		{
			// Stats test
			if(globals.s_stats_killed == null)
			{
				globals.s_stats_killed = new int[(int)eDestructorType.DT_COUNT];
				globals.s_stats_spawned = new int[(int)eDestructorType.DT_COUNT];
				globals.s_stats_overall_killed = new int[(int)eDestructorType.DT_COUNT];
			}
			for(int i = 0; i < (int)eDestructorType.DT_COUNT; i++)
				if(i != 0)
				{
					globals.s_stats_killed[i] = i;
					globals.s_stats_spawned[i] = (i + 1) * 2;
				}
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = mySkin;

		// We are diplaying the "full version" screen:
		// Clicking anywhere should start next level
		if(s_show_full_version_info && m_load_next_level)
		{
			// Marks the end screen as reached from a level, so it offers continuing instead of
			// going back.
			gui_victory_finished_game_level.s_from_main_menu = false;
			globals.LoadLevelMy(Application.levelCount - 1, false);
			return;
		}

		// Assure that something is to be drawn to clean framebuffer
		GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20), ".");

		// Header
		if(gui_victory_texture)
			GUI.DrawTexture(PlatformUtils.GuiRectFull(), gui_victory_texture, ScaleMode.StretchToFill, false);

		// Static text
		globals.ShadowText(PlatformUtils.GuiRect(0, 30, 320, 30), "Mission Completed", new Color(2, 2, 2, 1));
		globals.ShadowTextSmall(PlatformUtils.GuiRect(70, 70, 80, 20), "Score:", new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT);
		globals.ShadowTextSmall(PlatformUtils.GuiRect(70, 90, 65, 20),
			globals.s_chinese_version ? "$ :" : "$:", new Color(1.2f, 1f, 0, 1), eTextAlign.TA_RIGHT, false);

		// Score & coins
		globals.ShadowTextSmall(PlatformUtils.GuiRect(120, 70, 100, 20), player_controller.s_player_score.ToString(), new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT, false);
		globals.ShadowTextSmall(PlatformUtils.GuiRect(120, 90, 100, 20), player_controller.s_player_coins.ToString(), new Color(1.2f, 1, 0, 1), eTextAlign.TA_RIGHT, false);

		// Debug stats display, if any
		int overall_killed = 0;
		int overall_spawned = 0;
		// Null stats mean no counting happened, so the grid and total are skipped. The stats
		// arrays must be at least as long as the icon array.
		if(globals.s_stats_killed != null)
		{
			int j = 0;
			for(int i = 0; i < m_enemy_textures.Length; ++i)
				if(globals.s_stats_spawned[i] > 0 && i != (int)eDestructorType.DT_PLAYER && m_enemy_textures[i])
				{
					overall_spawned += globals.s_stats_spawned[i];
					overall_killed += globals.s_stats_killed[i];
					// Integer division truncates. 3 killed of 8 spawned gives 37.
					int perc = globals.s_stats_killed[i] * 100 / globals.s_stats_spawned[i];
					// Icons fill a four-column grid, 77 px apart with 90 px rows. Example: j = 5
					// gives column 1 and row 1, so the icon sits at x 94 and y 250.
					GUI.DrawTexture(PlatformUtils.GuiRect(j % 4 * 77 + 17, Mathf.Floor(j / 4) * 90 + 160, 50, 50), m_enemy_textures[i], ScaleMode.ScaleToFit);
					globals.ShadowTextSmall(PlatformUtils.GuiRect(j % 4 * 77 + 10, Mathf.Floor(j / 4) * 90 + 210, 64, 20), perc + " %", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER, false);
					j++;
				}
		}

		// Total kills
		if(overall_spawned != 0)
		{
			int perc = overall_killed * 100 / overall_spawned;
			if(globals.s_chinese_version)
			{
				globals.ShadowTextSmall(PlatformUtils.GuiRect(100, 120, 90, 20), "Kill Percentage:", new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT);
				globals.ShadowTextSmall(PlatformUtils.GuiRect(190, 120, 100, 20), perc + " %", new Color(2, 2, 2, 1), eTextAlign.TA_LEFT, false);
			}
			else
				globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 120, 320, 20), "Kill Percentage:   " + perc + " %", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER);
		}

		if(m_load_next_level)
		{
			// Optimization: Cleanup unused resources for chinese version
			if(globals.s_chinese_version)
			{
				// Dropping the reference first lets UnloadUnusedAssets free the texture.
				gui_victory_texture = null;
				Resources.UnloadUnusedAssets();
			}

			// Restores normal time before the next level loads.
			Time.timeScale = 1;

			globals.LoadCheckpointAndLevel();
		}
		else
		{
			if(m_gui_my.ButtonAccept(PlatformUtils.GuiRect(40, 420, 240, 50), "Continue"))
			{
				AdsUtils.HideAds();
				m_load_next_level = true;
			}
		}
	}

	public virtual void Main(){}

}
