/*
 * Saves a checkpoint through the player controller on its first trigger message, unless a survival
 * gameplay instance exists.
 */
using UnityEngine;
using System;

[Serializable]
public class checkpoint : MonoBehaviour {
	public bool level_end;
	private bool m_trigerred;
	public virtual void OnTriggerEnterMy() {
		if (m_trigerred || (bool)((UnityEngine.Object)GameplaySurvival.s_instance)) {
			return;
		}
		m_trigerred = true;
		player_controller.SaveCheckpointStatic(level_end);
	}
	public virtual void Main() {
	}
}
