/*
 * Counts OnPathDestroy calls down from destroyed_count; at zero or below it sends OnDestroyMy to
 * this object and, if show_health is set, hides the boss health bar.
 */
using System;
using UnityEngine;

[Serializable]
public class destroyed_counter : MonoBehaviour
{
  public int destroyed_count;
  public bool show_health;
  private int m_destroyed_cnt;

  public virtual void Awake() => this.m_destroyed_cnt = this.destroyed_count;

  public virtual void OnPathDestroy()
  {
    --this.m_destroyed_cnt;
    if (this.m_destroyed_cnt > 0)
      return;
    ((GameObject) this.gameObject).SendMessage("OnDestroyMy");
    if (!this.show_health)
      return;
    ((Behaviour) globals.s_gui_boss_health_bar).enabled = false;
  }

  public virtual void ShowGuiHealth()
  {
  }

  public virtual void Main()
  {
  }
}
