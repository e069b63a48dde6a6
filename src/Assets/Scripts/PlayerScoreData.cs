using UnityEngine;

[System.Serializable]
public class PlayerScoreData
{
  public string player_name;
  public int score;
} // end of script
