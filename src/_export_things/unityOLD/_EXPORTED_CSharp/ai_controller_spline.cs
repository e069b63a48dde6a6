/*
 * Drives one enemy unit, mainly while it follows a path, and through its dogfight and death. Awake
 * caches components and fills a 12-slot weapon table, PrefabInit can fill empty slots from a
 * weapon set, and InternalInit creates a helper dogfight transform for airplanes and the
 * Hindenburg type; OnSpawn resets per-spawn state and registers the enemy. Each frame
 * LateUpdateInternal spins airscrews, places the shadow, updates turrets and, during a dogfight,
 * runs DogFightUpdate. DogFightUpdate steers the helper transform toward the player, eases the
 * real transform toward it and starts maneuver coroutines that share m_dog_move_type and
 * m_dog_move_timer. Death runs OnDestroyMy, then DoDestruct, and ends in deactivation;
 * OnTriggerEnter ends a fall when the wreck hits terrain or water.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class ai_controller_spline : MonoBehaviour
{
	/// <summary>
	/// Explosion prefab instantiated at this position, with its emitter switched on, when
	/// OnDestroyMy runs.
	/// </summary>
	public GameObject				particle_explosion;
	public AudioSource				sound_explosion;
	public GameObject 				particle_flames;
	/// <summary>
	/// The shadow stays at a fixed world height: LateUpdateInternal puts it at position plus
	/// shadow_offset but replaces y with shadow_offset.y, so an offset y of 0 turns the
	/// repositioning off.
	/// </summary>
	public Transform				shadow;
	public Vector3					shadow_offset = Vector3.zero;
	
	/// <summary>
	/// When nonzero, DoDestruct waits this many seconds before deactivating, and OnTriggerEnter no
	/// longer ends the fall on impact; when zero, a forced delayed destroy waits 5 s instead.
	/// </summary>
	public float					delayed_destroy_time;
	
	/// <summary>
	/// Replaced in Awake by the shared set for explosion_set_type whenever that type is not
	/// EXPLOSION_SET_NONE.
	/// </summary>
	public ExplosionSet				explosion_set				= null;
	public eExplosionSetType		explosion_set_type			= eExplosionSetType.EXPLOSION_SET_NONE;

	/// <summary>
	/// Smoke prefab spawned only when m_force_delayed_destroy is set at death; fall_always sets
	/// that flag on every spawn.
	/// </summary>
	public GameObject				falling_particle				= null;
	public bool						fall_always						= false;
	
	/// <summary>
	/// When true, DoDestruct stops after lighting the flames, so the object stays active, and
	/// OnTriggerEnter ignores impacts.
	/// </summary>
	public bool						keep_active_on_destroy			= false;
	
	/// <summary>
	/// Every turret is forwarded init, spawn, shoot delay, activation delay, per-frame update and
	/// path-destroy calls from the matching methods here.
	/// </summary>
	public turret_controller[]		turret_list;
	
	// predefined weapon sets
	public weapons					weapons_default					= null;	
	/// <summary>
	/// The slot order here is the index order used by InitWeapons, and that index is the integer
	/// value of EnemyWeaponType.
	/// </summary>
	public weapons					weapons_cannon_1				= null;
	public weapons					weapons_cannon_2				= null;
	public weapons					weapons_cannon_3				= null;
	public weapons					weapons_cannon_1_fast			= null;
	public weapons					weapons_cannon_2_fast			= null;
	public weapons					weapons_cannon_3_fast			= null;
	public weapons					weapons_special_1				= null;
	public weapons					weapons_special_2				= null;
	public weapons					weapons_special_3				= null;
	public weapons					weapons_special_4				= null;
	public weapons					weapons_special_5				= null;

	public Transform[]				airscrew_list;					// airscrew transforms
	/// <summary>
	/// Multiplied by 360 into m_airscrew_rot_axis, so a unit axis spins the airscrews once per
	/// second (360 degrees per second).
	/// </summary>
	public Vector3					airscrew_rot_axis 				= Vector3.forward;	
	public Transform[]				pin_list;
	
	private Transform				m_transform;
	private EnemyInfo				m_enemy_info;
	
	/// <summary>
	/// Parented to this transform during a fall, then stopped and detached on impact or at the end
	/// of DoDestruct.
	/// </summary>
	private GameObject				m_falling_particle_inst;
	
	private ExplosionVolumetric		m_explosion_volumetric;
	/// <summary>
	/// Set while the volumetric explosion coroutine runs, so further trigger contacts during that
	/// wait do not start it again; OnSpawn clears it.
	/// </summary>
	private bool 					m_explosion_async				= false;
		

	/// <summary>
	/// Helper transform created in InternalInit as a sibling of this transform; dogfight code
	/// steers it, and the real rotation is eased toward it each frame. It stays null for
	/// non-enemies and non-airplanes, and StartDogFight then forces DFT_NONE.
	/// </summary>
	private Transform				m_dogfight_transform;
	private GameObject				m_dogfight_object;

	private float					roll;
	/// <summary>
	/// Cleared once by OnDestroyMy, which uses it to ignore repeated kills; coroutine loops also
	/// stop when it goes false.
	/// </summary>
	private bool 					alive;
	private weapons					active_weapons;
	private float 					m_shoots_delay;			
	/// <summary>
	/// Filled by InitWeapons: index 0 holds the default weapon, 1-6 the cannons and 7-11 the
	/// specials, in declaration order.
	/// </summary>
	private weapons[]				m_weapons_list					= new weapons[12];
	private Vector3					m_airscrew_rot_axis								= Vector3.forward;

	/// <summary>
	/// -1 means not registered in the global enemy list; any other value is the index returned by
	/// AddEnemy.
	/// </summary>
	private int 					enemy_list_ix			= -1;
	
	/// <summary>
	/// At most two homing bullets and one turret are tracked as targeting this enemy, so they can
	/// retarget when it is removed.
	/// </summary>
	private bullet 					following_bullet 		= null;
	private bullet 					following_bullet2		= null;
	private GameObject 				following_turret		= null;

	/// <summary>
	/// Shots left in the current series and the shots per second; AutoFireWeapons waits
	/// 1/m_shoots_firerate seconds between shots.
	/// </summary>
	private int						m_shoots_cnt			= 0;			
	private int 					m_shoots_firerate 		= 1;

	/// <summary>
	/// Makes death use the falling path (sound, smoke, delayed deactivation) even when
	/// delayed_destroy_time is 0.
	/// </summary>
	private bool					m_force_delayed_destroy = false;
		
	private eDogFightType			m_dog_fight_type				= eDogFightType.DFT_NONE;
	private float 					m_dog_fight_time				= 0;			
	private float					m_dog_fight_start_delay 		= 0;
	private Vector3 				m_dog_fight_dir					= Vector3.zero;
	private float 					m_dog_tilt_angle				= 0;
	private eDogMoveType 			m_dog_move_type					= eDogMoveType.DOG_MOVE_NORMAL;
	private float					m_dog_move_timer				= 0;
	/// <summary>
	/// Set to 2 by DoDestruct in a dogfight, so LateUpdateInternal runs two more dogfight updates
	/// after death before stopping.
	/// </summary>
	private int						m_dog_destroyed_frames			= 0;
	
	/// <summary>
	/// Airplane defaults; StartDogFight and InternalInit replace them for kamikaze and Hindenburg
	/// types.
	/// </summary>
	private float 					m_dog_speed									= 30.0f;			
	private float					m_dog_tilt_angle_max						= 60.0f;
	private float					m_dog_angle_speed							= 4.0f;
	
	/// <summary>
	/// Shared by all instances, so facing-away airplanes alternate between a loop and a forward run
	/// across the whole game.
	/// </summary>
	public static int				s_dog_loops_cnt				= 0;
	
	/// <summary>
	/// Static scratch vector reused for shadow placement.
	/// </summary>
	private static Vector3			s_shadow_pos;

	/// <summary>
	/// Angle in degrees between the helper forward and the wanted direction, measured before each
	/// turn step; DogFightUpdate uses it as the fire cone.
	/// </summary>
	private float					m_angle_to_target;

	// debug helpers
	Quaternion 						m_start_rotation							= Quaternion.identity;		
	Quaternion						m_end_rotation								= Quaternion.identity;
	/// <summary>
	/// Filled by the obstacle raycast in DogFightUpdate and read by DogFightAvoid, which starts in
	/// the same frame.
	/// </summary>
	RaycastHit						m_raycast_hit;		
	/// <summary>
	/// Helper forward before this frame's turn; the angle from it gives the turn rate used for
	/// tilt.
	/// </summary>
	Vector3							m_prev_dir;		
	
	
	public virtual void Awake()
	{
		m_transform									= transform;
		alive										= true;

		// init
		InitWeapons();
		
		
		// get Explosion volumetric
		m_explosion_volumetric				= (ExplosionVolumetric) gameObject.GetComponent(typeof(ExplosionVolumetric));

		// clear data
		enemy_list_ix							= -1;
		following_bullet						= null;
		following_bullet2						= null;
		following_turret						= null;
		
		m_shoots_cnt							= 0;
		m_shoots_firerate						= 1;

		// Enemy info is looked up on the root object, so this component can sit on a child of the
		// enemy.
		m_enemy_info 							= (EnemyInfo) m_transform.root.gameObject.GetComponent(typeof(EnemyInfo));

		// get Explosion set
		if (explosion_set_type != eExplosionSetType.EXPLOSION_SET_NONE)
			explosion_set = ExplosionSetList.GetExplosionSet(explosion_set_type);
		
		// Converted to degrees per second here and again in OnSpawn, because the spin decays to
		// near zero after death.
		m_airscrew_rot_axis					= airscrew_rot_axis* 360;
	}

	public virtual void InternalInit()
	{
		// Must run before StartDogFight, which refuses to start a dogfight while no helper
		// transform exists.
		if (m_enemy_info)			// dogfight only for enemies
		{			
			if (m_enemy_info.IsAirplane() || m_enemy_info.GetEnemyType() == eEnemyType.ET_HINDENBURG)
			{
				// initialize additional parent transform for dogfight rotations
				m_dogfight_object						= new GameObject();
				m_dogfight_transform 					= m_dogfight_object.transform;
				// Giving the helper the same parent as this transform puts both rotations in the
				// same parent space.
				m_dogfight_transform.parent				= m_transform.parent;

				// The Hindenburg gets a smaller bank, lower speed and slower turning, the same
				// values StartDogFight sets for DFT_HINDENBURG.
				if(m_enemy_info.GetEnemyType() == eEnemyType.ET_HINDENBURG)
				{
					m_dog_tilt_angle_max				= 30.0f;
					m_dog_speed							= 15.0f;
					m_dog_angle_speed 					= 1.0f;
				}
			}
		}

		// init turrets
		if (turret_list.Length != 0)
		{
			for(var i = 0; i < turret_list.Length; i++)
				turret_list[i].InternalInit();
		}

	}

	public virtual void InitWeapons()
	{
		// Falls back to a weapons component on the same object when no default was assigned.
		if (!weapons_default)
			weapons_default 		= (weapons) gameObject.GetComponent(typeof(weapons));
		
		m_weapons_list[0]			= weapons_default;	
		m_weapons_list[1]			= weapons_cannon_1;	
		m_weapons_list[2]			= weapons_cannon_2;
		m_weapons_list[3]			= weapons_cannon_3;
		m_weapons_list[4]			= weapons_cannon_1_fast;
		m_weapons_list[5]			= weapons_cannon_2_fast;
		m_weapons_list[6]			= weapons_cannon_3_fast;
		m_weapons_list[7]			= weapons_special_1;
		m_weapons_list[8]			= weapons_special_2;
		m_weapons_list[9]			= weapons_special_3;
		m_weapons_list[10]			= weapons_special_4;
		m_weapons_list[11]			= weapons_special_5;
	}

	public virtual void PrefabInit()
	{
 		// Without a WeaponsDef or a matching weapon set, the assigned slots and the table from
 		// Awake stay unchanged.
 		WeaponsDef 					weapons_def = (WeaponsDef) gameObject.GetComponent(typeof(WeaponsDef));
		if (!weapons_def)
			return;
		
		// get weapon set
		WeaponSet					wp_set = WeaponSetList.GetWeaponSet(weapons_def.weapon_set_type);
		if (!wp_set)
			return;
			
		// A temporary copy of the set is created so its weapons can be set up for this enemy; only
		// slots left empty are filled from it below.
		GameObject	wp_set_instance		= (GameObject) Instantiate(wp_set.gameObject, m_transform.position, Quaternion.identity);
		WeaponSet	wp_set_script		= (WeaponSet) wp_set_instance.GetComponent(typeof(WeaponSet));
		weapons_def.SetWeaponSet(wp_set_script);
	
		// init all weapon sets
		weapons_def.PrefabInit(m_transform);
		
		// add default weapons from weapon set
		if (!weapons_default)
			weapons_default 		= wp_set_script.weapons_default;

		if (!weapons_cannon_1)
			weapons_cannon_1		= wp_set_script.weapons_cannon_1;

		if (!weapons_cannon_2)
			weapons_cannon_2 		= wp_set_script.weapons_cannon_2;

		if (!weapons_cannon_3)
			weapons_cannon_3 		= wp_set_script.weapons_cannon_3;

		if (!weapons_cannon_1_fast)
			weapons_cannon_1_fast	= wp_set_script.weapons_cannon_1_fast;

		if (!weapons_cannon_2_fast)
			weapons_cannon_2_fast	= wp_set_script.weapons_cannon_2_fast;

		if (!weapons_cannon_3_fast)
			weapons_cannon_3_fast	= wp_set_script.weapons_cannon_3_fast;
		
		if (!weapons_special_1)
			weapons_special_1		= wp_set_script.weapons_special_1;
		
		if (!weapons_special_2)
			weapons_special_2		= wp_set_script.weapons_special_2;

		if (!weapons_special_3)
			weapons_special_3		= wp_set_script.weapons_special_3;

		if (!weapons_special_4)
			weapons_special_4		= wp_set_script.weapons_special_4;

		if (!weapons_special_5)
			weapons_special_5		= wp_set_script.weapons_special_5;
						
		// destroy weapons set instance
		Destroy(wp_set_script.gameObject);
		
		// and then initialize the weapon list
		InitWeapons();
	}

	// ----------------------------------------------
	public virtual void OnSpawn()
	{
		alive											= true;
		// Reset to -1 first so AddToEnemyList always registers again on a fresh spawn.
		enemy_list_ix									= -1;
		AddToEnemyList();
		m_shoots_cnt									= 0;
		m_shoots_firerate								= 1;
		
		// fall_always makes every death of this spawn use the delayed falling path.
		m_force_delayed_destroy							= fall_always;
				
		m_explosion_async								= false;
		
		following_bullet								= null;
		following_bullet2								= null;
		following_turret								= null;
		
		m_falling_particle_inst							= null;
		
		m_shoots_delay									= 0;

		m_airscrew_rot_axis								= airscrew_rot_axis * 360;
		
		// The helper transform is reset to the parent origin with no rotation, so a new dogfight
		// starts from level.
		if (m_dogfight_transform)
		{
			m_dogfight_transform.localPosition			= Vector3.zero;
			m_dogfight_transform.localRotation			= Quaternion.identity;
		}
		
		m_dog_fight_type 								= eDogFightType.DFT_NONE;
		m_dog_fight_time 								= 0;
		m_dog_fight_start_delay							= 0;
		
		m_dog_tilt_angle								= 0;
		m_dog_move_timer								= 0;	
		m_dog_move_type									= eDogMoveType.DOG_MOVE_NORMAL;
		
		// The shadow is hidden on the lowest graphics quality (0).
		if (shadow && gui_settings.s_graphic_quality == 0)
			shadow.gameObject.active					= false;
		
		if(particle_flames)
			particle_flames.active						= false;
		
		// update turrets
		if (turret_list.Length != 0)
		{
			for(var i = 0; i < turret_list.Length; i++)
				turret_list[i].OnSpawn();
		}
	}
	
	// activate shooting
	public virtual void SetShootsCount(int _shoots_cnt, int _shoots_firerate, float _shoots_delay, EnemyWeaponType _weapon_type)
	{
		// The count, rate and delay are stored even when no weapon is found, because
		// AutoFireWeapons reads these fields.
		m_shoots_cnt 									= _shoots_cnt;
		m_shoots_firerate 								= _shoots_firerate;		
		m_shoots_delay									= _shoots_delay;

		// instance turrets
		if (_shoots_delay != 0 && turret_list.Length != 0)
		{
			for(var i = 0; i < turret_list.Length; i++)
				turret_list[i].SetShootDelay(_shoots_delay);
		}
		
		// setup shoot weapon params
		active_weapons = m_weapons_list[(int)_weapon_type];
		// During a dogfight this setup is skipped, because DogFightUpdate switches shooting on and
		// off by the fire cone.
		if (active_weapons && m_dog_fight_type == eDogFightType.DFT_NONE)
		{
			// A nonzero delay is handed to the weapon; with zero the weapon is just reinitialised.
			if (_shoots_delay != 0)
				active_weapons.SetShootDelay(_shoots_delay);
			else
				active_weapons.InitWeapon();
			
			// A default weapon without cannon_autofire fires a timed series from AutoFireWeapons;
			// any other weapon shoots on its own once enabled.
			if (_weapon_type == EnemyWeaponType.EWT_DEFAULT && !active_weapons.cannon_autofire)
				StartCoroutine_Auto(AutoFireWeapons());
			else
				active_weapons.EnableShooting(true);
		}
	}
	
	public virtual void SetTurretDelay(float _turret_delay)
	{
		// instance turrets
		if (turret_list.Length != 0)
		{
			for(var i = 0; i < turret_list.Length; i++)
				turret_list[i].SetActiovationDelay(_turret_delay);
		}
	}
	

	public virtual void SetShootsCount2(int _shoots_cnt, int _shoots_firerate, float _shoots_delay, EnemyWeaponType _weapon_type)
	{
		// Enables an extra weapon slot without changing active_weapons or the shot series, so it
		// can fire beside the active one.
		if (m_weapons_list[(int)_weapon_type])
		{
			if (_shoots_delay != 0)
				m_weapons_list[(int)_weapon_type].SetShootDelay(_shoots_delay);
		
			m_weapons_list[(int)_weapon_type].EnableShooting(true);
		}

	}
	
	public virtual IEnumerator OnTriggerEnter(Collider other) 
	{
		// Impacts count only for a wreck that is falling: already dead, no explosion in progress,
		// not kept active and with no fixed destroy delay.
		if (!alive && !m_explosion_async && !keep_active_on_destroy && delayed_destroy_time == 0)					// if havn't hit bullet and collided
		{
			// hit ocean or some terrain
			if (other.gameObject.layer == 0 || other.gameObject.layer == 4 || 
			    	other.gameObject.layer == ExplosionVolumetric.s_autoactivate_recursive_layer ||
			    	((ExplosionVolumetric.s_explosion_mask & (1 << other.gameObject.layer)) != 0))
			{				
				if (m_enemy_info && m_enemy_info.IsAirplane() && ExplosionSetList.s_instance.falling_sound_plane)
					ExplosionSetList.s_instance.falling_sound_plane.Stop();
				
				// play explosions from explosion set, if exists
				if (explosion_set)
					explosion_set.PlayExplosion(this.gameObject, other);
								
				// The smoke stops emitting and is detached so it can fade where it is instead of
				// disappearing with the wreck.
				if (m_falling_particle_inst)
				{
					m_falling_particle_inst.particleEmitter.emit			= false;
					m_falling_particle_inst.transform.parent				= null;
				}

				// volumetric explosion will call also DoDestruct
				if (m_explosion_volumetric)
				{
					m_explosion_async 		= true;
					// Waiting for the volumetric coroutine puts deactivation after the explosion
					// has finished.
					yield return m_explosion_volumetric.StartCoroutine_Auto(m_explosion_volumetric.DoExplosionVolumetric(m_transform.position, other.gameObject));	
				}
		
				// deactivate enemy via enemy info
				if (m_enemy_info)
					m_enemy_info.DeactivateEnemy();
				
				yield break;
			}
		}
	}	

	// ==========================================================================
	// UPDATE
	// ==========================================================================		

	public virtual void LateUpdateInternal() 
	{ 
		// skip update when paused
		if (Time.deltaTime == 0)
			return;
		
		// all type of airplanes (also bosses)
		if (airscrew_list.Length != 0)
		{
			// Airscrews turn by m_airscrew_rot_axis times the frame time in degrees, so the spin
			// speed does not depend on frame rate.
			for(var i = 0; i < airscrew_list.Length; i++)
				airscrew_list[i].Rotate(m_airscrew_rot_axis * Time.deltaTime);						
		}
		
		if (!alive)
		{
			// After death the spin decays each frame by the factor (1 - deltaTime); at 60 fps that
			// is about 0.983 per frame, roughly 37% left after one second.
			if (airscrew_list.Length != 0)
				m_airscrew_rot_axis 		-= m_airscrew_rot_axis * Time.deltaTime;
				
			// A dead unit only continues while dogfighting with frames left: from 2 it runs two
			// more updates (2 to 1, 1 to 0), then returns early.
			if (m_dog_fight_type != eDogFightType.DFT_NONE && m_dog_destroyed_frames > 0)
				m_dog_destroyed_frames--;
			else
				return;
		}

		if (m_dog_fight_type != eDogFightType.DFT_NONE)
			DogFightUpdate();

		// shadow position is relative to the global axes
		if (shadow && (shadow_offset.y != 0) && shadow.gameObject.active)
		{
			// Example: position (5, 20, 30) with offset (1, 0.5, 2) puts the shadow at (6, 0.5,
			// 32).
			s_shadow_pos							= m_transform.position + shadow_offset;
			s_shadow_pos.y							= shadow_offset.y;
			shadow.position							= s_shadow_pos;
		}	

		// update turrets
		if (turret_list.Length != 0)
		{
			for(var i = 0; i < turret_list.Length; i++)
				turret_list[i].UpdateInternal();
		}
	}

	/// <summary>
	/// Counts down the start delay and the fight time, chooses a target direction, may start a
	/// maneuver coroutine, turns and banks the helper transform, then eases the real rotation
	/// toward it and moves forward.
	/// </summary>
	public virtual void DogFightUpdate()
	{
		// special "kamikadze" delay (only for enemies kamikadze)
		if (m_dog_fight_start_delay != 0)
		{
			
			// Clamped at 0 so the test below reaches exactly zero and the wait ends.
			m_dog_fight_start_delay						= Mathf.Max(0, m_dog_fight_start_delay - Time.deltaTime);
			
			// wait to start
			if (m_dog_fight_start_delay != 0)
				return;
			
			// Once the delay ends the root is detached from its parent, so the path no longer
			// moves the enemy and dogfight movement takes over.
			if (m_enemy_info && m_enemy_info.m_root_transform.parent)
				m_enemy_info.m_root_transform.parent	= null;

		}
		
		// define dogfight time, when leaving enable self-destruction
		m_dog_fight_time 								-= Time.deltaTime;
		// Below 5 s left, this runs every frame and forces LEAVING; the maneuver coroutines test
		// for LEAVING and stop.
		if (m_dog_fight_time < 5)
		{
			m_dog_move_type 							= eDogMoveType.DOG_MOVE_LEAVING;
			m_dog_fight_dir								= player_controller.s_player_pos;
			// The exit target keeps the player's y and z but moves x to the enemy's side: an enemy
			// at x = -12 heads for x = -100.
			m_dog_fight_dir.x							= (m_transform.position.x >= 0) ? 100.0f : -100.0f;
			m_dog_fight_dir								-= m_transform.position;
		}
		
		// calculate dir to player
		if (m_dog_move_type == eDogMoveType.DOG_MOVE_NORMAL)
			m_dog_fight_dir								= player_controller.s_player_pos - m_transform.position;

		// A near-zero direction gives no useful heading, and a zero frame time would divide by
		// zero in the tilt formula.
		if (m_dog_fight_dir.sqrMagnitude > 0.05f && Time.deltaTime != 0)
		{
			// avoid obstacles and other enemies (except while going to some target)
			if (m_dog_move_type == eDogMoveType.DOG_MOVE_NORMAL && m_dog_fight_type != eDogFightType.DFT_KAMIKADZE) 
			{
				// The ray starts 10 units ahead and is 30 long, so it checks 10 to 40 units ahead;
				// StartCoroutine runs DogFightAvoid up to its first yield now, so the move type
				// changes in this same frame.
				if (m_dog_fight_type != eDogFightType.DFT_HINDENBURG && Physics.Raycast(m_transform.position + (m_transform.forward * 10.0f), m_transform.forward, out m_raycast_hit, 30.0f, 512 /* Line of sigth */))
				{
					// start evasive movement
					StartCoroutine_Auto(DogFightAvoid());
				}
				else if (Vector3.Dot(m_transform.forward, m_dog_fight_dir.normalized) < -0.6f)
				{
					
					// Turning back is only tried when the target is more than about 127 degrees
					// behind (dot < -0.6) and within 40 units of the player's height.
					if (Mathf.Abs(m_transform.position.y - player_controller.s_player_pos.y) < 40.0f)
					{
						// different AI for airplane - loop to turn
						if (m_dog_fight_type == eDogFightType.DFT_AIRPLANE)
						{
							// With the shared counter at 0 this airplane loops and sets it to 1;
							// the next one runs forward and resets it to 0.
							if (ai_controller_spline.s_dog_loops_cnt < 1) 
							{
								ai_controller_spline.s_dog_loops_cnt++;
								StartCoroutine_Auto(DogFightLoop());
							}
							else
							{
								ai_controller_spline.s_dog_loops_cnt = 0;
								StartCoroutine_Auto(DogFightForward());
							}
						}
						
						// allow only forward moves for Hindenburg
						if (m_dog_fight_type == eDogFightType.DFT_HINDENBURG)
							StartCoroutine_Auto(DogFightForward());
					}
				}
			}
			
			// turn and tilt only when not avoiding
			if (m_dog_move_type == eDogMoveType.DOG_MOVE_NORMAL || m_dog_move_type == eDogMoveType.DOG_MOVE_LEAVING) 			
			{
				// face the target
				if (m_dog_fight_type != eDogFightType.DFT_HINDENBURG || m_dog_fight_dir.sqrMagnitude > (10.0f * 10.0f))
				{
					// The Hindenburg turns only in the horizontal plane and only while the target
					// is more than 10 units away.
					if (m_dog_fight_type == eDogFightType.DFT_HINDENBURG)
						m_dog_fight_dir.y						= 0;
					
					m_dog_fight_dir.Normalize();
					
					m_angle_to_target 						= Vector3.Angle(m_dogfight_transform.forward, m_dog_fight_dir);
					
					m_prev_dir   							= m_dogfight_transform.forward;
			    	// Each frame the helper turns a share of the remaining angle equal to
			    	// deltaTime * m_dog_angle_speed * 0.5, about 3.3% at 60 fps with speed 4.
			    	m_dogfight_transform.forward 			= Vector3.Slerp(m_dogfight_transform.forward, m_dog_fight_dir, Time.deltaTime * m_dog_angle_speed * 0.5f);
				}
				
				// calculate tilt		
				var new_tilt_angle				= -3.0f * Vector3.Angle(m_dogfight_transform.forward, m_prev_dir)/Time.deltaTime;
				// The sign of the cross product's y gives the turn direction, so the unit banks
				// into the turn.
				if (Vector3.Cross(m_dogfight_transform.forward, m_prev_dir).y > 0)
					new_tilt_angle				= -new_tilt_angle;
				
				m_dog_tilt_angle 				= Mathf.Lerp(m_dog_tilt_angle, new_tilt_angle, Time.deltaTime * 2.0f);
				m_dog_tilt_angle 				= Mathf.Clamp(m_dog_tilt_angle, -m_dog_tilt_angle_max, m_dog_tilt_angle_max);
				
				// Only the local z (bank) is replaced, leaving the heading set by the turn above.
				var local_angles				= m_dogfight_transform.localEulerAngles;
				local_angles.z					= m_dog_tilt_angle;
				m_dogfight_transform.localEulerAngles = local_angles;

			}
		}
		
		// override 
		m_transform.rotation 								= Quaternion.Slerp(m_transform.rotation, m_dogfight_transform.rotation, Time.deltaTime * m_dog_angle_speed);
		
		// and move forward
		m_transform.position 								+= m_transform.forward * Time.deltaTime * m_dog_speed;
		
		// keep on the water for Hindenburg
		if (m_dog_fight_type == eDogFightType.DFT_HINDENBURG)
		{
			// The Hindenburg's height is pinned 9 units below the player's y, whatever its
			// heading.
			var new_y					= player_controller.s_player_pos.y - 9.0f;
			
			var new_pos					= m_transform.position;
			new_pos.y					= new_y;
			m_transform.position 		= new_pos;
		}
		
		// activate weapon only when not going back to player side or after barrel roll (must be in some fire cone)
		if (active_weapons)
		{
			// Firing needs a heading error strictly between 0 and 45 degrees and a height within
			// 40 units; an exact 0 also disables it.
			if (m_dog_move_type != eDogMoveType.DOG_MOVE_LEAVING &&  
				m_angle_to_target > 0 && m_angle_to_target < 45.0f &&			// can depend on fire angle of weapons, but this angle is always enough
			    Mathf.Abs(m_transform.position.y - player_controller.s_player_pos.y) < 40.0f)
			{
				active_weapons.EnableShooting(true);
			}
			else
			{
				active_weapons.EnableShooting(false);
			}
		}
		
		// kill me when going away and leave the screen
		if (m_dog_fight_time <= 0 && Mathf.Abs(m_transform.position.x) > 100.0f)
		{	
			if (m_enemy_info)
			{
				if (m_transform.parent)
					m_enemy_info.DeactivateEnemy();
				else
					gameObject.SetActiveRecursively(false);
			}
			else
				gameObject.SetActiveRecursively(false);
		}
		
	}
	
	/// <summary>
	/// Used when the obstacle ray hits: the heading points at the hit object, with y set to plus or
	/// minus 0.75 depending on height relative to the player, and a barrel roll plays while the
	/// timer runs.
	/// </summary>
	public virtual IEnumerator DogFightAvoid()
	{
		m_dog_move_type 							= eDogMoveType.DOG_MOVE_AVOID; 
		
		var dir_to_collision						= m_raycast_hit.transform.position - m_transform.position;
		m_dog_fight_dir 							= dir_to_collision.normalized;
		var delta_y									= m_transform.position.y - player_controller.s_player_pos.y;
		// Example: 15 units above the player gives y = -0.75 (dive); within 10 units either way
		// the direction is random.
		if (delta_y > 10)
			m_dog_fight_dir.y						= -0.75f;
		else if (delta_y < -10)
			m_dog_fight_dir.y						= 0.75f;
		else
			m_dog_fight_dir.y						= (Random.Range(0,2) == 0) ? -0.75f : 0.75f;
		
		m_dog_fight_dir.Normalize();
		
		// The timer also sets the roll length: 1.5 s for the full roll, 0.5 s for kamikaze, which
		// gets no roll.
		m_dog_move_timer							= (m_dog_fight_type != eDogFightType.DFT_KAMIKADZE) ? 1.5f : 0.5f;	  // small change course regarding height of the intruder
		
		while(m_dog_move_timer > 0 && alive)
		{
			// While paused the maneuver waits without counting down.
			if (Time.deltaTime == 0)
			{
				yield return null;
				continue;
			}
			
			m_angle_to_target 						= Vector3.Angle(m_dogfight_transform.forward, m_dog_fight_dir);
			
			m_prev_dir   							= m_dogfight_transform.forward;
	    	m_dogfight_transform.forward 			= Vector3.Slerp(m_dogfight_transform.forward, m_dog_fight_dir, Time.deltaTime * 2.0f);
			
			var new_tilt_angle						= -3.0f * Vector3.Angle(m_dogfight_transform.forward, m_prev_dir)/Time.deltaTime;
			if (Vector3.Cross(m_dogfight_transform.forward, m_prev_dir).y > 0)
				new_tilt_angle						= -new_tilt_angle;

			m_dog_tilt_angle 						= Mathf.Lerp(m_dog_tilt_angle, new_tilt_angle, Time.deltaTime * 2.0f);
			m_dog_tilt_angle 						= Mathf.Clamp(m_dog_tilt_angle, -60.0f, 60.0f);
			
			if (m_dog_fight_type != eDogFightType.DFT_KAMIKADZE)     		// for kamikadze no barell-roll - direct attack			
			{
				var local_angles					= m_dogfight_transform.localEulerAngles;
				// SmoothStep from 360 down to 0 as the timer falls from 1.5 s to 0 adds one full
				// roll on top of the normal bank.
				local_angles.z						= m_dog_tilt_angle + Mathf.SmoothStep(0, 360, m_dog_move_timer/1.5f);
				m_dogfight_transform.localEulerAngles = local_angles;
			}
			
			m_dog_move_timer						-= Time.deltaTime;
				
			yield return null;
		}
		
		m_dog_move_timer							= 0;
		
		// Returns to normal steering unless the leaving phase started meanwhile.
		if (m_dog_move_type != eDogMoveType.DOG_MOVE_LEAVING)
			m_dog_move_type 						= eDogMoveType.DOG_MOVE_NORMAL;
	}

	/// <summary>
	/// Three phases: unbank over 0.3 s, pitch through a half loop in 1 s, then keep pitching or
	/// roll upright depending on where the player is.
	/// </summary>
	public virtual IEnumerator DogFightLoop()
	{
		m_dog_move_type 							= eDogMoveType.DOG_MOVE_LOOPBACK; 
		
		// barell roll to setup loop
		m_dog_move_timer							= 0.3f;
		var start_tilt								= m_dog_tilt_angle;
		
		while(m_dog_move_timer > 0 && alive)
		{
			// SmoothStep eases the bank from its starting value to 0 as the timer falls from 0.3
			// to 0.
			m_dog_tilt_angle 						= Mathf.SmoothStep(0, start_tilt, m_dog_move_timer/0.3f);
			var local_angles						= m_dogfight_transform.localEulerAngles;
			local_angles.z							= m_dog_tilt_angle;	  // loop setup
			m_dogfight_transform.localEulerAngles	= local_angles;
			
			m_dog_move_timer						-= Time.deltaTime;
			
			yield return null;
		}
		
		// half-loop
		m_dog_move_timer							= 1.0f;
		while(m_dog_move_timer > 0 && alive)
		{
			// A negative x rotation lifts the nose; 180 degrees per second for one second reverses
			// the heading upside down.
			m_dogfight_transform.Rotate(-Time.deltaTime * 180.0f, 0, 0);		// delta rotation angle / time for 180 degrees
			
			m_dog_move_timer						-= Time.deltaTime;
			
			yield return null;
		}
		
		// roll to direct attack
		m_dog_move_timer							= 1.0f;
		var new_dir									= player_controller.s_player_pos - m_transform.position;
		// If the player is still behind, pitching goes on for at least 0.5 s and until forward.y
		// is within 0.2 of level; otherwise a 180-degree roll over one second sets the unit
		// upright.
		if (Vector3.Dot(m_dogfight_transform.forward, new_dir.normalized) < 0)
			while(alive && (m_dog_move_timer > 0.5f || Mathf.Abs(m_dogfight_transform.forward.y) > 0.2f))
			{
				m_dogfight_transform.Rotate(-Time.deltaTime * 180.0f, 0, 0);	
				m_dog_move_timer						-= Time.deltaTime;
				yield return null;
			}	
		else
			while(m_dog_move_timer > 0 && alive)
			{
				m_dogfight_transform.Rotate(0, 0, -Time.deltaTime * 180.0f);		// delta rotation angle / time for 180 degrees
				m_dog_move_timer						-= Time.deltaTime;
				yield return null;
			}

		m_dog_move_timer							= 0;

		// The bank is read back from the helper and wrapped into -180..180, so 350 becomes -10 and
		// later smoothing starts from the real value.
		m_dog_tilt_angle							= m_dogfight_transform.localEulerAngles.z;
		if (m_dog_tilt_angle > 180.0f)
			m_dog_tilt_angle						-= 360;
		
		if (m_dog_tilt_angle < -180.0f)
			m_dog_tilt_angle						+= 360;
			
		if (m_dog_move_type != eDogMoveType.DOG_MOVE_LEAVING)
			m_dog_move_type 						= eDogMoveType.DOG_MOVE_NORMAL;
	}

	public virtual IEnumerator DogFightForward()
	{
		m_dog_move_type 								= eDogMoveType.DOG_MOVE_FORWARD; 
		var dir_to_safe									= new Vector3();
		
		// and fly forward behind the player
		m_dog_move_timer								= 10.0f;	
		// Runs for at most 10 s, and only while the enemy is ahead of the player in z and less
		// than 150 units beyond the camera, unless leaving starts.
		while(m_dog_move_timer > 0 && alive && 	m_transform.position.z < camera_movement.s_camera_pos.z + 150 
				&& player_controller.s_player_pos.z < m_transform.position.z
				&& m_dog_move_type != eDogMoveType.DOG_MOVE_LEAVING)
		{
			if (Time.deltaTime == 0)
			{
				yield return null;
				continue;
			}
			
			// direction is a little bit to up
			m_dog_fight_dir 							= Vector3.forward;
			
			// Climb or dive toward the player's height: 5 units below the player gives y = 0.5,
			// and gaps of 10 units or more clamp to plus or minus 1.
			if (m_dog_fight_type != eDogFightType.DFT_HINDENBURG)
				m_dog_fight_dir.y 						= Mathf.Clamp((player_controller.s_player_pos.y - m_transform.position.y)/10.0f, -1.0f, 1.0f);
			
			var dist_x									= player_controller.s_player_pos.x - m_transform.position.x;
			// Beyond plus or minus 70 in x the unit turns back toward the center; otherwise,
			// within 20 units of the player's x, it sidesteps away from the player.
			if (Mathf.Abs(m_transform.position.x) > 70.0f)		// avoid going away
			{
				if (m_transform.position.x < 0)
					m_dog_fight_dir.x 					= 1.0f;
				else
					m_dog_fight_dir.x 					= -1.0f;
			}
			else if (Mathf.Abs(dist_x) < 20.0f)				// steer away from player's x
			{
				if (dist_x < 0)
					m_dog_fight_dir.x 					= 1.0f;
				else
					m_dog_fight_dir.x 					= -1.0f;
			}
			
			m_dog_fight_dir.Normalize();

			m_angle_to_target 							= Vector3.Angle(m_dogfight_transform.forward, m_dog_fight_dir);
			
			m_prev_dir   								= m_dogfight_transform.forward;
	    	// This maneuver turns at a fixed 0.75 rate instead of m_dog_angle_speed, giving a
	    	// gentler curve.
	    	m_dogfight_transform.forward 				= Vector3.Slerp(m_dogfight_transform.forward, m_dog_fight_dir, Time.deltaTime * 0.75f);
			
			var new_tilt_angle							= -3.0f * Vector3.Angle(m_dogfight_transform.forward, m_prev_dir)/Time.deltaTime;
			if (Vector3.Cross(m_dogfight_transform.forward, m_prev_dir).y > 0)
				new_tilt_angle							= -new_tilt_angle;

			m_dog_tilt_angle 							= Mathf.Lerp(m_dog_tilt_angle, new_tilt_angle, Time.deltaTime * 2.0f);
			m_dog_tilt_angle 							= Mathf.Clamp(m_dog_tilt_angle, -m_dog_tilt_angle_max, m_dog_tilt_angle_max);
			
			var local_angles							= m_dogfight_transform.localEulerAngles;
			local_angles.z								= m_dog_tilt_angle;
			m_dogfight_transform.localEulerAngles 		= local_angles;	 
			
			m_dog_move_timer							-= Time.deltaTime;

			yield return null;
		}
		
		m_dog_move_timer								= 0;		
		if (m_dog_move_type != eDogMoveType.DOG_MOVE_LEAVING)
			m_dog_move_type 							= eDogMoveType.DOG_MOVE_NORMAL;
	}	
	

	public virtual void OnPathDestroy() 
	{ 
		// immediately hide plane
		if (shadow)
			shadow.gameObject.active	= false;

		// and notify turrets
		if (turret_list.Length != 0)
		{
			for(var i = 0; i < turret_list.Length; i++)
				turret_list[i].OnPathDestroy();

		}		
	}

	// my updates
	public virtual IEnumerator AutoFireWeapons()
	{
		// After m_shoots_delay seconds fires m_shoots_cnt shots 1/m_shoots_firerate apart: count 3
		// at rate 2 fires at the delay, then 0.5 s and 1.0 s later.
		if (active_weapons)
		{
			// wait for delay
			yield return new WaitForSeconds(m_shoots_delay);

			// generate series
			while(m_shoots_cnt != 0)
			{
				active_weapons.OnCannonFire();
				m_shoots_cnt--;
				
				// No wait follows the last shot, so the coroutine ends right after it.
				if (m_shoots_cnt != 0)
					yield return new WaitForSeconds(1.0f/m_shoots_firerate);	
			}
		}
	}
	
	public virtual void SetDelayedDestroy()
	{
		// Makes the next death use the falling path, as fall_always does at spawn.
		m_force_delayed_destroy	= true;
	}

	public virtual void OnDestroyMy()
	{
		// already destroyed
		if(!alive)
			return;
		
		alive						= false;

		// destroy shadow
		if (shadow)
			shadow.gameObject.active			= false;
		
		player_controller.s_instance.OnAddScore(10);
		
		// The root is detached so the path spline no longer moves the wreck.
		if (m_enemy_info && m_enemy_info.m_root_transform.parent)		// detach root from flight path spline if attached
			m_enemy_info.m_root_transform.parent		= null;

		
		// generate explosion
		if (particle_explosion)
		{
			var explosion			= (GameObject) Instantiate(particle_explosion, m_transform.position, Quaternion.identity);
			explosion.particleEmitter.emit = true;
		}
		
		if (sound_explosion && AudioListener.volume != 0)
		{
			// Stop then Play restarts the sound if it is still playing from an earlier kill.
			sound_explosion.Stop();
			sound_explosion.Play();
		}
		
		// play explosions from explosion set, if exists
		if (explosion_set)
			explosion_set.PlayExplosion(this.gameObject, null);
		
		// play falling sound for planes and show falling smoke
		if (m_force_delayed_destroy)
		{
			if (m_enemy_info && m_enemy_info.IsAirplane() && ExplosionSetList.s_instance.falling_sound_plane && AudioListener.volume != 0)
			{
				ExplosionSetList.s_instance.falling_sound_plane.Stop();
				// A random pitch from 0.8 to 1.3 varies the shared falling sound from one plane to
				// the next.
				ExplosionSetList.s_instance.falling_sound_plane.pitch		= Random.Range(0.8f, 1.3f);
				ExplosionSetList.s_instance.falling_sound_plane.Play();
			}
			
			if (falling_particle)
			{
				m_falling_particle_inst				= (GameObject) Instantiate(falling_particle, m_transform.position, Quaternion.identity);
				m_falling_particle_inst.particleEmitter.emit			= true;		

				// Parenting makes the smoke follow the falling wreck until it is detached.
				m_falling_particle_inst.transform.parent			= m_transform;
			}	
		}
		
		StartCoroutine_Auto(DoDestruct());
	}

	public virtual IEnumerator DoDestruct()
	{	
		// Unregisters first, so homing bullets and turrets retarget before the wreck falls or is
		// deactivated.
		RemoveFromEnemyList();
		
		// flames
		if(particle_flames && gui_settings.s_graphic_quality != 0)
			particle_flames.active 			= true;
		
		// not destroyed now - destroy later
		if (keep_active_on_destroy)
			yield break;
		
		// Falling path: it keeps the dogfight update alive two more frames, spins airplanes as
		// they fall, and waits delayed_destroy_time or 5 s before deactivating.
		if (m_force_delayed_destroy || delayed_destroy_time != 0)
		{
			// hide dogfight transform if some
			if (m_dog_fight_type != eDogFightType.DFT_NONE)
				m_dog_destroyed_frames						= 2;			// at least ensure 1 frame more also after destruction to rotate properly

			// for airplane bosses - self rotation 
			if (m_enemy_info && m_enemy_info.IsAirplane())
				StartCoroutine_Auto(AirplaneFallTurning());
			
			// wait for little for richochets to bounce also falling aircrafts
			yield return new WaitForSeconds(delayed_destroy_time == 0 ? 5.0f : delayed_destroy_time);	
		}
		
		// stop falling particle
		if (m_falling_particle_inst)
		{
			m_falling_particle_inst.particleEmitter.emit			= false;		
			m_falling_particle_inst.transform.parent			= null;
		}

		if (m_enemy_info)
		{
			// One more frame lets bullets still hit the wreck before it is deactivated.
			yield return null;		// to be able to accept some bullet hits despite being already destroyed and on the water
			m_enemy_info.DeactivateEnemy();			
		}
		else
		{		
			// Without enemy info the whole root object is deactivated.
			transform.root.gameObject.SetActiveRecursively(false);
		}	
	}

	/// <summary>
	/// After two frames it pitches the nose down and rolls with growing speed through the
	/// rigidbody, each frame, until the object is deactivated.
	/// </summary>
	public virtual IEnumerator AirplaneFallTurning()
	{		
		yield return null;
		yield return null;
		
		// when rotation via rigidbody - let it set all parameters first to keep velocity and rotation
		var new_forward										= new Vector3();
		
		// Roll acceleration is 180 to 360 degrees per second squared, with a random sign; with 240
		// the roll starts at 120 degrees per second and reaches the 360 clamp after one second.
		var roll_acc										= Random.Range(180, 360.0f) * (Random.Range(0,2) == 0 ? -1.0f : 1.0f);
		var roll_speed										= roll_acc * 0.5f;
		
		var rigidbody_my 									= m_transform.rigidbody;
		// Without a rigidbody it logs an error and stops, and the wreck does not spin.
		if (!rigidbody_my)		// must have rigidbody
		{
			print("!!! FATAL !!!: AirplaneFallTurning - no rigidbody, GO name: " + gameObject.name);
			yield break;
		}
		
		while(true)
		{
			new_forward 									= m_transform.forward;
			// Lowering forward.y by deltaTime each frame tips the nose down until forward.y
			// reaches -0.9.
			if (new_forward.y > -0.9f)
			{
				new_forward.y 								= new_forward.y - Time.deltaTime;
				new_forward.Normalize();
			}
			
			roll_speed										= Mathf.Clamp(roll_speed + Time.deltaTime * roll_acc, -360.0f, 360.0f);
				
	        rigidbody_my.MoveRotation(Quaternion.LookRotation(new_forward, m_transform.up) * Quaternion.Euler(0,0, roll_speed * Time.deltaTime));
			
			yield return null;			
		}
	}
	
	// add to active enemies list
	public virtual void AddToEnemyList()
	{
		// The index guard stops double registration; the enemy type comes from IsAirplane and
		// whether this object is on layer 10.
		if (enemy_list_ix != -1)
			return;
		
		enemy_list_ix 									= globals.s_instance.AddEnemy(this.gameObject, (m_enemy_info && m_enemy_info.IsAirplane()) ?  
																						((this.gameObject.layer == 10) ? 
																						eActiveEnemyType.AET_ENEMY_AIRPLANE_BOSS : 
																						eActiveEnemyType.AET_ENEMY_AIRPLANE) : 
																						((this.gameObject.layer == 10) ? 
																						eActiveEnemyType.AET_ENEMY_SHIP_BOSS : 
																						eActiveEnemyType.AET_ENEMY_SHIP));
	}
	
	// remove from active enemies list
	public virtual void RemoveFromEnemyList()
	{
		if (enemy_list_ix != -1)
		{
			globals.s_instance.RemoveEnemy(enemy_list_ix);
			enemy_list_ix 							= -1;
		}
		
		// remove from bullets following list
		if (following_bullet)
		{
			if (following_bullet.follow_next)
				following_bullet.AssignEnemyToFollow();
			else
				following_bullet.SetEnemyToFollow(null);
			following_bullet						= null;
		}
		
		// remove from bullets following list
		if (following_bullet2)
		{
			if (following_bullet2.follow_next)
				following_bullet2.AssignEnemyToFollow();
			else
				following_bullet2.SetEnemyToFollow(null);
			following_bullet2						= null;
		}
		
		if (following_turret)
		{
			// Tells the turret to drop this target; DontRequireReceiver avoids an error when no
			// handler exists.
			following_turret.SendMessage("ResetEnemyPlane", null, SendMessageOptions.DontRequireReceiver);
			following_turret						= null;
		}

	}
	
	public virtual void SetFollowingBullet(bullet _set_following_bullet)
	{
		// Fills the first free slot; when the first is taken the second is overwritten, whatever
		// it held.
		if (following_bullet)
			following_bullet2	= _set_following_bullet;
		else
			following_bullet 	= _set_following_bullet;
	}

	public virtual void ClearFollowingBullet(bullet _clear_following_bullet)
	{
		// Clears the first slot when it matches; in every other case it clears the second slot.
		if (following_bullet == _clear_following_bullet)
			following_bullet 	= null;
		else
			following_bullet2	= null;
	}

	public virtual void SetFollowingTurret(GameObject _following_turret)
	{
		following_turret				= _following_turret;
	}


	public virtual void StartDogFight(eDogFightType _dog_fight_type, float _dog_fight_time, float _dog_fight_start_delay)
	{
		// do not allow dogfight without dogfight transform
		m_dog_fight_type				= (!m_dogfight_transform) ? eDogFightType.DFT_NONE : _dog_fight_type;
		m_dog_fight_time				= _dog_fight_time;		
		m_dog_fight_start_delay			= _dog_fight_start_delay;
		
		// kamikadze setup
		if (_dog_fight_type == eDogFightType.DFT_KAMIKADZE)
		{
			m_dog_speed							= 50.0f;
			m_dog_tilt_angle_max				= 60.0f;
			m_dog_angle_speed 					= 6.0f;
			
			return;
		}
		
		// hindenburg setup
		if (_dog_fight_type == eDogFightType.DFT_HINDENBURG)
		{
			m_dog_tilt_angle_max				= 30.0f;
			m_dog_speed							= 15.0f;
			m_dog_angle_speed 					= 1.0f;
			return;
		}

		// default dogfight - airplane, ufo
		m_dog_speed							= 30.0f;
		m_dog_tilt_angle_max				= 60.0f;
		m_dog_angle_speed 					= 4.0f;
	}
	
	/// <summary>
	/// Moves to the next slot; past 11 it restarts at a random slot from 9 to 11 (the upper bound
	/// is exclusive), then returns the first non-empty slot from there up.
	/// </summary>
	public virtual int GetNextWeapon(int _cur_weapon_type)
	{
		var ret_wp_type				= _cur_weapon_type;
		
		ret_wp_type++;
		// Example: current 11 becomes 12, so a start of 9, 10 or 11 is drawn; with 10 empty and 11
		// set, a start of 10 returns 11. If none is found, the current type is returned.
		if (ret_wp_type >= 12)
			ret_wp_type = Random.Range(12 - 3, 12);		// reguler turret fire
		
		// find non-null weapon - default weapon should be enough
		for(var i = ret_wp_type; i < 12; i++)
		{
			if (m_weapons_list[i])
				return i;
		}
			
		return _cur_weapon_type;
	}
	
	public virtual void Main() {}
}
