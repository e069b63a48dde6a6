/*
 * Links an enemy root to its child's spline controller, AI and destroyable, and to the
 * EnemyManager pool it belongs to. SpawnEnemy either makes a fresh copy when dynamic_spawn is set
 * and registers it in EnemyManager's shared active list, or takes the next pooled instance from
 * its manager; in both cases the returned enemy is switched on. m_enemy_ix is the enemy's slot in
 * that shared list, or -1 when it is not listed, and EnemyManager.DeactivateEnemy keeps it current
 * through SetEnemyIx. DeactivateEnemy removes the enemy from the list, then destroys dynamic
 * copies or resets and hides pooled ones.
 */
using System;
using UnityEngine;
[Serializable]
public class EnemyInfo : MonoBehaviour
{
	public GameObject camera_collider_obj;
	public GameObject child_obj;
	public bool dynamic_spawn;
	[NonSerialized]
	public SplineControllerEx m_spline_controller;
	[NonSerialized]
	public Transform m_root_transform;
	[NonSerialized]
	public Animation m_child_animation;
	[NonSerialized]
	public destroyable m_child_destroyable;
	[NonSerialized]
	public ai_controller_spline m_ai_controller_spline;
	private int m_enemy_ix;
	private EnemyManager m_enemy_manager;
	private bool m_permanent_rigid_body;

	public EnemyInfo()
	{
		this.m_enemy_ix = -1;
	}

	public virtual void Awake()
	{
		if (this.child_obj)
		{
			this.m_spline_controller = (SplineControllerEx)this.child_obj.GetComponent(typeof(SplineControllerEx));
			this.m_ai_controller_spline = (ai_controller_spline)this.child_obj.GetComponent(typeof(ai_controller_spline));
			// Notes whether the child had a rigidbody at Awake. Such a body is kept and made
			// kinematic on deactivation, while a body found only later is destroyed.
			this.m_permanent_rigid_body = ((this.child_obj.rigidbody) != (null));
			this.m_root_transform = (this).transform.root;
			this.m_child_animation = (this.child_obj).animation;
			this.m_child_destroyable = (destroyable)(this.child_obj).GetComponent(typeof(destroyable));
		}
	}

	public virtual void PrefabInit()
	{
		if (this.m_ai_controller_spline)
			this.m_ai_controller_spline.PrefabInit();
	}

	public virtual void InternalInit()
	{
		if (this.m_ai_controller_spline)
			this.m_ai_controller_spline.InternalInit();
	}

	public virtual void UpdateInternal()
	{
		if (this.m_spline_controller)
			this.m_spline_controller.UpdateInternal();
		if (this.m_ai_controller_spline)
			this.m_ai_controller_spline.LateUpdateInternal();
	}

	public virtual void SetEnemyIx(object _enemy_ix)
	{
		// EnemyManager passes plain int indices here, which are unboxed back to int.
		this.m_enemy_ix = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(_enemy_ix);
	}

	public virtual void DeactivateEnemy()
	{
		if (this.m_ai_controller_spline)
			this.m_ai_controller_spline.RemoveFromEnemyList();
		// Resetting to -1 afterwards stops a second call from removing a slot that now belongs to
		// another enemy.
		if (this.m_enemy_ix != -1)
		{
			EnemyManager.DeactivateEnemy(this.m_enemy_ix);
			this.m_enemy_ix = -1;
		}

		if (this.dynamic_spawn)
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
		else
		{
			Rigidbody body = (!this.child_obj ? null : (Rigidbody)this.child_obj.rigidbody);
			if (body)
			{
				if (this.m_permanent_rigid_body)
				{
					body.isKinematic = true;
					body.useGravity = false;
					body.interpolation = RigidbodyInterpolation.None;
				}
				else
				{
					UnityEngine.Object.Destroy(body);
				}
			}

			this.gameObject.SetActiveRecursively(false);
		}
	}

	public virtual void SetEnemyManager(EnemyManager _enemy_manager)
	{
		this.m_enemy_manager = _enemy_manager;
	}

	public virtual EnemyInfo SpawnEnemy()
	{
		EnemyInfo spawned_enemy = null;
		if (this.dynamic_spawn)
		{
			// If the shared list already holds 100 enemies, SpawnDynamicEnemy returns -1 and the
			// copy stays unlisted: UpdateInternalAll never reaches it, and DeactivateEnemy skips
			// removing it from the list.
			GameObject spawn_obj = ((GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)(this.gameObject), Vector3.zero, Quaternion.identity));
			spawned_enemy = (EnemyInfo)spawn_obj.GetComponent(typeof(EnemyInfo));
			spawned_enemy.m_enemy_ix = EnemyManager.SpawnDynamicEnemy(spawned_enemy);
		}
		else
		{
			// Returns null when the manager's next slot is busy or 100 enemies are active, and
			// then nothing is switched on.
			spawned_enemy = this.m_enemy_manager.SpawnEnemy(Vector3.zero, Quaternion.identity);
		}

		if (spawned_enemy)
			(spawned_enemy).gameObject.SetActiveRecursively(true);
		return spawned_enemy;
	}

	public virtual void IncrementKilledCounter()
	{
		this.m_enemy_manager.IncrementKilledCounter();
	}

	public virtual bool IsAirplane()
	{
		// Gives false when the child has no destroyable.
		object o = (!this.m_child_destroyable ? (object)false : (object)this.m_child_destroyable.is_plane);
		return (bool)o;
	}

	public virtual eEnemyType GetEnemyType()
	{
		eEnemyType _enemy_type = (!this.m_enemy_manager ? eEnemyType.ET_NONE : this.m_enemy_manager.enemy_type);
		return _enemy_type;
	}

	public virtual void Main()
	{
	}
}
