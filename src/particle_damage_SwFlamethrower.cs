/*
 * Sends damage to whatever a particle hits, with the global weapon type set to flame during that
 * synchronous call. The type is reset to none afterwards.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class particle_damage_SwFlamethrower : MonoBehaviour
{
	public float damage;

	public virtual void OnParticleCollision(GameObject other)
	{
		globals.s_weapon_type = eStatsWeaponType.SWT_FLAME;
		other.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
		globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
	}
}
