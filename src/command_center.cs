/*
 * Runs a boss fight in phases. InitBoss turns on only the two cannons. Destroying a cannon
 * switches that side to its rocket. Once both sides have lost cannon and rocket, the engines and
 * the center weapon come on. Losing both engines sends OnDestroyMy and starts OnForcedDestroy,
 * which awards 1000 score and reports a level win eight seconds later. The alive flag blocks
 * collisions, updates and a second death once the boss is down.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class boss_vzducholod : MonoBehaviour
{
	public float speed = 6.0f;
	public float smooth = 2.0f;
	public float tiltAngle = 30.0f;
	public GameObject particle_explosion;
	public float health = 100.0f;
	public GameObject enemy_plane;
	public weapons cannon_left;
	public weapons cannon_right;
	public weapons rocket_left;
	public weapons rocket_right;
	public weapons weapon_center;
	public GameObject engine_left;
	public GameObject engine_right;
	public GameObject vrtula_left;
	public GameObject vrtula_right;
	public FollowCamera follow_camera;

	private Vector3 moveDirection = Vector3.zero;
	private float roll;
	private Vector3 start_position = Vector3.zero;

	private bool alive;
	private GameObject main_cam;

	/// <summary>
	/// Vzducholod health
	/// </summary>
	private float max_health = 100;

	/// <summary>
	/// Parts of vzducholod, which detroyed hisself and his engine
	/// </summary>
	private int destroyed_parts_cnt;

	private GUITexture gui_enemy_icon;
	private GUIText gui_talk;
	private int health_message_ix;

	public virtual void Awake()
	{
		start_position = transform.position;
		main_cam = Camera.main.gameObject;
		alive = true;
		max_health = health;
	}

	public virtual void Start()
	{
		weapon_center.SetOwnerTransform(transform);
	}

	public virtual void OnSpawn()
	{
		alive = true;
	}

	public virtual void OnCollisionEnter( Collision collisionInfo  )
	{
		if ( !alive )
		{
			return;
		}
		// Only contact with a child of enemy_plane counts. The boss sends 1000 to its own OnDamage
		// and 50 to the plane.
		if ( ( bool )collisionInfo.transform.parent && collisionInfo.transform.parent.gameObject == enemy_plane )
		{
			OnDamage( ( 1000 ) );
			enemy_plane.SendMessage( "OnDamage", 50 );
		}
	}

	public virtual void InitBoss()
	{
		// The fight starts with the cannons alone; rockets, engines and the center weapon stay off
		// until earlier parts fall.
		cannon_left.EnableShooting( true );
		cannon_right.EnableShooting( true );
		rocket_left.EnableShooting( false );
		rocket_right.EnableShooting( false );
		weapon_center.EnableShooting( false );
		rocket_left.gameObject.active = false;
		rocket_right.gameObject.active = false;
		engine_left.active = false;
		engine_right.active = false;
		if ( ( bool )follow_camera )
		{
			SendMessage( "SetFollowCamera", follow_camera );
		}
	}

	public virtual void Update()
	{
		if ( !alive )
		{
			return;
		}
		Vector3 dir = new Vector3( 0, 0, 1 );
		roll += moveDirection.x * Time.deltaTime * 100;
		var target_roll = -moveDirection.x * tiltAngle;
		var target_pitch = 0 * tiltAngle;
		Quaternion target_rot = Quaternion.Euler( transform.eulerAngles.x, transform.eulerAngles.y, target_roll );
	}

	public virtual IEnumerator OnForcedDestroy()
	{
		// This check keeps the score award and the level win from running twice.
		if ( !alive )
		{
			yield break;
		}
		alive = false;
		weapon_center.gameObject.active = false;
		player_controller.s_player.SendMessage( "OnAddScore", 1000 );
		yield return new WaitForSeconds( 8 );
		player_controller.s_player.SendMessage( "OnLevelWin" );
	}

	public virtual void OnDamage( float damage )
	{
	}

	public virtual void ShowEnemyText( string enemy_text )
	{
	}

	public virtual void CanonLeftDestroyed()
	{
		cannon_left.EnableShooting( false );
		rocket_left.gameObject.active = true;
		rocket_left.EnableShooting( true );
	}

	public virtual void CanonRightDestroyed()
	{
		cannon_right.EnableShooting( false );
		rocket_right.gameObject.active = true;
		rocket_right.EnableShooting( true );
	}

	public virtual void RocketLeftDestroyed()
	{
		rocket_left.EnableShooting( false );
		// The last phase starts only when the other side's cannon and rocket have both stopped;
		// this side's cannon stopped when its rocket came on. If the parts fall in the order left
		// cannon, left rocket, right cannon, right rocket, the engines open on the last call.
		if ( !cannon_right.IsShootingEnabled() && !rocket_right.IsShootingEnabled() )
		{
			engine_left.active = true;
			engine_right.active = true;
			weapon_center.gameObject.active = true;
			weapon_center.EnableShooting( true );
		}
	}

	public virtual void RocketRightDestroyed()
	{
		rocket_right.EnableShooting( false );
		if ( !cannon_left.IsShootingEnabled() && !rocket_left.IsShootingEnabled() )
		{
			engine_left.active = true;
			engine_right.active = true;
			weapon_center.gameObject.active = true;
			weapon_center.EnableShooting( true );
		}
	}

	public virtual void EngineLeftDestroyed()
	{
		engine_left.active = false;
		gameObject.SendMessage( "StopRotation", vrtula_left );
		// The boss dies only once both engines are down; the right engine's handler runs the same
		// check.
		if ( !engine_right.active )
		{
			gameObject.SendMessage( "OnDestroyMy" );
			StartCoroutine( OnForcedDestroy() );
		}
	}

	public virtual void EngineRightDestroyed()
	{
		engine_right.active = false;
		gameObject.SendMessage( "StopRotation", vrtula_right );
		if ( !engine_left.active )
		{
			gameObject.SendMessage( "OnDestroyMy" );
			StartCoroutine( OnForcedDestroy() );
		}
	}

	public virtual void Main()
	{
	}

}
