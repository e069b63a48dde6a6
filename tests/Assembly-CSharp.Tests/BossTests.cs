/*
 * Checks boss fights and scripted level events by playing a Game and asserting on scene objects
 * found by name, their components, and player_controller and camera_movement state. Flying opens
 * the given level, turns the player's guns off and gives 100 lives, so parts fall only to Kill, to
 * messages the test sends, or to guns it turns back on, and no death ends the run. RunUntil with a
 * frame limit waits for states whose exact frame is not fixed. Private reads non-public fields by
 * reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Bosses and level events.
public class BossTests
{
	// a mission started, the player holding fire so that only the test's own shots count
	static Game Flying(int level)
	{
		Game game = new Game(level, () => gui_main_menu.s_initialized = true);
		game.Run("frames 12", "click 160 400", "frames 20");
		player_controller.s_instance.GetActiveWeapons().EnableShooting(false);
		player_controller.s_instance.lifes_cnt = 100;
		return game;
	}

	/// <summary>
	/// Reads a non-public instance field by name; a misspelt name makes GetField return null and
	/// the GetValue call then throws NullReferenceException.
	/// </summary>
	static object Private(Component component, string field)
	{
		return component.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(component);
	}

	/// <summary>
	/// 100 damage through destroyable, then one frame so the game has reacted before the caller
	/// asserts.
	/// </summary>
	static void Kill(Game game, GameObject part)
	{
		part.GetComponent<destroyable>().OnDamage(100);
		game.Run("frames 1");
	}

	/// <summary>
	/// Runs for level 5, where the pyramid carries boss_tesla, and level 13, where it carries
	/// boss_pyramid; both must pass the same script.
	/// </summary>
	[Theory]
	[InlineData(5)]
	[InlineData(13)]
	public void TheTurretBossShowsItsSphereEverySecondTurretDownHoldsTheCameraAndGoesWithItsLastHealthPart(int level)
	{
		using (Game game = Flying(level))
		{
			destroyable[] turrets = Enumerable.Range(0, 4).Select(i => Game.Find("pyramid_turret_" + i).GetComponent<destroyable>()).ToArray();
			GameObject[] heads = Enumerable.Range(0, 4).Select(i => Game.Find("pyramid_turret_head_" + i)).ToArray();
			destroyable sphere = Game.Find("pyramid_sphere").GetComponent<destroyable>();
			GameObject mover = Game.Find("pyramid_sphere_mover");
			GameObject trail = Game.Find("pyramid_lightning_trail");
			Assert.NotNull(Game.Find("pyramid").GetComponent(level == 13 ? "boss_pyramid" : "boss_tesla"));
			game.RunUntil(() => turrets[3].gameObject.active, 2000);
			// 100 damage leaves the first turret standing; its head's turret_controller must come
			// on within 200 frames while its enemy_list_ix stays other than -1.
			Kill(game, turrets[0].gameObject);
			Assert.False(turrets[0].IsDestroyed());
			game.RunUntil(() => heads[0].GetComponent<turret_controller>().enabled, 200);
			Assert.NotEqual(-1, Private(turrets[0].GetComponent<ai_controller_spline>(), "enemy_list_ix"));
			Kill(game, turrets[1].gameObject);
			Assert.True(heads[0].active);
			Assert.False(mover.active);
			// the guns, firing ahead, take the other middle turret
			player_controller.s_instance.GetActiveWeapons().EnableShooting(true);
			// The sphere mover shows once the second and third turrets are down; destroyed turrets
			// stay active objects, every head hides and the first turret's enemy_list_ix turns -1.
			game.RunUntil(() => mover.active, 600);
			Assert.True(turrets[1].IsDestroyed() && turrets[2].IsDestroyed());
			Assert.True(turrets[1].gameObject.active && turrets[0].gameObject.active);
			Assert.DoesNotContain(heads, head => head.active);
			Assert.Equal(-1, Private(turrets[0].GetComponent<ai_controller_spline>(), "enemy_list_ix"));
			Assert.True(sphere.gameObject.active);
			// Before its trail appears the sphere rises more than 10 units; the trail then holds
			// two particles and the sphere has an enemy_list_ix other than -1.
			float sphere_y = sphere.transform.position.y;
			game.RunUntil(() => trail.active, 200);
			Assert.True(sphere.transform.position.y > sphere_y + 10);
			Assert.Equal(2, trail.particleEmitter.particleCount);
			Assert.NotEqual(-1, Private(sphere.GetComponent<ai_controller_spline>(), "enemy_list_ix"));
			// When the trail ends the sphere hides and heads return, the first and fourth but not
			// the second, with the fourth's two weapon timers at 2 and shooting on one frame
			// later.
			game.RunUntil(() => !trail.active, 300);
			Assert.False(sphere.gameObject.active);
			game.RunUntil(() => heads[0].active, 200);
			Assert.False(mover.active);
			Assert.True(heads[3].active && !heads[1].active);
			Assert.Equal(2f, Private(heads[3].GetComponent<weapons>(), "m_first_shoot_delay"));
			Assert.Equal(2f, Private(heads[3].GetComponent<weapons>(), "m_cannon_timer"));
			game.Run("frames 1");
			Assert.True(heads[3].GetComponent<weapons>().IsShootingEnabled());
			// Once camera speed reaches 0 the camera is held between z 560 and 600; after
			// BeatTheTurretBoss it must move on by more than 20 within 300 frames.
			game.RunUntil(() => camera_movement.s_speed == 0, 300);
			float camera_z = Camera.main.transform.position.z;
			game.BeatTheTurretBoss();
			Assert.True(sphere.IsDestroyed());
			Assert.False(mover.active);
			Assert.InRange(camera_z, 560, 600);
			game.RunUntil(() => Camera.main.transform.position.z > camera_z + 20, 300);
		}
	}

	[Fact]
	public void TheAirshipChangesWeaponsAsItsPartsGoAndItsLastEngineEndsTheMission()
	{
		using (Game game = Flying(5))
		{
			boss_vzducholod ship = Game.Find("airship").GetComponent<boss_vzducholod>();
			// The guns are on only for the turret boss, so the airship's parts fall only to Kill;
			// it must appear within 900 frames with its cannons firing and engines and rockets
			// hidden.
			player_controller.s_instance.GetActiveWeapons().EnableShooting(true);
			game.BeatTheTurretBoss();
			player_controller.s_instance.GetActiveWeapons().EnableShooting(false);
			game.RunUntil(() => ship.gameObject.active, 900);
			Assert.False(ship.engine_left.active);
			Assert.True(ship.cannon_left.IsShootingEnabled());
			Assert.False(ship.rocket_left.gameObject.active);
			game.Run("frames 120");
			Assert.InRange(ship.transform.position.z - Camera.main.transform.position.z, 145, 160);
			// Parts open in order: the left cannon down starts the left rocket, the centre weapon
			// waits until both rockets are down, and the engines show last.
			Kill(game, ship.cannon_left.gameObject);
			Assert.False(ship.cannon_left.IsShootingEnabled());
			Assert.True(ship.rocket_left.IsShootingEnabled());
			Kill(game, ship.cannon_right.gameObject);
			Kill(game, ship.rocket_left.gameObject);
			Assert.False(ship.weapon_center.gameObject.active);
			Kill(game, ship.rocket_right.gameObject);
			Assert.True(ship.weapon_center.IsShootingEnabled());
			Assert.True(ship.engine_left.active);
			Kill(game, ship.engine_left);
			game.Run("frames 30");
			Component[] propellers = ship.GetComponents(typeof(rotator));
			// The left engine down slows the first rotator below 1 while the second stays at 1;
			// the right engine adds 1000 score, and audio volume falls from 1 to 0 between 225 and
			// 245 frames later.
			Assert.True(((rotator) propellers[0]).rot_speed < 1);
			Assert.Equal(1, ((rotator) propellers[1]).rot_speed);
			int score = player_controller.s_player_score;
			Kill(game, ship.engine_right);
			Assert.Equal(score + 1000, player_controller.s_player_score);
			Assert.False(ship.weapon_center.gameObject.active);
			game.Run("frames 225");
			Assert.Equal(1, AudioListener.volume);
			game.Run("frames 20");
			Assert.Equal(0, AudioListener.volume);
		}
	}

	[Fact]
	public void TheUBoatHidesItsTurretsAboveItsLineAndThePanzerjagerCrushesTheHouseInItsWay()
	{
		using (Game game = Flying(5))
		{
			GameObject turret = Game.Find("u_boat_turret_0");
			boss_panzerjager panzer = Game.Find("panzerjager").GetComponent<boss_panzerjager>();
			GameObject house = Engine.AllObjects().First(go => go.name == "house(Clone)" && go.transform.position.z == 580);
			// The U-boat's turret hides at a height between -121 and -118, and the InvertMovement
			// message brings it back within 30 frames.
			game.RunUntil(() => !turret.active, 2000);
			Assert.InRange(turret.transform.position.y, -121, -118);
			Game.Find("u_boat").SendMessage("InvertMovement");
			game.Run("frames 30");
			Assert.True(turret.active);
			Assert.Equal(-0.5f, panzer.uv_shift_left.u_shift);
			// Turning the panzer 20 degrees sets the right track's shift to 0.15, and a frame
			// later the right hit material's offset matches that track's UV to 4 decimals.
			panzer.transform.Rotate(0, 20, 0);
			game.Run("frames 1");
			Assert.Equal(0.15f, panzer.uv_shift_right.u_shift);
			float track = panzer.uv_shift_right.GetUVPos().x;
			game.Run("frames 1");
			Assert.Equal(track, panzer.hit_material_right.mainTextureOffset.x, 4);
			game.RunUntil(() => !house.active, 300);
			Assert.True(house.GetComponent<ObjectReference>().object_reference.active);
		}
	}

	[Fact]
	public void TheBridgeLosesItsPartsOneByOneAndItsLastBringsItDown()
	{
		using (Game game = Flying(5))
		{
			Assert.False(Game.Find("bridge").animation.isPlaying);
			GameObject parts = Game.Find("bridge_parts");
			// Damage goes to bridge_parts by message in steps of 4, 2, 2 and 4: the first greys
			// part 0 and gives it one child, after 2 part 1 is not yet grey, the third still
			// leaves the info text hidden, and the last completes the mission and tilts the bridge
			// past 5 degrees.
			parts.SendMessage("OnDamage", 4f);
			Assert.Equal(new Color(0.2f, 0.2f, 0.2f, 1), Game.Find("bridge_part_0").renderer.material.color);
			Assert.Equal(1, Game.Find("bridge_part_0").transform.childCount);
			parts.SendMessage("OnDamage", 2f);
			Assert.NotEqual(new Color(0.2f, 0.2f, 0.2f, 1), Game.Find("bridge_part_1").renderer.material.color);
			parts.SendMessage("OnDamage", 2f);
			Assert.False(player_controller.s_instance.gui_info_text.gameObject.active);
			parts.SendMessage("OnDamage", 4f);
			game.Run("frames 30");
			Assert.Equal("Mission Completed", player_controller.s_instance.gui_info_text.text);
			Assert.True(Game.Find("bridge").transform.localEulerAngles.x > 5);
		}
	}

	[Fact]
	public void CameraEventsRushAndCalmTheFlightAndShowTheGateAndTheDrawbridgeInTime()
	{
		using (Game game = Flying(5))
		{
			GameObject gate = Game.Find("gate");
			GameObject drawbridge = Game.Find("drawbridge");
			Assert.False(drawbridge.active);
			// an event with a clip and no path plays the clip
			GameObject weave = new GameObject("event_weave");
			weave.AddComponent<Animation>();
			triggered_events weave_event = weave.AddComponent<triggered_events>();
			weave_event.spline_contr_ex = weave.AddComponent<SplineControllerEx>();
			weave_event.anim_clip = Game.Find("wave_follow").GetComponent<attack_spline>().anim_clip;
			weave_event.OnTriggerEnterMy();
			game.Run("frames 3");
			Assert.True(weave.transform.localPosition.x < -10);
			// While camera speed is above 8 a sideways drag must leave the player's x unchanged to
			// one decimal, and the gate shows only 30 frames later; back at speed 8 the same drag
			// moves the player more than 5.
			game.RunUntil(() => camera_movement.s_speed > 8, 1700);
			float x = player_controller.s_player_transform.position.x;
			game.Run("down 160 300", "move 300 300", "frames 10", "up");
			Assert.Equal(x, player_controller.s_player_transform.position.x, 1);
			Assert.False(gate.active);
			game.Run("frames 30");
			Assert.True(gate.active);
			Assert.False(Game.Find("gate_closed").active);
			game.RunUntil(() => camera_movement.s_speed == 8, 300);
			game.Run("down 160 300", "move 300 300", "frames 10", "up");
			Assert.True(player_controller.s_player_transform.position.x > x + 5);
			game.RunUntil(() => drawbridge.active, 600);
			game.Run("frames 30");
			Assert.InRange(drawbridge.transform.localEulerAngles.x, 10, 79);
			game.Run("frames 60");
			Assert.Equal(80, drawbridge.transform.localEulerAngles.x, 1);
		}
	}

	[Fact]
	public void CountersBringDownTheArchAndTheFactoryAndLoopsKeepBlinkingAndTurning()
	{
		using (Game game = Flying(5))
		{
			GameObject red = Game.Find("light_red");
			game.RunUntil(() => red.active != Game.Find("light_green").active, 30);
			bool red_on = red.active;
			game.Run("frames 15");
			Assert.NotEqual(red_on, red.active);
			float angle = Game.Find("windmill").transform.localEulerAngles.z;
			game.Run("frames 10");
			// 10 frames turn the windmill 120 degrees; Mathf.Repeat wraps the difference into 0 to
			// 360 so a pass through 360 still reads 120.
			Assert.Equal(120, Mathf.Repeat(Game.Find("windmill").transform.localEulerAngles.z - angle, 360), 1);

			game.RunUntil(() => Camera.main.transform.position.z > 300, 1500);
			// The pillar colliders sit at the player's flying height; one pillar down leaves the
			// arch standing and the second brings it down.
			Assert.Equal(player_controller.s_player_height, Game.Find("pillar_collider_root_0").transform.position.y, 2);
			Game.Find("pillar_hit_box_0").SendMessage("OnDamage", 5f);
			Assert.True(Game.Find("pillar_0").GetComponent<destroyable>().IsDestroyed());
			Assert.False(Game.Find("arch").GetComponent<destroyable>().IsDestroyed());
			Game.Find("pillar_hit_box_1").SendMessage("OnDamage", 5f);
			Assert.True(Game.Find("arch").GetComponent<destroyable>().IsDestroyed());

			// one chimney down leaves the factory; a bomb, the view slid left, takes the other and the smoke runs
			Game.Find("chimney_0").GetComponent<destroyable>().OnDamage(5);
			Assert.False(Game.Find("factory").GetComponent<destroyable>().IsDestroyed());
			game.RunUntil(() => Camera.main.transform.position.z > 480, 700);
			game.Run("down 160 430", "move 80 430", "frames 20", "move 100 430", "frames 30", "up", "click 100 430", "click 100 430");
			game.RunUntil(() => Game.Find("factory").GetComponent<destroyable>().IsDestroyed(), 100);
			Assert.True(Game.Find("factory_smoke").particleEmitter.particleCount > 0);
			game.Run("frames 100");
			Assert.False(Game.Find("factory_smoke").active);
		}
	}
}
