/*
 * Every particle collision from this emitter damages the player by damage, whichever object was
 * hit.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class particle_damage_FlameThrower : MonoBehaviour
{
	public float damage;

	public virtual void OnParticleCollision(GameObject other)
	{
		player_controller.s_instance.OnDamage(damage);
	}
}
