/*
 * Pools enemies for each manager and keeps one static list of up to 100 active enemies across all
 * managers. Start fills m_enemy_array with the prefab in slot 0 plus enemy_cnt - 1 inactive
 * copies. A dynamic_spawn prefab gets no pool; its copies are made by EnemyInfo.SpawnEnemy and
 * listed through SpawnDynamicEnemy. SpawnEnemy tries only the next pool slot in turn, gives the
 * enemy its list index and counts the spawn. DeactivateEnemy swap-removes from the list, and
 * UpdateInternalAll updates each active enemy. The static state resets on level load and when the
 * first manager awakes.
 */
using System;
using UnityEngine;
[Serializable]
public class EnemyManager : MonoBehaviour
{
	public EnemyInfo enemy_prefab;
	public int enemy_cnt = 100;
	public eEnemyType enemy_type = eEnemyType.ET_NONE;
	private EnemyInfo[] m_enemy_array;
	private int m_active_ix;
	private int m_spawned_cnt;
	private int m_killed_cnt;
	public static EnemyManager[] s_enemy_mng_list;
	public static int s_enemy_mng_cnt;
	private static EnemyInfo[] s_active_enemy_array;
	private static int s_active_enemy_cnt;

	public virtual void OnLevelWasLoaded(int level)
	{
		s_enemy_mng_cnt = 0;
		s_enemy_mng_list = null;
		s_active_enemy_array = new EnemyInfo[100];
		s_active_enemy_cnt = 0;
	}

	public virtual void Awake()
	{
		if (s_enemy_mng_cnt == 0)
		{
			s_enemy_mng_list = new EnemyManager[20];
			s_active_enemy_array = new EnemyInfo[100];
			s_active_enemy_cnt = 0;
		}

		if (s_enemy_mng_cnt < 20)
		{
			s_enemy_mng_list[s_enemy_mng_cnt] = this;
			s_enemy_mng_cnt = checked(s_enemy_mng_cnt + 1);
		}
	}

	public virtual void Start()
	{
		if (!this.enemy_prefab)
			return;
		if (!this.enemy_prefab.dynamic_spawn && this.enemy_cnt != 0)
		{
			GameObject new_enemy = null;
			this.m_enemy_array = new EnemyInfo[this.enemy_cnt];
			// The prefab object itself fills slot 0. PrefabInit runs once, on it alone, before any
			// copy is made.
			this.m_enemy_array[0] = this.enemy_prefab;
			this.enemy_prefab.PrefabInit();
			for (int i = 1; i < this.enemy_cnt; i = checked(i + 1))
			{
				new_enemy = ((GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)(this.enemy_prefab.gameObject), Vector3.zero, Quaternion.identity));
				this.m_enemy_array[i] = (EnemyInfo)new_enemy.GetComponent(typeof(EnemyInfo));
				this.m_enemy_array[i].SetEnemyManager(this);
				this.m_enemy_array[i].InternalInit();
				new_enemy.SetActiveRecursively(false);
			}
		}

		// For dynamic_spawn prefabs this is the only setup done, and m_enemy_array is left
		// unallocated.
		this.enemy_prefab.SetEnemyManager(this);
		this.enemy_prefab.InternalInit();
		(this.enemy_prefab).gameObject.SetActiveRecursively(false);
	}

	public virtual EnemyInfo SpawnEnemy(Vector3 pos, Quaternion rot)
	{
		// Example: enemy_cnt 3, m_active_ix 2 with an inactive enemy, and 5 already active: the
		// enemy gets index 5, the count becomes 6 and m_active_ix wraps to 0. A busy slot returns
		// null and nothing advances. Switching the enemy on is left to the caller.
		EnemyInfo enemy = this.m_enemy_array[this.m_active_ix];
		EnemyInfo ret_val = null;
		if (!((enemy).gameObject.active) && s_active_enemy_cnt < 100)
		{
			enemy.SetEnemyIx(s_active_enemy_cnt);
			this.m_active_ix = checked(this.m_active_ix + 1);
			if (this.m_active_ix >= this.enemy_cnt)
				this.m_active_ix = 0;
			s_active_enemy_array[s_active_enemy_cnt] = enemy;
			s_active_enemy_cnt = checked(s_active_enemy_cnt + 1);
			globals.StatsEnemySpawned(this.enemy_type);
			this.m_spawned_cnt = checked(this.m_spawned_cnt + 1);
			ret_val = enemy;
		}

		return ret_val;
	}

	public virtual void IncrementKilledCounter()
	{
		globals.StatsEnemyKilled(this.enemy_type);
		this.m_killed_cnt = checked(this.m_killed_cnt + 1);
	}

	public virtual int GetKilledCount()
	{
		return this.m_killed_cnt;
	}

	public virtual int GetSpawnedCount()
	{
		return this.m_spawned_cnt;
	}

	public static int SpawnDynamicEnemy(EnemyInfo _spawned_enemy)
	{
		int enemy_ix;
		// Example: with 7 active, the enemy is stored at 7 and 7 is returned. When 100 are active,
		// -1 is returned.
		if (s_active_enemy_cnt < 100)
		{
			s_active_enemy_array[s_active_enemy_cnt] = _spawned_enemy;
			s_active_enemy_cnt = checked(s_active_enemy_cnt + 1);
			enemy_ix = checked(s_active_enemy_cnt - 1);
		}
		else
		{
			enemy_ix = -1;
		}

		return enemy_ix;
	}

	public static void DeactivateEnemy(int enemy_ix)
	{
		// Same swap-remove as the bullet list: the last entry fills the freed slot and is told its
		// new index.
		if (enemy_ix != checked(s_active_enemy_cnt - 1))
		{
			s_active_enemy_array[enemy_ix] = s_active_enemy_array[checked(s_active_enemy_cnt - 1)];
			s_active_enemy_array[enemy_ix].SetEnemyIx(enemy_ix);
		}
		else
		{
			s_active_enemy_array[enemy_ix] = null;
		}

		s_active_enemy_cnt = checked(s_active_enemy_cnt - 1);
		if (s_active_enemy_cnt < 0)
		{
			MonoBehaviour.print("FATAL ERROR : static function DeactivateEnemy(enemy_ix : int)");
			s_active_enemy_cnt = 0;
		}
	}

	public static void UpdateInternalAll()
	{
		// An update that deactivates enemy i moves the last entry into slot i, which then waits
		// until the next call.
		for (int i = 0; i < s_active_enemy_cnt; i = checked(i + 1))
		{
			s_active_enemy_array[i].UpdateInternal();
		}
	}

	public virtual void Main()
	{
	}
}
