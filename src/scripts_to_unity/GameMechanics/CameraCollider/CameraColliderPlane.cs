/*
 * Keeps a group of collider pieces, the children of collider_root, at the spot where the camera
 * sees the parent object on the player's plane. Awake links each child that has a
 * CameraColliderChild to the parent's destroyable, so hits on the pieces damage the parent. Each
 * LateUpdate, when the parent is at least 3 units above or below the player height, a ray from the
 * camera through this transform is cut with player_controller.s_player_plane and collider_root
 * moves to the hit point. Otherwise collider_root follows this transform. Enabling or disabling
 * this component switches collider_root's object tree on or off.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class CameraColliderPlane : MonoBehaviour
{
	public Transform collider_root;
	private Transform m_transform;
	private destroyable m_parent_destroyable;
	private Transform m_parent_transform;
	public static Vector3 s_cc_dir;
	public static Ray s_cc_ray;

	public virtual void Awake()
	{
		this.m_transform = (this).transform;
		this.m_parent_transform = this.m_transform.parent;
		// The destroyable is read from the direct parent, not from this object.
		this.m_parent_destroyable = (destroyable)(this.m_parent_transform).GetComponent(typeof(destroyable));
		System.Collections.IEnumerator enumerator1 = UnityRuntimeServices.GetEnumerator(this.collider_root);
		while (enumerator1.MoveNext())
		{
			Transform collider_base = (Transform)enumerator1.Current;
			CameraColliderChild camera_collider_child = ((collider_base).GetComponent(typeof(CameraColliderChild)) as CameraColliderChild);
			UnityRuntimeServices.Update(enumerator1, collider_base);
			if (camera_collider_child)
				camera_collider_child.SetParentDestroyable(this.m_parent_destroyable);
		}
	}

	public virtual void LateUpdate()
	{
		// Example: parent y 10 and player height 2 give a difference of 8, which is at least 3, so
		// the projection is used. If Raycast returns false, collider_root keeps last frame's
		// position.
		if (Mathf.Abs(this.m_parent_transform.position.y - player_controller.s_player_height) >= 3.000000f)
		{
			// These statics are scratch values shared by every instance, so they only hold meaning
			// within one LateUpdate call.
			CameraColliderPlane.s_cc_dir = (this.m_transform.position - camera_movement.s_camera_pos);
			CameraColliderPlane.s_cc_dir.Normalize();
			CameraColliderPlane.s_cc_ray.origin = camera_movement.s_camera_pos;
			CameraColliderPlane.s_cc_ray.direction = CameraColliderPlane.s_cc_dir;
			float ret_factor = (float)0;
			if (player_controller.s_player_plane.Raycast(CameraColliderPlane.s_cc_ray, out ret_factor))
				this.collider_root.position = CameraColliderPlane.s_cc_ray.GetPoint(ret_factor);
		}
		else
		{
			this.collider_root.position = this.m_transform.position;
		}
	}

	public virtual void OnDisable()
	{
		if (this.collider_root)
			(this.collider_root).gameObject.SetActiveRecursively(false);
	}

	public virtual void OnEnable()
	{
		(this.collider_root).gameObject.SetActiveRecursively(true);
	}

	public virtual void OnDestroyMy()
	{
		(this).gameObject.active = false;
	}

	public virtual void OnPostSpawn()
	{
		this.collider_root.rotation = Quaternion.identity;
	}

	public virtual void Main()
	{
	}
}
