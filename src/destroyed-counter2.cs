/*
 * Counts OnObjectDestroyed calls down from destroyed_count. At zero it sends RunEvents or
 * OnForcedDestroy, chosen by run_events, to this object. It can then start a second countdown that
 * sends the same message to secondary_object instead.
 */
using System;
using UnityEngine;

[Serializable]
public class destroyed_counter2 : MonoBehaviour
{
  public int destroyed_count;
  public bool run_events;
  public int secondary_count;
  public GameObject secondary_object;
  private int m_destroyed_cnt;
  private bool m_secondary;

  public virtual void Awake() => this.m_destroyed_cnt = this.destroyed_count;

  public virtual void OnObjectDestroyed()
  {
    if (--this.m_destroyed_cnt > 0)
      return;
    if (this.m_secondary)
    {
      if (this.run_events)
        this.secondary_object.SendMessage("RunEvents");
      else
        this.secondary_object.SendMessage("OnForcedDestroy");
    }
    else
    {
      if (this.run_events)
        this.gameObject.SendMessage("RunEvents");
      else
        this.gameObject.SendMessage("OnForcedDestroy");
      // The second phase starts only when a secondary object is set and secondary_count is
      // non-zero; for example, a count of 3 means three more calls.
      if (!(bool) (UnityEngine.Object) this.secondary_object || this.secondary_count == 0)
        return;
      this.m_secondary = true;
      this.m_destroyed_cnt = this.secondary_count;
    }
  }

  public virtual void Main()
  {
  }
}
