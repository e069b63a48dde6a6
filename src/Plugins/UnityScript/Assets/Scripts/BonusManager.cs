/*
 * Decides which pickup to drop when a spawn request arrives, spreading each kind of pickup over
 * the distance left between the camera and this object's z position. Awake turns each budget count
 * into a spacing. SpawnBonus then either turns a requested coin type into a coin size the budget
 * can pay for, or walks a fixed priority list and picks the first kind whose spacing test passes:
 * health, weapon, life, four special weapons, coins, then points. The chosen type and a corrected
 * position go to BonusParticler, which holds the live pickups and reports whether a type is
 * already on the field. Budgets and the cooldown counter are saved and restored through
 * PlayerPrefs at checkpoints.
 */
using System;
using UnityScript.Lang;
using System.Collections;
using UnityEngine;

[Serializable]
public class BonusManager : MonoBehaviour
{
	/// <summary>
	/// Remaining number of pickups of this kind; each drop of it subtracts one.
	/// </summary>
	public int health_cnt;

	public int life_cnt;

	public int weapon_cnt;

	/// <summary>
	/// Coin budgets hold an amount, not a pickup count: each coin drop subtracts 10, 50, 100 or 200
	/// from them.
	/// </summary>
	public int coins_cnt;

	public int sw_rockets_cnt;

	public int sw_timewarp_cnt;

	public int sw_lighting_cnt;

	public int sw_shield_cnt;

	public int ground_coins_cnt;

	/// <summary>
	/// Spacing along z per remaining pickup, set once in Awake; a kind may drop only while the
	/// distance left is below its spacing times its remaining count.
	/// </summary>
	private float m_health_spawn_dist;

	private float m_life_spawn_dist;

	private float m_weapon_spawn_dist;

	private float m_sw_rockets_spawn_dist;

	private float m_sw_shield_spawn_dist;

	private float m_sw_lighting_spawn_dist;

	private float m_sw_timewarp_spawn_dist;

	private float m_coins_spawn_dist;

	private float m_ground_coins_spawn_dist;

	private float m_end_pos_z;

	/// <summary>
	/// Cooldown after a health, weapon, life or special weapon drop. It is set to 2 and lowered by
	/// one per coin or points drop; health, weapon and life need 0, while special weapons need 1 or
	/// less.
	/// </summary>
	private int m_spawned_cnt = 2;

	public static BonusManager s_instance;

	public virtual void Awake()
	{
		s_instance = this;
		// The object's own z marks the end of the run, so it has to sit ahead of the main camera
		// for the spacings to be positive.
		m_end_pos_z = transform.position.z;
		// Example: with the end 1100 units ahead and health_cnt 5, the spacing is (1100 - 100) / 5
		// = 200. The first health may then drop once under 1000 remain, the next under 800.
		// Health, life and weapon hold back 100 units, special weapons use 90 percent of the span,
		// coins the full span. A count of 0 gives an infinite spacing in float division.
		float num = m_end_pos_z - Camera.main.transform.position.z;
		m_health_spawn_dist = (num - 100f) / (float)health_cnt;
		m_life_spawn_dist = (num - 100f) / (float)life_cnt;
		m_weapon_spawn_dist = (num - 100f) / (float)weapon_cnt;
		m_sw_rockets_spawn_dist = num * 0.9f / (float)sw_rockets_cnt;
		m_sw_lighting_spawn_dist = num * 0.9f / (float)sw_lighting_cnt;
		m_sw_shield_spawn_dist = num * 0.9f / (float)sw_shield_cnt;
		m_sw_timewarp_spawn_dist = num * 0.9f / (float)sw_timewarp_cnt;
		m_coins_spawn_dist = num / (float)coins_cnt;
		m_ground_coins_spawn_dist = num / (float)ground_coins_cnt;
	}

	public virtual void OnLoadCheckPoint()
	{
		// Each stored value falls back to the current field when its key is absent; the spacings
		// from Awake are not recomputed.
		health_cnt = PlayerPrefs.GetInt("b_health_cnt", health_cnt);
		life_cnt = PlayerPrefs.GetInt("b_life_cnt", life_cnt);
		weapon_cnt = PlayerPrefs.GetInt("b_weapon_cnt", weapon_cnt);
		coins_cnt = PlayerPrefs.GetInt("b_coins_cnt", coins_cnt);
		sw_rockets_cnt = PlayerPrefs.GetInt("b_sw_rockets_cnt", sw_rockets_cnt);
		sw_timewarp_cnt = PlayerPrefs.GetInt("b_sw_timewarp_cnt", sw_timewarp_cnt);
		sw_lighting_cnt = PlayerPrefs.GetInt("b_sw_lighting_cnt", sw_lighting_cnt);
		sw_shield_cnt = PlayerPrefs.GetInt("b_sw_shield_cnt", sw_shield_cnt);
		ground_coins_cnt = PlayerPrefs.GetInt("b_ground_coins_cnt", ground_coins_cnt);
		m_spawned_cnt = PlayerPrefs.GetInt("b_spawned_cnt", m_spawned_cnt);
	}

	public virtual void OnSaveCheckPoint()
	{
		PlayerPrefs.SetInt("b_health_cnt", health_cnt);
		PlayerPrefs.SetInt("b_life_cnt", life_cnt);
		PlayerPrefs.SetInt("b_weapon_cnt", weapon_cnt);
		PlayerPrefs.SetInt("b_coins_cnt", coins_cnt);
		PlayerPrefs.SetInt("b_sw_rockets_cnt", sw_rockets_cnt);
		PlayerPrefs.SetInt("b_sw_timewarp_cnt", sw_timewarp_cnt);
		PlayerPrefs.SetInt("b_sw_lighting_cnt", sw_lighting_cnt);
		PlayerPrefs.SetInt("b_sw_shield_cnt", sw_shield_cnt);
		PlayerPrefs.SetInt("b_ground_coins_cnt", ground_coins_cnt);
		PlayerPrefs.SetInt("b_spawned_cnt", m_spawned_cnt);
	}

	public virtual void SpawnBossBonus(GameObject _sender)
	{
		// The request type is BONUS_BOSS_10, so every drop in the burst bypasses the coin budget.
		StartCoroutine_Auto(SpawnMultiBonus(eBonusType.BONUS_BOSS_10, _sender.transform.position));
	}

	public virtual IEnumerator SpawnMultiBonus(eBonusType bonus_type, Vector3 spawn_pos)
	{
		// The lead drop asks for a 200 coin. Only BONUS_BOSS_10 passes ignore_coins_cnt; for other
		// types the coin is drawn from coins_cnt, or the request goes down the priority list when
		// 10 or less remain.
		SpawnBonus(eBonusType.BONUS_COIN_200, spawn_pos, false, bonus_type == eBonusType.BONUS_BOSS_10);
		// BONUS_BOSS_5 gets 4 extra drops, every other type 7.
		int bonus_cnt = ((bonus_type != eBonusType.BONUS_BOSS_5) ? 7 : 4);
		int i = 0;
		while (i < bonus_cnt)
		{
			// Even passes request enum value 1 and odd passes value 8. The int Random.Range
			// excludes its upper bound, so the x and z offsets run from -15 to 14.
			SpawnBonus((eBonusType)((i % 2 != 0) ? 8 : 1), new Vector3(spawn_pos.x + (float)UnityEngine.Random.Range(-15, 15), spawn_pos.y, spawn_pos.z + (float)UnityEngine.Random.Range(-15, 15)), false, bonus_type == eBonusType.BONUS_BOSS_10);
			// One drop per frame rather than all at once.
			yield return null;
			i++;
		}
	}

	/// <summary>
	/// Resolves the request to a concrete pickup, updates the budgets and cooldown, moves the
	/// position onto the player plane and hands it to BonusParticler. The requested type and
	/// ground_bonus only steer the choice.
	/// </summary>
	public virtual void SpawnBonus(eBonusType bonus_type, Vector3 spawn_pos, bool ground_bonus, bool ignore_coins_cnt)
	{
		int num = 10;
		// Ground coin requests, values 16 to 19, become ordinary coin pickups paid from
		// ground_coins_cnt and capped by what is left. With 120 left, a 200 request yields a 100
		// coin and leaves 20. A value in the range without a case keeps the default 10.
		if (ground_coins_cnt > 10 && bonus_type >= (eBonusType)16 && bonus_type <= (eBonusType)19)
		{
			ground_bonus = true;
			switch (bonus_type)
			{
			case eBonusType.BONUS_GROUND_COIN_200:
				num = 200;
				break;
			case eBonusType.BONUS_GROUND_COIN_100:
				num = 100;
				break;
			case eBonusType.BONUS_GROUND_COIN_50:
				num = 50;
				break;
			}
			num = Mathf.Min(ground_coins_cnt, num);
			if (num >= 200)
			{
				bonus_type = eBonusType.BONUS_COIN_200;
				ground_coins_cnt -= 200;
			}
			else if (num >= 100)
			{
				bonus_type = eBonusType.BONUS_COIN_100;
				ground_coins_cnt -= 100;
			}
			else if (num >= 50)
			{
				bonus_type = eBonusType.BONUS_COIN_50;
				ground_coins_cnt -= 50;
			}
			else
			{
				bonus_type = eBonusType.BONUS_COIN_10;
				ground_coins_cnt -= 10;
			}
		}
		else
		{
			// Coin requests, values 7 to 10, work the same way on coins_cnt; with ignore_coins_cnt
			// the requested size is kept and nothing is deducted. Any other request, or a budget
			// of 10 or less, becomes BONUS_RANDOM and goes through the priority list below.
			if ((coins_cnt > 10 || ignore_coins_cnt) && bonus_type >= (eBonusType)7 && bonus_type <= (eBonusType)10)
			{
				switch (bonus_type)
				{
				case eBonusType.BONUS_COIN_200:
					num = 200;
					break;
				case eBonusType.BONUS_COIN_100:
					num = 100;
					break;
				case eBonusType.BONUS_COIN_50:
					num = 50;
					break;
				}
				if (!ignore_coins_cnt)
				{
					num = Mathf.Min(coins_cnt, num);
				}
				if (num >= 200)
				{
					bonus_type = eBonusType.BONUS_COIN_200;
					if (!ignore_coins_cnt)
					{
						coins_cnt -= 200;
					}
				}
				else if (num >= 100)
				{
					bonus_type = eBonusType.BONUS_COIN_100;
					if (!ignore_coins_cnt)
					{
						coins_cnt -= 100;
					}
				}
				else if (num >= 50)
				{
					bonus_type = eBonusType.BONUS_COIN_50;
					if (!ignore_coins_cnt)
					{
						coins_cnt -= 50;
					}
				}
				else
				{
					bonus_type = eBonusType.BONUS_COIN_10;
					if (!ignore_coins_cnt)
					{
						coins_cnt -= 10;
					}
				}
			}
			else
			{
				bonus_type = eBonusType.BONUS_RANDOM;
			}
		}
		if (bonus_type == eBonusType.BONUS_RANDOM)
		{
			// Distance still to travel, compared against spacing times remaining count for each
			// kind.
			float num2 = m_end_pos_z - camera_movement.s_camera_pos.z;
			if (ground_bonus)
			{
				// Ground drops only ever yield ground coins or points.
				if (ground_coins_cnt > 10 && num2 < m_ground_coins_spawn_dist * (float)ground_coins_cnt)
				{
					// The budget sets the highest roll, and + 1 is needed because the int
					// Random.Range excludes its max. With 150 left the roll is 0 to 5: 5 gives a
					// 100 coin, 3 or 4 a 50 coin, anything else a 10 coin. Below 50 left the roll
					// is 0 to 2, so only 10 coins drop.
					float num3 = Mathf.Min(201f, (float)ground_coins_cnt);
					int num4 = 2;
					if (num3 >= 200f)
					{
						num4 = 7;
					}
					else if (num3 >= 100f)
					{
						num4 = 5;
					}
					else if (num3 >= 50f)
					{
						num4 = 4;
					}
					num4 = UnityEngine.Random.Range(0, num4 + 1);
					if (num4 >= 7)
					{
						bonus_type = eBonusType.BONUS_COIN_200;
						ground_coins_cnt -= 200;
					}
					else if (num4 >= 5)
					{
						bonus_type = eBonusType.BONUS_COIN_100;
						ground_coins_cnt -= 100;
					}
					else if (num4 >= 3)
					{
						bonus_type = eBonusType.BONUS_COIN_50;
						ground_coins_cnt -= 50;
					}
					else
					{
						bonus_type = eBonusType.BONUS_COIN_10;
						ground_coins_cnt -= 10;
					}
				}
				if (bonus_type == eBonusType.BONUS_RANDOM)
				{
					bonus_type = eBonusType.BONUS_POINTS;
				}
			}
			else if (health_cnt != 0 && m_spawned_cnt == 0 && !(player_controller.s_instance.health >= 90f) && num2 < m_health_spawn_dist * (float)health_cnt && !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_HEALTH))
			{
				// Health comes first when it is due, the cooldown is 0, player health is below 90
				// and no health pickup is on the field.
				bonus_type = eBonusType.BONUS_HEALTH;
				health_cnt--;
				m_spawned_cnt = 2;
			}
			else if (weapon_cnt != 0 && m_spawned_cnt == 0 && player_controller.s_instance.weapon_upgrade < player_controller.s_instance.GetMaxWeaponUpgrade() && num2 < m_weapon_spawn_dist * (float)weapon_cnt && !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_WEAPON))
			{
				// Next is a weapon upgrade, only while the player is below the maximum upgrade
				// level.
				bonus_type = eBonusType.BONUS_WEAPON;
				weapon_cnt--;
				m_spawned_cnt = 2;
			}
			else if (life_cnt != 0 && m_spawned_cnt == 0 && player_controller.s_instance.lifes_cnt < player_controller.s_max_lifes_cnt && num2 < m_life_spawn_dist * (float)life_cnt && !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_LIFE))
			{
				// Then an extra life, only while the player is below the life cap.
				bonus_type = eBonusType.BONUS_LIFE;
				life_cnt--;
				m_spawned_cnt = 2;
			}
			else if (sw_rockets_cnt != 0 && player_controller.s_instance.special_weapons[1].CanUpgrade() && m_spawned_cnt <= 1 && num2 < m_sw_rockets_spawn_dist * (float)sw_rockets_cnt && !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_SW_ROCKETS))
			{
				// The special weapons follow in the order rockets, timewarp, lighting, shield, and
				// each needs its special_weapons slot to allow an upgrade. They accept a cooldown
				// of 1, so a single coin or points drop after a reset is enough.
				bonus_type = eBonusType.BONUS_SW_ROCKETS;
				sw_rockets_cnt--;
				m_spawned_cnt = 2;
			}
			else if (sw_timewarp_cnt != 0 && player_controller.s_instance.special_weapons[0].CanUpgrade() && m_spawned_cnt <= 1 && num2 < m_sw_timewarp_spawn_dist * (float)sw_timewarp_cnt && !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_SW_TIMEWARP))
			{
				bonus_type = eBonusType.BONUS_SW_TIMEWARP;
				sw_timewarp_cnt--;
				m_spawned_cnt = 2;
			}
			else if (sw_lighting_cnt != 0 && player_controller.s_instance.special_weapons[2].CanUpgrade() && m_spawned_cnt <= 1 && num2 < m_sw_lighting_spawn_dist * (float)sw_lighting_cnt && !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_SW_LIGHTING))
			{
				bonus_type = eBonusType.BONUS_SW_LIGHTING;
				sw_lighting_cnt--;
				m_spawned_cnt = 2;
			}
			else if (sw_shield_cnt != 0 && player_controller.s_instance.special_weapons[3].CanUpgrade() && m_spawned_cnt <= 1 && num2 < m_sw_shield_spawn_dist * (float)sw_shield_cnt && !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_SW_SHIELD))
			{
				bonus_type = eBonusType.BONUS_SW_SHIELD;
				sw_shield_cnt--;
				m_spawned_cnt = 2;
			}
			else if (coins_cnt > 10 && num2 < m_coins_spawn_dist * (float)coins_cnt)
			{
				// Same budget-scaled roll as for ground coins, except that 100 to 199 left allows
				// a roll up to 6, so a 100 coin comes on 5 or 6.
				float num5 = Mathf.Min(201f, (float)coins_cnt);
				int num6 = 2;
				if (num5 >= 200f)
				{
					num6 = 7;
				}
				else if (num5 >= 100f)
				{
					num6 = 6;
				}
				else if (num5 >= 50f)
				{
					num6 = 4;
				}
				num6 = UnityEngine.Random.Range(0, num6 + 1);
				if (num6 >= 7)
				{
					bonus_type = eBonusType.BONUS_COIN_200;
					coins_cnt -= 200;
				}
				else if (num6 >= 5)
				{
					bonus_type = eBonusType.BONUS_COIN_100;
					coins_cnt -= 100;
				}
				else if (num6 >= 3)
				{
					bonus_type = eBonusType.BONUS_COIN_50;
					coins_cnt -= 50;
				}
				else
				{
					bonus_type = eBonusType.BONUS_COIN_10;
					coins_cnt -= 10;
				}
				// Coin drops count down the cooldown but never below 0.
				if (m_spawned_cnt != 0)
				{
					m_spawned_cnt--;
				}
			}
			if (bonus_type == eBonusType.BONUS_RANDOM)
			{
				// When nothing qualified, a points pickup drops and also counts down the cooldown.
				bonus_type = eBonusType.BONUS_POINTS;
				if (m_spawned_cnt != 0)
				{
					m_spawned_cnt--;
				}
			}
		}
		if (bonus_type != eBonusType.BONUS_NONE)
		{
			// A position more than 3 units off the player height is moved along the
			// camera-to-point ray onto the player plane, which keeps its place on screen. If the
			// ray misses the plane, only y is snapped.
			if (!(Mathf.Abs(spawn_pos.y - player_controller.s_player_height) <= 3f))
			{
				Vector3 vector = spawn_pos - camera_movement.s_camera_pos;
				vector.Normalize();
				Ray ray = default(Ray);
				ray.origin = camera_movement.s_camera_pos;
				ray.direction = vector;
				float enter = default(float);
				if (player_controller.s_player_plane.Raycast(ray, out enter))
				{
					spawn_pos = ray.GetPoint(enter);
					if (!camera_movement.s_spline_cam)
					{
						// Without the spline camera, the projected point is pushed 5 units further
						// along z.
						spawn_pos.z += 5f;
					}
				}
				else
				{
					spawn_pos.y = player_controller.s_player_height;
				}
			}
			else
			{
				spawn_pos.y = player_controller.s_player_height;
			}
			if (!camera_movement.s_spline_cam)
			{
				// Without the spline camera, x stays within camera_out_death_zone plus 30 on each
				// side, and z stays between 10 and 200 units ahead of the camera.
				spawn_pos.x = Mathf.Clamp(spawn_pos.x, -player_controller.s_instance.camera_out_death_zone - 30f, player_controller.s_instance.camera_out_death_zone + 30f);
				spawn_pos.z = Mathf.Clamp(spawn_pos.z, camera_movement.s_camera_pos.z + 10f, camera_movement.s_camera_pos.z + 200f);
			}
			BonusParticler.s_instance.EmitBonusParticle(bonus_type, spawn_pos);
		}
	}
}
