// Enum of the bullet kinds (weapons.bullet_type, BulletSet in BulletsSet.cs): eBulletType.
using UnityEngine;

// 23 values; indexes BulletSet.m_bullets_list / m_bullets_particle_list (arrays of 23). Each value is named after the
// BulletSet field that InitBulletSet puts at that index (bullet_ prefix dropped). Slot 9 has only a particle emitter.
public enum eBulletType
{
	BULLET_NONE = 0,
	BULLET_PARTICLER_9MM = 1,
	BULLET_PARTICLER_18MM = 2,
	BULLET_ROCKET = 3,
	BULLET_FOLLOW = 4,
	BULLET_FLAK = 5,
	BULLET_TANK = 6,
	BULLET_PARTICLER_RED = 7,
	BULLET_ROCKET_FOLLOW = 8,
	BULLET_PARTICLER_BLUE = 9,
	BULLET_PARTICLER_YELLOW_2_SMALL = 10,
	BULLET_PARTICLER_YELLOW_2_BIG = 11,
	BULLET_PARTICLER_RED_2_SMALL = 12,
	BULLET_PARTICLER_RED_2_BIG = 13,
	BULLET_PARTICLER_BLUE_2_SMALL = 14,
	BULLET_PARTICLER_BLUE_2_BIG = 15,
	BULLET_PARTICLER_GREEN_2_SMALL = 16,
	BULLET_PARTICLER_GREEN_2_BIG = 17,
	BULLET_ROCKET_FOLLOW_DELAY = 18,
	BULLET_ROCKET_2 = 19,
	BULLET_ROCKET_2_FOLLOW = 20,
	BULLET_ROCKET_2_FOLLOW_DELAY = 21,
	BULLET_ROCKET_BALLISTIC = 22
}
