// Enums of the statistics and game state kept by globals.cs:
// eEnemyType, eDestructorType, eStatsType, eStatsWeaponType, eActiveEnemyType, eGameMode, eAndroidMarketType, eTextAlign.
using UnityEngine;

// Kind of a destroyed object; indexes globals.s_stats_killed / s_stats_spawned / s_stats_overall_killed / s_stats_enemy_type
// (all sized ET_ENUM_SIZE). Pinned by globals.cs: ET_NONE = 0 (slot 0 is never saved: the save/load loops start at 1),
// and the save/load/recalc loops stop at ET_ENUM_SIZE - 4, so the aggregates ET_PLAYER_ALL, ET_ENEMY_ALL and ET_ALL
// are among the last four values (neither saved nor summed into themselves). Everything else is a plain order:
// the aircraft and ground codes in the order of globals.Awake, then the other kinds the code names.
// Stored as an int in scene data (EnemyManager.enemy_type, destroyable.enemy_type).
public enum eEnemyType
{
	ET_NONE = 0,

	// aircraft (class 1 in globals.s_stats_enemy_type)
	ET_U2,
	ET_U1,
	ET_F14,
	ET_B,
	ET_TK,
	ET_WR,
	ET_BZ,
	ET_FR,

	// ground enemies (class 2 in globals.s_stats_enemy_type)
	ET_S,
	ET_SH,
	ET_R,
	ET_L,
	ET_SD,

	// other kinds (shop unlock conditions, achievements, ExplosionVolumetric, destroyable, attack_spline)
	ET_AIR_ENEMY,
	ET_GROUND_ENEMY,
	ET_TURRET,
	ET_HINDENBURG,
	ET_FORMATION,
	ET_BUILDING,
	ET_TREE,
	ET_TENT,

	// the last four: not saved, not summed by globals.StatsRecalcEnemies
	ET_ENEMY,
	ET_PLAYER_ALL,
	ET_ENEMY_ALL,
	ET_ALL,

	ET_ENUM_SIZE
}

// Older name of the same stats slots (gui_victory_level.cs sizes the globals stats arrays with DT_COUNT and skips DT_PLAYER):
// DT_COUNT must equal ET_ENUM_SIZE; DT_PLAYER is the player-side aggregate slot.
public enum eDestructorType
{
	DT_PLAYER = (int)eEnemyType.ET_PLAYER_ALL,
	DT_COUNT = (int)eEnemyType.ET_ENUM_SIZE
}

// Index into globals.s_stats_killed (player_controller debug overlay); must stay below ET_ENUM_SIZE. Value not pinned: plain 0.
public enum eStatsType
{
	ST_DISCO_ROBOT_2 = 0
}

// Weapon that made a kill (globals.s_weapon_type); indexes the s_stats_killing_weapon arrays sized SWT_ENUM_SIZE.
// SWT_NONE = 0 is the "no special weapon" sentinel and the default; the rest is a plain order.
public enum eStatsWeaponType
{
	SWT_NONE = 0,
	SWT_FLAME,
	SWT_TIMEWARP,
	SWT_SHIELD,
	SWT_LIGHTNING,
	SWT_SPHERE,
	SWT_ENUM_SIZE
}

// Kind of an object in the globals enemy registry (AddEnemy / GetRandomEnemyTransform); indexes an int[AET_ENUM_SIZE].
// Only AET_ENUM_SIZE last is pinned; the rest is a plain order (player side, enemy side, bullets, aggregates).
public enum eActiveEnemyType
{
	AET_PLAYER = 0,
	AET_PLAYER_AIR,
	AET_PLAYER_GROUND,
	AET_ENEMY_AIR,
	AET_ENEMY_GROUND,
	AET_ENEMY_AIRPLANE,
	AET_ENEMY_AIRPLANE_BOSS,
	AET_ENEMY_SHIP,
	AET_ENEMY_SHIP_BOSS,
	AET_BULLET,
	AET_PLAYER_ALL,
	AET_ENEMY_ALL,
	AET_ENUM_SIZE
}

// Game mode; compared with the int globals.s_game_mode (0 classic, 1 survival) and indexes s_game_mode_sufix[2].
// Both spellings of survival are used (gui_main_menu/globals/attack_spline: GM_SURVIVAL, Achievements: GM_SURVIVE).
public enum eGameMode
{
	GM_ARCADE = 0,
	GM_SURVIVAL = 1,
	GM_SURVIVE = 1
}

// Store build (globals.s_android_market_type). AMT_ANDROID_MARKET is the default; the order is plain.
public enum eAndroidMarketType
{
	AMT_ANDROID_MARKET = 0,
	AMT_KOREA,
	AMT_AMAZON
}

// Alignment of globals.ShadowTextSmall. TA_CENTER is what the short overload passes; the order is plain.
public enum eTextAlign
{
	TA_CENTER = 0,
	TA_LEFT,
	TA_RIGHT
}
