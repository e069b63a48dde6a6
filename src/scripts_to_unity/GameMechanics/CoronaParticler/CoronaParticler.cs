/*
 * Draws up to 100 coronas as particles from one ParticleEmitter, using a packed array of
 * registered entries. AddCorona and RemoveCorona edit the array, then PrepareParticles clears the
 * emitter, emits one particle per entry and sets its position, size and colour from the entry's
 * type. The edited particle array is then assigned back to the emitter. Each position is fixed
 * when the corona is added, so the corona does not follow its transform later. s_instance points
 * at the most recently awakened or level-loaded instance.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class CoronaData
{
	public Transform m_transform;
	public int m_type;
	public Vector3 m_position;
}

[Serializable]
public class CoronaParticler : MonoBehaviour
{
	public Color[] corona_colors;
	public float[] corona_sizes;
	private CoronaData[] m_corona_data;
	private ParticleRenderer m_particle_renderer;
	private Particle[] m_particles;
	private ParticleEmitter m_particle_emitter;
	private Transform m_particle_transform;
	private int m_corona_cnt;
	public static CoronaParticler s_instance;

	public virtual void OnLevelWasLoaded(int level)
	{
		CoronaParticler.s_instance = this;
	}

	public virtual void Awake()
	{
		CoronaParticler.s_instance = this;
		this.m_particle_emitter = (this).particleEmitter;
		this.m_particle_transform = (this).transform;
		// Entries are allocated once and reused: AddCorona and RemoveCorona copy fields into them
		// instead of replacing the objects.
		this.m_corona_data = new CoronaData[100];
		for (int i = 0; i < 100; i = checked(i + 1))
			this.m_corona_data[i] = new CoronaData();
		this.m_corona_cnt = 0;
	}

	public virtual void PrepareParticles()
	{
		this.m_particle_emitter.ClearParticles();
		if (this.m_corona_cnt == 0)
			return;
		this.m_particle_emitter.Emit(this.m_corona_cnt);
		this.m_particles = this.m_particle_emitter.particles;
		for (int i = 0; i < this.m_corona_cnt; i = checked(i + 1))
		{
			this.m_particles[i].position = this.m_corona_data[i].m_position;
			this.m_particles[i].energy = 0.500000f;
			// The type indexes both corona_sizes and corona_colors, so each type used needs an
			// entry in both arrays.
			this.m_particles[i].size = this.corona_sizes[this.m_corona_data[i].m_type];
			this.m_particles[i].color = this.corona_colors[this.m_corona_data[i].m_type];
		}
	}

	public virtual void AddCorona(Transform _transform, Renderer _renderer, int _type)
	{
		if (this.m_corona_cnt < 100)
		{
			this.m_corona_data[this.m_corona_cnt].m_transform = _transform;
			this.m_corona_data[this.m_corona_cnt].m_type = _type;
			// Midpoint of the bounds centre and the pivot. Example: centre (0,4,0) and pivot
			// (0,0,0) give (0,2,0).
			this.m_corona_data[this.m_corona_cnt].m_position = ((_renderer.bounds.center + _transform.position) * 0.500000f);
			this.m_corona_cnt = checked(this.m_corona_cnt + 1);
			this.PrepareParticles();
			// PrepareParticles edits the array read from the emitter, and assigning it back here
			// applies those edits.
			this.m_particle_emitter.particles = this.m_particles;
		}
	}

	public virtual void RemoveCorona(Transform _transform)
	{
		// Only the first matching entry is removed, and the last entry is copied into its slot, so
		// order is not kept. When the count drops to 0, PrepareParticles returns after clearing
		// and m_particles still holds the old array, which is why it is not written back then.
		for (int i2 = 0; i2 < this.m_corona_cnt; i2 = checked(i2 + 1))
		{
			if (this.m_corona_data[i2].m_transform == _transform)
			{
				this.m_corona_cnt = checked(this.m_corona_cnt - 1);
				if (i2 != this.m_corona_cnt)
				{
					this.m_corona_data[i2].m_transform = this.m_corona_data[this.m_corona_cnt].m_transform;
					this.m_corona_data[i2].m_type = this.m_corona_data[this.m_corona_cnt].m_type;
					this.m_corona_data[i2].m_position = this.m_corona_data[this.m_corona_cnt].m_position;
				}

				this.PrepareParticles();
				if (this.m_corona_cnt != 0)
					this.m_particle_emitter.particles = this.m_particles;
				break;
			}
		}
	}

	public virtual void Main()
	{
	}
}
