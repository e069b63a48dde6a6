/*
 * Menu tests driven by host commands (press, click, swipe, key, type) on a 320 by 480 screen. Most
 * set PlayerPrefs and then call Restart, so the menu reads them as a new run would. Results are
 * read from the GUI draw list through Shows and Button, and from the prefs the menu writes back.
 * Covered here: mission selection and high scores, settings and continue, and the variants behind
 * flags.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void StartLoadsTheLoadingScreenThenTheSelectedMission()
	{
		using (Game game = new Game(1))
		{
			// level_ix 9 stands for an old checkpoint, and starting a new game must delete it.
			PlayerPrefs.SetInt("level_ix", 9);
			AudioSource music = GameObject.Find("Music").audio;
			// Hard chooses difficulty 2, which is saved with game mode 0 once Start is pressed.
			game.Run("frames 1", "press New Game", "press Hard");
			Assert.True(game.Shows("Green Fox - Castle"));
			game.Run("press Start");
			// Start loads level 4 and stops the menu music, and level 5 follows 6 frames later.
			Assert.Equal(4, Application.loadedLevel);
			Assert.False(music.isPlaying);
			Assert.Equal(2, PlayerPrefs.GetInt("MissionSelectDifficulty"));
			Assert.Equal(0, PlayerPrefs.GetInt("MissionSelectGameMode"));
			Assert.False(PlayerPrefs.HasKey("level_ix"));
			game.Run("frames 6");
			Assert.Equal(5, Application.loadedLevel);
		}
	}

	[Fact]
	public void SwipesAndKeysKeepTheSelectionAmongUnlockedMissionsAndSurvivalLocksUnpassedOnes()
	{
		using (Game game = new Game(1))
		{
			// Mission 1 unlocked and mission 0 passed, read by the restarted menu.
			PlayerPrefs.SetInt("MissionUnlockedIx", 1);
			PlayerPrefs.SetInt("MissionPassedIx", 0);
			game.Restart(1);
			game.Run("frames 1", "press New Game");
			// Two upward swipes of 20 pixels, 20 frames apart, stop at mission 1, the last
			// unlocked one.
			game.Run("down 160 300", "move 160 280", "up", "frames 20", "down 160 300", "move 160 280", "up", "frames 20");
			Assert.Equal(1, gui_main_menu.s_mission_selected_ix);
			Assert.True(game.Shows("Green Fox - Power Plant"));
			game.Run("press Survival");
			// In Survival the unpassed mission 1 disables Start, so pressing it leaves level 1
			// loaded.
			Assert.False(game.Button("Start").enabled);
			game.Run("press Start");
			Assert.Equal(1, Application.loadedLevel);
			// Two UpArrow presses return to the passed mission 0, and Start is enabled again.
			game.Run("key UpArrow", "frames 20", "key UpArrow", "frames 20");
			Assert.Equal(0, gui_main_menu.s_mission_selected_ix);
			Assert.True(game.Button("Start").enabled);
		}
	}

	[Fact]
	public void HighScoresShowTheStoredEntriesAndTheDefaults()
	{
		using (Game game = new Game(1))
		{
			// One stored entry in slot 0; the other slots show the defaults, which include 9000
			// but not 10000.
			PlayerPrefs.SetString("ScoreName0", "Ace");
			PlayerPrefs.SetInt("ScoreValue0", 20000);
			game.Restart(1);
			game.Run("frames 1", "press Leaderboards");
			Assert.True(game.Shows("Ace"));
			Assert.True(game.Shows("20000"));
			Assert.True(game.Shows("9000"));
			Assert.False(game.Shows("10000"));
			game.Run("press Back");
			Assert.NotNull(game.Button("New Game"));
		}
	}

	[Fact]
	public void ABeatenScoreIsEnteredInItsPlaceAndKept()
	{
		// Game over and a 5500 score are set before the menu loads, so its first frame offers the
		// high-score entry.
		using (Game game = new Game(1, () => { gui_main_menu.s_game_over = true; player_controller.s_player_score = 5500; }))
		{
			game.Run("frames 1");
			Assert.True(game.Shows("New High Score"));
			// Six backspaces clear the name field, and the typed name is cut to 13 characters.
			game.Run("press Player", "key Backspace", "key Backspace", "key Backspace", "key Backspace", "key Backspace", "key Backspace");
			game.Run("type Maverick Goose Iceman", "press OK");
			Assert.True(game.Shows("High Scores - Offline"));
			Assert.Equal("Maverick Goos", PlayerPrefs.GetString("PlayerName"));
			Assert.Equal("Maverick Goos", PlayerPrefs.GetString("ScoreName5"));
			// 5500 takes slot 5 and pushes the default 5000 down to slot 6; after the shift slot 9
			// holds 2000 and 1000 is gone.
			Assert.Equal(5500, PlayerPrefs.GetInt("ScoreValue5"));
			Assert.Equal(5000, PlayerPrefs.GetInt("ScoreValue6"));
			Assert.Equal(2000, PlayerPrefs.GetInt("ScoreValue9"));
			game.Restart(1);
			game.Run("frames 1", "press Leaderboards");
			Assert.True(game.Shows("Maverick Goos"));
			Assert.False(game.Shows("1000"));
		}
	}
}

public class MainMenuSettingsTests
{
	[Fact]
	public void SettingsAreAppliedSavedAndReadBackByANewRun()
	{
		using (Game game = new Game(1))
		{
			AudioSource music = GameObject.Find("Music").audio;
			// Tilt sets controls type 1, and dragging the music slider 100 pixels left leaves the
			// volume at 0.25.
			game.Run("frames 1", "press Settings", "press Tilt", "down 300 340", "move 200 340", "up");
			Assert.Equal(0.25f, music.volume, 2);
			game.Run("press Buttons Layout", "press Off", "click 64 384", "press Back", "press Back");
			Assert.NotNull(game.Button("New Game"));
			Assert.Equal(1, player_controller.s_controlls_type);
			Assert.Equal(1, PlayerPrefs.GetInt("controlls_type"));
			Assert.Equal(0.25f, PlayerPrefs.GetFloat("music_volume"), 2);
			// These choices end up as buttons_layout 2 and bomb_btn_visible 0.
			Assert.Equal(2, PlayerPrefs.GetInt("buttons_layout"));
			Assert.Equal(0, PlayerPrefs.GetInt("bomb_btn_visible"));
			foreach (string key in new[] { "controlls_zero_pos", "controlls_sensitivity", "relative_sensitivity", "sound_volume", "graphic_quality", "joystick_y_pos" })
				Assert.True(PlayerPrefs.HasKey(key), key);
			// The restart reads the settings back: Tilt on, its calibration shown, and the second
			// slider at 0.25.
			game.Restart(1);
			game.Run("frames 1", "press Settings");
			Assert.True(game.Button("Tilt").on);
			Assert.True(game.Shows("Calibrate Tilt"));
			Assert.Equal(0.25f, game.Drawn("HorizontalSlider")[1].value, 2);
		}
	}

	[Fact]
	public void ContinueLoadsTheCheckpointLevelAndPassingAMissionUnlocksTheNext()
	{
		using (Game game = new Game(1))
		{
			PlayerPrefs.SetInt("level_ix", 7);
			PlayerPrefs.SetInt("MissionUnlockedIx", 2);
			PlayerPrefs.SetInt("MissionPassedIx", 2);
			game.Restart(1);
			// Because passed index 2 equals unlocked index 2, the restarted menu unlocks mission 3
			// straight away.
			Assert.Equal(3, PlayerPrefs.GetInt("MissionUnlockedIx"));
			// Continue loads the stored level 7 and sets the flag to load the checkpoint.
			game.Run("frames 1", "press Continue", "frames 6");
			Assert.Equal(7, Application.loadedLevel);
			Assert.True(player_controller.s_load_check_point);
		}
	}
}

public class MainMenuVariantTests
{
	[Fact]
	public void AchievementsListAndDebugMenuBehindTheirFlags()
	{
		// Both flags are set in setup, before the menu's first frame.
		using (Game game = new Game(1, () => { globals.s_use_achievements = true; globals.s_debug = true; }))
		{
			game.Run("frames 1", "press Achievements");
			Assert.True(game.Shows("Achievements - Offline"));
			Assert.True(game.Shows(Achievements.s_achievements[0].short_name));
			// After Back, the click at 160,35 shows DEBUG, and its Mission Select unlocks up to
			// index 8.
			game.Run("press Back", "click 160 35");
			Assert.True(game.Shows("DEBUG"));
			game.Run("press Mission Select");
			Assert.Equal(8, gui_main_menu.s_mission_unlocked_ix);
		}
	}

	[Fact]
	public void DemoAndAndroidButtons()
	{
		using (Game game = new Game(1, () => globals.s_demo = true))
		{
			// In a demo run, Full Version Info jumps to level 22 and marks it as opened from the
			// main menu.
			game.Run("frames 1", "press Full Version Info", "frames 1");
			Assert.Equal(22, Application.loadedLevel);
			Assert.True(gui_victory_finished_game_level.s_from_main_menu);
		}
		// A second run on Android with the Korea market type shows a High Scores button and the
		// rating info texture, and Exit game sets the quit flag.
		using (Game game = new Game(1, () => { Application.s_platform = RuntimePlatform.Android; globals.s_android_market_type = eAndroidMarketType.AMT_KOREA; }))
		{
			game.Run("frames 1");
			Assert.NotNull(game.Button("High Scores"));
			game.Run("press Information");
			Assert.Contains(game.Drawn("DrawTexture"), call => call.texture == "korea_rating_info_texture");
			game.Run("click 160 240", "frames 3", "press Exit game");
			Assert.True(Application.s_quit);
		}
	}
}
