// Enum of Achievements.cs: eAchievementsType (kind of condition of an AchievementMy).
using UnityEngine;

// AT_NORMAL (a kill or weapon count) is the default; the order is plain.
public enum eAchievementsType
{
	AT_NORMAL = 0,
	AT_PERCENTAGE
}
