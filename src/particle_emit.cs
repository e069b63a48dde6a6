/*
 * Turns an emitter, and an optional particle camera, on for a set time and then shuts everything
 * down. It can trigger each frame through Update or only on destruction. m_emitted stops a second
 * run from starting while one is in progress, and it blocks the destruction handling during a run.
 * The destruction stop can fade emission out gradually.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class particle_emit : MonoBehaviour
{
	public GameObject particle_camera;
	public ParticleEmitter particle_emitter;
	public float emit_time = 1.0f;
	public bool on_destroy;
	public bool on_destroy_stop;
	public float on_destroy_stop_timer = 0.0f;
	public bool deactivate_self = true;

	private bool m_emitted = false;

	public virtual void Start()
	{
		// Destruction-triggered modes disable Update, so emission starts only from OnDestroyMy.
		if(on_destroy || on_destroy_stop)
			enabled = false;
	}

	public virtual void Update()
	{
		if(!m_emitted)
			StartCoroutine(OnEmitParticle());
	}

	public virtual IEnumerator OnEmitParticle()
	{
		m_emitted = true;
		if(particle_camera)
			particle_camera.active = true;
		particle_emitter.gameObject.active = true;
		particle_emitter.emit = true;
		yield return new WaitForSeconds(emit_time);
		particle_emitter.emit = false;
		// Waits 2 s after emission stops so live particles can finish before the emitter object is
		// deactivated.
		yield return new WaitForSeconds(2);
		particle_emitter.gameObject.active = false;
		if(particle_camera)
			particle_camera.active = false;
		m_emitted = false;
		if(deactivate_self)
			gameObject.active = false;
		else
			enabled = false;
	}

	public virtual void OnDestroyMy()
	{
		// No sense in destroying already destroyed effects
		if(!m_emitted)
		{
			if(on_destroy)
				StartCoroutine(OnEmitParticle());
			else if(on_destroy_stop)
			{
				// Stop with a lag
				if(on_destroy_stop_timer != 0)
					StartCoroutine(SmoothStop());
				else
					particle_emitter.emit = false;
			}
		}
	}

	public virtual IEnumerator SmoothStop()
	{
		float emit_stop_timer = on_destroy_stop_timer;
		float start_emission = particle_emitter.maxEmission;
		while(emit_stop_timer > 0)
		{
			// Emission scales linearly down to 0. Example: with a 2 s timer and a start of 50, it
			// is 25 after 1 s.
			particle_emitter.minEmission = Mathf.Lerp(0, start_emission, emit_stop_timer / on_destroy_stop_timer);
			particle_emitter.maxEmission = particle_emitter.minEmission;
			emit_stop_timer -= Time.deltaTime;
			yield return null;
		}
		particle_emitter.emit = false;
	}
}
