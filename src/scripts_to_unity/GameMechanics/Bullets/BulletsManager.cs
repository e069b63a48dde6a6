/*
 * Pools bullet objects for each manager and tracks every bullet in flight, across all managers, in
 * one shared static array of up to 100 entries. Start fills each manager's pool with bullets_cnt
 * inactive copies of its prefab. EmitBullet hands out the next pool slot in turn and passes the
 * bullet its index in the shared array. DeactivateBullet removes an entry by moving the last entry
 * into its slot, and UpdateInternalAll calls UpdateInternal on each active bullet. The static
 * state is reset on level load and again when the first manager awakes.
 */
using System;
using UnityEngine;
[Serializable]
public class BulletsManager : MonoBehaviour
{
	public GameObject bullet_prefab;
	public int bullets_cnt = 100;
	private bullet[] bullets_array;
	private GameObject new_bullet;
	private int activeIndex;
	private static BulletsManager[] s_bullet_mng_list;
	private static int s_bullet_mng_cnt;
	private static bullet[] s_active_bullets_array;
	private static int s_active_bullets_cnt;

	/// <summary>
	/// Resets the registry so that the next Awake calls register managers from zero; the shared
	/// active array is reallocated, which drops any bullets the previous level had listed.
	/// </summary>
	public virtual void OnLevelWasLoaded(int level)
	{
		s_bullet_mng_cnt = 0;
		s_bullet_mng_list = null;
		s_active_bullets_array = new bullet[100];
		s_active_bullets_cnt = 0;
	}

	public virtual void Awake()
	{
		if (s_bullet_mng_cnt == 0)
		{
			s_bullet_mng_list = new BulletsManager[20];
			s_active_bullets_array = new bullet[100];
			s_active_bullets_cnt = 0;
		}

		// Managers past the twentieth are not listed but can still emit into the shared active
		// array; only the registry is capped.
		if (s_bullet_mng_cnt < 20)
		{
			s_bullet_mng_list[s_bullet_mng_cnt] = this;
			s_bullet_mng_cnt = checked(s_bullet_mng_cnt + 1);
		}
	}

	public virtual void Start()
	{
		// Each copy is created at the manager's position and switched off at once. The prefab
		// itself is switched off afterwards, so it is never part of the pool.
		this.bullets_array = new bullet[this.bullets_cnt];
		for (int i = 0; i < this.bullets_cnt; i = checked(i + 1))
		{
			this.new_bullet = ((GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)(this.bullet_prefab), (this).transform.position, Quaternion.identity));
			this.bullets_array[i] = (bullet)this.new_bullet.GetComponent(typeof(bullet));
			this.new_bullet.SetActiveRecursively(false);
		}

		this.bullet_prefab.SetActiveRecursively(false);
	}

	public virtual void EmitBullet(Transform sender_trans, Vector3 pos, Quaternion rot)
	{
		if (!sender_trans)
			return;
		// Only the slot at activeIndex is tried. If that bullet is still active, or 100 bullets
		// are already in flight, the shot is dropped and activeIndex stays put. Example:
		// bullets_cnt 3 and activeIndex 2 emits slot 2, and the index wraps to 0.
		bullet bullet = this.bullets_array[this.activeIndex];
		if (!((bullet).gameObject.active) && s_active_bullets_cnt < 100)
		{
			bullet.EmitBullet(sender_trans, pos, rot, s_active_bullets_cnt);
			this.activeIndex = checked(this.activeIndex + 1);
			if (this.activeIndex >= this.bullets_cnt)
				this.activeIndex = 0;
			s_active_bullets_array[s_active_bullets_cnt] = bullet;
			s_active_bullets_cnt = checked(s_active_bullets_cnt + 1);
		}
	}

	public static void DeactivateBullet(int bullet_ix)
	{
		// Swap-remove. With 5 active, removing index 1 moves entry 4 into slot 1 and tells that
		// bullet its new index through SetBulletIx, so each bullet's stored index keeps matching
		// its slot. Removing the last entry just clears it, and list order is not kept.
		if (bullet_ix != checked(s_active_bullets_cnt - 1))
		{
			s_active_bullets_array[bullet_ix] = s_active_bullets_array[checked(s_active_bullets_cnt - 1)];
			s_active_bullets_array[bullet_ix].SetBulletIx(bullet_ix);
		}
		else
		{
			s_active_bullets_array[bullet_ix] = null;
		}

		s_active_bullets_cnt = checked(s_active_bullets_cnt - 1);
		if (s_active_bullets_cnt < 0)
		{
			MonoBehaviour.print("FATAL ERROR : static function DeactivateBullet(bullet_ix : int)");
			s_active_bullets_cnt = 0;
		}
	}

	public static void UpdateInternalAll()
	{
		// The count is re-read on every pass. If an update leads to DeactivateBullet for index i,
		// the last entry moves into slot i and is not updated until the next call.
		for (int i = 0; i < s_active_bullets_cnt; i = checked(i + 1))
		{
			s_active_bullets_array[i].UpdateInternal();
		}
	}

	public virtual void Main()
	{
	}
}
