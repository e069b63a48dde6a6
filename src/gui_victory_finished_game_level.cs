/*
 * Runs the end-of-game screen. It cross-fades through a list of images and shows buttons that
 * depend on demo, market, platform and entry route. Awake swaps in localized or landscape
 * textures, applies the stored music volume and starts the cycling coroutine. The coroutine
 * updates the current and previous indices and the fade value, and OnGUI reads them to blend two
 * images. Buttons only set the load flags. The scene change happens at the top of a later OnGUI
 * call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Permissions;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class gui_victory_finished_game_level : MonoBehaviour
{
	public GUISkin mySkin;
	public Texture[] screen_textures;
	/// <summary>
	/// Set by callers before this scene loads. When false, returning to the main menu also sets the
	/// main menu's game-over flag, and the demo buttons offer continuing instead of going back.
	/// </summary>
	public static bool s_from_main_menu;

	private int m_texture_ix;
	/// <summary>
	/// -1 means no transition has happened yet, so OnGUI skips drawing a previous image.
	/// </summary>
	private int m_prev_texture_ix = -1;
	private bool m_load_main_menu;
	private bool m_load_next_level;
	/// <summary>
	/// Alpha of the outgoing image, running from 1 down to 0 during a transition.
	/// </summary>
	private float m_fade_in = 1f;
	private GUIMy m_gui_my;

	public virtual void Awake()
	{
		// Additional GUI style support
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
		
		// Chinese should always be localized
		if(!globals.s_chinese_version)
			m_gui_my.SetHorizontal(true);
		
		Time.timeScale = 1;

		// Sounds
		float music_volume = 1f;
		// Without a stored preference the music keeps its own volume, because the multiplier stays
		// 1.
		if(PlayerPrefs.HasKey("music_volume"))
			music_volume = PlayerPrefs.GetFloat("music_volume");
		if(globals.s_chinese_version || PlatformUtils.IsLandscape())
		{
			// Replace textures
			for(int i = 0; i < screen_textures.Length; ++i)
			{
				// A replacement is used only when the load returns a texture. Otherwise the
				// inspector texture stays.
				Texture texture_res = GUIMy.LoadGUITexture(screen_textures[i].name);
				if(texture_res)
					screen_textures[i] = texture_res;
			}
			// We are done with the GUI resources for now
			Resources.UnloadUnusedAssets();
		}

		{
			GameObject music_go = GameObject.Find("Music");
			AudioSource music = music_go ? music_go.audio : null;
			if(music)
			{
				// Music ignores the listener's global volume. Equal min and max distances of 20000
				// keep it from fading with distance.
				music.ignoreListenerVolume = true;
				music.volume *= music_volume;
				music.minDistance = 20000;
				music.maxDistance = 20000;
			}
		}
		// A single image never changes, so no coroutine runs and m_prev_texture_ix stays -1.
		if(screen_textures.Length > 1)
			StartCoroutine(ChangeTextureIxCR());
	}

	public virtual IEnumerator ChangeTextureIxCR()
	{
		while(true)
		{
			// Each image holds for 4.2 s before the next transition starts.
			yield return new WaitForSeconds(2.1f * 2);
			m_prev_texture_ix = m_texture_ix;
			// Wraps to 0 after the last image. Example: with 3 images the order is 0, 1, 2, 0, and
			// so on.
			m_texture_ix++;
			if(m_texture_ix >= screen_textures.Length)
				m_texture_ix = 0;
			m_fade_in = 1f;
			while(m_fade_in > 0f)
			{
				// Drops by 2 per second, so the fade lasts about 0.5 s.
				m_fade_in -= 2 * Time.deltaTime;
				yield return null;
			}
			m_fade_in = 0f;
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = mySkin;

		// Assure that something is to be drawn to clean framebuffer
		GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20), ".");

		// Fade transition
		if(m_prev_texture_ix != -1)
		{
			// The previous image is drawn with alpha m_fade_in and the current one over it with 1
			// - m_fade_in, which gives a cross-fade. Once the fade reaches 0, only the current
			// image shows.
			GUI.color = new Color(1f, 1f, 1f, m_fade_in);
			// On portrait Android the image is fitted with a fixed 3:4 aspect. Elsewhere it
			// stretches over the full screen, and aspect 0 lets the texture's own ratio apply.
			GUI.DrawTexture(PlatformUtils.GuiRectFull(), screen_textures[m_prev_texture_ix],
				(!PlatformUtils.IsLandscape() && PlatformUtils.IsAndroid()) ? ScaleMode.ScaleToFit : ScaleMode.StretchToFill,
				false, (!PlatformUtils.IsLandscape() && PlatformUtils.IsAndroid()) ? 0.75f : 0f);
			GUI.color = new Color(1f, 1f, 1f, 1f - m_fade_in);
		}

		GUI.DrawTexture(PlatformUtils.GuiRectFull(), screen_textures[m_texture_ix],
			(!PlatformUtils.IsLandscape() && PlatformUtils.IsAndroid()) ? ScaleMode.ScaleToFit : ScaleMode.StretchToFill,
			false, (!PlatformUtils.IsLandscape() && PlatformUtils.IsAndroid()) ? 0.75f : 0f);
		// Restores full opacity so the buttons below are not drawn faded.
		GUI.color = new Color(1f, 1f, 1f, 1f);

		// Loading is checked before any button is drawn, so a click takes effect on the next GUI
		// event rather than inside the button branch.
		if(m_load_main_menu)
		{
			if(!s_from_main_menu)
				gui_main_menu.s_game_over = true;
			globals.LoadLevelMy(1, false);
		}
		else if(m_load_next_level)
		{
			globals.LoadCheckpointAndLevel();
		}
		else if(globals.s_demo)
		{
			if(s_from_main_menu)
			{
				// From Main Menu purchase screen - demo
				if(PlatformUtils.IsAndroid())
				{
					if(globals.s_android_market_type == eAndroidMarketType.AMT_ANDROID_MARKET)
					{
						if(GUI.Button(PlatformUtils.GuiRect(0, 360, 320, 40), "Buy Full (Part 1 + Part 2)", new GUIStyle("button_small")))
						{
							Application.OpenURL("market://details?id=com.TalroRen.AirAttackHD");
							// Returning right after opening a store page skips drawing the
							// remaining buttons for this event.
							return;
						}
						if(GUI.Button(PlatformUtils.GuiRect(0, 400, 320, 40), "Buy Part 2 (Samsung users)", new GUIStyle("button_small")))
						{
							Application.OpenURL("market://details?id=com.TalroRen.AirAttackHDPart2");
							return;
						}
					}
					else if(globals.s_android_market_type == eAndroidMarketType.AMT_AMAZON)
					{
						if(GUI.Button(PlatformUtils.GuiRect(0, 400, 320, 40), "Buy Full version", new GUIStyle("button_small")))
						{
							Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.TalroRen.AirAttackHD");
							return;
						}
					}
					else
					{
						if(GUI.Button(PlatformUtils.GuiRect(0, 400, 320, 40), "Full version", new GUIStyle("button_small")))
						{
							Application.OpenURL("http://www.gamestudio.example/game/8/");
							return;
						}
					}
					// From the main menu the last option goes back. From a level victory it
					// continues the game instead.
					if(m_gui_my.ButtonCancel(PlatformUtils.GuiRect(0, 440, 320, 40), "Back", "button_small"))
						m_load_main_menu = true;
				}
				else
				{
					if(GUI.Button(PlatformUtils.GuiRect(165, 420, 150, 62), "Get\nFull Version", new GUIStyle("button_small")))
						Application.OpenURL("http://www.gamestudio.example/airattacklite.html");
					else if(GUI.Button(PlatformUtils.GuiRect(5, 420, 150, 62), "Back", new GUIStyle("button_small")))
						m_load_main_menu = true;
				}
			}
			else
			{
				// From Level victory screen - demo
				if(PlatformUtils.IsAndroid())
				{
					if(globals.s_android_market_type == eAndroidMarketType.AMT_ANDROID_MARKET)
					{
						if(GUI.Button(PlatformUtils.GuiRect(0, 360, 320, 40), "Buy Full (Part 1 + Part 2)", new GUIStyle("button_small")))
						{
							Application.OpenURL("market://details?id=com.TalroRen.AirAttackHD");
							return;
						}
						if(GUI.Button(PlatformUtils.GuiRect(0, 400, 320, 40), "Buy Part 2 (Samsung users)", new GUIStyle("button_small")))
						{
							Application.OpenURL("market://details?id=com.TalroRen.AirAttackHDPart2");
							return;
						}
					}
					else if(globals.s_android_market_type == eAndroidMarketType.AMT_AMAZON)
					{
						if(GUI.Button(PlatformUtils.GuiRect(0, 400, 320, 40), "Buy Full version", new GUIStyle("button_small")))
						{
							Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=com.TalroRen.AirAttackHD");
							return;
						}
					}
					else
					{
						if(GUI.Button(PlatformUtils.GuiRect(0, 400, 320, 40), "Full version", new GUIStyle("button_small")))
						{
							Application.OpenURL("http://www.gamestudio.example/game/8/");
							return;
						}
					}
					if(GUI.Button(PlatformUtils.GuiRect(0, 440, 320, 40), "Continue on higher difficulty", new GUIStyle("button_small")))
						m_load_next_level = true;
				}
				else
				{
					if(GUI.Button(PlatformUtils.GuiRect(165, 406, 150, 81), "Get\nFull Version", new GUIStyle("button_small")))
						Application.OpenURL("http://www.gamestudio.example/airattacklite.html");
					else if(GUI.Button(PlatformUtils.GuiRect(5, 406, 150, 81), "Continue\non higher\ndifficulty", new GUIStyle("button_small")))
						m_load_next_level = true;
				}
			}
		}
		else
		{
			// Full version
			m_gui_my.BeginKeys();

			// The Chinese layout stacks two wide buttons, and the other layout places two tall
			// buttons side by side.
			if(globals.s_chinese_version)
			{
				if(m_gui_my.Button(PlatformUtils.GuiRect(30, 385, 260, 50), "Continue on higher difficulty", "button_small"))
					m_load_next_level = true;
				if(m_gui_my.Button(PlatformUtils.GuiRect(30, 430, 260, 50), "Return to Main Menu", "button_small"))
					m_load_main_menu = true;
			}
			else
			{
				if(m_gui_my.Button(PlatformUtils.GuiRect(5, 406, 150, 81), "Continue\non higher\ndifficulty", "button_small"))
					m_load_next_level = true;
				if(m_gui_my.Button(PlatformUtils.GuiRect(165, 406, 150, 81), "Return to\nMain Menu", "button_small"))
					m_load_main_menu = true;
			}

			m_gui_my.EndKeys();
		}
	}

	public virtual void Main(){}
}
