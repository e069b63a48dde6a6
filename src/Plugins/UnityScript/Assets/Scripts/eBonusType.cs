// Enum of the bonuses (BonusManager.cs, BonusParticler.cs, bonus.cs, player_controller.OnBonusPickUp): eBonusType.
using UnityEngine;

// 22 values (BonusParticler sizes m_texture_offset with 22 and indexes it by the type, stored as an int).
// Pinned by BonusManager.cs: the coins BONUS_COIN_10..200 are 7..10 and the ground coins are 16..19.
// The rest follows the case order of player_controller.OnBonusPickUp; BONUS_GROUND_COIN_10 (never named in the code)
// fills the ground-coin range, and the boss drops come last.
public enum eBonusType
{
	BONUS_NONE = 0,
	BONUS_HEALTH = 1,
	BONUS_COIN = 2,
	BONUS_LIFE = 3,
	BONUS_WEAPON = 4,
	BONUS_BOMB = 5,
	BONUS_RANDOM = 6,
	BONUS_COIN_10 = 7,
	BONUS_COIN_50 = 8,
	BONUS_COIN_100 = 9,
	BONUS_COIN_200 = 10,
	BONUS_POINTS = 11,
	BONUS_SW_ROCKETS = 12,
	BONUS_SW_TIMEWARP = 13,
	BONUS_SW_SHIELD = 14,
	BONUS_SW_LIGHTING = 15,
	BONUS_GROUND_COIN_10 = 16,
	BONUS_GROUND_COIN_50 = 17,
	BONUS_GROUND_COIN_100 = 18,
	BONUS_GROUND_COIN_200 = 19,
	BONUS_BOSS_5 = 20,
	BONUS_BOSS_10 = 21
}
