/*
 * Turns level objects on and off as the camera advances along z, using two lists walked by indexes
 * that normally only move forward. Each loop stops at the first entry not yet reached, so the
 * check-in list works only when ordered by m_min_z and the check-out list only when ordered by
 * m_max_z. OnPlayerInitialized hides every check-in object and then catches both indexes up to the
 * camera. Update moves each index at most one step per frame, and while debug-paused steps both
 * back if the camera moves backwards. The static obj_renderer carries the target entry into
 * SetObjectVisible.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MyRendererInfo {
  public GameObject m_object;
  public float m_min_z;
  public float m_max_z;
}

[System.Serializable]
public class WorldClipper : MonoBehaviour {
  public float clip_far = 350f;
  public MyRendererInfo[] renderer_list_check_in;
  public MyRendererInfo[] renderer_list_check_out;

  int m_check_in_ix;
  int m_check_out_ix;
  float m_prev_cam_pos_z;

  /// <summary>
  /// With clip_near at 0, objects start to hide relative to the camera's own z.
  /// </summary>
  float clip_near = 0f;
  public static MyRendererInfo obj_renderer;
  public static float cam_pos_z;

  public static WorldClipper s_instance;

  public virtual void Awake() {
    s_instance = this;
    // In landscape the reach grows from the default 350 to 430.
    if (PlatformUtils.IsLandscape()) clip_far = clip_far + 80f;
  }

  public virtual void OnPlayerInitialized() {
    m_check_in_ix = 0;
    m_check_out_ix = 0;
    // Hides every check-in object first, so the next loop can show only those already within
    // clip_far.
    while (m_check_in_ix < Extensions.get_length(renderer_list_check_in)) {
      obj_renderer = renderer_list_check_in[m_check_in_ix];
      SetObjectVisible(false);
      m_check_in_ix = m_check_in_ix + 1;
    }

    m_check_in_ix = 0;
    m_check_out_ix = 0;
    cam_pos_z = camera_movement.s_camera_transform.position.z;
    m_prev_cam_pos_z = cam_pos_z;
    while (m_check_in_ix < Extensions.get_length(renderer_list_check_in) && renderer_list_check_in[m_check_in_ix].m_min_z < cam_pos_z + clip_far) {
      obj_renderer = renderer_list_check_in[m_check_in_ix];
      SetObjectVisible(true);
      m_check_in_ix = m_check_in_ix + 1;
    }
    while (m_check_out_ix < Extensions.get_length(renderer_list_check_out) && renderer_list_check_out[m_check_out_ix].m_max_z < cam_pos_z + clip_near) {
      obj_renderer = renderer_list_check_out[m_check_out_ix];
      SetObjectVisible(false);
      m_check_out_ix = m_check_out_ix + 1;
    }
  }

  public virtual void SetObjectVisible(bool _visible) {
    // Layer 18 toggles the parent hierarchy, or the object itself when it has no parent. Layer 22
    // toggles the parent, so those objects need one.
    if (obj_renderer.m_object.layer == 18) {
      Transform l_root = obj_renderer.m_object.transform;
      if (l_root.parent) l_root = l_root.parent;
      l_root.gameObject.SetActiveRecursively(_visible);
    }
    else if (obj_renderer.m_object.layer == 22) {
      if (_visible) obj_renderer.m_object.transform.parent.gameObject.SetActiveRecursively(true);
      else obj_renderer.m_object.transform.parent.gameObject.SetActiveRecursively(false);
    }
    else {
      obj_renderer.m_object.active = _visible;
    }
  }

  public virtual void Update() {
    // Normally reads the cached camera position. While debug-paused it reads the live transform
    // instead, so a camera moved by hand is tracked.
    cam_pos_z = camera_movement.s_camera_pos.z;
    if (globals.s_debug && player_controller.s_paused) {
      cam_pos_z = camera_movement.s_camera_transform.position.z;
      // Only a move of more than 2 units backwards steps the indexes back, and the early return
      // skips forward stepping on that frame.
      if (m_prev_cam_pos_z > cam_pos_z + 2f) {
        // Steps back, hiding entries now beyond clip_far, and stops at index 0 so the index never
        // drops below zero.
        while (m_check_in_ix < Extensions.get_length(renderer_list_check_in) && m_check_in_ix >= 0 && renderer_list_check_in[m_check_in_ix].m_min_z > cam_pos_z + clip_far) {
          obj_renderer = renderer_list_check_in[m_check_in_ix];
          SetObjectVisible(false);
          if (m_check_in_ix == 0) {
            break;
          }
          m_check_in_ix = m_check_in_ix - 1;
        }
        while (m_check_out_ix < Extensions.get_length(renderer_list_check_out) && m_check_out_ix >= 0 && renderer_list_check_out[m_check_out_ix].m_max_z > cam_pos_z + clip_near) {
          obj_renderer = renderer_list_check_out[m_check_out_ix];
          SetObjectVisible(true);
          if (m_check_out_ix == 0) {
            break;
          }
          m_check_out_ix = m_check_out_ix - 1;
        }
        m_prev_cam_pos_z = cam_pos_z;
        return;
      }
    }

    m_prev_cam_pos_z = cam_pos_z;
    // Shows at most one entry per frame, so a large camera jump reveals its entries over several
    // frames.
    if (m_check_in_ix < Extensions.get_length(renderer_list_check_in) && renderer_list_check_in[m_check_in_ix].m_min_z < cam_pos_z + clip_far) {
      obj_renderer = renderer_list_check_in[m_check_in_ix];
      SetObjectVisible(true);
      m_check_in_ix = m_check_in_ix + 1;
    }
    // Hiding waits an extra 30 units: with the camera at z 100, an entry ending at 69 hides, while
    // one ending at 71 stays.
    if (m_check_out_ix < Extensions.get_length(renderer_list_check_out) && renderer_list_check_out[m_check_out_ix].m_max_z < cam_pos_z + clip_near - 30f) {
      obj_renderer = renderer_list_check_out[m_check_out_ix];
      SetObjectVisible(false);
      m_check_out_ix = m_check_out_ix + 1;
    }
  }
}
