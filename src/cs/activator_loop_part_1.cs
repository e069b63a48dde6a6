/*
 * Flips two groups of objects between opposite states on a timer. Starting one second after enable
 * and then every time_interval seconds, activate_objects take the current flag, the flag flips,
 * and deactivate_objects take the flipped value.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class activator_loop : MonoBehaviour {
  public float time_interval = 1f;
  public GameObject[] activate_objects;
  public GameObject[] deactivate_objects;

  bool m_activation = true;

  public virtual void OnEnable() { InvokeRepeating("ActivateObjects", 1f, time_interval); }

  public virtual void ActivateObjects() {
    GameObject[] array = activate_objects;
    for (int i = 0, count = array.Length; i < count; i = checked(i + 1)) array[i].SetActiveRecursively(m_activation);
    m_activation = !m_activation;
    GameObject[] array2 = deactivate_objects;
    for (int j = 0, count2 = array2.Length; j < count2; j = checked(j + 1)) array2[j].SetActiveRecursively(m_activation);
  }

  /// <summary>
  /// Stops the repeating call, so enabling again does not stack a second timer. The flag keeps its
  /// last value.
  /// </summary>
  public virtual void OnDisable() {
    CancelInvoke();
  }
}
