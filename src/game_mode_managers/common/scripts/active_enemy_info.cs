/*
 * Pairs an enemy GameObject with its type; IsPlayerSide is true only for the player air and player
 * ground types.
 */
using System;
using UnityEngine;

[Serializable]
public class ActiveEnemyInfo
{
  public GameObject m_enemy_go;
  public eActiveEnemyType m_enemy_type = eActiveEnemyType.AET_ENEMY_AIR;

  public virtual bool IsPlayerSide()
  {
    bool flag = this.m_enemy_type == eActiveEnemyType.AET_PLAYER_AIR;
    if (!flag)
      flag = this.m_enemy_type == eActiveEnemyType.AET_PLAYER_GROUND;
    return flag;
  }
}
