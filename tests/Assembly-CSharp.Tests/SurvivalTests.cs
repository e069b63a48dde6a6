/*
 * Plays survival mode from the main menu with the mission-unlock prefs set, then checks the waves,
 * the game over and the saved bests. The first test damages the player until the lives run out and
 * reads the stored survival high scores. The second test sets kill counters per enemy type and
 * watches the survival achievement.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SurvivalTests
{
	[Fact]
	public void SurvivalWavesKeepComingLargerUntilGameOverAndItsBestIsKept()
	{
		using (Game game = new Game(1))
		{
			PlayerPrefs.SetInt("MissionUnlockedIx", 1);
			PlayerPrefs.SetInt("MissionPassedIx", 0);
			game.Restart(1);
			game.Run("frames 1", "press New Game", "press Survival", "press Start", "frames 20", "click 160 400", "frames 20");
			Assert.True(GameplaySurvival.s_instance.gameObject.active);
			Assert.False(Game.Find("airship").active);
			attack_spline follow = GameObject.Find("wave_follow").GetComponent<attack_spline>();
			int waves = 0;
			// Up to 40 cycles of 100 frames each; a cycle counts as a wave when the spawned count
			// grew during it.
			for (int i = 0; i < 40 && player_controller.s_instance.lifes_cnt > 0; i++)
			{
				int spawned = globals.s_spawned_enemies_count;
				game.Run("frames 100");
				if (globals.s_spawned_enemies_count > spawned)
					waves++;
				// From the tenth cycle on, 60 damage per cycle wears down health and lives so the
				// run ends.
				if (i > 8)
					player_controller.s_instance.OnDamage(60);
			}
			Assert.True(waves >= 5);
			Assert.NotEqual(EnemyWeaponType.EWT_DEFAULT, follow.weapon_type);
			Assert.True(globals.s_spawned_enemies_count > 6);
			// Survival leaves no saved camera position.
			Assert.False(PlayerPrefs.HasKey("camera_pos_z"));
			game.Run("frames 150");
			Assert.Equal(2, Application.loadedLevel);
			int score = PlayerPrefs.GetInt("mission_score_high_surv0");
			int kill_percentage = PlayerPrefs.GetInt("mission_kill_percentage_high_surv0");
			Assert.True(score > 0);
			// An integer ratio, so 7 destroyed out of 10 spawned gives 70.
			Assert.Equal(100 * globals.s_destroyed_enemies_count / globals.s_spawned_enemies_count, kill_percentage);
			// The regular mission best stays at 0.
			Assert.Equal(0, PlayerPrefs.GetInt("mission_score_high0"));
			game.Restart(1);
			game.Run("frames 1", "press New Game");
			Assert.True(game.Shows("Score: " + score + "       Kill Percentage: " + kill_percentage + "%"));
		}
	}

	[Fact]
	public void ASurvivalMissionIsCompletedByWavesDestroyedWholeNotByAFewKills()
	{
		using (Game game = new Game(1))
		{
			PlayerPrefs.SetInt("MissionUnlockedIx", 1);
			PlayerPrefs.SetInt("MissionPassedIx", 0);
			game.Restart(1, () => globals.s_use_achievements = true);
			game.Run("frames 1", "press New Game", "press Survival", "press Start", "frames 20", "click 160 400");
			AchievementMy completed = Achievements.s_achievements.Single(a => a.identifier == "survival_completed_0");
			globals.s_stats_killed[(int) eEnemyType.ET_U2] = 10;
			game.Run("frames 100");
			// Ten U2 kills alone do not complete the survival mission.
			Assert.False(completed.done);
			globals.s_stats_killed[(int) eEnemyType.ET_FORMATION] = 10;
			// Formation kills complete it within the limit of 100.
			game.RunUntil(() => completed.done, 100);
		}
	}
}
