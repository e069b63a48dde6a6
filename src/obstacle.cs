/*
 * Holds a damage amount and a collision flag that Start clears. Its destroy and trigger handlers
 * do nothing.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class obstacle : MonoBehaviour
{
	public float take_health = 50.0f;
	private bool collided;

	public virtual void Start()
	{
		collided = false;
	}

	public virtual void OnDestroyMy()
	{}

	public virtual void OnTriggerEnter(Collider other)
	{}
}
