/*
 * Plays a configurable explosion effect made of up to four particle slots and two sound slots,
 * each with its own delay. OnExplosion uses a given point and OnExplosionSelf uses this object's
 * position. Either one starts a particle coroutine and a sound coroutine in the same frame, and
 * the two then run independently. Awake caches each particle object's transform and legacy
 * emitter, and these are used only when particles are not instanced. Inside each coroutine the
 * slots fire in order, so the delays add up: delays of 0.2 and 0.3 fire slot 2 at 0.5s.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class explosion : MonoBehaviour
{
  public GameObject particle_1;
  public float particle_delay_1;
  public float particle_offset_y_1;
  public GameObject particle_2;
  public float particle_delay_2;
  public float particle_offset_y_2;
  public GameObject particle_3;
  public float particle_delay_3;
  public float particle_offset_y_3;
  public GameObject particle_4;
  public float particle_delay_4;
  public float particle_offset_y_4;
  /// <summary>
  /// When true, each explosion clones every filled particle prefab at the explosion point; when
  /// false, the assigned scene objects themselves are driven through the cached emitters.
  /// </summary>
  public bool particle_instanced = true;
  /// <summary>
  /// Used only in non-instanced mode: moves the existing particle object to the explosion point
  /// before emitting.
  /// </summary>
  public bool particle_set_pos;
  public AudioSource sound_1;
  public float sound_delay_1;
  /// <summary>
  /// Half-width of a random pitch range around 1, so 0.1 gives a pitch in [0.9, 1.1]; 0 leaves the
  /// pitch unchanged.
  /// </summary>
  public float randomize_pitch_1;
  public AudioSource sound_2;
  public float sound_delay_2;
  public float randomize_pitch_2;
  /// <summary>
  /// Cached in Awake; stays null when the matching slot is empty.
  /// </summary>
  private Transform m_particle_1_transform;
  private ParticleEmitter m_particle_1_emitter;
  private Transform m_particle_2_transform;
  private ParticleEmitter m_particle_2_emitter;
  private Transform m_particle_3_transform;
  private ParticleEmitter m_particle_3_emitter;
  private Transform m_particle_4_transform;
  private ParticleEmitter m_particle_4_emitter;

  public virtual void Awake()
  {
    // The Unity object-to-bool conversion is false for a null or destroyed object, so an empty
    // slot caches null instead of throwing.
    this.m_particle_1_transform = !(bool) (UnityEngine.Object) this.particle_1 ? (Transform) null : this.particle_1.transform;
    this.m_particle_2_transform = !(bool) (UnityEngine.Object) this.particle_2 ? (Transform) null : this.particle_2.transform;
    this.m_particle_3_transform = !(bool) (UnityEngine.Object) this.particle_3 ? (Transform) null : this.particle_3.transform;
    this.m_particle_4_transform = !(bool) (UnityEngine.Object) this.particle_4 ? (Transform) null : this.particle_4.transform;
    this.m_particle_1_emitter = !(bool) (UnityEngine.Object) this.particle_1 ? (ParticleEmitter) null : this.particle_1.particleEmitter;
    this.m_particle_2_emitter = !(bool) (UnityEngine.Object) this.particle_2 ? (ParticleEmitter) null : this.particle_2.particleEmitter;
    this.m_particle_3_emitter = !(bool) (UnityEngine.Object) this.particle_3 ? (ParticleEmitter) null : this.particle_3.particleEmitter;
    this.m_particle_4_emitter = !(bool) (UnityEngine.Object) this.particle_4 ? (ParticleEmitter) null : this.particle_4.particleEmitter;
  }

  public virtual void OnExplosion(Vector3 pos)
  {
    // Sound delays are measured from this call, not from when the particles fire, because both
    // coroutines start here.
    this.StartCoroutine_Auto(this.ExplosionParticle(pos));
    this.StartCoroutine_Auto(this.ExplosionSound());
  }

  public virtual void OnExplosionSelf()
  {
    this.StartCoroutine_Auto(this.ExplosionParticle(this.transform.position));
    this.StartCoroutine_Auto(this.ExplosionSound());
  }

  /// <summary>
  /// An empty slot is skipped without waiting for its delay, so it adds no time to the slots after
  /// it.
  /// </summary>
  public virtual IEnumerator ExplosionParticle(Vector3 pos)
  {
    GameObject clone_particle = (GameObject) null;
    if ((bool) (UnityEngine.Object) this.particle_1)
    {
      // A zero delay skips the yield, so the slot fires in the same frame as the previous one.
      if (this.particle_delay_1 != 0.0)
        yield return (object) new WaitForSeconds(this.particle_delay_1);
      if (this.particle_instanced)
      {
        // The offset is applied on Y only, and the clone uses world identity rotation whatever
        // this object's rotation is.
        clone_particle = (GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) this.particle_1, pos + new Vector3((float) 0, this.particle_offset_y_1, (float) 0), Quaternion.identity);
        // Turns on continuous emission on the fresh clone instead of emitting a single burst.
        clone_particle.particleEmitter.emit = true;
      }
      else
      {
        if (this.particle_set_pos)
          this.m_particle_1_transform.position = pos + new Vector3((float) 0, this.particle_offset_y_1, (float) 0);
        // Slot 1 in non-instanced mode always emits one burst, whether or not it was moved first.
        this.m_particle_1_emitter.Emit();
      }
    }
    if ((bool) (UnityEngine.Object) this.particle_2)
    {
      if (this.particle_delay_2 != 0.0)
        yield return (object) new WaitForSeconds(this.particle_delay_2);
      if (this.particle_instanced)
      {
        clone_particle = (GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) this.particle_2, pos + new Vector3((float) 0, this.particle_offset_y_2, (float) 0), Quaternion.identity);
        clone_particle.particleEmitter.emit = true;
      }
      else if (this.particle_set_pos)
      {
        // With set_pos, slots 2 to 4 move the object and then emit a burst; without it, they
        // switch on continuous emission where the object already stands.
        this.m_particle_2_transform.position = pos + new Vector3((float) 0, this.particle_offset_y_2, (float) 0);
        this.m_particle_2_emitter.Emit();
      }
      else
        this.m_particle_2_emitter.particleEmitter.emit = true;
    }
    if ((bool) (UnityEngine.Object) this.particle_3)
    {
      if (this.particle_delay_3 != 0.0)
        yield return (object) new WaitForSeconds(this.particle_delay_3);
      if (this.particle_instanced)
      {
        clone_particle = (GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) this.particle_3, pos + new Vector3((float) 0, this.particle_offset_y_3, (float) 0), Quaternion.identity);
        clone_particle.particleEmitter.emit = true;
      }
      else if (this.particle_set_pos)
      {
        this.m_particle_3_transform.position = pos + new Vector3((float) 0, this.particle_offset_y_3, (float) 0);
        this.m_particle_3_emitter.Emit();
      }
      else
        this.particle_3.particleEmitter.emit = true;
    }
    if ((bool) (UnityEngine.Object) this.particle_4)
    {
      if (this.particle_delay_4 != 0.0)
        yield return (object) new WaitForSeconds(this.particle_delay_4);
      if (this.particle_instanced)
      {
        clone_particle = (GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) this.particle_4, pos + new Vector3((float) 0, this.particle_offset_y_4, (float) 0), Quaternion.identity);
        clone_particle.particleEmitter.emit = true;
      }
      else if (this.particle_set_pos)
      {
        this.m_particle_4_transform.position = pos + new Vector3((float) 0, this.particle_offset_y_4, (float) 0);
        this.m_particle_4_emitter.Emit();
      }
      else
        this.particle_4.particleEmitter.emit = true;
    }
  }

  /// <summary>
  /// The two sound slots run in order, so sound_delay_2 counts from when sound 1 plays.
  /// </summary>
  public virtual IEnumerator ExplosionSound()
  {
    if ((bool) (UnityEngine.Object) this.sound_1)
    {
      if (this.sound_delay_1 != 0.0)
        yield return (object) new WaitForSeconds(this.sound_delay_1);
      // Stopping first restarts the clip from the beginning if it is still playing from an earlier
      // explosion.
      this.sound_1.Stop();
      if (this.randomize_pitch_1 != 0.0)
        this.sound_1.pitch = UnityEngine.Random.Range(1f - this.randomize_pitch_1, 1f + this.randomize_pitch_1);
      // Playback is skipped when the global listener volume is exactly 0, but the pitch is still
      // changed.
      if ((double) AudioListener.volume != 0.0)
        this.sound_1.Play();
    }
    if ((bool) (UnityEngine.Object) this.sound_2)
    {
      if (this.sound_delay_2 != 0.0)
        yield return (object) new WaitForSeconds(this.sound_delay_2);
      this.sound_2.Stop();
      if (this.randomize_pitch_2 != 0.0)
        this.sound_2.pitch = UnityEngine.Random.Range(1f - this.randomize_pitch_2, 1f + this.randomize_pitch_2);
      if ((double) AudioListener.volume != 0.0)
        this.sound_2.Play();
    }
  }

  public virtual void Main()
  {
  }
}
