/*
 * Moves a pooled projectile, detects hits and plays its explosion. Awake disables the component,
 * so the bullet advances only when something calls UpdateInternal each frame. EmitBullet must run
 * first to place the bullet, pick its speed and arm the fuse and lifetime. UpdateInternal steers
 * the bullet and tests for hits before moving it: player-targeting masks use distance to the
 * player, and other masks use a raycast over the frame's step. Hits, fuse expiry and the height
 * trigger start the BulletHit coroutine, which spawns effects, sends damage and ends in
 * DeactivateBullet, returning the pool slot to BulletsManager. Static fields are scratch space
 * shared by all bullets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class bullet : MonoBehaviour
{
	public float speed = 6f;
	public float damage = 1f;
	public bool gravity;
	public GameObject particle_explosion;
	public GameObject particle_explosion_2;
	public AudioSource sound_explosion;
	public float hit_radius;
	public float explosion_timer;
	public float explosion_height;
	public float explosion_radius;
	public bool explode_player_height;
	public float camera_shake;
	public float follow_player;
	public float follow_delay;
	public float follow_stop_delay;
	public bool follow_next;
	public bool stop_on_hit = true;
	public LayerMask layer_mask = -1;
	public explosion explosion_ground;
	public explosion explosion_water;
	public Renderer renderer_obj;
	public bool follow_player_height;
	public bool billboard;
	public Vector3 rot_axis = Vector3.forward;
	public Transform rot_transform;
	public bool parent_cannon;
	public LightingBoltSimple lighting_bolt;
	public destroyable destroyable_obj;
	public bool locked_rotation;
	/// <summary>
	/// Flight direction. It can differ from the transform's forward, because locked_rotation,
	/// billboard and the pitch reset in EmitBullet change only the visible rotation.
	/// </summary>
	private Vector3 m_bullet_dir = Vector3.zero;
	/// <summary>
	/// Horizontal unit copy of the launch direction. It replaces m_bullet_dir while
	/// follow_player_height is set and nothing is being followed.
	/// </summary>
	private Vector3 m_bullet_dir_xz = Vector3.zero;
	private Transform m_enemy_to_follow;
	private float m_explosion_timer;
	private Transform m_transform;
	private float m_lifetime;
	private float m_speed;
	private Vector3 m_new_pos;
	private Vector3 m_spec_pos;
	/// <summary>
	/// True while BulletHit waits on the volumetric explosion; UpdateInternal does nothing at all
	/// during that time.
	/// </summary>
	private bool m_explosion_async;
	/// <summary>
	/// Pool slot in BulletsManager. The value -1 means no slot is held, so a slot is released at
	/// most once.
	/// </summary>
	private int m_bullet_ix = -1;
	private static Vector3 s_explosion_pos;
	private static GameObject s_clone_explosion;
	private static Ray s_bullet_ray;
	/// <summary>
	/// Holds the latest raycast result from any bullet. BulletHit uses its point as the volumetric
	/// explosion origin when a receiver is given.
	/// </summary>
	private static RaycastHit s_raycast_hit;
	private ExplosionVolumetric m_explosion_volumetric;
	/// <summary>
	/// UpdateInternal compares layer_mask against this exact value to choose player proximity
	/// checks instead of raycasts.
	/// </summary>
	public static int s_player_layer_mask = 1024;
	/// <summary>
	///  Internally calculated to align explosion and max lifetime
	/// </summary>
	private float m_max_lifetime = 1f;
	private Vector3 m_rot_axis = Vector3.forward;
	private static Vector3 s_player_dist;

	public virtual void Awake()
	{
		m_transform = transform;
		m_explosion_volumetric = ( ExplosionVolumetric )gameObject.GetComponent( typeof( ExplosionVolumetric ) );
		// Lifetime covers 200 units of travel but is never shorter than the fuse. Speed 6 gives
		// 33.3 s, and speed 40 with a 2 s timer gives max(5, 2) = 5 s. Speed 0 falls back to the
		// timer.
		m_max_lifetime = speed == 0 ? explosion_timer : Mathf.Max( 200f / speed, explosion_timer );
		// Scales the axis to degrees per second for Rotate, so Vector3.forward spins rot_transform
		// one full turn per second.
		m_rot_axis = rot_axis * 360f;
		// Stays disabled; the bullet is driven through UpdateInternal rather than engine
		// callbacks.
		enabled = false;
	}

	public virtual void EmitBullet( Transform sender_trans, Vector3 pos, Quaternion rot, int _bullet_ix )
	{
		// An absent sender stops the launch before anything is activated or moved.
		if ( ! ( bool )sender_trans )
		{
			return;
		}
		if ( ( bool )lighting_bolt )
		{
			lighting_bolt.target = sender_trans;
			lighting_bolt.PrepareBoltMovement();
		}
		gameObject.SetActiveRecursively( true );
		if ( parent_cannon )
		{
			m_transform.parent = sender_trans;
		}
		// Keeps the pre-launch rotation so that locked_rotation can restore it after the flight
		// direction has been taken from rot.
		Quaternion org_rot = new Quaternion();
		if ( locked_rotation )
		{
			org_rot = m_transform.rotation;
		}
		m_transform.position = pos;
		m_spec_pos = pos;
		m_transform.rotation = rot;
		m_explosion_async = false;
		m_bullet_ix = _bullet_ix;
		if ( ( bool )renderer_obj )
		{
			renderer_obj.enabled = true;
		}
		if ( ( bool )lighting_bolt )
		{
			lighting_bolt.StartCoroutine( lighting_bolt.StartBoltMovement() );
		}
		if ( gravity )
		{
			if ( gameObject.layer == 10 )
			{
				// Speed grows with the pitch's distance from 90 degrees: pitch 45 gives 2.6 * 45 =
				// 117. The pitch is then zeroed, so the direction captured below starts level and
				// the gravity step in UpdateInternal bends it downward.
				m_speed = 2.6f * Mathf.Abs( 90f - rot.eulerAngles.x );
				var target_roll = 0;
				Quaternion target_rot = m_transform.rotation;
				Vector3 tmp_vec = target_rot.eulerAngles;
				tmp_vec.x = target_roll;
				target_rot.eulerAngles = tmp_vec;
				m_transform.rotation = target_rot;
			}
			else
			{
				// Speed scales with depth distance from the camera and has a floor of 40. A
				// distance of 1000 gives 69.5, while 300 gives 20.85, which is raised to 40.
				m_speed = Mathf.Max( 40f, 0.0695f * Mathf.Abs( pos.z - camera_movement.s_camera_pos.z ) );
			}
		}
		else
		{
			m_speed = speed;
		}
		// Captured after the layer-10 pitch reset but before the non-homing reset below, so only
		// the first reset affects the flight path.
		m_bullet_dir = m_transform.forward;
		if ( follow_player_height )
		{
			m_bullet_dir_xz = m_bullet_dir;
			m_bullet_dir_xz.y = 0;
			m_bullet_dir_xz.Normalize();
		}
		// Only the visible pitch is flattened here, because m_bullet_dir already holds the aimed
		// direction.
		if ( follow_player == 0 )
		{
			var  target_roll = 0;
			Quaternion target_rot = m_transform.rotation;
			Vector3 tmp_vec = target_rot.eulerAngles;
			tmp_vec.x = target_roll;
			target_rot.eulerAngles = tmp_vec;
			m_transform.rotation = target_rot;
		}
		m_explosion_timer = explosion_timer;
		m_lifetime = m_max_lifetime;
		if ( locked_rotation )
		{
			m_transform.rotation = org_rot;
		}
		m_enemy_to_follow = null;
		// The coroutine picks the homing target after follow_delay; until then the bullet flies
		// straight.
		if ( follow_player != 0 )
		{
			StartCoroutine( DelayedEnemyToFollow() );
		}
		if ( ( bool )destroyable_obj )
		{
			destroyable_obj.gameObject.SendMessage( "OnSpawn", null, SendMessageOptions.DontRequireReceiver );
		}
	}

	public virtual void SetBulletIx( object _bullet_ix )
	{
		// The argument must be a boxed int; any other type throws InvalidCastException.
		m_bullet_ix = ( int )_bullet_ix;
	}

	public virtual void SetEnemyToFollow( Transform _enemy_to_follow )
	{
		m_enemy_to_follow = _enemy_to_follow;
	}

	public virtual IEnumerator DelayedEnemyToFollow()
	{
		if ( follow_delay != 0 )
		{
			yield return new WaitForSeconds( follow_delay );
		}
		// Bullets on layer 10 home on a random enemy, which is told about the bullet; all other
		// bullets home on the player.
		if ( gameObject.layer == 10 )
		{
			AssignEnemyToFollow();
		}
		else
		{
			m_enemy_to_follow = player_controller.s_player_transform;
		}
		// After follow_stop_delay homing ends and the bullet keeps its last direction. A layer-10
		// bullet tells its enemy to drop it first.
		if ( follow_stop_delay != 0 )
		{
			yield return new WaitForSeconds( follow_stop_delay );
			if ( ( bool )m_enemy_to_follow && gameObject.layer == 10 )
			{
				m_enemy_to_follow.SendMessage( "ClearFollowingBullet", this, SendMessageOptions.DontRequireReceiver );
			}
			m_enemy_to_follow = null;
		}
	}

	public virtual void AssignEnemyToFollow()
	{
		// If no enemy is returned, nothing is notified and the bullet is not steered.
		m_enemy_to_follow = globals.s_instance.GetRandomEnemyTransform( eActiveEnemyType.AET_ENEMY_ALL, null );
		if ( ( bool )m_enemy_to_follow )
		{
			m_enemy_to_follow.SendMessage( "SetFollowingBullet", this, SendMessageOptions.DontRequireReceiver );
		}
	}

	/// <param name="receiver">null for explosion on timer</param>
	public virtual IEnumerator BulletHit( GameObject receiver )
	{
		// For gravity bullets the effects spawn 3 units above the bullet; both particle prefabs
		// use the same placement.
		if ( ( bool )particle_explosion )
		{
			s_explosion_pos = m_transform.position;
			if ( gravity )
			{
				s_explosion_pos.y = s_explosion_pos.y + 3f;
			}
			s_clone_explosion = ( GameObject )UnityEngine.Object.Instantiate( particle_explosion, s_explosion_pos, Quaternion.identity );
			s_clone_explosion.particleEmitter.emit = true;
		}
		if ( ( bool )particle_explosion_2 )
		{
			s_explosion_pos = m_transform.position;
			if ( gravity )
			{
				s_explosion_pos.y = s_explosion_pos.y + 3f;
			}
			s_clone_explosion = ( GameObject )UnityEngine.Object.Instantiate( particle_explosion_2, s_explosion_pos, Quaternion.identity );
			s_clone_explosion.particleEmitter.emit = true;
		}
		// A receiver on layer 4 gets the water explosion. Every other case, including fuse
		// explosions with no receiver, falls to the ground explosion if one is set.
		if ( ( bool )explosion_water && ( bool )receiver && receiver.layer == 4 )
		{
			explosion_water.OnExplosion( m_transform.position );
		}
		else if ( ( bool )explosion_ground )
		{
			explosion_ground.OnExplosion( m_transform.position );
		}
		if ( ( bool )receiver )
		{
			receiver.SendMessage( "OnDamage", damage, SendMessageOptions.DontRequireReceiver );
		}
		if ( camera_shake > 0 )
		{
			camera_movement.StartShake( camera_shake );
		}
		if ( ( bool )m_enemy_to_follow )
		{
			m_enemy_to_follow.SendMessage( "ClearFollowingBullet", this, SendMessageOptions.DontRequireReceiver );
		}
		if ( ( bool )sound_explosion )
		{
			sound_explosion.Stop();
			sound_explosion.Play();
		}
		if ( explosion_radius > 0 )
		{
			// Player-targeting bullets damage the player with linear falloff. With damage 10,
			// radius 20 and distance 5, the player gets 10 * (1 - 5/20) = 7.5. At or beyond the
			// radius nothing is sent.
			if ( layer_mask.value == s_player_layer_mask )
			{
				float dist = Vector3.Distance( m_transform.position, player_controller.s_player_pos );
				if ( !( dist >= explosion_radius ) )
				{
					player_controller.s_player.SendMessage( "OnDamage", damage * ( 1f - dist / explosion_radius ) );
				}
			}
			else if ( ( bool )m_explosion_volumetric )
			{
				if ( ( bool )renderer_obj )
				{
					renderer_obj.enabled = false;
				}
				m_explosion_async = true;
				yield return m_explosion_volumetric.StartCoroutine( m_explosion_volumetric.DoExplosionVolumetric( ( bool )receiver ? s_raycast_hit.point : m_transform.position, receiver ) );
				m_explosion_async = false;
			}
		}
		// With stop_on_hit off, a bullet that hit something keeps flying. Fuse and height
		// explosions have no receiver, so they always end the bullet.
		if ( stop_on_hit || !( bool )receiver )
		{
			DeactivateBullet();
		}
	}

	public virtual void DeactivateBullet()
	{
		// Hits, fuse expiry and lifetime can all call this; resetting to -1 keeps the pool slot
		// from being released twice.
		if ( m_bullet_ix != -1 )
		{
			BulletsManager.DeactivateBullet( m_bullet_ix );
			m_bullet_ix = -1;
		}
		gameObject.SetActiveRecursively( false );
		// Detaches the bullet so that it is not carried along by its last sender while it waits in
		// the pool.
		if ( parent_cannon )
		{
			m_transform.parent = null;
		}
	}

	public virtual void UpdateInternal()
	{
		if ( m_explosion_async )
		{
			return;
		}
		if ( ( bool )m_enemy_to_follow )
		{
			Vector3 dir_to_enemy = m_enemy_to_follow.position - m_transform.position;
			// Each frame the bullet turns a fraction follow_player * deltaTime toward the target.
			// With follow_player 3 at 0.02 s, it turns 6 percent of the way.
			m_bullet_dir = Vector3.Slerp( m_bullet_dir, dir_to_enemy.normalized, follow_player * Time.deltaTime );
			m_transform.forward = m_bullet_dir;
		}
		else if ( follow_player_height )
		{
			Vector3 tmp_bdxz = m_bullet_dir_xz;
			// Keeps the heading level; height is adjusted separately after the move.
			m_bullet_dir = m_bullet_dir_xz;
		}
		if ( layer_mask.value == s_player_layer_mask )
		{
			s_player_dist = player_controller.s_player_pos - m_transform.position;
			// Inside hit_radius the player is hit directly. Otherwise any bullet within 7 units
			// (49 squared) counts as a hit, but only while time runs and the bullet moves, so
			// paused or stationary bullets don't trigger.
			if ( hit_radius != 0 && !( s_player_dist.sqrMagnitude >= hit_radius * hit_radius ) )
			{
				StartCoroutine( BulletHit( player_controller.s_player ) );
				return;
			}
			else if ( !( s_player_dist.sqrMagnitude >= 49f ) )
			{
				if ( Time.deltaTime != 0 && m_speed != 0 )
				{
					if ( gameObject.active )
					{
						StartCoroutine( BulletHit( player_controller.s_player ) );
					}
					else
					{
						DeactivateBullet();
					}
					return;
				}
			}
		}
		else if ( Time.deltaTime != 0 && m_speed != 0 && Physics.Raycast( m_transform.position, m_bullet_dir, out s_raycast_hit, m_speed * Time.deltaTime, ( int )layer_mask ) )
		{
			StartCoroutine( BulletHit( s_raycast_hit.collider.gameObject ) );
			return;
		}
		m_transform.position += m_bullet_dir * m_speed * Time.deltaTime;
		if ( follow_player_height )
		{
			// Each frame the bullet closes 2 * deltaTime of the gap to the player's height, which
			// is 4 percent at 0.02 s.
			float new_y = m_transform.position.y + ( player_controller.s_player_height - m_transform.position.y ) * 2f * Time.deltaTime;
			Vector3 tmp_vec10 = m_transform.position;
			tmp_vec10.y = new_y;
			m_transform.position = tmp_vec10;
		}
		if ( m_explosion_timer > 0 )
		{
			m_explosion_timer -= Time.deltaTime;
			// The fuse is clamped to 0 so it fires only once. An inactive object is simply
			// returned to the pool.
			if ( m_explosion_timer <= 0 )
			{
				m_explosion_timer = 0;
				if ( gameObject.active )
				{
					StartCoroutine( BulletHit( null ) );
				}
				else
				{
					DeactivateBullet();
				}
			}
		}
		if ( explode_player_height )
		{
			if ( m_transform.position.y > player_controller.s_player_height )
			{
				if ( gameObject.active )
				{
					StartCoroutine( BulletHit( null ) );
				}
				else
				{
					DeactivateBullet();
				}
			}
		}
		if ( billboard )
		{
			m_transform.rotation = Quaternion.LookRotation( camera_movement.s_camera_transform.up );
		}
		if ( ( bool )rot_transform )
		{
			rot_transform.Rotate( m_rot_axis * Time.deltaTime );
		}
		if ( gravity )
		{
			if ( gameObject.layer == 10 )
			{
				// Layer-10 shells tilt downward by 2.3 per second of direction and gain 9.81 units
				// per second of speed.
				m_bullet_dir.y -= 2.3f * Time.deltaTime;
				m_bullet_dir.Normalize();
				m_transform.rotation = Quaternion.LookRotation( m_bullet_dir );
				m_speed += 9.81f * Time.deltaTime;
			}
			else
			{
				// Dividing by speed bends the heading the way gravity of 9.81 would bend a
				// velocity of that size. At speed 40 and 0.02 s, y drops by 0.0049 before
				// renormalising.
				m_bullet_dir.y -= 9.81f * Time.deltaTime / m_speed;
				m_bullet_dir.Normalize();
				m_transform.rotation = Quaternion.LookRotation( m_bullet_dir );
			}
		}
		m_lifetime -= Time.deltaTime;
		// When lifetime runs out, the followed enemy is released before the bullet returns to the
		// pool.
		if ( !( m_lifetime >= 0 ) )
		{
			if ( ( bool )m_enemy_to_follow )
			{
				m_enemy_to_follow.SendMessage( "ClearFollowingBullet", this, SendMessageOptions.DontRequireReceiver );
			}
			DeactivateBullet();
		}
	}

	public virtual IEnumerator OnDestroyMy()
	{
		// Deactivation happens one frame after the call rather than at once.
		yield return null;
		DeactivateBullet();
	}

	public virtual void Main()
	{
	}

}
