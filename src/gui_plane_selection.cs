/*
 * Lets the player swipe horizontally between plane models before play starts. Update turns each
 * drag of more than 40 pixels into a one-step index change, clamped to the model list, and stores
 * it as the chosen model. AlignSelectedPlane then slides the row of planes into place over 0.5 s,
 * and m_moving blocks further swipes until it finishes.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using System.Runtime.CompilerServices;

[Serializable]
public class gui_plane_selection : MonoBehaviour {
    public GUISkin mySkin;
    public Transform planes_root_trans;
    private float m_start_mouse_pos_x;
    private int m_plane_ix;
    private float m_start_local_pos_x;
    private bool m_moving;
    private bool m_wait_mouse_up;

    public virtual void Start () {
        // Uses the same condition as the pause menu's plane-choice screen to show or hide the
        // whole hierarchy.
        if (gui_main_menu.s_initialized || globals.s_debug_show_plane_select_always)
            gameObject.SetActiveRecursively(true);
        else
            gameObject.SetActiveRecursively(false);
    }

    public virtual void OnGUI () {
        GUI.skin = mySkin;
    }

    public virtual void Update () {
        if (m_moving) 
		    return;

	    m_wait_mouse_up = false;
	    if (Input.GetMouseButtonDown(0))
		    m_start_mouse_pos_x = Input.mousePosition.x;
	    if (Input.GetMouseButton(0)) {
		    float delta = Input.mousePosition.x - m_start_mouse_pos_x;
		    if (Mathf.Abs(delta) > 40) {
			    // Re-anchoring after each step means one long drag can step several planes, one
			    // per 40 pixels.
			    m_start_mouse_pos_x = Input.mousePosition.x;
			    if (delta > 0) {
				    m_plane_ix++;
				    if (m_plane_ix >= player_controller.s_instance.plane_models_list.Length) 
					    m_plane_ix = player_controller.s_instance.plane_models_list.Length - 1;
			    }
			    else {
				    m_plane_ix--;
				    if (m_plane_ix < 0) 
					    m_plane_ix = 0;
			    }
			    player_controller.s_plane_model_ix = m_plane_ix;
			    StartCoroutine(AlignSelectedPlane());
		    }
	    }
    }

    public virtual IEnumerator AlignSelectedPlane() {
        m_moving = true;
        m_wait_mouse_up = true;

        float m_start_local_pos_x = planes_root_trans.localPosition.x;
        float move_timer = 0.5f;

        while (move_timer > 0) {
            // move_timer*2 runs from 1 down to 0, so SmoothStep eases from the starting x toward
            // the target -index*16. For index 2 the target is -32.
            planes_root_trans.localPosition = new Vector3(
                    Mathf.SmoothStep(0 - m_plane_ix * 16, m_start_local_pos_x, move_timer * 2), 
                    planes_root_trans.localPosition.y, 
                    planes_root_trans.localPosition.z);
            move_timer -= Time.deltaTime;
            yield return null;
        }
        // The loop can end before the interpolation factor reaches exactly 0, so the position is
        // snapped to the exact target.
        planes_root_trans.localPosition = new Vector3(
            0 - m_plane_ix * 16, 
            planes_root_trans.localPosition.y, 
            planes_root_trans.localPosition.z);

        // Re-anchoring the drag start stops movement made during the animation from counting as a
        // new swipe.
        m_start_mouse_pos_x = Input.mousePosition.x;
        m_moving = false;
    }

	public virtual void Main(){}
}
