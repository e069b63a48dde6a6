// Enum of the enemy weapon sets (WeaponSetList_part_1.cs, WeaponsDef_part_1.cs): eWeaponSetType.
using UnityEngine;

// Indexes WeaponSetList.m_weapon_set_list (2 slots): weapon_set_default, weapon_set_big_plane.
public enum eWeaponSetType
{
	WST_DEFAULT = 0,
	WST_BIG_PLANE = 1
}
