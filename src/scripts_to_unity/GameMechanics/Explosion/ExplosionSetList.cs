/*
 * Holds a level's explosion sets, hit sounds and hit particle behind the static s_instance.
 * InitExplosionSetList fills a four-entry table indexed by the integer value of eExplosionSetType.
 * GetExplosionSet reads that table and, when no instance is set, first finds one on the object
 * named "1_weapons". PlayHitSound cycles through hit_sounds, and PlayHitParticle emits one
 * particle near a given transform.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class ExplosionSetList : MonoBehaviour
{
	public ExplosionSet explosion_set_plane;
	public ExplosionSet explosion_set_tank;
	public ExplosionSet explosion_set_factory;
	public AudioSource falling_sound_plane;
	public AudioSource[] hit_sounds;
	public ParticleEmitter hit_particle;
	private ExplosionSet[] m_explosion_set_list;
	private int m_hit_sound_ix;
	private Transform m_hit_particle_transform;
	public static ExplosionSetList s_instance;
	public static AudioSource s_hit_audio_source;

	public virtual void OnLevelWasLoaded(int level)
	{
		ExplosionSetList.s_instance = null;
		this.InitExplosionSetList();
	}

	public virtual void InitExplosionSetList()
	{
		ExplosionSetList.s_instance = this;
		this.m_explosion_set_list = new ExplosionSet[4];
		// Slot 0 stays empty, so a type whose value is 0 yields null; only values 0 to 3 index the
		// table.
		this.m_explosion_set_list[0] = null;
		this.m_explosion_set_list[1] = this.explosion_set_plane;
		this.m_explosion_set_list[2] = this.explosion_set_tank;
		this.m_explosion_set_list[3] = this.explosion_set_factory;
		this.m_hit_particle_transform = (!this.hit_particle ? (Transform)null : (this.hit_particle).transform);
	}

	public static ExplosionSet GetExplosionSet(eExplosionSetType _explosion_set_type)
	{
		ExplosionSet ret_val;
		// With no instance set, the object is found by name and set up here; if no such object
		// exists, an error is printed and null returned.
		if (!ExplosionSetList.s_instance)
		{
			GameObject weapons_game_object = GameObject.Find("1_weapons");
			if (weapons_game_object)
			{
				ExplosionSetList.s_instance = ((ExplosionSetList)weapons_game_object.GetComponent(typeof(ExplosionSetList)));
				ExplosionSetList.s_instance.InitExplosionSetList();
			}
			else
			{
				MonoBehaviour.print("FATAL ERROR, missing object 1_weapons");
				ret_val = null;
				return ret_val;
			}
		}

		ret_val = ExplosionSetList.s_instance.m_explosion_set_list[((int)_explosion_set_type)];
		return ret_val;
	}

	public virtual void PlayHitSound()
	{
		// When sound is fully muted nothing plays and the index does not advance.
		if (AudioListener.volume == 0)
			return;
		// Stop then Play restarts the source even if it is still playing, with a random pitch of
		// up to 3% either way. Example: 3 sounds at index 2 plays the third and wraps to 0.
		ExplosionSetList.s_hit_audio_source = this.hit_sounds[this.m_hit_sound_ix];
		ExplosionSetList.s_hit_audio_source.Stop();
		ExplosionSetList.s_hit_audio_source.pitch = UnityEngine.Random.Range(0.970000f, 1.030000f);
		ExplosionSetList.s_hit_audio_source.Play();
		this.m_hit_sound_ix = checked(this.m_hit_sound_ix + 1);
		if (this.m_hit_sound_ix >= Extensions.get_length(this.hit_sounds))
			this.m_hit_sound_ix = 0;
	}

	public virtual void PlayHitParticle(Transform _transform)
	{
		if (!this.hit_particle)
			return;
		(this.m_hit_particle_transform).position = ((_transform.position) + new Vector3(UnityEngine.Random.Range(-4, 4), 5.000000f, UnityEngine.Random.Range(-4, 4)));
		this.hit_particle.Emit(1);
	}

	public virtual void Main()
	{
	}
}
