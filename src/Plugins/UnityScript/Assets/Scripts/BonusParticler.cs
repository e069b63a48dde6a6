/*
 * Keeps up to 100 live pickups as plain data and mirrors them one-to-one into the particles of
 * this object's emitter, which draws them. BonusManager adds pickups through EmitBonusParticle and
 * calls IsBonusTypeSpawned before certain drops. Each Update collects a pickup within reach of the
 * player, retires at most one pickup that fell behind the camera, and animates the rest. Removal
 * moves the last entry into the freed slot, so the first m_bonus_cnt entries are the live ones,
 * and the particle array is rebuilt whenever the count changes.
 */
using System;
using UnityEngine;

[Serializable]
public class BonusData
{
	public int bonus_type;

	public float anim_time;

	public Vector3 position;

	public float alpha;
}

[Serializable]
public class BonusParticler : MonoBehaviour
{
	public AudioSource sound_pick;

	public ParticleEmitter[] particle_pick_up;

	/// <summary>
	/// Fixed pool of 100 entries; only the first m_bonus_cnt are live.
	/// </summary>
	private BonusData[] m_bonus_data;

	private ParticleRenderer m_particle_renderer;

	private Particle[] m_particles;

	private ParticleEmitter m_particle_emitter;

	private int m_bonus_cnt;

	/// <summary>
	/// Per-type offset added to particle energy. It is indexed by bonus type, so types must be
	/// below 22; unset entries stay 0.
	/// </summary>
	private float[] m_texture_offset;

	/// <summary>
	/// Cursor for the behind-the-camera test, which advances one pickup per frame.
	/// </summary>
	private int m_check_distance_ix;

	public static BonusParticler s_instance;

	public virtual void Start()
	{
		s_instance = this;
		m_particle_emitter = base.particleEmitter;
		m_particle_renderer = (base.gameObject.GetComponent("ParticleRenderer") as ParticleRenderer);
		m_bonus_data = new BonusData[100];
		for (int i = 0; i < 100; i++)
		{
			m_bonus_data[i] = new BonusData();
		}
		m_bonus_cnt = 0;
		m_check_distance_ix = 0;
		m_texture_offset = new float[22];
		m_texture_offset[0] = 0f;
		m_texture_offset[1] = 0f;
		m_texture_offset[2] = 2f;
		m_texture_offset[3] = 1f;
		m_texture_offset[4] = 7f;
		m_texture_offset[5] = 11f;
		m_texture_offset[6] = 3f;
		m_texture_offset[7] = 7f;
		m_texture_offset[8] = 6f;
		m_texture_offset[9] = 5f;
		m_texture_offset[10] = 4f;
		m_texture_offset[11] = 15f;
		m_texture_offset[12] = 0f;
		m_texture_offset[14] = 12f;
		m_texture_offset[13] = 13f;
		m_texture_offset[15] = 14f;
	}

	public virtual void Update()
	{
		if (m_bonus_cnt != 0)
		{
			// Pickup collection runs every frame, independent of physics collisions.
			OnParticleCollision(null);
			if (m_bonus_cnt != 0)
			{
				// A pickup more than 5 units behind the camera is dropped with the same
				// swap-with-last removal, and only while the WorldClipper object is active.
				if (m_check_distance_ix < m_bonus_cnt && WorldClipper.s_instance.gameObject.active)
				{
					if (!(m_bonus_data[m_check_distance_ix].position.z >= camera_movement.s_camera_pos.z - 5f))
					{
						m_bonus_cnt--;
						if (m_check_distance_ix != m_bonus_cnt)
						{
							m_bonus_data[m_check_distance_ix].position = m_bonus_data[m_bonus_cnt].position;
							m_bonus_data[m_check_distance_ix].bonus_type = m_bonus_data[m_bonus_cnt].bonus_type;
							m_bonus_data[m_check_distance_ix].anim_time = m_bonus_data[m_bonus_cnt].anim_time;
							m_bonus_data[m_check_distance_ix].alpha = m_bonus_data[m_bonus_cnt].alpha;
						}
						PrepareParticles();
						if (m_bonus_cnt == 0)
						{
							return;
						}
					}
					m_check_distance_ix++;
				}
				else
				{
					// Past the end, the cursor wraps to 0 and no pickup is tested this frame.
					m_check_distance_ix = 0;
				}
				for (int i = 0; i < m_bonus_cnt; i++)
				{
					// anim_time counts down at 1.2 per second and wraps within [0, 0.9375). The
					// energy written to the particle is that value plus the type's offset plus
					// 0.0625.
					m_bonus_data[i].anim_time = Mathf.Repeat(m_bonus_data[i].anim_time - Time.deltaTime * 1.2f, 0.9375f);
					m_particles[i].energy = m_bonus_data[i].anim_time + m_texture_offset[m_bonus_data[i].bonus_type] + 0.0625f;
					m_bonus_data[i].position.y = player_controller.s_player_height;
					m_particles[i].position = m_bonus_data[i].position;
					// Fades in at 2 per second, so a new pickup is fully opaque after half a
					// second.
					m_bonus_data[i].alpha = Mathf.Min(m_bonus_data[i].alpha + 2f * Time.deltaTime, 1f);
					Color color = m_particles[i].color;
					color.a = m_bonus_data[i].alpha;
					m_particles[i].color = color;
				}
				m_particle_emitter.particles = m_particles;
			}
		}
	}

	public virtual void OnParticleCollision(GameObject other)
	{
		for (int i = 0; i < m_bonus_cnt; i++)
		{
			// A pickup is collected when the player is within 10 units (squared distance below
			// 100); the break takes only the first one found per call.
			if ((player_controller.s_player_pos - m_bonus_data[i].position).sqrMagnitude >= 100f)
			{
				continue;
			}
			int num = m_bonus_data[i].bonus_type;
			player_controller.s_instance.OnBonusPickUp((eBonusType)num);
			// The pick-up effect array is indexed by bonus type and may be shorter than the type
			// range or hold empty slots.
			if (m_bonus_data[i].bonus_type < particle_pick_up.Length && (bool)particle_pick_up[num])
			{
				particle_pick_up[num].transform.position = new Vector3(player_controller.s_player_pos.x, player_controller.s_player_pos.y + 5f, player_controller.s_player_pos.z);
				particle_pick_up[num].Emit(1);
			}
			if ((bool)sound_pick && AudioListener.volume != 0f)
			{
				sound_pick.Stop();
				sound_pick.Play();
			}
			m_bonus_cnt--;
			if (i != m_bonus_cnt)
			{
				m_bonus_data[i].position = m_bonus_data[m_bonus_cnt].position;
				m_bonus_data[i].bonus_type = m_bonus_data[m_bonus_cnt].bonus_type;
				m_bonus_data[i].anim_time = m_bonus_data[m_bonus_cnt].anim_time;
				m_bonus_data[i].alpha = m_bonus_data[m_bonus_cnt].alpha;
			}
			PrepareParticles();
			if (m_bonus_cnt != 0)
			{
				m_particle_emitter.particles = m_particles;
			}
			break;
		}
	}

	public virtual void PrepareParticles()
	{
		// The emitter is cleared and refilled with exactly m_bonus_cnt particles so the indices
		// match m_bonus_data; the assignments after each call write the values back to the
		// emitter.
		m_particle_emitter.ClearParticles();
		if (m_bonus_cnt == 0)
		{
			return;
		}
		m_particle_emitter.Emit(m_bonus_cnt);
		m_particles = m_particle_emitter.particles;
		for (int i = 0; i < m_bonus_cnt; i++)
		{
			m_particles[i].position = m_bonus_data[i].position;
			m_particles[i].energy = m_bonus_data[i].anim_time + m_texture_offset[m_bonus_data[i].bonus_type] + 0.0625f;
			m_particles[i].size = 4f;
			m_particles[i].color = Color.white;
			Color color = m_particles[i].color;
			color.a = m_bonus_data[i].alpha;
			m_particles[i].color = color;
			m_particles[i].velocity = new Vector3(0f, 0f, 0.1f);
		}
	}

	public virtual void EmitBonusParticle(eBonusType bonus_type, Vector3 spawn_pos)
	{
		// When the pool is full, the request is ignored.
		if (m_bonus_cnt < 100)
		{
			m_bonus_data[m_bonus_cnt].position = spawn_pos;
			m_bonus_data[m_bonus_cnt].bonus_type = (int)bonus_type;
			m_bonus_data[m_bonus_cnt].anim_time = 0f;
			m_bonus_data[m_bonus_cnt].alpha = 0f;
			m_bonus_cnt++;
			PrepareParticles();
			m_particle_emitter.particles = m_particles;
		}
	}

	public virtual bool IsBonusTypeSpawned(eBonusType _bonus_type)
	{
		for (int i = 0; i < m_bonus_cnt; i++)
		{
			if (m_bonus_data[i].bonus_type == (int)_bonus_type)
			{
				return true;
			}
		}
		return false;
	}
}
