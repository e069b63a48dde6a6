// Enum of the explosion sets (ExplosionSetList.cs): eExplosionSetType.
using UnityEngine;

// Indexes ExplosionSetList.m_explosion_set_list (4 slots): 0 is null, then explosion_set_plane, _tank, _factory.
public enum eExplosionSetType
{
	EXPLOSION_SET_NONE = 0,
	EXPLOSION_SET_PLANE = 1,
	EXPLOSION_SET_TANK = 2,
	EXPLOSION_SET_FACTORY = 3
}
