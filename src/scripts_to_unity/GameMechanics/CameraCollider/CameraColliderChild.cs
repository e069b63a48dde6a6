/*
 * Passes damage taken by a camera-collider piece on to the destroyable given by
 * SetParentDestroyable; OnDamage needs that setter to have run first, since nothing else assigns
 * the field.
 */
using System;
using UnityEngine;
[Serializable]
public class CameraColliderChild : MonoBehaviour
{
	private destroyable m_parent_destroyable;

	public virtual void Awake()
	{
	}

	public virtual void OnDamage(float _damage)
	{
		this.m_parent_destroyable.OnDamage(_damage);
	}

	public virtual void SetParentDestroyable(destroyable _destroyable_obj)
	{
		this.m_parent_destroyable = _destroyable_obj;
	}

	public virtual void Main()
	{
	}
}
