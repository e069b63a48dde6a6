/*
 * Serializable mission record: name, textures, object name, level index, two-slot score and
 * kill-percentage arrays.
 */
using UnityEngine;

[System.Serializable]
public class MissionData
{
  public string mission_name;
  public Texture mission_texture;
  public Texture mission_icon;
  public string object_name;
  public int level_ix;
  public int[] score = new int[2];
  public int[] kill_percentage = new int[2];
} // end of script
