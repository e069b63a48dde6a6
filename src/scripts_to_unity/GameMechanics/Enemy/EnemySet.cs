/*
 * Maps indexes to the spline controllers in attacker_list and back.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
[Serializable]
public class EnemySet : MonoBehaviour
{
	public SplineControllerEx[] attacker_list;

	public virtual void Awake()
	{
	}

	public virtual SplineControllerEx GetEnemyPtr(int _enemy_ix)
	{
		// Returns null for -1 or any index at or past the list length.
		SplineControllerEx enemy_ptr = ((( !(_enemy_ix != -1 && _enemy_ix < Extensions.get_length(this.attacker_list)) ) ? (SplineControllerEx)null : ((SplineControllerEx)this.attacker_list[_enemy_ix])));
		return enemy_ptr;
	}

	public virtual int FindEnemyIx(SplineControllerEx _enemy_ptr)
	{
		// Returns the first matching position, or -1 when the controller is not in the list.
		for (int i = 0; i < Extensions.get_length(this.attacker_list); i = checked(i + 1))
		{
			if (this.attacker_list[i] == _enemy_ptr)
			{
				return i;
			}
		}

		int enemy_ix = -1;
		return enemy_ix;
	}

	public virtual void Main()
	{
	}
}
