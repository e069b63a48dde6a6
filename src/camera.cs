/*
 * Moves a child collider onto the player's plane so its parent can be hit there. When the parent
 * is 3 or more units off player height, the collider goes where the ray from the camera to the
 * parent meets the player plane, so it lines up on screen. Otherwise it sits on the parent.
 */
using UnityEngine;
using System;

[System.Serializable]
public class camera_collider : MonoBehaviour
{
	private Transform m_transform;
	private destroyable m_parent_destroyable;
	private Transform m_parent_transform;
	public static Vector3 s_cc_dir;
	public static Ray s_cc_ray;

	public virtual void Awake()
	{
		m_transform = transform;
		m_parent_transform = m_transform.parent;
		m_parent_destroyable = ( destroyable )m_parent_transform.GetComponent( typeof( destroyable ) );
	}

	public virtual void LateUpdate()
	{
		if ( Mathf.Abs( m_parent_transform.position.y - player_controller.s_player_height ) >= 3f )
		{
			s_cc_dir = m_parent_transform.position - camera_movement.s_camera_pos;
			s_cc_dir.Normalize();
			s_cc_ray.origin = camera_movement.s_camera_pos;
			s_cc_ray.direction = s_cc_dir;
			var s_cc_dist = 0.0f;
			if ( player_controller.s_player_plane.Raycast( s_cc_ray, out s_cc_dist ) )
			{
				m_transform.position = s_cc_ray.GetPoint( s_cc_dist );
			}
		}
		else
		{
			m_transform.position = m_parent_transform.position;
		}
	}

	public virtual void OnDestroyMy()
	{
		gameObject.active = false;
	}

	public virtual void OnDamage( float _damage )
	{
		// Forwards damage to the parent's destroyable.
		m_parent_destroyable.OnDamage( _damage );
	}

	public virtual void Main()
	{
	}

}
