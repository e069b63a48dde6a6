using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class particle_damage : MonoBehaviour
{
	public GameObject particle_explosion;
	public explosion explosion_hit;
	public float damage;

	private ParticleEmitter m_particle_emitter;

	public virtual void Awake()
	{
		m_particle_emitter = particleEmitter;

		// Disable collider to prevent incorrect friendly fire check (different weapon energies, etc)
		// Actual damage is made in LateUpdate() on collision/missing players aircraft
		Destroy(gameObject.GetComponent("WorldParticleCollider"));
	}

	// Distance based damage for particle clouds (Effectron based, mostly)
	public virtual void LateUpdate()
	{
		// Skip particle damage on paused game
		if(Time.deltaTime == 0.0f)
			return;

		bool is_hit = false;
		Particle[] particles = m_particle_emitter.particles;
		if(particles.Length == 0)
		{
			gameObject.active = false;
			return;
		}

		// Skip further calc if already damaged
		for(int i = 0; i < particles.Length; ++i)
		{
			if((player_controller.s_player_pos - particles[i].position).sqrMagnitude >= 7.0f * 7.0f)
				continue;

			if(!is_hit)
			{
				is_hit = true;
				// Apply damage
				player_controller.s_instance.OnDamage(damage);
				// Show explosion
				if(explosion_hit)
					explosion_hit.OnExplosion(player_controller.s_player_pos);
			}

			particles[i].energy = 0.0f;
		}
		if(is_hit)
			m_particle_emitter.particles = particles;
		particles = null;
	}
}
