/*
 * Maps bullet type numbers to either a BulletsManager or a ParticleEmitter, both assigned in the
 * inspector, and hands the matching one to a weapon. InitBulletSet fills two 23-slot lookup tables
 * and registers the static instance. It runs on each level load, or from SetWeaponBullet when no
 * instance is set yet, by finding the object named 1_weapons.
 */
using System;
using UnityEngine;

[Serializable]
public class BulletSet : MonoBehaviour
{
	public BulletsManager bullet_rocket;

	public BulletsManager bullet_rocket_follow;

	public BulletsManager bullet_rocket_follow_delay;

	public BulletsManager bullet_rocket_2;

	public BulletsManager bullet_rocket_2_follow;

	public BulletsManager bullet_rocket_2_follow_delay;

	public BulletsManager bullet_rocket_ballistic;

	public BulletsManager bullet_follow;

	public BulletsManager bullet_flak;

	public BulletsManager bullet_tank;

	public ParticleEmitter bullet_particler_9mm;

	public ParticleEmitter bullet_particler_18mm;

	public ParticleEmitter bullet_particler_red;

	public ParticleEmitter bullet_particler_blue;

	public ParticleEmitter bullet_particler_yellow_2_small;

	public ParticleEmitter bullet_particler_yellow_2_big;

	public ParticleEmitter bullet_particler_red_2_small;

	public ParticleEmitter bullet_particler_red_2_big;

	public ParticleEmitter bullet_particler_blue_2_small;

	public ParticleEmitter bullet_particler_blue_2_big;

	public ParticleEmitter bullet_particler_green_2_small;

	public ParticleEmitter bullet_particler_green_2_big;

	/// <summary>
	/// Indexed by the integer value of eBulletType; slots without a manager stay null.
	/// </summary>
	private BulletsManager[] m_bullets_list;

	private ParticleEmitter[] m_bullets_particle_list;

	public static BulletSet s_instance;

	public virtual void OnLevelWasLoaded(int level)
	{
		// The instance is cleared, then set again to this component with freshly built tables.
		s_instance = null;
		InitBulletSet();
	}

	public virtual void InitBulletSet()
	{
		s_instance = this;
		// Both tables hold 23 slots, so bullet type values must stay below 23.
		m_bullets_list = new BulletsManager[23];
		m_bullets_list[0] = null;
		m_bullets_list[3] = bullet_rocket;
		m_bullets_list[8] = bullet_rocket_follow;
		m_bullets_list[18] = bullet_rocket_follow_delay;
		m_bullets_list[19] = bullet_rocket_2;
		m_bullets_list[20] = bullet_rocket_2_follow;
		m_bullets_list[21] = bullet_rocket_2_follow_delay;
		m_bullets_list[22] = bullet_rocket_ballistic;
		m_bullets_list[4] = bullet_follow;
		m_bullets_list[5] = bullet_flak;
		m_bullets_list[6] = bullet_tank;
		m_bullets_list[9] = null;
		m_bullets_particle_list = new ParticleEmitter[23];
		for (int i = 0; i < 23; i++)
		{
			m_bullets_particle_list[i] = null;
		}
		m_bullets_particle_list[1] = bullet_particler_9mm;
		m_bullets_particle_list[2] = bullet_particler_18mm;
		m_bullets_particle_list[7] = bullet_particler_red;
		m_bullets_particle_list[9] = bullet_particler_blue;
		m_bullets_particle_list[10] = bullet_particler_yellow_2_small;
		m_bullets_particle_list[11] = bullet_particler_yellow_2_big;
		m_bullets_particle_list[12] = bullet_particler_red_2_small;
		m_bullets_particle_list[13] = bullet_particler_red_2_big;
		m_bullets_particle_list[14] = bullet_particler_blue_2_small;
		m_bullets_particle_list[15] = bullet_particler_blue_2_big;
		m_bullets_particle_list[16] = bullet_particler_green_2_small;
		m_bullets_particle_list[17] = bullet_particler_green_2_big;
	}

	public static BulletsManager GetBulletsManager(eBulletType _bullet_type)
	{
		// Returns null for types that have only a particle emitter.
		return s_instance.m_bullets_list[(int)_bullet_type];
	}

	public static void SetWeaponBullet(weapons _weapon)
	{
		if (!s_instance)
		{
			// Use before any level load finds the component on the object named 1_weapons and
			// initialises it there.
			GameObject gameObject = GameObject.Find("1_weapons");
			if ((bool)gameObject)
			{
				s_instance = (BulletSet)gameObject.GetComponent(typeof(BulletSet));
				s_instance.InitBulletSet();
				print("s_instance.InitBulletSet");
			}
			else
			{
				print("FATAL ERROR, missing object 1_weapons");
			}
		}
		// A manager takes precedence. A particle emitter is assigned only when that type has no
		// manager, and a type with neither leaves the weapon unchanged.
		if ((bool)s_instance.m_bullets_list[(int)_weapon.bullet_type])
		{
			_weapon.bullet_canon_mng = s_instance.m_bullets_list[(int)_weapon.bullet_type];
		}
		else if ((bool)s_instance.m_bullets_particle_list[(int)_weapon.bullet_type])
		{
			_weapon.bullet_particle = s_instance.m_bullets_particle_list[(int)_weapon.bullet_type];
		}
	}
}
