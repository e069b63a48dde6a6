// WeaponSet: a prefab holding the weapons of one enemy weapon set (see WeaponSetList, WeaponsDef, ai_controller_spline).
using UnityEngine;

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

	// hands each weapon of the set to the enemy's WeaponsDef, which moves it onto the enemy and onto its cannons
	public virtual void InitWeapons(WeaponsDef _weapons_def)
	{
		weapons[] weapons_list = new weapons[] { weapons_default, weapons_cannon_1, weapons_cannon_2, weapons_cannon_3,
			weapons_cannon_1_fast, weapons_cannon_2_fast, weapons_cannon_3_fast,
			weapons_special_1, weapons_special_2, weapons_special_3, weapons_special_4, weapons_special_5 };

		for (int i = 0; i < weapons_list.Length; i++)
			_weapons_def.InitCannons(weapons_list[i]);
	}
}
