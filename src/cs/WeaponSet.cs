// WeaponSet: a prefab holding the weapons of one enemy weapon set (see WeaponSetList, WeaponsDef, ai_controller_spline).
using UnityEngine;

// Shell: members called by the game; the behaviour is written with the enemy weapons work.
[System.Serializable]
public class WeaponSet : MonoBehaviour
{
	public weapons weapons_default;
	public weapons weapons_cannon_1;
	public weapons weapons_cannon_2;
	public weapons weapons_cannon_3;
	public weapons weapons_cannon_1_fast;
	public weapons weapons_cannon_2_fast;
	public weapons weapons_cannon_3_fast;
	public weapons weapons_special_1;
	public weapons weapons_special_2;
	public weapons weapons_special_3;
	public weapons weapons_special_4;
	public weapons weapons_special_5;

	public virtual void InitWeapons(WeaponsDef _weapons_def)
	{
	}
}
