using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class particle_damage_player : MonoBehaviour
{
	public GameObject particle_explosion;
	public explosion explosion_hit;
	public float damage;

	public virtual void OnParticleCollision(GameObject other)
	{
		// SendMessage on damage to self- healing if getting enough "friendly" damage
		other.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
	}
}
