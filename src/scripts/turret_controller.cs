/*
 * Aims a turret at a target and drives its rocket and guns as the camera advances along z. Awake
 * caches the weapons component and the ranges. LateUpdate runs UpdateInternal each frame: it waits
 * out the activation delay, picks a target once the turret is within distance_shoot ahead of the
 * camera, turns the mesh and cannon toward it, launches the rocket once and switches shooting.
 * OnSpawn idles the turret until TurretEnable is called, and OnPathDestroy and OnDestroyMy stop
 * it.
 */
using UnityEngine;

[System.Serializable]
public class turret_controller : MonoBehaviour
{
	//movement vars:
	public float smooth = 2.0f;

	public float distance = 80.0f;
	public float distance_shoot = 300.0f;

	public float activation_delay = 0.0f;

	public GameObject particle_explosion = null;
	
	private weapons active_weapons;
	
	public Transform turret_mesh = null;
	public bool locked_rot_x = true;
	public bool turn_to_enemy = true;
	public bool use_pitch = true;
	private bool m_is_active = true;
	
	public Transform cannon_trans = null; //transform of the turret cannons, used to calc pitch.

	/// <summary>
	/// The current aim target. InternalInit sets it for the player type; other types are picked at
	/// random whenever it is null or inactive.
	/// </summary>
	private Transform m_enemy_plane_trans;
	
	public bullet rocket_bullet;

	public eActiveEnemyType target_enemy_type = eActiveEnemyType.AET_PLAYER;

	private bool m_rocket_bullet_fired = false;
	
	/// <summary>
	/// Copied from activation_delay in Awake and OnSpawn, and counted down before the turret acts.
	/// </summary>
	private float m_activation_delay;
	
	public virtual void Awake()
	{
		active_weapons = (weapons)gameObject.GetComponent(typeof(weapons));
		m_activation_delay = activation_delay;
		
		// In landscape both ranges grow by 40, so distance_shoot 300 becomes 340 and turrets wake
		// earlier.
		if (PlatformUtils.IsLandscape())
		{
			distance_shoot += 40.0f;
			distance += 40.0f;
		}
	}
	
	public virtual void Start()
	{
		InternalInit();
	}

	public virtual void InternalInit()
	{
		if (turn_to_enemy && target_enemy_type == eActiveEnemyType.AET_PLAYER)
			m_enemy_plane_trans = player_controller.s_player_transform;
	}

	public virtual void OnSpawn()
	{
		m_is_active = true;
		m_activation_delay = activation_delay;
		// Disabling the component stops LateUpdate, so a spawned turret stays idle until
		// TurretEnable.
		enabled = false;
	}

	public virtual void ResetEnemyPlane()
	{
		m_enemy_plane_trans = null;
	}
	
	public virtual void LateUpdate()
	{
		UpdateInternal();
	}

	public virtual void UpdateInternal()
	{
		// The clamp at 0 makes the value reach exactly 0, which ends this branch. For example, 0.5
		// s at 0.02 s per frame takes 25 frames, and aiming starts on the next frame.
		if (m_activation_delay != 0)
		{
			m_activation_delay = Mathf.Max(0, m_activation_delay - Time.deltaTime);
		}
		else
		{
			// Works only while the turret is at most distance_shoot ahead: with camera z 100 and
			// distance_shoot 300, that covers turret z up to 400.
			if (m_is_active
				&& turret_mesh
				&& camera_movement.s_camera_pos.z + distance_shoot >= turret_mesh.position.z)
			{
				// Set enemy plane if not exists:

				if (target_enemy_type != eActiveEnemyType.AET_PLAYER
					&& turn_to_enemy)
				{
					if (m_enemy_plane_trans == null || !m_enemy_plane_trans.gameObject.active)
					{
						Transform enemy_plane_trans = globals.s_instance.GetRandomEnemyTransform(target_enemy_type, turret_mesh);
					
						if (enemy_plane_trans != null)
						{
							m_enemy_plane_trans = enemy_plane_trans;
							m_enemy_plane_trans.SendMessage("SetFollowingTurret", gameObject, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				
				// Update turret orientation:
				
				if (m_enemy_plane_trans != null)
				{
					// Casts a ray from the camera through the turret onto the player plane and
					// aims from the hit point. If the ray misses, the rotation is left unchanged
					// this frame.
					if (locked_rot_x && use_pitch) // lock the turret rotation to the horizontal plane:
					{
						Ray pos_ray = new Ray();
						pos_ray.origin = camera_movement.s_camera_pos;
						Vector3 direction = turret_mesh.position - pos_ray.origin;
						direction.Normalize();
						pos_ray.direction = direction;
						float raycast_dist;

						if (player_controller.s_player_plane.Raycast(pos_ray, out raycast_dist))
						{
							Vector3 base_pos = pos_ray.GetPoint(raycast_dist);
							Vector3 dir_to_plane = m_enemy_plane_trans.position - base_pos;
							dir_to_plane.y = 0; // horizontal plane rotation

							// Leads the target by twice the camera speed: speed 10 aims 20 units
							// further along z.
							dir_to_plane.z += camera_movement.s_speed * 2; // Forward look comp.

							Quaternion rot_quat = new Quaternion();
							rot_quat.SetLookRotation(dir_to_plane); //Fwd
							// Slerp by deltaTime * smooth covers a fraction of the remaining
							// angle: smooth 2 at 0.02 s moves 4% closer per frame.
							turret_mesh.rotation = Quaternion.Slerp(turret_mesh.rotation, rot_quat, Time.deltaTime * smooth);
						}
					}
					else if (locked_rot_x)
					{
						Vector3 dir_to_plane = m_enemy_plane_trans.position - turret_mesh.position;
						dir_to_plane.y = 0; // horizontal plane rotation
						
						Quaternion rot_quat = new Quaternion();
						rot_quat.SetLookRotation(dir_to_plane.normalized);
						turret_mesh.rotation = Quaternion.Slerp(turret_mesh.rotation, rot_quat, Time.deltaTime * smooth);
						
						if (cannon_trans != null)
						{
							Vector3 vec_to_plane = m_enemy_plane_trans.position - cannon_trans.position;

							// Asin of the normalized y is the elevation. It is negated because
							// positive x rotation tips the cannon down, so a target 45 degrees up
							// gives -45. LerpAngle handles the 0 to 360 wrap.
							float rot_x = Mathf.LerpAngle(cannon_trans.localEulerAngles.x,
								-Mathf.Rad2Deg * Mathf.Asin(vec_to_plane.normalized.y),
								Time.deltaTime * smooth );

							Vector3 rot_euler = cannon_trans.localEulerAngles;
							rot_euler.x = rot_x;
							cannon_trans.localEulerAngles = rot_euler;
						}

					}else{
						Vector3 dir_to_plane = m_enemy_plane_trans.position - turret_mesh.position;
						
						dir_to_plane.z += camera_movement.s_speed * 2; // Forward look comp.
						
						Quaternion rot_quat = new Quaternion();
						rot_quat.SetLookRotation(dir_to_plane.normalized);
						turret_mesh.rotation = Quaternion.Slerp(turret_mesh.rotation, rot_quat, Time.deltaTime * smooth);
					}
				} // end if (m_enemy_plane_trans != null)

				if (rocket_bullet)
				{
					if (!m_rocket_bullet_fired)
					{
						// Launches once the turret is within distance of the camera; detaching the
						// rocket lets it move on its own.
						if (camera_movement.s_camera_pos.z + distance > turret_mesh.position.z)
						{

							rocket_bullet.transform.parent = null;
							rocket_bullet.EmitBullet(turret_mesh, rocket_bullet.transform.position, rocket_bullet.transform.rotation, -1);
							m_rocket_bullet_fired = true;
						}
					}
					
					if (m_rocket_bullet_fired && rocket_bullet.gameObject.active)
					{
						rocket_bullet.UpdateInternal();
					}

				}
				
				// Update the shoot trigger:

				if (active_weapons)
				{
					// Shooting is on only with the debug flag or a spline camera, and only while
					// the turret is at or ahead of the camera.
					if (globals.s_debug_resolve_triggers_on_start
					    || camera_movement.s_spline_cam)
					{
						if (turret_mesh.position.z >= camera_movement.s_camera_pos.z)
						{
							active_weapons.EnableShooting(true);
						}
						else
						{
							active_weapons.EnableShooting(false);
						}
					}
					else
					{
						active_weapons.EnableShooting(false);
					}
				}
			
			} // end if (m_is_active
		} // end else
	}//end UpdateInternal
	
	public virtual void OnPathDestroy()
	{
		m_is_active = false;

		if (active_weapons)
			active_weapons.EnableShooting(false);
	}

	public virtual void TurretEnable()
	{
		enabled = true;
	}

	public virtual void SetShootDelay(float _shoot_delay)
	{
		if (active_weapons)
			active_weapons.SetShootDelay(_shoot_delay);
	}
	
	public virtual void SetActiovationDelay(float _activation_delay)
	{
		m_activation_delay = _activation_delay;
	}
	
	public virtual void OnDestroyMy()
	{
		m_is_active = false;
		
		if (active_weapons)
			active_weapons.EnableShooting(false);
		
		if (particle_explosion && turret_mesh)
		{
			// The explosion appears 10 units above the turret mesh.
			GameObject newParticleObj = (GameObject)Instantiate(particle_explosion, turret_mesh.transform.position + new Vector3(0,10,0), Quaternion.identity);
			newParticleObj.particleEmitter.emit = true;
		}


		enabled = false;
	}
}
