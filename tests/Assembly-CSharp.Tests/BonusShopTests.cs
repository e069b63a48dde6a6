/*
 * Drives a Game through scripted input and frame steps, then checks player_controller statics and
 * fields, globals counters, particle counts and shop buttons. All but the lamp test start from
 * Flying, which opens level 5 with gui_main_menu.s_initialized set in the setup callback; the lamp
 * test must change the scene before the opening click and so repeats those steps itself. Values
 * that earlier play can change, such as coins, lives and upgrades, are captured first and compared
 * as differences.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Bonuses, special weapons, side planes, the shop, the glows.
public class BonusShopTests
{
	static Game Flying()
	{
		Game game = new Game(5, () => gui_main_menu.s_initialized = true);
		game.Run("frames 12", "click 160 400", "frames 20");
		return game;
	}

	/// <summary>
	/// Particle count of bonus_particler, which the first test reads as the number of bonuses on
	/// screen.
	/// </summary>
	static int BonusesShown()
	{
		return GameObject.Find("bonus_particler").GetComponent<ParticleEmitter>().particleCount;
	}

	[Fact]
	public void ADestroyedFormationDropsABonusAndPickedUpBonusesGiveWhatTheyHold()
	{
		using (Game game = Flying())
		{
			player_controller player = player_controller.s_instance;
			// One formation kill and one shown bonus are expected after 380 frames; RunUntil then
			// waits, with a limit of 300, for the coins to rise, so that bonus is collected before
			// the baselines below are taken.
			game.Run("frames 380");
			Assert.Equal(1, globals.s_stats_killed[(int) eEnemyType.ET_FORMATION]);
			Assert.Equal(1, BonusesShown());
			game.RunUntil(() => player_controller.s_player_coins > 0, 300);

			// Health is lowered to 40 so the health bonus has room to show: the assertion below
			// expects 90, a gain of 50.
			player.health = 40;
			int coins = player_controller.s_player_coins, lives = player.lifes_cnt, gun = player.weapon_upgrade, shield = player.special_weapons[(int) eSpecialWeaponType.SW_SHIELD].upgrade;
			foreach (eBonusType type in new[] { eBonusType.BONUS_COIN_50, eBonusType.BONUS_HEALTH, eBonusType.BONUS_LIFE, eBonusType.BONUS_WEAPON, eBonusType.BONUS_SW_SHIELD })
			{
				// Each bonus appears at the player's position and gets one frame, so it is picked
				// up before the next one is emitted.
				BonusParticler.s_instance.EmitBonusParticle(type, player_controller.s_player_pos);
				game.Run("frames 1");
			}
			Assert.Equal(coins + 50, player_controller.s_player_coins);
			Assert.Equal(90, player.health);
			Assert.Equal(lives + 1, player.lifes_cnt);
			Assert.Equal(gun + 1, player.weapon_upgrade);
			Assert.Equal(shield + 1, player.special_weapons[(int) eSpecialWeaponType.SW_SHIELD].upgrade);
		}
	}

	[Fact]
	public void TouchingASpecialWeaponsIconFiresIt()
	{
		using (Game game = Flying())
		{
			PlayerSpecialWeapon timewarp = player_controller.s_instance.special_weapons[(int) eSpecialWeaponType.SW_TIMEWARP];
			// The click at (294, 403) is expected to start the time warp, halving the time scale;
			// 160 frames later the scale is back at 1.
			game.Run("click 294 403");
			Assert.Equal(0.5f, Time.timeScale);
			Assert.True(timewarp.IsWeaponActive());
			Assert.Equal(1, timewarp.upgrade);
			Assert.Equal(new Vector2(40, 524), timewarp.gui_quad_counter.UV);
			game.Run("frames 160");
			Assert.Equal(1f, Time.timeScale);
			Assert.False(timewarp.IsWeaponActive());
		}
	}

	[Fact]
	public void SpecialWeaponsRocketsLightningAndShieldAndTheirCharges()
	{
		using (Game game = Flying())
		{
			player_controller player = player_controller.s_instance;
			game.Run("key Alpha2", "frames 10");
			Assert.Contains(Engine.AllObjects(), go => go.active && go.name == "player_rockets_bullet(Clone)");

			game.Run("key Alpha3", "frames 2");
			Assert.False(PlayerSpecialWeapon.IsCannonEnabled());
			Assert.False(player.GetActiveWeapons().IsShootingEnabled());
			Assert.Equal(eStatsWeaponType.SWT_LIGHTNING, globals.s_weapon_type);
			Assert.Contains(Engine.AllObjects(), go => go.active && go.name == "player_lightning_bullet(Clone)");
			game.Run("frames 130");
			Assert.True(player.GetActiveWeapons().IsShootingEnabled());

			// With the shield up, 30 damage leaves health at 100.
			game.Run("key Alpha4", "frames 2");
			player.OnDamage(30);
			Assert.Equal(100, player.health);
			// A second Alpha4 press 200 frames later leaves the shield's upgrade at 0, so the
			// third press leaves it off and 30 damage lands.
			game.Run("frames 200", "key Alpha4", "frames 200");
			Assert.Equal(0, player.special_weapons[(int) eSpecialWeaponType.SW_SHIELD].upgrade);
			game.Run("key Alpha4");
			Assert.False(player.special_weapons[(int) eSpecialWeaponType.SW_SHIELD].IsWeaponActive());
			player.OnDamage(30);
			Assert.True(player.health < 100);
		}
	}

	[Fact]
	public void SidePlanesFollowAndShootAndAreLostWithALife()
	{
		using (Game game = Flying())
		{
			player_controller player = player_controller.s_instance;
			player.UpdateWeaponsFromShop((int) eWeaponsSlot.SLOT_WEAPON_UPGRADE_SIDE_PLANES, 0);
			player.OnWeaponUpgrade();
			game.Run("frames 30");
			Assert.True(player.side_plane_left.gameObject.active);
			Assert.InRange(player.side_plane_left.transform.position.x - player_controller.s_player_pos.x, -13.5f, -12.5f);
			Assert.InRange(player.side_plane_right.transform.position.x - player_controller.s_player_pos.x, 12.5f, 13.5f);
			Assert.True(player.side_plane_left.weapons_list[0].IsShootingEnabled());
			// 200 damage costs a life, which drops the side-plane level to -1 and hides the
			// planes.
			player.OnDamage(200);
			Assert.Equal(-1, player.weapon_upgrade_side_planes);
			Assert.False(player.side_plane_left.gameObject.active);
		}
	}

	[Fact]
	public void TheShopSellsWhatThePlayerCanAffordAndTheGameGoesOnWithIt()
	{
		using (Game game = Flying())
		{
			// The drag is held, stepping 10 frames at a time and at most 40 times, until the game
			// pauses; the pointer is released only after that.
			game.Run("frames 1066", "down 160 300", "move 160 40");
			for (int i = 0; i < 40 && !player_controller.s_paused; i++)
				game.Run("frames 10");
			game.Run("up", "frames 40");
			Assert.True(player_controller.s_paused);
			Assert.True(game.Shows("Single\nShot"));
			// From 700 coins the shown item leaves 300, so it costs 400; at 300 coins Buy is
			// disabled and a second press changes nothing.
			player_controller.s_player_coins = 700;
			game.Run("frames 2", "press Buy", "frames 2");
			Assert.Equal(300, player_controller.s_player_coins);
			Assert.Equal(1, player_controller.s_instance.weapon_upgrade);
			Assert.False(game.Button("Buy").enabled);
			game.Run("press Buy", "frames 2");
			Assert.Equal(300, player_controller.s_player_coins);
			game.Run("press Back", "frames 40");
			Assert.False(player_controller.s_paused);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(GameObject.Find("gun_2").GetComponent<weapons>().IsShootingEnabled());
		}
	}

	[Fact]
	public void ShopItemsUnlockWhenTheirKillCountIsReached()
	{
		using (Game game = Flying())
		{
			// 25 turret kills unlock the Turret item, while 50 of the 100 buildings the bomb item
			// needs leave it locked with Buy disabled.
			globals.s_stats_overall_killed[(int) eEnemyType.ET_TURRET] = 25;
			globals.s_stats_overall_killed[(int) eEnemyType.ET_BUILDING] = 50;
			player_controller.WorldPause(true);
			player_controller.s_gui_pause_menu.active = false;
			gui_shop.s_instance.gameObject.active = true;
			gui_shop.s_instance.OnShowShop();
			game.Run("frames 60");
			Assert.NotNull(game.Button("Turret"));
			Assert.Equal(1, PlayerPrefs.GetInt("Turret_unlocked5"));
			Assert.Contains(game.Drawn("DrawTexture"), call => call.texture == "shop_new");
			game.Run("press Bomb 100\nbuildings", "frames 2");
			Assert.True(game.Shows("50 / 100"));
			Assert.False(game.Button("Buy").enabled);
		}
	}

	[Fact]
	public void LampsAddTheirGlowInViewAndRemoveItBehind()
	{
		using (Game game = new Game(5, () => gui_main_menu.s_initialized = true))
		{
			// the second lamp stands on a post that the clipper hides and shows whole (layer 22)
			GameObject lamp = Game.Find("lamp_1");
			// Re-parenting lamp_1 and moving it to layer 22 must happen before the opening click,
			// which is why this test builds its Game itself.
			lamp.transform.parent = new GameObject("lamp_post").transform;
			lamp.layer = 22;
			game.Run("frames 12", "click 160 400", "frames 20");
			ParticleEmitter coronas = GameObject.Find("corona_particler").GetComponent<ParticleEmitter>();
			Assert.Equal(0, coronas.particleCount);
			game.Run("frames 360");
			Assert.Equal(1, coronas.particleCount);
			game.Run("frames 100");
			Assert.Equal(2, coronas.particleCount);
			game.Run("frames 1200");
			Assert.Equal(0, coronas.particleCount);
		}
	}
}
