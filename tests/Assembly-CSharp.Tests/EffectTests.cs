/*
 * Plays level 5, or the menu on a simulated Android phone with ads, and checks animated materials,
 * meshes and particles, particle damage, falling bombers, the widescreen camera and when the ad
 * banner shows. Flying lets a test add its own setup to the Game callback and turns the guns off;
 * WithAds runs from level 1 through New Game and Start, asserting the banner on the menu and gone
 * in the mission. Expected offsets are worked out at 1/30 second per frame.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Texture, mesh and material animation, particles and particle damage, falling bombers, ads.
public class EffectTests
{
	/// <summary>
	/// setup may be null; it runs inside the Game callback after s_initialized is set, so it can
	/// change statics such as the plane model.
	/// </summary>
	static Game Flying(System.Action setup)
	{
		Game game = new Game(5, () => { gui_main_menu.s_initialized = true; if (setup != null) setup(); });
		game.Run("frames 12", "click 160 400", "frames 20");
		player_controller.s_instance.GetActiveWeapons().EnableShooting(false);
		return game;
	}

	// from the main menu into the first mission on an Android phone with ads
	static Game WithAds()
	{
		Game game = new Game(1, () => { Application.s_platform = RuntimePlatform.Android; globals.s_ads_enabled = true; globals.s_use_survival = false; });
		game.Run("frames 1");
		Assert.True(AdsUtils.s_ad_mob_facade.m_initialized);
		Assert.False(AdsUtils.s_ad_visible);
		game.Run("press New Game", "frames 1");
		Assert.True(AdsUtils.s_ad_mob_facade.m_ad_shown);
		Assert.Equal(1, AdsUtils.s_ad_mob_facade.m_requests);
		game.Run("press Start", "frames 20", "click 160 400", "frames 20");
		Assert.Equal(5, Application.loadedLevel);
		Assert.False(AdsUtils.s_ad_mob_facade.m_ad_shown);
		return game;
	}

	static Material Mat(string name)
	{
		return Game.Find(name).renderer.sharedMaterial;
	}

	[Fact]
	public void TexturesMeshesAndMaterialsMoveAndClipsCallTheirEvents()
	{
		using (Game game = Flying(null))
		{
			Vector2 river = Mat("river").mainTextureOffset;
			float shadows = Mat("cloud_shadows").GetTextureOffset("_LightMap").y;
			float glow = Mat("fire_glow").GetTextureOffset("_LightMap").x;
			float glass = Mat("hangar_glass").GetTextureOffset("_Reflect").y;
			float wave = Game.Find("sea").GetComponent<MeshFilter>().sharedMesh.vertices[1].y;
			Vector2 sheet = Mat("fire_sheet").mainTextureOffset;
			game.Run("frames 4");
			Assert.NotEqual(river, Mat("river").mainTextureOffset);
			// Expected offsets are rate times 4/30: 0.1 per second for the shadows gives about
			// 0.0133, 0.5 for glow and glass about 0.0667; Mathf.Repeat wraps the difference into
			// 0 to 1 so a wrap past 1 still matches to 3 decimals.
			Assert.Equal(0.1f * 4 / 30, Mathf.Repeat(Mat("cloud_shadows").GetTextureOffset("_LightMap").y - shadows, 1), 3);
			Assert.Equal(0.5f * 4 / 30, Mathf.Repeat(Mat("fire_glow").GetTextureOffset("_LightMap").x - glow, 1), 3);
			Assert.Equal(0.5f * 4 / 30, Mathf.Repeat(Mat("hangar_glass").GetTextureOffset("_Reflect").y - glass, 1), 3);
			float new_wave = Game.Find("sea").GetComponent<MeshFilter>().sharedMesh.vertices[1].y;
			Assert.NotEqual(wave, new_wave);
			Assert.InRange(new_wave, -0.25f, 0.25f);
			// Over these four frames the fire sheet moves one 0.25 cell in x, and its y offset is
			// 1 or 0.5.
			Assert.Equal(Mathf.Repeat(sheet.x + 0.25f, 1), Mat("fire_sheet").mainTextureOffset.x, 3);
			Assert.Contains(Mat("fire_sheet").mainTextureOffset.y, new[] { 1f, 0.5f });

			Material beacon = Game.Find("beacon").renderer.material;
			Assert.True(beacon.GetFloat("_MainTex.rotation") > 0);
			Assert.True(beacon.color.a > 0);
			Assert.True(Game.Find("flag").transform.position.x > -20);
			game.Run("frames 30");
			Assert.True(Engine.AllObjects().First(go => go.name == "flag_sparks(Clone)").particleEmitter.particleCount > 0);

			// the waves' angle stays inside its table at the frame where it comes round to a full turn
			float time = 0;
			// Adding 1/30 26550 times gives about 885 seconds with the rounding that step-by-step
			// float time carries, which a single product may not; the value is written into Time's
			// private static s_time and the text the next two frames return must hold no
			// IndexOutOfRange.
			for (int i = 0; i < 26550; i++)
				time += 1f / 30f;
			typeof(Time).GetField("s_time", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, time);
			Assert.DoesNotContain("IndexOutOfRange", game.Run("frames 2"));
		}
	}

	[Fact]
	public void TheEnemysCloudAndFlamethrowerHurtThePlayerWhoFliesIntoThem()
	{
		using (Game game = Flying(null))
		{
			player_controller player = player_controller.s_instance;
			Assert.True(Game.Find("enemy_cloud").particleEmitter.particleCount > 10);
			game.Run("frames 300");
			Assert.Equal(100, player.health);
			// With guns off, 300 frames leave health at 100; after a drag left the first hit lands
			// with the player between z 105 and 145, and after a reset the second between 155 and
			// 180.
			game.Run("down 160 300", "move 100 300");
			game.RunUntil(() => player.health < 100, 200);
			Assert.InRange(player_controller.s_player_pos.z, 105, 145);
			game.Run("frames 90");
			player.health = 100;
			game.RunUntil(() => player.health < 100, 200);
			Assert.InRange(player_controller.s_player_pos.z, 155, 180);
		}
	}

	[Fact]
	public void TheWingPlanesAndTheFlamethrowerDamageWhatTheirParticlesHit()
	{
		// With plane model 2 and side planes, a bomber moved 20 ahead of the left side plane is
		// destroyed with no flame kill counted; the gliding bomber, put ahead of the player, is
		// destroyed after Alpha3 and counts as one.
		using (Game game = Flying(() => player_controller.s_plane_model_ix = 2))
		{
			player_controller player = player_controller.s_instance;
			player.UpdateWeaponsFromShop((int) eWeaponsSlot.SLOT_WEAPON_UPGRADE_SIDE_PLANES, 0);
			player.OnWeaponUpgrade();
			player.GetActiveWeapons().EnableShooting(false);
			game.Run("frames 10");
			destroyable bomber = Game.Find("bomber").GetComponent<destroyable>();
			bomber.transform.position = player.side_plane_left.transform.position + new Vector3(0, 0, 20);
			game.Run("frames 10");
			Assert.True(bomber.IsDestroyed());
			Assert.Equal(0, globals.s_stats_killing_weapon[(int) eStatsWeaponType.SWT_FLAME]);
			destroyable gliding = Game.Find("bomber_gliding").GetComponent<destroyable>();
			gliding.transform.position = player_controller.s_player_pos + new Vector3(0, 0, 20);
			game.Run("key Alpha3", "frames 10");
			Assert.True(gliding.IsDestroyed());
			Assert.Equal(1, globals.s_stats_killing_weapon[(int) eStatsWeaponType.SWT_FLAME]);
		}
	}

	[Fact]
	public void ShotDownBombersFallAndBlowUpWhatTheyFallOn()
	{
		using (Game game = Flying(null))
		{
			// Both bombers are shot down once the camera passes z 150; after 45 frames the glider
			// is near y -30 and 58 to 62 ahead of the camera, the bomber's fall swaps the factory
			// for its wreck and counts one building, and the glider takes the fuel depot.
			game.RunUntil(() => Camera.main.transform.position.z >= 150, 900);
			Game.Find("bomber").GetComponent<destroyable>().OnDamage(5);
			Game.Find("bomber_gliding").GetComponent<destroyable>().OnDamage(5);
			Assert.Contains(Game.Find("bomber").transform.Cast<Transform>(), t => t.name == "bomber_smoke(Clone)");
			game.Run("frames 45");
			Assert.InRange(Game.Find("bomber_gliding").transform.position.y, -31, -29);
			Assert.InRange(Game.Find("bomber_gliding").transform.position.z - Camera.main.transform.position.z, 58, 62);
			game.RunUntil(() => !Game.Find("bomber").active, 100);
			Assert.False(Game.Find("drakon_factory(Clone)").active);
			Assert.True(Game.Find("drakon_factory_wreck(Clone)").active);
			Assert.Equal(1, globals.s_stats_killed[(int) eEnemyType.ET_BUILDING]);
			game.RunUntil(() => Game.Find("fuel_depot").GetComponent<destroyable>().IsDestroyed(), 100);
			Assert.True(Game.Find("bomber_gliding").active);
		}
	}

	[Fact]
	public void OnALandscapeScreenTheCameraTakesItsWidescreenPlace()
	{
		// A 480 by 320 screen set in the setup callback puts the camera at y 110 and z near -59.5
		// with a far plane of 400.
		using (Game game = new Game(5, () => { gui_main_menu.s_initialized = true; Screen.s_width = 480; Screen.s_height = 320; }))
		{
			game.Run("frames 1");
			Assert.Equal(110, Camera.main.transform.position.y);
			Assert.InRange(Camera.main.transform.position.z, -60, -59);
			Assert.Equal(400, Camera.main.farClipPlane);
		}
	}

	[Fact]
	public void OnAndroidTheMenuPauseAndGameOverScreensShowTheBannerAndTheGameHidesIt()
	{
		using (Game game = WithAds())
		{
			Assert.Equal("text_small_font", player_controller.s_instance.gui_info_text.font.name);
			game.Run("key Escape", "frames 20");
			Assert.True(AdsUtils.s_ad_mob_facade.m_ad_shown);
			Assert.Equal(2, AdsUtils.s_ad_mob_facade.m_requests);
			game.Run("press Resume", "frames 20");
			Assert.False(AdsUtils.s_ad_mob_facade.m_ad_shown);
			// One life left, so 200 damage ends the game: 150 frames later level 2 is loaded with
			// the banner up, and Exit to menu hides it.
			player_controller.s_instance.lifes_cnt = 1;
			player_controller.s_instance.OnDamage(200);
			game.Run("frames 150");
			Assert.Equal(2, Application.loadedLevel);
			Assert.True(AdsUtils.s_ad_mob_facade.m_ad_shown);
			game.Run("press Exit to menu", "frames 5");
			Assert.False(AdsUtils.s_ad_mob_facade.m_ad_shown);
		}
	}

	[Fact]
	public void OnAndroidTheShopMovesBelowTheBannerAndVictoryShowsIt()
	{
		using (Game game = WithAds())
		{
			player_controller.WorldPause(true);
			player_controller.s_gui_pause_menu.active = false;
			gui_shop.s_instance.gameObject.active = true;
			gui_shop.s_instance.OnShowShop();
			game.Run("frames 60");
			Assert.True(AdsUtils.s_ad_mob_facade.m_ad_shown);
			// With the banner up the shop's Back button sits at y 480.
			Assert.Equal(480, game.Button("Back").rect.y);
			game.Run("press Back", "frames 40");
			Assert.False(AdsUtils.s_ad_mob_facade.m_ad_shown);
			// 100 lives so neither boss fight can end the run; the victory screen shows the banner
			// 3 frames later and Continue hides it.
			player_controller.s_instance.lifes_cnt = 100;
			game.BeatTheTurretBoss();
			game.BeatTheAirship();
			game.Run("frames 3");
			Assert.True(AdsUtils.s_ad_mob_facade.m_ad_shown);
			game.Run("press Continue", "frames 8");
			Assert.False(AdsUtils.s_ad_mob_facade.m_ad_shown);
		}
	}
}
