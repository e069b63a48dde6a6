using UnityEngine;
using System.Collections;

[System.Serializable]
public class Falling : MonoBehaviour
{
	public ExplosionSet explosion_set;
	public GameObject falling_particle;
	public GameObject friction_particle;

	public bool			deactivate_on_hit = true;

	public float		controlled_fall_timer;
	public Vector3		controlled_pos = Vector3.zero;

	// volumetric explosion at hit
	ExplosionVolumetric m_explosion_volumetric;
	
	// are we falling, ot already destroyed?
	bool alive;

	Transform m_transform;
	
	GameObject m_falling_particle_inst;

	bool	m_was_ground_hit;

	public virtual void Awake()
	{
		alive = true;
		
		m_transform = transform;
		
		// check for explosion, if has it gets volumetric explosion at hit
		m_explosion_volumetric = (ExplosionVolumetric)gameObject.GetComponent(typeof(ExplosionVolumetric));
	}

	public virtual void OnSpawn()
	{
		// alive at spawn
		alive = true;
		
		m_falling_particle_inst = null;

		m_was_ground_hit = false;
	}

	public virtual IEnumerator OnTriggerEnter (Collider other)
	{
		if( !alive )
		{
			// check for time limited falling
			if( controlled_fall_timer != 0 )
			{
				if( m_explosion_volumetric && (ExplosionVolumetric.s_explosion_mask & 1 << other.gameObject.layer) != 0)
					m_explosion_volumetric.StartCoroutine_Auto( m_explosion_volumetric.DoExplosionAsync(other.gameObject, 0) );
			}
			else
			if( (!m_was_ground_hit && (other.gameObject.layer == 0 || other.gameObject.layer == 4)) || (ExplosionVolumetric.s_explosion_mask & 1 << other.gameObject.layer) != 0 )
			{
				// play explosion set
				if( explosion_set )
					explosion_set.PlayExplosion( gameObject, other );

				// stop falling particle
				if( m_falling_particle_inst )
				{
					m_falling_particle_inst.particleEmitter.emit = false;
					m_falling_particle_inst.transform.parent = null;
				}

				if( m_explosion_volumetric )
					yield return m_explosion_volumetric.StartCoroutine_Auto( m_explosion_volumetric.DoExplosionVolumetric(m_transform.position, null) );
					
				// disable ourself
				if( deactivate_on_hit )
					gameObject.SetActiveRecursively( false );
			}
		}
	}
	
	public virtual void OnDestroyMy()
	{
		// don't destroy twice
		if( !alive )
			return;

		alive = false;
		
		// spawn falling particle
		if( falling_particle )
		{
			m_falling_particle_inst = (GameObject)Instantiate( falling_particle, m_transform.position, Quaternion.identity );
			
			// activate particle
			m_falling_particle_inst.particleEmitter.emit = true;
			
			// make particle child of us, to move with angel
			m_falling_particle_inst.transform.parent = m_transform;
		}
		
		// if should have limited fall time
		if( controlled_fall_timer != 0 )
			StartCoroutine( DoControlledFall() );
	}
	
	public IEnumerator DoControlledFall()
	{
		Vector3 lerp_start_pos  = m_transform.position;
		Quaternion lerp_start_rot = m_transform.rotation;
		
		Vector3 lerp_dest_pos = controlled_pos;
		
		// cache our rigidbody
		Rigidbody my_rigidbody = rigidbody;
		// create rigidbody if needed
		if( !my_rigidbody )
			my_rigidbody = gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
	
		// disable rigidbody		
		my_rigidbody.useGravity = false;
		my_rigidbody.isKinematic = true;

		float lerp_timer = controlled_fall_timer;
		float lerp_len = controlled_fall_timer;

		while( lerp_timer > 0.0f )
		{
			lerp_timer -= Time.deltaTime;
		
			float smooth_lerp_time = Mathf.SmoothStep(0.0f,1.0f, (lerp_timer/lerp_len));

			lerp_dest_pos.z = camera_movement.s_camera_pos.z + controlled_pos.z;
		
			// move toward dest pos
			m_transform.position = Vector3.Lerp(lerp_dest_pos, lerp_start_pos, smooth_lerp_time );
			m_transform.rotation = Quaternion.Lerp(Quaternion.identity, lerp_start_rot, smooth_lerp_time );

			yield return null;
		}
	
		// reactivate rigidbody
		my_rigidbody.useGravity = true;
		my_rigidbody.isKinematic = false;
		
		// push away little bit to avoid snapping effect
		my_rigidbody.AddForce( m_transform.forward * camera_movement.s_speed*2.0f, ForceMode.VelocityChange );
	}
}
