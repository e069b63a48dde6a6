/*
 * Fires bullets from a set of cannon transforms, either in single volleys or in timed spread
 * bursts. Awake computes the timers and angle step. EnableShooting schedules OnCannonFire to
 * repeat after the first-shot delay. For spread weapons, OnCannonFire starts the SpreadCannonFire
 * coroutine, which steps the shared m_angle_offset across a fan and a rotation. CreateBullet reads
 * m_angle_offset and emits either from the particle emitter or through BulletsManager. Enemy
 * weapons aim at the player transform or project their muzzle onto the player plane. Bomb fire
 * runs as a separate coroutine with its own reload timer, reported to player_controller.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class weapons : MonoBehaviour
{
	public eBulletType bullet_type = eBulletType.BULLET_NONE;
		
	public BulletsManager bullet_canon_mng;
	public float bullet_speed;
	public Transform[] cannon_list;
	public float cannon_firerate = 8.0f;
	
	public bool cannon_autofire;
	
	public bool canon_use_pitch;
	public bool shoot_enemy_height = true;
	
	public bool shoot_to_enemy = true;
	
	public bool one_shot_per_cannon;
	
	public float spread_range_angle;	
	public float spread_range_offset;	
	public float spread_cnt;	
	public float spread_rot_angle;	
	public int spread_rot_axis_XYZ = 1; // 0=X, otherwise Y
	public float spread_rot_time;	
	public float spread_firerate;
	
	public float spread_pos_offset;
	public float spread_pos_angle_weight;
	
	public ParticleEmitter bullet_particle;
	public bool fixed_bullet_particler;
	public ParticleEmitter shoot_particle;	
	public ParticleEmitter[] shoot_particle_list;	
	
	public AudioSource shoot_sound;	
	public bool sound_only_first_bullet;
	public float first_shoot_delay = 1.0f;
	
	public Animation play_animation;
	
	/// <summary>
	/// Target to aim at; set only for non-player weapons with shoot_to_enemy. When null,
	/// CreateBullet fires along the cannon's own facing.
	/// </summary>
	private Transform m_enemy_plane = null;
	/// <summary>
	/// Seconds between OnCannonFire calls, 1/cannon_firerate: 8 gives 0.125 s. Also used as the
	/// bomb reload time.
	/// </summary>
	private float m_cannon_timer;	
	/// <summary>
	/// Loop counters kept as fields and shared by every firing loop. No loop yields inside its
	/// body, so a loop always finishes before another one can reuse them.
	/// </summary>
	private int ix;
	private int si;
	/// <summary>
	/// Next cannon to fire in one_shot_per_cannon mode; wraps back to 0 after the last cannon.
	/// </summary>
	private int m_cannon_ix;	
	private Transform m_owner_transform;	
	/// <summary>
	/// Yaw offset in degrees that CreateBullet adds to every bullet. Only the spread coroutine
	/// changes it; otherwise the last value stays.
	/// </summary>
	private float m_angle_offset;	
	/// <summary>
	/// Time left in the current spread burst. A nonzero value marks a burst as running, so
	/// OnCannonFire won't start another.
	/// </summary>
	private float m_spread_rot_time = 0.0f;
	/// <summary>
	/// Stays 1 unless spread_rot_time is positive.
	/// </summary>
	private float m_inv_spread_rot_time = 1f;
	/// <summary>
	/// Interval between shots inside a burst; 1 s unless spread_firerate is positive.
	/// </summary>
	private float	m_spread_cannon_timer = 1f;
	private float m_spread_rot_angle;	
	private bool	m_shooting_enabled;
	/// <summary>
	/// Angle step between neighbouring bullets of one fan.
	/// </summary>
	private float m_spread_angle_part;	
	private bool m_player_weapon;
	private Transform m_bullet_particle_transform;	
	/// <summary>
	/// Remaining bomb reload time; 0 means a bomb can be fired.
	/// </summary>
	private float m_bomb_reloading_timer;	
	private int m_cannon_cnt;
	private int m_shoot_particle_cnt;	
	/// <summary>
	/// Delay before the first OnCannonFire. OnSpawn and InitWeapon reset it from first_shoot_delay;
	/// SetShootDelay overrides it.
	/// </summary>
	private float m_first_shoot_delay = 1.0f;
	/// <summary>
	/// The emitter's own z velocity, restored after each temporary bullet_speed override.
	/// </summary>
	private float m_orig_bullet_speed;
	
	/// <summary>
	/// Static, so it is shared by every weapon instance: the last muzzle position computed by an
	/// enemy shot.
	/// </summary>
	public static Vector3 s_cannon_pos;
	public virtual void Awake()
	{
		// Layer 10 decides whether this is a player weapon. That choice selects the CreateBullet
		// branch and whether Start picks a target.
		m_player_weapon = gameObject.layer==10;
		// Runs before the lines below read bullet_particle, so anything it assigns there is
		// cached.
		if(!bullet_canon_mng && !bullet_particle)
			BulletSet.SetWeaponBullet(this);
		// spread_cnt 5 with a 60° range gives 15°, so bullets sit at +0, +15, …, +60 from the
		// start offset. A count of 0 or 1 gives 0.
		m_spread_angle_part = spread_cnt<=1 ? 0 : spread_range_angle / (spread_cnt-1);
		m_bullet_particle_transform = bullet_particle==null ? null : bullet_particle.transform;
		// A firerate of 0 yields an infinite interval.
		m_cannon_timer = 1.0f / cannon_firerate;
		if(spread_firerate>0) m_spread_cannon_timer = 1.0f / spread_firerate;		
		// Both lists must be assigned in the inspector before Awake runs.
		m_cannon_cnt = cannon_list.Length;		
		m_shoot_particle_cnt = shoot_particle_list.Length;
		m_first_shoot_delay = first_shoot_delay;
		m_orig_bullet_speed = bullet_particle ? bullet_particle.localVelocity.z : 0.0f;	
		
		if(spread_rot_time>0)
			m_inv_spread_rot_time = 1.0f / spread_rot_time;
		
	}
	
	public virtual void Start()
	{
		// player_controller.s_player_transform must already be set when Start runs.
		if(!m_player_weapon && shoot_to_enemy)
			m_enemy_plane = player_controller.s_player_transform;
	}
	
	public virtual void OnSpawn()
	{
		m_first_shoot_delay = first_shoot_delay;
		// Autofire weapons restart shooting on every spawn, using the delay reset just above.
		if(cannon_autofire)
			EnableShooting(true);
	}
	
	public virtual void InitWeapon()
	{
		m_first_shoot_delay = first_shoot_delay;
	}
	
	public virtual void OnDisable()
	{
		EnableShooting(false);
	}
	
	public virtual void OnDestroyMy()
	{
		EnableShooting(false);
		if(play_animation)
			play_animation.Stop();
	}
	
	public virtual void SetShootDelay(float _shoot_delay)
	{
		m_first_shoot_delay = _shoot_delay;
		// A running InvokeRepeating keeps its old timing, so it is restarted so the new delay
		// takes effect now. Clearing the burst time lets the first tick begin a fresh burst.
		if(m_shooting_enabled)
		{
			CancelInvoke("OnCannonFire");
			InvokeRepeating("OnCannonFire", m_first_shoot_delay, m_cannon_timer);
			m_spread_rot_time = 0;
		}
	}
	
	public virtual void SetFirerate(float _cannon_firerate)
	{
		// Takes effect only at the next schedule (EnableShooting or SetShootDelay), not on a
		// repeat that is already running.
		m_cannon_timer = 1.0f / _cannon_firerate;
	}
	public virtual void OnCannonFire()
	{
		// Spread mode needs a nonzero spread_cnt and a positive spread_rot_time. Ticks that arrive
		// while a burst is still running are skipped.
		if(spread_cnt != 0 && spread_rot_time>0)
		{
			if(m_spread_rot_time==0)
				StartCoroutine_Auto( SpreadCannonFire() );
		}
		else
		{
			// Stop then Play restarts the sound on every volley. Skipped while the global listener
			// volume is 0.
			if(shoot_sound && AudioListener.volume != 0)
			{		
				shoot_sound.Stop();
				shoot_sound.Play();		
			}
			// Fires one cannon per tick in turn: with 3 cannons the order is 0,1,2,0,… A shoot
			// particle plays only if the list has an entry at that index.
			if(one_shot_per_cannon)
			{	
				if(m_cannon_ix<m_shoot_particle_cnt)
					shoot_particle_list[m_cannon_ix].Emit(1);
				if(m_cannon_ix<m_cannon_cnt)
					CreateBullet(cannon_list[m_cannon_ix]);
				m_cannon_ix++;
				if(m_cannon_ix>=m_cannon_cnt)
					m_cannon_ix = 0;				
			}
			else
			{
				// A single shared shoot_particle takes priority over the per-cannon list.
				if(shoot_particle)
				{
					shoot_particle.Emit(1); // 全部
				}
				else if(m_shoot_particle_cnt != 0) // 個別
				{
					for(ix=0; ix<m_shoot_particle_cnt; ix++)
					{			
						shoot_particle_list[ix].Emit(1);		
					}							
				}
				// m_angle_offset is not reset here, so these bullets use whatever offset was set
				// last.
				for(ix=0; ix<m_cannon_cnt; ix++)
				{			
					CreateBullet(cannon_list[ix]);		
				}						
			}			
		}
	}
	
	public virtual void ResetCannonTimer()
	{
		// Only later schedules are affected; a running repeat keeps its interval.
		m_cannon_timer = 0;
	}
	public virtual IEnumerator SpreadCannonFire()
	{
		// With sound_only_first_bullet, the sound plays once per burst here instead of once per
		// shot below.
		if(sound_only_first_bullet && shoot_sound && AudioListener.volume != 0)
		{		
			shoot_sound.Stop();
			shoot_sound.Play();		
		}
		m_spread_rot_time = spread_rot_time;
		m_spread_rot_angle = 0;
		if(play_animation)
		{
			play_animation.Play();
			foreach(AnimationState anim_state in play_animation)
			{
				// Scales the clip to span the burst: a 2 s clip over a 0.5 s burst plays at speed
				// 4.
				anim_state.speed = play_animation.clip.length / spread_rot_time;
			}
		}
		
		// A fixed particler emits continuously for the whole burst instead of firing discrete
		// shots.
		if(fixed_bullet_particler && bullet_particle)
		{
			bullet_particle.emit = true;
			yield return new WaitForSeconds(m_spread_rot_time);
			m_spread_rot_time = 0;
			bullet_particle.emit = false;
		}
		else
		{
			// Starts at 0, so the first shot fires on the first frame.
			var temp_cannon_timer = 0.0f;
			while(m_spread_rot_time>0)
			{
				temp_cannon_timer = Mathf.Max(temp_cannon_timer-Time.deltaTime, 0);
				if(temp_cannon_timer==0)
				{
					// Each shot takes one interval off the remaining time, not the real time
					// elapsed. With a 1 s burst and 0.25 s interval the remaining time goes 0.75,
					// 0.5, 0.25, 0, giving four shots.
					m_spread_rot_time = Mathf.Max(m_spread_rot_time-m_spread_cannon_timer, 0);
					// The rotation grows toward the full spread_rot_angle. With 90° the shots
					// above sit at 22.5°, 45°, 67.5° and 90°.
					m_spread_rot_angle = spread_rot_angle*(1-m_spread_rot_time*m_inv_spread_rot_time);
					if(shoot_sound && !sound_only_first_bullet && AudioListener.volume != 0)
					{		
						shoot_sound.Stop();
						shoot_sound.Play();		
					}
						
					temp_cannon_timer = m_spread_cannon_timer;
					// Each shot's fan starts at spread_range_offset plus the current rotation,
					// then steps by m_spread_angle_part per bullet.
					m_angle_offset = spread_range_offset+m_spread_rot_angle;
			
					if(one_shot_per_cannon)
					{	
						if(m_cannon_ix<m_shoot_particle_cnt)
							shoot_particle_list[m_cannon_ix].Emit(1);
						if(m_cannon_ix<m_cannon_cnt)
						{		
							for(si=0; si<spread_cnt; si++)
							{			
								CreateBullet(cannon_list[m_cannon_ix]);		
								m_angle_offset += m_spread_angle_part;							
							}						
						}
						m_cannon_ix++;
						if(m_cannon_ix>=m_cannon_cnt)
							m_cannon_ix = 0;				
					}
					else
					{

						if(shoot_particle)
						{
							shoot_particle.Emit(1); // 全部
						}
						else if(m_shoot_particle_cnt != 0) // 個別
						{
							for(ix=0; ix<m_shoot_particle_cnt; ix++)
							{
								shoot_particle_list[ix].Emit(1);		
							}
						}
						// For each fan step, every cannon fires at the same offset.
						for(si=0; si<spread_cnt; si++)
						{
				
							for(ix=0; ix<m_cannon_cnt; ix++)
							{			
								CreateBullet(cannon_list[ix]);		
							}
							m_angle_offset += m_spread_angle_part;
						}
					}
				}
				// Waits one frame, so shot timing rounds up to frame boundaries.
				yield return null;
			}
		}
	}
	public virtual IEnumerator OnBombFire(Quaternion bomb_rot)
	{
		// Ignored while reloading. Must be started with StartCoroutine.
		if(m_bomb_reloading_timer!=0)
			yield break;
		for(ix=0; ix<m_cannon_cnt; ix++)
		{
			
			CreateBombBullet(cannon_list[ix], bomb_rot);
					
		}	
		// Reload lasts one cannon interval and counts down each frame while the reload bar is
		// updated.
		m_bomb_reloading_timer = m_cannon_timer;
		player_controller.s_instance.ShowBombReloadBar(true);
		while(m_bomb_reloading_timer!=0)
		{
			m_bomb_reloading_timer = Mathf.Max(m_bomb_reloading_timer-Time.deltaTime, 0);
			player_controller.s_instance.UpdateBombReloadBar();
			yield return null;
		}
		player_controller.s_instance.ShowBombReloadBar(false);
	}
	
	public virtual void SetOwnerTransform(Transform owner_transform)
	{
		m_owner_transform = owner_transform;
	}
	
	public virtual void CreateBullet(Transform cannon_transform)
	{
		if(m_player_weapon)
		{	
			if(bullet_particle)
			{
				// Player shots move the shared emitter onto the cannon and turn it by the offset
				// around local Y before emitting.
				m_bullet_particle_transform.position = cannon_transform.position;
				m_bullet_particle_transform.rotation = cannon_transform.rotation * Quaternion.Euler(0, m_angle_offset, 0);
				bullet_particle.Emit(1);
			}
			else
				bullet_canon_mng.EmitBullet(cannon_transform, cannon_transform.position, Quaternion.Euler(0, cannon_transform.rotation.eulerAngles.y+m_angle_offset, 0));
		}
		else
		{
			if(!cannon_transform)
				return;
			// Default muzzle position; the branches below may replace it.
			s_cannon_pos = cannon_transform.position;
			// Casts a ray from the camera through the cannon onto the player plane and spawns the
			// bullet at the hit point. If the ray misses, nothing is emitted.
			if(canon_use_pitch)
			{
				var ray = new Ray();			
				Vector3 v;
				float dist;
				if(m_enemy_plane)
				{
					ray.origin = camera_movement.s_camera_pos;
					v = cannon_transform.position - ray.origin;
					v.Normalize();
					ray.direction = v;
					if(player_controller.s_player_plane.Raycast(ray, out dist))
					{
						s_cannon_pos = ray.GetPoint(dist);
						var dir = m_enemy_plane.position - s_cannon_pos;
						if(bullet_particle)
							dir.z += camera_movement.s_speed * dir.magnitude / (bullet_speed != 0 ? bullet_speed : bullet_particle.localVelocity.z);
						var rot = new Quaternion();
						rot.SetLookRotation(dir);
						if(bullet_particle)
						{
							// Places the bullet on a circle of radius spread_pos_offset, at angle
							// yaw+offset. The facing turns by offset × spread_pos_angle_weight:
							// weight 0 gives parallel bullets, weight 1 a full fan.
							if(spread_pos_offset != 0.0f)
							{
							
							var angle_y = rot.eulerAngles.y;
							var t = Mathf.Deg2Rad * (angle_y + m_angle_offset);
							m_bullet_particle_transform.position = s_cannon_pos + spread_pos_offset*new Vector3(Mathf.Sin(t), 0, Mathf.Cos(t));
							m_bullet_particle_transform.rotation = Quaternion.Euler(0, angle_y+m_angle_offset*spread_pos_angle_weight, 0);							
							}
							else
							{
							m_bullet_particle_transform.position = s_cannon_pos;
							m_bullet_particle_transform.rotation = Quaternion.Euler(0, rot.eulerAngles.y+m_angle_offset, 0);							
							}
							bullet_particle.gameObject.active = true;
							
							// The z velocity is overridden for this one particle and then
							// restored, so other shots keep the emitter's own speed.
							if(bullet_speed != 0)
							{
								var velocity = bullet_particle.localVelocity;
								velocity.z = bullet_speed;
								bullet_particle.localVelocity = velocity;
								bullet_particle.Emit(1);
								velocity = bullet_particle.localVelocity;
								velocity.z = m_orig_bullet_speed;
								bullet_particle.localVelocity = velocity;
							}
							else
								bullet_particle.Emit(1);
						}
						else
							bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, Quaternion.Euler(0, rot.eulerAngles.y+m_angle_offset, 0));
					}
				}
				else
				{
					// With no target the same projection is used, but bullets follow the cannon's
					// yaw.
					ray.origin = camera_movement.s_camera_pos;
					v = cannon_transform.position - ray.origin;
					v.Normalize();
					ray.direction = v;
					if(player_controller.s_player_plane.Raycast(ray, out dist))
					{
						s_cannon_pos = ray.GetPoint(dist);
						if(bullet_particle)
						{
							if(spread_pos_offset != 0.0f)
							{
							var angle_y = cannon_transform.rotation.eulerAngles.y ;
							var t = Mathf.Deg2Rad * (angle_y + m_angle_offset);
							m_bullet_particle_transform.position = s_cannon_pos + spread_pos_offset*new Vector3(Mathf.Sin(t), 0, Mathf.Cos(t));
							m_bullet_particle_transform.rotation = Quaternion.Euler(0, angle_y+m_angle_offset*spread_pos_angle_weight, 0);
							}
							else
							{
							m_bullet_particle_transform.position = s_cannon_pos;
							m_bullet_particle_transform.rotation = Quaternion.Euler(0, cannon_transform.rotation.eulerAngles.y+m_angle_offset, 0);
							}
							bullet_particle.gameObject.active = true;
							
							if(bullet_speed != 0)
							{
								var velocity = bullet_particle.localVelocity;
								velocity.z = bullet_speed;
								bullet_particle.localVelocity = velocity;
								bullet_particle.Emit(1);
								velocity = bullet_particle.localVelocity;
								velocity.z = m_orig_bullet_speed;
								bullet_particle.localVelocity = velocity;
							}
							else
								bullet_particle.Emit(1);
						}
						else
							bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, Quaternion.Euler(0, cannon_transform.rotation.eulerAngles.y+m_angle_offset, 0));
					}
				}

			}
			else
			{
				// Flattens the muzzle to the player's height.
				if(shoot_enemy_height)
					s_cannon_pos.y = player_controller.s_player_height;
				if(m_enemy_plane)
				{
					// Aims from the cannon itself, not from the flattened muzzle position.
					var dir = m_enemy_plane.position - cannon_transform.position;
					if(bullet_particle)
						dir.z += camera_movement.s_speed * dir.magnitude / (bullet_speed != 0 ? bullet_speed : bullet_particle.localVelocity.z);
					
					dir.Normalize();
					var rot = new Quaternion();
					rot.SetLookRotation(dir);
					if(bullet_particle)
					{
						if(spread_pos_offset != 0.0f)
						{
						var angle_y = rot.eulerAngles.y;
						var t = Mathf.Deg2Rad * (angle_y + m_angle_offset);
						m_bullet_particle_transform.position = s_cannon_pos + spread_pos_offset*new Vector3(Mathf.Sin(t), 0, Mathf.Cos(t));
						m_bullet_particle_transform.rotation = Quaternion.Euler(0, angle_y+m_angle_offset*spread_pos_angle_weight, 0);							
						}
						else
						{
						m_bullet_particle_transform.position = s_cannon_pos;
						m_bullet_particle_transform.rotation = Quaternion.Euler(0, rot.eulerAngles.y+m_angle_offset, 0);						
						}
						bullet_particle.gameObject.active = true;
						
						if(bullet_speed != 0)
						{
							var velocity = bullet_particle.localVelocity;
							velocity.z = bullet_speed;
							bullet_particle.localVelocity = velocity;
							bullet_particle.Emit(1);
							velocity = bullet_particle.localVelocity;
							velocity.z = m_orig_bullet_speed;
							bullet_particle.localVelocity = velocity;
						}
						else
							bullet_particle.Emit(1);
					}
					else
					bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, Quaternion.Euler(0, rot.eulerAngles.y+m_angle_offset, 0));
				}
				else if(bullet_particle)
				{
					if(spread_pos_offset != 0.0f)
					{
					var angle_y = cannon_transform.rotation.eulerAngles.y;
					var t = Mathf.Deg2Rad * (angle_y + m_angle_offset);
					m_bullet_particle_transform.position = s_cannon_pos + spread_pos_offset*new Vector3(Mathf.Sin(t), 0, Mathf.Cos(t));
					m_bullet_particle_transform.rotation = Quaternion.Euler(0, angle_y+m_angle_offset*spread_pos_angle_weight, 0);
					}
					else
					{
					m_bullet_particle_transform.position = s_cannon_pos;
					m_bullet_particle_transform.rotation = Quaternion.Euler(0, cannon_transform.rotation.eulerAngles.y+m_angle_offset, 0);
					}
					bullet_particle.gameObject.active = true;
					
					if(bullet_speed != 0)
					{
						var velocity = bullet_particle.localVelocity;
						velocity.z = bullet_speed;
						bullet_particle.localVelocity = velocity;
						bullet_particle.Emit(1);
						velocity = bullet_particle.localVelocity;
						velocity.z = m_orig_bullet_speed;
						bullet_particle.localVelocity = velocity;
					}
					else
						bullet_particle.Emit(1);
				}
				else if(shoot_enemy_height)
					bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, Quaternion.Euler(0, cannon_transform.rotation.eulerAngles.y+m_angle_offset, 0));
				else
				{	
					// Applies the full cannon rotation turned by the offset around Y, or around X
					// when spread_rot_axis_XYZ is 0.
					var rot = (spread_rot_axis_XYZ!=0) ? Quaternion.Euler(0, m_angle_offset, 0) : Quaternion.Euler(m_angle_offset, 0, 0);
					bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, cannon_transform.rotation*rot);
				}
			}
		}
	}

	public virtual void CreateBombBullet(Transform cannon_transform, Quaternion bomb_rot)
	{
		// Bombs always go through bullet_canon_mng, even when bullet_particle is set.
		bullet_canon_mng.EmitBullet(cannon_transform, cannon_transform.position, bomb_rot);
	}
	
	public virtual void EnableShooting(bool _enable)
	{
		// Repeated calls with the same value do nothing.
		if(m_shooting_enabled==_enable)
		{
			return;
		}
		// Enabling an inactive object is ignored and the flag stays false, so a later call can try
		// again.
		if(_enable && !gameObject.active)
		{
			return;
		}
		m_shooting_enabled = _enable;
		if(m_shooting_enabled)
		{
			InvokeRepeating("OnCannonFire", m_first_shoot_delay, m_cannon_timer);
			// Cleared so the first tick can start a burst.
			m_spread_rot_time = 0;
		}
		else
		{
			CancelInvoke("OnCannonFire");
			if(spread_cnt != 0 && spread_rot_time>0)
			{
				// Stops the burst coroutine and switches off a continuously emitting particler.
				StopAllCoroutines();
				m_spread_rot_time = 0;
				if(fixed_bullet_particler && bullet_particle)
					bullet_particle.emit = false;			
			}
		}
	}
	
	public virtual void OnEnableShooting()
	{
		EnableShooting(true);
	}
	
	public virtual void OnDisableShooting()
	{
		EnableShooting(false);
	}

	public virtual bool IsShootingEnabled()
	{ 
		return m_shooting_enabled;
	}	
	
	public virtual bool IsBombReloading()
	{
		// True until OnBombFire's countdown reaches 0.
		return m_bomb_reloading_timer!=0;
	}		
	
	public virtual float GetBombReloadTimer()
	{
		return m_bomb_reloading_timer;
	}		
}
