/*
 * Starts level 5 with the menu skipped, enters play, then checks enemy behaviour through frame
 * counts: spawn and kill statistics, positions of named active objects, the player's health, and a
 * private EnemyManager counter read by reflection. The frame counts follow the level's timing of
 * waves, houses and the turret, so they move whenever that timing changes. HoldFire turns the
 * player's guns off so enemies live long enough to be watched; the tests that need kills leave it
 * on.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Waves, enemy fire, damage and destruction, turrets.
public class EnemyTests
{
	/// <summary>
	/// s_initialized skips the main menu, level 5 loads at once, and the click with the frames
	/// after it starts the flight.
	/// </summary>
	static Game Flying()
	{
		Game game = new Game(5, () => gui_main_menu.s_initialized = true);
		game.Run("frames 12", "click 160 400", "frames 20");
		return game;
	}

	static void HoldFire()
	{
		player_controller.s_instance.GetActiveWeapons().EnableShooting(false);
	}

	/// <summary>
	/// Only active objects with exactly this name count, because inactive ones stay in the scene.
	/// </summary>
	static GameObject[] Active(string name)
	{
		return Engine.AllObjects().Where(go => go.active && go.name == name).ToArray();
	}

	[Fact]
	public void AWaveSpawnsItsAttackersOneByOneAlongItsPathAndTheyReturnToThePool()
	{
		using (Game game = Flying())
		{
			HoldFire();
			game.Run("frames 220");
			// The wave spawns one attacker by frame 220 and three by frame 260, one at a time.
			Assert.Equal(1, globals.s_stats_spawned[(int) eEnemyType.ET_U2]);
			game.Run("frames 40");
			Assert.Equal(3, globals.s_stats_spawned[(int) eEnemyType.ET_U2]);
			GameObject[] wave = Active("enemy_plane_body");
			// Follows the attacker with the lowest z; within 30 frames it has moved more than 20
			// units down z and also sideways.
			GameObject first = wave.OrderBy(go => go.transform.position.z).First();
			Vector3 start = first.transform.position;
			game.Run("frames 30");
			Assert.True(first.transform.position.z < start.z - 20);
			Assert.True(first.transform.position.x != start.x);
			game.Run("frames 216");
			// By then every attacker of the wave is inactive again.
			Assert.All(wave, go => Assert.False(go.active));
		}
	}

	[Fact]
	public void PlanesMadeOnDemandLeaveTheActiveEnemiesWhenTheyGo()
	{
		using (Game game = new Game(5, () => gui_main_menu.s_initialized = true))
		{
			// dynamic_spawn is set on the template before the level starts, so the planes appear
			// as clones.
			Game.Find("enemy_plane").GetComponent<EnemyInfo>().dynamic_spawn = true;
			game.Run("frames 12", "click 160 400", "frames 20");
			HoldFire();
			game.Run("frames 260");
			Assert.Equal(3, Active("enemy_plane(Clone)").Length);
			game.Run("frames 246");
			// s_active_enemy_cnt is private, so it is read by reflection and must equal the active
			// objects with an EnemyInfo once the clones have gone.
			int active_cnt = (int) typeof(EnemyManager).GetField("s_active_enemy_cnt", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Assert.Equal(Engine.AllObjects().Count(go => go.active && go.GetComponent<EnemyInfo>()), active_cnt);
		}
	}

	[Fact]
	public void PlacedFollowingAndDogfightingAttackersMoveTheirOwnWays()
	{
		using (Game game = Flying())
		{
			HoldFire();
			game.Run("frames 380");
			// The two tanks stand at x -30 and 30.
			Assert.Equal(new[] { -30f, 30f }, Active("enemy_tank_body").Select(go => go.transform.position.x).OrderBy(x => x));
			game.Run("frames 240");
			GameObject follower = Active("enemy_plane_body").Single();
			// The follower stays 120 units ahead of the camera in z, rounded to whole units.
			Assert.Equal(Camera.main.transform.position.z + 120, follower.transform.root.position.z, 0);
			game.Run("frames 60");
			// The dogfighter is the plane whose root is at x 60, and it must get closer to the
			// player within 15 frames.
			GameObject dogfighter = Active("enemy_plane_body").Single(go => go.transform.root.position.x == 60);
			float distance = Vector3.Distance(dogfighter.transform.position, player_controller.s_player_pos);
			game.Run("frames 15");
			Assert.True(Vector3.Distance(dogfighter.transform.position, player_controller.s_player_pos) < distance);
		}
	}

	[Fact]
	public void EnemyFireLowersThePlayersHealth()
	{
		using (Game game = Flying())
		{
			HoldFire();
			game.Run("frames 420");
			// With the guns off, enemy fire must cost health within 420 frames.
			Assert.True(player_controller.s_instance.health < 100);
		}
	}

	[Fact]
	public void PlayerBulletsDestroyEnemiesForScoreAndStatistics()
	{
		using (Game game = Flying())
		{
			game.Run("frames 420");
			// With the guns on, three attackers of one type and a formation are destroyed for a
			// score of at least 30, and the kill percentage is 100 * kills / spawned in integer
			// math.
			Assert.Equal(3, globals.s_stats_killed[(int) eEnemyType.ET_U2]);
			Assert.Equal(1, globals.s_stats_killed[(int) eEnemyType.ET_FORMATION]);
			Assert.Equal(3, globals.s_destroyed_enemies_count);
			Assert.True(player_controller.s_player_score >= 30);
			Assert.Equal(100 * globals.s_stats_killed[(int) eEnemyType.ET_ALL] / globals.s_spawned_enemies_count, globals.s_kill_percentage);
		}
	}

	[Fact]
	public void EveryFewKilledPlanesOneFallsAndCrashes()
	{
		using (Game game = Flying())
		{
			// With the counter at 1 a falling plane is there by frame 335, found by its
			// non-kinematic rigidbody.
			globals.s_plane_fall_down_cnt = 1;
			game.Run("frames 335");
			GameObject falling = Engine.AllObjects().FirstOrDefault(go => go.name == "enemy_plane_body" && go.rigidbody && !go.rigidbody.isKinematic);
			Assert.NotNull(falling);
			float y = falling.transform.position.y;
			game.Run("frames 10");
			Assert.True(falling.transform.position.y < y);
			// a house in its way: it crashes there, above the ground
			GameObject house = Engine.AllObjects().First(go => go.name == "house(Clone)");
			// The house is moved below the plane at y -20 and its collider widened to 60 by 10 by
			// 60, so the plane stops above the -30 the assertion allows.
			house.transform.position = new Vector3(falling.transform.position.x, -20, falling.transform.position.z);
			house.GetComponent<BoxCollider>().size = new Vector3(60, 10, 60);
			game.Run("frames 60");
			Assert.False(falling.active);
			Assert.True(falling.transform.position.y > -30);
		}
	}

	[Fact]
	public void ABombBlastLeavesTheHouseItsWreck()
	{
		using (Game game = Flying())
		{
			game.Run("frames 560", "click 160 400", "click 160 400", "frames 60");
			// Exactly one wreck is active, at the position of the house that is now inactive.
			GameObject[] wrecks = Engine.AllObjects().Where(go => go.name == "house_wreck(Clone)" && go.active).ToArray();
			Assert.Single(wrecks);
			Assert.False(Engine.AllObjects().Single(go => go.name == "house(Clone)" && go.transform.position == wrecks[0].transform.position).active);
			Assert.Equal(1, globals.s_stats_killed[(int) eEnemyType.ET_BUILDING]);
		}
	}

	[Fact]
	public void ABombWhoseTimerEndsInTheAirBlastsWhereItIs()
	{
		using (Game game = Flying())
		{
			game.Run("frames 528");
			// Every bomb gets a 0.6 s timer before the clicks, so it blasts in the air, and one
			// wreck is still left.
			foreach (bullet bomb in Engine.AllObjects().Where(go => go.name == "player_bombs_bullet(Clone)").Select(go => go.GetComponent<bullet>()))
				bomb.explosion_timer = 0.6f;
			game.Run("click 160 400", "click 160 400", "frames 60");
			Assert.Single(Engine.AllObjects(), go => go.name == "house_wreck(Clone)" && go.active);
		}
	}

	[Fact]
	public void TheTurretFiresWhileTheCameraFliesItsPathAndStopsWhenDestroyed()
	{
		using (Game game = Flying())
		{
			HoldFire();
			weapons gun = GameObject.Find("turret").GetComponent<weapons>();
			game.Run("frames 840");
			// The turret fires only while the spline camera flies: it is off at frame 840 and on
			// by frame 960.
			Assert.False(gun.IsShootingEnabled());
			game.Run("frames 120");
			Assert.True(camera_movement.s_spline_cam);
			Assert.True(gun.IsShootingEnabled());
			Assert.NotEmpty(Active("bullet_flak_bullet(Clone)"));
			// Damage of 100 destroys the turret at once, which stops its gun and counts one turret
			// kill.
			GameObject.Find("turret").GetComponent<destroyable>().OnDamage(100);
			Assert.False(gun.IsShootingEnabled());
			Assert.Equal(1, globals.s_stats_killed[(int) eEnemyType.ET_TURRET]);
		}
	}
}
