/*
 * Holds a game mode's best score and best kill percentage as serializable data.
 */
using System;
using UnityEngine;

[Serializable]
public class GameModeSaveData
{
  public int score_high;
  public int kill_percentage_high;
}
