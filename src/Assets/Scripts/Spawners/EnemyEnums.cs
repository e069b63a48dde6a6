// Enums of the enemy waves and their AI (attack_spline.cs, ai_controller_spline.cs, destroyable.cs):
// EnemyWeaponType, eDogFightType, eDogMoveType, eAppearEffect.
using UnityEngine;

// Weapon slot of an enemy; indexes ai_controller_spline.m_weapons_list (12 slots, filled in InitWeapons in this order,
// from the WeaponSet fields weapons_default, weapons_cannon_1 ... weapons_special_5). GetNextWeapon counts up to 12.
public enum EnemyWeaponType
{
	EWT_DEFAULT = 0,
	EWT_CANNON_1 = 1,
	EWT_CANNON_2 = 2,
	EWT_CANNON_3 = 3,
	EWT_CANNON_1_FAST = 4,
	EWT_CANNON_2_FAST = 5,
	EWT_CANNON_3_FAST = 6,
	EWT_SPECIAL_1 = 7,
	EWT_SPECIAL_2 = 8,
	EWT_SPECIAL_3 = 9,
	EWT_SPECIAL_4 = 10,
	EWT_SPECIAL_5 = 11
}

// Dogfight behaviour of a wave (attack_spline.dog_fight_type). DFT_NONE is the default; the order is plain.
public enum eDogFightType
{
	DFT_NONE = 0,
	DFT_KAMIKADZE,
	DFT_HINDENBURG,
	DFT_AIRPLANE
}

// Movement state of a dogfighting plane (private to ai_controller_spline). DOG_MOVE_NORMAL is the start state; the order is plain.
public enum eDogMoveType
{
	DOG_MOVE_NORMAL = 0,
	DOG_MOVE_LEAVING,
	DOG_MOVE_AVOID,
	DOG_MOVE_LOOPBACK,
	DOG_MOVE_FORWARD
}

// Effect when a spawned object appears (attack_spline.enter_effect -> destroyable.PlayEnterEffect). AE_NONE is the default.
public enum eAppearEffect
{
	AE_NONE = 0,
	AE_ALPHA_FADE
}
