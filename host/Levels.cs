// The game's levels as the host builds them: only the objects that the scripts look up, are handed in their public
// fields or find by name, with blank placeholder textures, fonts and sounds (level indices as in globals.cs).
using System;
using System.Reflection;
using UnityEngine;

public static class Levels
{
	public const int c_level_count = 23;

	// the styles that the game's GUI names
	static readonly string[] s_style_names = {
		"box_2", "box_2_empty", "button_small", "button_small_grid", "button_selected", "button_clear", "button_clear_icon",
		"button_hidden_icon", "button_selected_icon", "button_small_icon", "button_small_left", "button_small_left_selected",
		"icon_zeus_accept", "text_2", "text_small", "text_small_2", "text_small_left", "text_small_right", "text_small_666",
		"text_small_left_666", "text_small_right_666"
	};

	// sets the engine up and loads the first level; a level other than the splash screen is loaded as the game
	// reaches it, by a level load (its scripts get OnLevelWasLoaded)
	public static void Start(int level, string prefs_file, int seed)
	{
		Application.s_level_count = c_level_count;
		UnityEngine.Random.InitState(seed);
		PlayerPrefs.SetStorageFile(prefs_file);
		Engine.s_level_builder = Build;
		Engine.LoadLevelNow(level, level != 0);
	}

	static void Build(int level)
	{
		switch (level)
		{
			case 0: Splash(); break;
			case 1: MainMenu(); break;
			case 2: Fill(new GameObject("game_over").AddComponent<gui_game_over_level>(), Skin()); Music(); break;
			case 3: Victory(); break;
			case c_level_count - 1: FinishedGame(); break;
			default:
				if (level % 2 == 0 && level >= 4 && level <= 20)
					LoadingScreen();
				else if (level % 2 == 1 && level >= 5 && level <= 21)
					MissionLevel.Build(level, Skin());
				else
					Console.WriteLine("level " + level + " holds nothing yet");
				break;
		}
	}

	public static GUISkin Skin()
	{
		GUISkin skin = new GUISkin();
		skin.name = "air_attack_skin";
		GUIStyle[] styles = new GUIStyle[s_style_names.Length];
		for (int i = 0; i < styles.Length; i++)
		{
			styles[i] = new GUIStyle();
			styles[i].name = s_style_names[i];
			styles[i].font = new Font(s_style_names[i] + "_font");
		}
		skin.customStyles = styles;
		return skin;
	}

	static Texture Tex(string name)
	{
		Texture2D tex = new Texture2D(1, 1);
		tex.name = name;
		return tex;
	}

	internal static Texture[] Textures(string name, int count)
	{
		Texture[] res = new Texture[count];
		for (int i = 0; i < count; i++)
			res[i] = Tex(name + "_" + i);
		return res;
	}

	// hands every empty public field of a game script its placeholder: textures, fonts, sounds, GUI textures, the skin
	internal static T Fill<T>(T script, GUISkin skin) where T : Component
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
		{
			object value = f.GetValue(script);
			if (value != null && !(value is UnityEngine.Object && !(UnityEngine.Object)value))
				continue;
			if (f.FieldType == typeof(Texture))
				f.SetValue(script, Tex(f.Name));
			else if (f.FieldType == typeof(Font))
				f.SetValue(script, new Font(f.Name));
			else if (f.FieldType == typeof(GUISkin))
				f.SetValue(script, skin);
			else if (f.FieldType == typeof(AudioSource) || f.FieldType == typeof(GUITexture))
			{
				GameObject child = new GameObject(f.Name);
				child.transform.parent = script.transform;
				f.SetValue(script, child.AddComponent(f.FieldType));
			}
		}
		return script;
	}

	internal static GameObject Music()
	{
		GameObject music = new GameObject("Music");
		AudioSource source = music.AddComponent<AudioSource>();
		source.clip = new AudioClip("music", 120f);
		source.loop = true;
		source.playOnAwake = true;
		return music;
	}

	// level 0: the splash screens, then the main menu
	static void Splash()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		gui_splash_screen splash = new GameObject("splash_screen").AddComponent<gui_splash_screen>();
		splash.splash_textures = new SplashTextureInfo[2];
		for (int i = 0; i < 2; i++)
		{
			splash.splash_textures[i] = new SplashTextureInfo();
			splash.splash_textures[i].splash_texture = Tex("splash_" + (i + 1));
		}
		Fill(splash, Skin());
	}

	// level 3: a mission completed, with the kill percentage of each enemy kind (the icons of each mission's set)
	static void Victory()
	{
		gui_victory_level victory = new GameObject("victory").AddComponent<gui_victory_level>();
		int kinds = (int) eEnemyType.ET_ENUM_SIZE;
		victory.enemy_textures = Textures("enemy_icon_green", kinds);
		victory.enemy_textures_siberia = Textures("enemy_icon_siberia", kinds);
		victory.enemy_textures_egypt = Textures("enemy_icon_egypt", kinds);
		victory.enemy_textures_sea = Textures("enemy_icon_sea", kinds);
		Fill(victory, Skin());
		Music();
	}

	// the last level: the game finished, a slideshow
	static void FinishedGame()
	{
		gui_victory_finished_game_level finished = new GameObject("finished_game").AddComponent<gui_victory_finished_game_level>();
		finished.screen_textures = Textures("finished_screen", 3);
		Fill(finished, Skin());
		Music();
	}

	// levels 4, 6 ... 20: the loading screen before each mission
	static void LoadingScreen()
	{
		Fill(new GameObject("loading_screen").AddComponent<gui_loading_screen>(), Skin());
	}

	// level 1: the main menu with its settings panel, and the music
	static void MainMenu()
	{
		GUISkin skin = Skin();
		GameObject menu = new GameObject("main_menu");
		gui_main_menu main = menu.AddComponent<gui_main_menu>();
		main.green_textures = Textures("green_texture", 2);
		main.siberia_textures = Textures("siberia_texture", 2);
		main.egypt_textures = Textures("egypt_texture", 2);
		main.sea_textures = Textures("sea_texture", 3);
		main.green_icons = Textures("green_icon", 2);
		main.siberia_icons = Textures("siberia_icon", 2);
		main.egypt_icons = Textures("egypt_icon", 2);
		main.sea_icons = Textures("sea_icon", 2);
		Fill(main, skin);
		main.debug_texture.texture = Tex("debug_texture");
		main.debug_texture.transform.localScale = Vector3.zero;
		main.debug_texture.pixelInset = new Rect(50, 420, 220, 50);
		gui_settings settings = menu.AddComponent<gui_settings>();
		settings.buttons_layout_list = Textures("buttons_layout", 5);
		Fill(settings, skin);
		Fill(new GameObject("achievements").AddComponent<Achievements>(), skin);
		Music();
	}
}
