/*
 * Drives whole runs through Game: each test reaches a mission from the main menu or starts a level
 * directly, plays frames and simulated input, then checks the game's statics, the loaded level,
 * PlayerPrefs and the GUI draw list. Mission and WinMission share the route from the menu into the
 * mission and through both bosses. The PlayerPrefs file outlives Game.Restart, which resets every
 * static, so the checkpoint, statistics and achievement tests write during one run and assert what
 * the next run reads back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Lives and death, checkpoints, game over, victory, the finished game, statistics, achievements.
public class EndStateTests
{
	// a mission reached from the main menu, through its loading screen, and started
	static Game Mission(System.Action setup)
	{
		// Level 1 starts with an empty prefs file, and setup runs before that level loads, so a
		// test's flags are already set on the menu's first frame.
		Game game = new Game(1, setup);
		// The frame counts give the menu and the loading screen time to draw before the next press
		// or click.
		game.Run("frames 1", "press New Game", "press Start", "frames 20", "click 160 400", "frames 20");
		return game;
	}

	// the turret boss, then the airship boss that ends the mission, beaten by play
	static void WinMission(Game game)
	{
		// Each step waits on the game's own state (camera speed, destroyed parts, the pause)
		// through bounded RunUntil calls, so a fight that runs too long fails an assertion instead
		// of hanging the test.
		game.BeatTheTurretBoss();
		game.BeatTheAirship();
	}

	[Fact]
	public void LosingALifeCostsUpgradesAndTheLastOneEndsInGameOverRetryAndTheMenu()
	{
		using (Game game = Mission(null))
		{
			player_controller player = player_controller.s_instance;
			// An upgrade level of 2 lets the life loss show its cost, and a score of 5500 gives
			// the final game over a score that enters the high-score table.
			player.weapon_upgrade = 2;
			player_controller.s_player_score = 5500;
			player.OnDamage(10);
			// Damage is scaled by the difficulty's ratio: a hit of 10 takes 10 * ratio off the
			// full 100, compared to three decimals.
			Assert.Equal(100 - 10 * globals.s_diff_player_damage_ratio, player.health, 3);
			game.Run("frames 5");
			// A hit of 100 empties health, so one life is spent, the upgrade drops from 2 to 1 and
			// health refills to 100.
			player.OnDamage(100);
			Assert.Equal(2, player.lifes_cnt);
			Assert.Equal(1, player.weapon_upgrade);
			Assert.Equal(100, player.health);
			// A second hit straight after the respawn leaves health at 100, while the same hit 100
			// frames later counts again.
			player.OnDamage(100);
			Assert.Equal(100, player.health);
			game.Run("frames 100");
			player.OnDamage(100);
			game.Run("frames 100");
			player.OnDamage(100);
			Assert.Equal(0, player.lifes_cnt);
			// After the last life the plane's rigidbody is no longer kinematic, so physics carries
			// it down.
			Assert.False(player.rigidbody.isKinematic);
			game.Run("frames 80");
			// The mission level is still loaded 80 frames on, and 30 frames later level 2 is
			// loaded with s_game_over set for the menu.
			Assert.Equal(5, Application.loadedLevel);
			game.Run("frames 30");
			Assert.Equal(2, Application.loadedLevel);
			Assert.True(gui_main_menu.s_game_over);
			// Retry reloads the mission level with the full three lives.
			game.Run("frames 2", "press Retry", "frames 10");
			Assert.Equal(5, Application.loadedLevel);
			Assert.Equal(3, player_controller.s_instance.lifes_cnt);
			game.Run("frames 12", "click 160 400", "frames 20");
			// A second game over with one life left and a 5500 score; Exit to menu lands on level
			// 1, which offers that score as a new high score.
			player_controller.s_instance.lifes_cnt = 1;
			player_controller.s_player_score = 5500;
			player_controller.s_instance.OnDamage(200);
			game.Run("frames 120", "press Exit to menu", "frames 2");
			Assert.Equal(1, Application.loadedLevel);
			Assert.True(game.Shows("New High Score"));
		}
	}

	[Fact]
	public void AMidLevelCheckpointIsWhereContinueAndRetryComeBack()
	{
		using (Game game = Mission(null))
		{
			// Plays until the checkpoint has stored the camera position, then checks the info text
			// it shows.
			game.RunUntil(() => PlayerPrefs.HasKey("camera_pos_z"), 2000);
			Assert.True(player_controller.s_instance.gui_info_text.gameObject.active);
			Assert.Equal(TextsLibrary.s_texts[(int) TextID.TEXT_MISSION_COMPLETED], player_controller.s_instance.gui_info_text.text);
			int score = player_controller.s_player_score;
			float camera_z = PlayerPrefs.GetFloat("camera_pos_z");
			// Every key the checkpoint stores, from health and lives to statistics and the shield;
			// the assertion message names the key that is absent.
			foreach (string key in new[] { "player_health", "player_lifes_cnt", "player_score", "player_coins", "wu", "b_coins_cnt", "b_spawned_cnt", "stk1", "sts1", "sw_shield" })
				Assert.True(PlayerPrefs.HasKey(key), key);
			player_controller.s_player_score = 0;
			// Restart resets every static to its first value, so the score and kill counts
			// asserted after Continue can only come from the saved prefs.
			game.Restart(1);
			game.Run("frames 1", "press Continue", "frames 10");
			Assert.Equal(5, Application.loadedLevel);
			game.Run("frames 14", "click 160 400", "frames 3");
			// The camera resumes near the saved z, at most 2 behind or 1 ahead.
			Assert.InRange(Camera.main.transform.position.z, camera_z - 2, camera_z + 1);
			Assert.Equal(score, player_controller.s_player_score);
			Assert.Equal(PlayerPrefs.GetInt("stk1"), globals.s_stats_killed[1]);
		}
	}

	[Fact]
	public void TheLevelEndCheckpointPastTheAirshipsFightUnlocksTheNextMission()
	{
		using (Game game = Mission(null))
		{
			// A hundred lives keep the run going under fire, and with shooting off after the first
			// boss the airship survives and the player flies past it.
			player_controller.s_instance.lifes_cnt = 100;
			game.BeatTheTurretBoss();
			player_controller.s_instance.GetActiveWeapons().EnableShooting(false);
			// Once level_ix reaches 6, mission 0 is passed, mission 1 is unlocked and the
			// mid-level camera position is gone.
			game.RunUntil(() => PlayerPrefs.GetInt("level_ix") == 6, 6000);
			Assert.True(GameObject.Find("airship").transform.position.z < player_controller.s_player_pos.z);
			Assert.Equal(0, PlayerPrefs.GetInt("MissionPassedIx"));
			Assert.Equal(1, PlayerPrefs.GetInt("MissionUnlockedIx"));
			Assert.False(PlayerPrefs.HasKey("camera_pos_z"));
		}
	}

	[Fact]
	public void WinningShowsTheMissionsNumbersAndContinuesWithTheNextMission()
	{
		using (Game game = Mission(null))
		{
			player_controller.s_instance.lifes_cnt = 100;
			// Starting at 77 coins, the victory screen must show a count that grew during the
			// mission.
			player_controller.s_player_coins = 77;
			WinMission(game);
			game.Run("frames 3");
			Assert.Equal(3, Application.loadedLevel);
			Assert.True(game.Shows("Mission Completed"));
			Assert.True(player_controller.s_player_coins > 77);
			Assert.True(game.Shows(player_controller.s_player_coins.ToString()));
			// Same integer division as the screen uses: 7 kills of 10 spawned give 70 %, and 2 of
			// 3 give 66 %.
			int percent = globals.s_stats_killed[1] * 100 / globals.s_stats_spawned[1];
			Assert.True(game.Shows(percent + " %"));
			Assert.Contains(game.Drawn("Label"), call => call.text.StartsWith("Kill Percentage:"));
			Assert.Equal(1, gui_main_menu.s_mission_unlocked_ix);
			Assert.Equal(6, PlayerPrefs.GetInt("level_ix"));
			Assert.Equal(0, PlayerPrefs.GetInt("MissionPassedIx"));
			// Continue on the victory screen, level 3, loads level 7 as the next mission.
			game.Run("press Continue", "frames 8");
			Assert.Equal(7, Application.loadedLevel);
		}
	}

	[Fact]
	public void TheLastMissionWrapsToTheFirstOnAHarderDifficultyAfterTheFinishedGameScreen()
	{
		// Level 21 is started directly with the menu marked initialized and difficulty 1, so only
		// this last mission is played.
		using (Game game = new Game(21, () => { gui_main_menu.s_initialized = true; globals.s_difficulty = 1; }))
		{
			game.Run("frames 12", "click 160 400", "frames 20");
			player_controller.s_instance.lifes_cnt = 100;
			WinMission(game);
			game.Run("frames 3", "press Continue", "frames 3");
			// Winning the last mission opens level 22, stores level_ix 4 and raises the stored
			// difficulty from 1 to 4.
			Assert.Equal(22, Application.loadedLevel);
			Assert.Equal(4, PlayerPrefs.GetInt("level_ix"));
			Assert.Equal(4, PlayerPrefs.GetInt("difficulty"));
			Assert.NotNull(game.Button("Continue\non higher\ndifficulty"));
			game.Run("frames 130");
			// The finished-game texture is checked only after 130 frames on that screen.
			Assert.Contains(game.Drawn("DrawTexture"), call => call.texture == "finished_screen_1");
			// The button label contains line breaks, so the press command has to match it exactly.
			game.Run("press Continue\non higher\ndifficulty", "frames 8");
			Assert.Equal(5, Application.loadedLevel);
			Assert.Equal(4, globals.s_difficulty);
		}
	}

	[Fact]
	public void StatisticsAreKeptPerMissionAndOverallAndTheBestScoreShowsInMissionSelect()
	{
		using (Game game = Mission(null))
		{
			player_controller.s_instance.lifes_cnt = 100;
			WinMission(game);
			// The overall kill count at index 1 is saved as sta1, and the mission score as
			// mission_score_high0.
			int overall = globals.s_stats_overall_killed[1];
			Assert.True(overall > 0);
			Assert.Equal(overall, PlayerPrefs.GetInt("sta1"));
			Assert.Equal(globals.s_mission_score, PlayerPrefs.GetInt("mission_score_high0"));
			int score = PlayerPrefs.GetInt("mission_score_high0");
			int kill_percentage = PlayerPrefs.GetInt("mission_kill_percentage_high0");
			// The stored kill percentage is 100 * destroyed / spawned in integer math.
			Assert.Equal(100 * globals.s_destroyed_enemies_count / globals.s_spawned_enemies_count, kill_percentage);
			game.Restart(1);
			game.Run("frames 1", "press New Game");
			// Mission select prints the saved best score and kill percentage on one line, spacing
			// included, so the text has to match exactly.
			Assert.True(game.Shows("Score: " + score + "       Kill Percentage: " + kill_percentage + "%"));
			game.Run("press Start", "frames 10");
			// Starting a mission in the new run keeps the overall count read from prefs instead of
			// zeroing it.
			Assert.Equal(overall, globals.s_stats_overall_killed[1]);
		}
	}

	[Fact]
	public void AchievementsAreCheckedInGameSavedShownAndListed()
	{
		using (Game game = Mission(() => globals.s_use_achievements = true))
		{
			// Two destroyed buildings complete bombarder_0 within 20 frames; it is saved under
			// "ach" plus its identifier, and its short name becomes the info text.
			globals.s_stats_killed[(int) eEnemyType.ET_BUILDING] = 2;
			game.Run("frames 20");
			AchievementMy bombarder = Achievements.s_achievements.Single(a => a.identifier == "bombarder_0");
			Assert.True(bombarder.done);
			Assert.Equal(1, PlayerPrefs.GetInt("achbombarder_0"));
			Assert.Equal(bombarder.short_name, player_controller.s_instance.gui_info_text.text);
			// the percentage ones: not for a few kills, for 95 % of the enemies and 80 % with the flamethrower
			AchievementMy cleaner = Achievements.s_achievements.Single(a => a.identifier == "cleaner_0");
			AchievementMy pyromaniac = Achievements.s_achievements.Single(a => a.identifier == "sw_flame_0");
			// With 100 spawned the counts read as percentages: 5 kills stay below both limits for
			// 300 frames, while 95 and 80 reach them.
			globals.s_spawned_enemies_count = 100;
			globals.s_stats_killed[(int) eEnemyType.ET_ALL] = 5;
			globals.s_stats_killing_weapon[(int) eStatsWeaponType.SWT_FLAME] = 5;
			game.Run("frames 300");
			Assert.False(cleaner.done || pyromaniac.done);
			globals.s_stats_killed[(int) eEnemyType.ET_ALL] = 95;
			globals.s_stats_killing_weapon[(int) eStatsWeaponType.SWT_FLAME] = 80;
			game.RunUntil(() => cleaner.done && pyromaniac.done, 600);
			// Restart clears the achievements flag, so it is set again; the list's done state then
			// comes from the saved pref.
			game.Restart(1, () => globals.s_use_achievements = true);
			game.Run("frames 1", "press Achievements");
			Assert.True(Achievements.s_achievements.Single(a => a.identifier == "bombarder_0").done);
			Assert.True(game.Shows(bombarder.short_name));
		}
	}
}
