/*
 * Start advances the emitter simulation_time seconds in 1-second steps, so particles already exist
 * when first seen. A value of zero, or no emitter, skips this.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class particle_simulate : MonoBehaviour
{
	public int simulation_time = 1;
	private ParticleEmitter m_emitter;

	public virtual void Start()
	{
		m_emitter = particleEmitter;
		// Simulate to pre-initialize the particle system
		if(simulation_time != 0 && m_emitter)
			for(int i = 0; i < simulation_time; ++i)
				m_emitter.Simulate(1);
	}
}
