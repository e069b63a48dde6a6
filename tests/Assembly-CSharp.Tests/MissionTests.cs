/*
 * Drives the mission level through a Game harness fed with text commands (frames, clicks, drags,
 * keys, tilt, button presses), then checks the static state that player_controller, Camera, Time
 * and Application expose. Mission builds the game with the main-menu flag set, and Flying clicks
 * past the plane selection so most tests begin in flight. Each test creates and disposes its own
 * Game in a using block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The mission level: start screen, flight, guns and bombs, HUD, pause menu.
public class MissionTests
{
	// a mission reached from the main menu opens on the start screen
	static Game Mission()
	{
		return new Game(5, () => gui_main_menu.s_initialized = true);
	}

	static Game Flying()
	{
		Game game = Mission();
		// Twelve frames bring up the start screen, the click at (160, 400) starts the level, and
		// twenty more frames put the plane in flight.
		game.Run("frames 12", "click 160 400", "frames 20");
		return game;
	}

	static bullet[] FlyingBullets()
	{
		// Only active clones count, so bullets that went back to the pool are left out.
		return Engine.AllObjects().Where(go => go.active && go.name == "player_bullets_bullet(Clone)").Select(go => go.GetComponent<bullet>()).ToArray();
	}

	[Fact]
	public void StartScreenPicksThePlaneAndStartsTheLevel()
	{
		using (Game game = Mission())
		{
			game.Run("frames 12");
			// The start screen keeps play paused until a plane is picked.
			Assert.True(player_controller.s_paused);
			Assert.True(game.Shows("Select plane"));
			game.Run("key RightArrow");
			Assert.Equal(2, player_controller.s_plane_model_ix);
			Assert.True(GameObject.Find("plane_2").active);
			// Only the selected model exists, so plane_0 is not found at all.
			Assert.Null(GameObject.Find("plane_0"));
			game.Run("click 80 100");
			Assert.Equal(0, player_controller.s_plane_model_ix);
			// A drag from x 100 to x 180 moves the selection to plane 1.
			game.Run("down 100 100", "move 180 100", "up");
			Assert.Equal(1, player_controller.s_plane_model_ix);
			game.Run("click 160 400", "frames 40");
			// Forty frames after the start click the plane root sits at x -16, compared to three
			// decimal places.
			Assert.Equal(-16f, GameObject.Find("planes_root").transform.localPosition.x, 3);
			Assert.True(GameObject.Find("plane_1").active);
			Assert.False(player_controller.s_paused);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(GameObject.Find("pause_menu"));
		}
	}

	[Fact]
	public void TheCameraScrollsAndMeetsTriggersAndThePlaneFollowsTheFinger()
	{
		using (Game game = Flying())
		{
			float camera_z = Camera.main.transform.position.z;
			game.Run("frames 150");
			// 150 frames carry the camera more than 30 units forward along z.
			Assert.True(Camera.main.transform.position.z > camera_z + 30);
			Assert.Equal("Tank, Let's Roll", player_controller.s_instance.gui_info_text.text);
			Assert.True(player_controller.s_instance.gui_info_text.gameObject.active);
			// A 140 px drag to the right moves plane and camera past x 5 and banks the model,
			// whose z angle wraps above 180.
			game.Run("down 160 300", "move 300 300", "frames 10");
			Assert.True(player_controller.s_player_transform.position.x > 5);
			Assert.True(Camera.main.transform.position.x > 5);
			Assert.True(player_controller.s_instance.GetPlaneModelTransform().localEulerAngles.z > 180);
			// the plane keeps up with the view that slides under the finger
			for (int i = 0; i < 60; i++)
			{
				game.Run("frames 1");
				// The plane's screen x stays inside 0 to 320 on every one of the 60 frames.
				Assert.InRange(Camera.main.WorldToScreenPoint(player_controller.s_player_pos).x, 0, 320);
			}
		}
	}

	[Fact]
	public void OnATallIPhoneTheViewSlidesUnderTheFingerNearTheEdge()
	{
		// The 640 x 1136 screen doubles the coordinates, so the start click is at (320, 800) and
		// the drag runs from x 320 to x 600.
		using (Game game = new Game(5, () => { gui_main_menu.s_initialized = true; Application.s_platform = RuntimePlatform.IPhonePlayer; Screen.s_width = 640; Screen.s_height = 1136; }))
		{
			game.Run("frames 12", "click 320 800", "frames 20", "down 320 600", "move 600 600", "frames 10");
			Assert.True(Camera.main.transform.position.x > 5);
		}
	}

	[Fact]
	public void EachControlTypeSteersThePlane()
	{
		// Each row holds a control type number followed by the inputs that should steer the plane
		// right.
		foreach (string[] steer in new[] {
			new[] { "1", "tilt 0.5 -0.5 0" },
			new[] { "1", "hold RightArrow" },
			new[] { "2", "down 160 300", "move 260 300" },
			new[] { "3", "down 160 144", "move 230 144" } })
		{
			using (Game game = Flying())
			{
				player_controller.SetControllsType(int.Parse(steer[0]));
				// After changing the control type, the joystick GUI is refreshed as well.
				player_controller.s_instance.UpdateJoystickGui();
				game.Run(steer.Skip(1).ToArray());
				game.Run("frames 20");
				// steer[1] names the failing case in the assert message.
				Assert.True(player_controller.s_player_transform.position.x > 3, steer[1]);
			}
		}
	}

	[Fact]
	public void GunsFireAheadAndBulletsReturnToTheirPool()
	{
		using (Game game = Flying())
		{
			bullet[] flying = FlyingBullets();
			Assert.NotEmpty(flying);
			// Every bullet starts ahead of the plane, at a larger z.
			Assert.All(flying, b => Assert.True(b.transform.position.z > player_controller.s_player_transform.position.z));
			game.Run("frames 60");
			Assert.False(flying[0].gameObject.active);
			// After 60 frames the first bullet is inactive again, while firing goes on with 1 to
			// 40 active bullets.
			Assert.InRange(FlyingBullets().Length, 1, 40);
		}
	}

	[Fact]
	public void BombsDropOnADoubleTapAndReload()
	{
		using (Game game = Flying())
		{
			// Two clicks in a row at the same spot count as a double tap.
			game.Run("click 160 300", "click 160 300");
			Assert.Contains(Engine.AllObjects(), go => go.active && go.name == "player_bombs_bullet(Clone)");
			GUIQuadObj reload_bar = player_controller.s_instance.gui_bomb_reload_bar;
			Assert.True(reload_bar.Visible);
			int width = reload_bar.Width;
			game.Run("frames 30");
			// The reload bar shrinks within 30 frames and is hidden again 120 frames later.
			Assert.True(reload_bar.Width < width);
			game.Run("frames 120");
			Assert.False(reload_bar.Visible);
		}
	}

	[Fact]
	public void TheGunOfTheUpgradeLevelFires()
	{
		using (Game game = Flying())
		{
			player_controller.s_instance.weapon_upgrade = 2;
			// Upgrade level 2 disables gun_1 and makes gun_3 the active weapon.
			player_controller.s_instance.OnWeaponUpgrade();
			Assert.False(GameObject.Find("gun_1").GetComponent<weapons>().IsShootingEnabled());
			Assert.True(GameObject.Find("gun_3").GetComponent<weapons>().IsShootingEnabled());
			Assert.Same(GameObject.Find("gun_3").GetComponent<weapons>(), player_controller.s_instance.GetActiveWeapons());
		}
	}

	[Fact]
	public void HudFollowsHealthLivesScoreAndCoins()
	{
		using (Game game = Flying())
		{
			player_controller player = player_controller.s_instance;
			// The bar starts at width 0 and grows past 50 after 25 damage.
			Assert.Equal(0, player.gui_health_bar.Width);
			Assert.Equal(new Vector2(120, 484), player.gui_lifes.UV);
			player.OnDamage(25);
			Assert.True(player.gui_health_bar.Width > 50);
			player.OnAddScore(150);
			player.OnAddCoins(20);
			// The score (150) and the coins (20) are joined by a run of underscores.
			Assert.Equal("150_______20", player.gui_score_coins.text);
		}
	}

	[Fact]
	public void PauseMenuResumesOpensSettingsAndExitsToTheMenu()
	{
		using (Game game = Flying())
		{
			game.Run("key Escape", "frames 20");
			// Pausing stops time by setting timeScale to 0.
			Assert.Equal(0f, Time.timeScale);
			Assert.NotNull(game.Button("Resume"));
			game.Run("press Resume", "frames 20");
			Assert.Equal(1f, Time.timeScale);
			game.Run("key Escape", "frames 20", "press Settings", "frames 2");
			Assert.NotNull(game.Button("Touch"));
			game.Run("press Back", "frames 2", "press Exit to menu", "frames 2", "press No", "frames 2");
			// Answering No returns to the pause menu, where Resume is shown again.
			Assert.NotNull(game.Button("Resume"));
			game.Run("press Exit to menu", "frames 2", "press Yes", "frames 2");
			// Answering Yes loads level 1.
			Assert.Equal(1, Application.loadedLevel);
		}
	}
}
