using UnityEngine;
using System;
using System.Collections;

// camera_movement: gathering the level's triggers
public partial class camera_movement : MonoBehaviour {
	// fills trigger_list with the level's triggers (the objects that answer OnTriggerEnterMy: level events, attack
	// waves and checkpoints), sorted by z as the camera meets them
	public virtual void OnResolveTriggers(bool _print_triggers) {
		ArrayList triggers = new ArrayList();
		foreach (Type type in new Type[] { typeof(triggered_events), typeof(attack_spline), typeof(checkpoint) }) {
			foreach (Component trigger in FindObjectsOfType(type)) {
				if (!triggers.Contains(trigger.transform)) {
					triggers.Add(trigger.transform);
				}
			}
		}
		triggers.Sort(new TriggerComparer());
		trigger_list = (Transform[])triggers.ToArray(typeof(Transform));
		m_trigger_ix = 0;
		if (_print_triggers) {
			foreach (Transform trigger in trigger_list) {
				print(trigger.name + " " + trigger.position.z);
			}
		}
	}
}
