/*
 * Fires a configurable batch of one-shot level events on trigger entry, destruction, spawn or path
 * end: camera speed ramps, object activation and deactivation, messages, spline or clip playback,
 * forced camera moves, info text and music resync. RunEvents does the work once, guarded by
 * m_triggered, which OnTriggerEnable clears and OnTriggerDisable sets. Delayed lists run in
 * coroutines whose delays are cumulative times from the trigger. Many effects write static fields
 * of camera_movement and player_controller.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class triggered_events : MonoBehaviour
{
    public float camera_speed;
    public bool camera_speed_event;
    public bool camera_restore_speed_event;
    public bool camera_restore_position;
    public Vector3 camera_position;
    public Vector3 camera_rotation;
    public float player_cam_offset_y;
    public bool resync_music;
    public SplineControllerEx spline_contr_ex;
    public bool spline_main_camera;
    public Spline spline_parent;
    public AnimationClip anim_clip;
    public bool spline_end_to_default;
    public float fog_density;
    public GameObject[] activate_objects;
    public float[] activate_delays;
    public GameObject[] deactivate_objects;
    public float[] deactivate_delays;
    public bool send_message_parent;
    public bool send_message_root;
    public GameObject send_message_object;
    public string send_message_string;
    public GameObject send_message_param;
    public GameObject[] send_message_objects;
    public float[] send_message_delays;
    public TextID show_info_text_id;
    public Animation animation_play;
    public Animation animation_stop;
    public bool on_path_destroy;
    public bool on_spawn;
    public bool survival;
    /// <summary>
    /// Set by the first RunEvents call, so later triggers do nothing until OnTriggerEnable clears
    /// it.
    /// </summary>
    private bool m_triggered;

    public triggered_events ()  {
        camera_position = Vector3.zero;
        camera_rotation = Vector3.zero;
        show_info_text_id = TextID.TEXT_NONE;
    }

    /// <summary>
    /// Camera travel in z over which SetCameraSpeed blends from the old speed to the new one.
    /// </summary>
    public static float s_camera_speed_lerp_len = 10.0f;

    //*********************************************************************
    //*				OnTriggerEnterMy()
    //*********************************************************************
    public virtual void  OnTriggerEnterMy ()	{
    	// In game mode 1, only triggers marked survival react to entry.
    	if (globals.s_game_mode == 1 && survival == false)	return;
        RunEvents();
    }

    //*********************************************************************
    //*				RunEvents()
    //*********************************************************************
    public virtual void  RunEvents ()	{
    	if (m_triggered)	return;
    	m_triggered = true;

        if (camera_speed_event)	{
            print("SET_CAMERA_SPEED" + camera_speed);
            // When both speed flags are set, both coroutines run together and each writes s_speed
            // every frame.
            StartCoroutine(SetCameraSpeed(camera_speed));
        }
        if (camera_restore_speed_event)
            StartCoroutine(SetCameraSpeed(camera_movement.s_default_speed));
        var i = 0;
        // Delays are used only when the list lengths match; otherwise every object activates at
        // once.
        if (activate_objects.Length != 0)
            if (activate_delays.Length == activate_objects.Length)
                StartCoroutine(ActivateObjectsDelayed());
            else
                for (i = 0; i < activate_objects.Length; ++i)                    activate_objects[i].SetActiveRecursively(true);
        // Messages go out only when a method name is set; the parent, root, single-object and list
        // targets are each tried independently, so one receiver may get the message twice.
        if (send_message_string.Length != 0)	{
            if (send_message_parent && transform.parent != null)
                transform.parent.gameObject.SendMessage(send_message_string, send_message_param, SendMessageOptions.DontRequireReceiver);
            if (send_message_root)
                transform.root.gameObject.SendMessage(send_message_string, send_message_param, SendMessageOptions.DontRequireReceiver);
            if (send_message_object != null)
                send_message_object.SendMessage(send_message_string, send_message_param, SendMessageOptions.DontRequireReceiver);
            if (send_message_objects.Length != 0)
                if (send_message_delays.Length == send_message_objects.Length)
                    StartCoroutine(SendMessageToObjectsDelayed());
                else
                    for (i = 0; i < send_message_objects.Length; ++i)                        send_message_objects[i].SendMessage(send_message_string, send_message_param, SendMessageOptions.DontRequireReceiver);
        }
        // Same length rule as activation: matching delays start a coroutine, otherwise all objects
        // deactivate now.
        if (deactivate_objects.Length != 0)
            if (deactivate_delays.Length == deactivate_objects.Length)
                StartCoroutine(DeactivateObjectsDelayed());
            else
                for (i = 0; i < deactivate_objects.Length; ++i)                    deactivate_objects[i].SetActiveRecursively(false);
        if (spline_parent != null || anim_clip != null)	{
            // With spline_main_camera, the inspector controller is replaced by the one on the main
            // camera object.
            if (spline_main_camera)
                spline_contr_ex = camera_movement.s_instance.gameObject.GetComponent(typeof(SplineControllerEx)) as SplineControllerEx;
            if (spline_contr_ex != null)	{
                // A spline takes precedence; the clip path runs only when no spline is set.
                if (spline_parent != null)	{
                    player_controller.s_instance.ResetPlaneRotation();
                    spline_contr_ex.StartSplineEx(spline_parent, Vector3.zero, 0.0f);
                }
                else if (anim_clip != null)	{
                    spline_contr_ex.StartAnimation();
                    // The old anim_1 is removed so this trigger's clip can be added again under
                    // the same name.
                    if (gameObject.animation.GetClipCount() != 0)           	gameObject.animation.RemoveClip("anim_1");
                    gameObject.animation.AddClip(anim_clip, "anim_1");
                    gameObject.animation.Play("anim_1");
                }
            }
        }
        if (animation_play != null)	animation_play.Play();
        if (animation_stop != null)	animation_stop.Stop();
        if (spline_end_to_default)	camera_movement.s_spline_end_to_default = true;
        // A nonzero camera_position.y is the switch for a forced camera move, so a target at y 0
        // cannot be requested.
        if (camera_position.y != 0)	{
            // Snapshots the current player and camera poses as lerp starts and aims the offset
            // back at its starting value before StartPositionLerp begins.
            player_controller.s_lerp_timer = 4.0f;
            player_controller.s_lerp_len = 4.0f;
            player_controller.s_lerp_start_player_pos = player_controller.s_player_pos;
            player_controller.s_lerp_start_player_rot = player_controller.s_player_transform.rotation;
            player_controller.s_lerp_start_cam_pos = camera_movement.s_camera_transform.position;
            player_controller.s_lerp_start_cam_rot = camera_movement.s_camera_transform.rotation;
            player_controller.s_lerp_start_player_cam_offset_y = player_controller.s_player_cam_offset_y;
            player_controller.s_lerp_end_player_cam_offset_y = player_controller.s_start_player_cam_offset_y;
            camera_movement.s_forced_cam_pos = camera_position;
            // In landscape the forced pitch is 8 degrees lower than camera_rotation.x; for
            // example, 30 becomes 22.
            camera_movement.s_forced_cam_rot = Quaternion.Euler(camera_rotation - new Vector3((PlatformUtils.IsLandscape() == false) ? 0 : 8.0f, 0, 0));
            player_controller.s_instance.StartPositionLerp();
        }
        // Runs after the forced-move block, so it overrides the end offset chosen there;
        // camera_restore_position below overrides it again.
        if (player_cam_offset_y != 0)	{
            player_controller.s_lerp_end_player_cam_offset_y = player_cam_offset_y;
        }
        // Same lerp setup as the forced move, but it targets the player's starting camera pose.
        if (camera_restore_position)	{
            player_controller.s_lerp_timer = 4.0f;
            player_controller.s_lerp_len = 4.0f;
            player_controller.s_lerp_start_player_pos = player_controller.s_player_pos;
            player_controller.s_lerp_start_player_rot = player_controller.s_player_transform.rotation;
            player_controller.s_lerp_start_cam_pos = camera_movement.s_camera_transform.position;
            player_controller.s_lerp_start_cam_rot = camera_movement.s_camera_transform.rotation;
            player_controller.s_lerp_start_player_cam_offset_y = player_controller.s_player_cam_offset_y;
            player_controller.s_lerp_end_player_cam_offset_y = player_controller.s_start_player_cam_offset_y;
            camera_movement.s_forced_cam_pos = player_controller.cam_start_position;
            camera_movement.s_forced_cam_rot = player_controller.cam_start_rotation;
            player_controller.s_instance.StartPositionLerp();
        }
        if (show_info_text_id != TextID.TEXT_NONE)	{
        	player_controller.s_instance.ShowInfoText(show_info_text_id);
        }
        // When camera_restore_speed_event is set, SetCameraSpeed resyncs the music itself after
        // the ramp, so it is skipped here.
        if (resync_music && !camera_restore_speed_event)	{
            player_controller.s_instance.ResyncMusicWithFade(false);
        }
    }

    //*********************************************************************
    //*				ActivateObjectsDelayed()
    //*********************************************************************
    public virtual IEnumerator ActivateObjectsDelayed ()	{
        for (var i = 0; i < activate_objects.Length; ++i)	{
            // Delays are absolute times from the trigger, so each wait is the difference from the
            // previous entry: delays 1, 3, 4 wait 1, 2 and 1 seconds.
            yield return new WaitForSeconds(activate_delays[i]-((i == 0) ? 0 : activate_delays[i-1]));
            activate_objects[i].SetActiveRecursively(true);
        }
    }

    //*********************************************************************
    //*				DeactivateObjectsDelayed()
    //*********************************************************************
    public virtual IEnumerator DeactivateObjectsDelayed ()	{
        for (var i = 0; i < deactivate_objects.Length; ++i)	{
            // Waits use the same cumulative-delay rule as ActivateObjectsDelayed.
            yield return new WaitForSeconds(deactivate_delays[i]-((i == 0) ? 0 : deactivate_delays[i-1]));
            deactivate_objects[i].SetActiveRecursively(false);
        }
    }

    //*********************************************************************
    //*				SendMessageToObjectsDelayed()
    //*********************************************************************
    public virtual IEnumerator SendMessageToObjectsDelayed ()    {
        for (var i = 0; i < send_message_objects.Length; ++i)	{
            yield return new WaitForSeconds(send_message_delays[i]-((i == 0) ? 0 : send_message_delays[i-1]));
            // The message name and parameter are read as each message goes out, so later changes
            // to them apply to pending sends.
            send_message_objects[i].SendMessage(send_message_string, send_message_param, SendMessageOptions.DontRequireReceiver);
        }
    }

    //*********************************************************************
    //*				OnDestroyMy()
    //*********************************************************************
    public virtual void  OnDestroyMy ()	{
        // Destruction fires the events too, unless m_triggered is already set.
        RunEvents();
    }

    //*********************************************************************
    //*				SetCameraSpeed()
    //*********************************************************************
    public virtual IEnumerator SetCameraSpeed (float new_speed)	{
        // Floors keep the ramp moving: it starts at least at 0.25 and ends at least at 1, and the
        // exact new_speed is set only after the ramp.
        var start_speed = Mathf.Max(0.25f, camera_movement.s_speed);
        var end_speed = Mathf.Max(1.0f, new_speed);
        var start_pos_z = camera_movement.s_camera_pos.z;
        // Blends by distance travelled, not by time, and ends only once the camera has moved
        // s_camera_speed_lerp_len in z: from speed 0 to 2 over 10 units, at 5 units the speed is
        // lerp(0.25, 2, 0.5) = 1.125.
        while (camera_movement.s_camera_pos.z-start_pos_z < s_camera_speed_lerp_len)	{
            camera_movement.s_speed = Mathf.Lerp(start_speed, end_speed, (camera_movement.s_camera_pos.z-start_pos_z)/s_camera_speed_lerp_len);
            yield return null;
        }
        camera_movement.s_speed = new_speed;
        if (resync_music)	player_controller.s_instance.ResyncMusicWithFade(false);
        print("CAMERA_SPEED: "+camera_movement.s_speed);
    }

    //*********************************************************************
    //*				OnDrawGizmosSelected()
    //*********************************************************************
    public virtual void  OnDrawGizmosSelected ()	{
    	// Previews the view from the first activated object, drawn in the lighter colour.
    	if (activate_objects.Length != 0)
        	DrawCameraRanges(activate_objects[0].transform.position, transform.position, false);
    }

    //*********************************************************************
    //*				DrawCameraRanges()
    //*********************************************************************
    public virtual void  DrawCameraRanges (Vector3 attacker_pos, Vector3 trigger_pos, bool end_point)	{
		//camera ranges to check		
		Gizmos.color = (end_point == false) ? (new Color(0.5f, 1.0f, 1.0f, 1.0f)) : (new Color(0.0f, 1.0f, 1.0f, 1.0f));
		var campos = Camera.main.transform.position;
		// Only z is replaced; campos.z is the offset added to every corner below.
		campos.z = trigger_pos.z;
		// A square aspect keeps the preview independent of the Game view shape; ResetAspect
		// restores it at the end.
		Camera.main.aspect = 1.0f;
		//draw camera range from the damage point
		Plane camplane = new Plane();
		// A downward normal with distance y gives the horizontal plane at the attacker's height.
		camplane.distance = attacker_pos.y;
		camplane.normal = -Vector3.up;
		
		Vector3 camleftbottom = Vector3.zero;
		Vector3 camrighttop = Vector3.zero;
		Vector3[] campolygon = new Vector3[4];
		float hitdist;
		// Viewport corners are cast in the order bottom-left, bottom-right, top-right, top-left; a
		// ray that misses the plane leaves its corner at the zero vector.
		var camray = Camera.main.ViewportPointToRay(new Vector3(0, 0, 0));
		// Each hit is shifted by the trigger's z, so the outline follows the trigger's depth.
		if (camplane.Raycast(camray, out hitdist))	camleftbottom = camray.GetPoint(hitdist) + new Vector3(0, 0, campos.z);
		camray = Camera.main.ViewportPointToRay(new Vector3(1, 0, 0));
		if (camplane.Raycast(camray, out hitdist))	camrighttop = camray.GetPoint(hitdist) + new Vector3(0, 0, campos.z);
		camray = Camera.main.ViewportPointToRay(new Vector3(1, 1, 0));
		if (camplane.Raycast(camray, out hitdist))	campolygon[2] = camray.GetPoint(hitdist) + new Vector3(0, 0, campos.z);
		camray = Camera.main.ViewportPointToRay(new Vector3(0, 1, 0));
		if (camplane.Raycast(camray, out hitdist))	campolygon[3] = camray.GetPoint(hitdist) + new Vector3(0, 0, campos.z);
		Gizmos.DrawLine(camleftbottom, camrighttop);
		Gizmos.DrawLine(camrighttop, campolygon[2]);
		Gizmos.DrawLine(campolygon[2], campolygon[3]);
		Gizmos.DrawLine(campolygon[3], camleftbottom);
		
        Camera.main.ResetAspect();
       
//.. draw a cube around the attacker
        Gizmos.DrawCube(attacker_pos, new Vector3(5.0f, 5.0f, 5.0f));
    }

    //*********************************************************************
    //*				OnPathDestroy()
    //*********************************************************************
    public virtual void  OnPathDestroy ()	{
        // Path-end and spawn events fire only when their flags opt in.
        if (on_path_destroy)	RunEvents();
    }
    
    public virtual void OnSpawn ()	{
    	if (on_spawn)	RunEvents();
    }
    
    public virtual void OnTriggerEnable ()	{
    	// Re-arms the trigger so the next event runs RunEvents again.
    	m_triggered = false;
    }
    
    public virtual void OnTriggerDisable ()	{
    	// Disarms it so no event source fires RunEvents until it is re-enabled.
    	m_triggered = true;
    }

    public virtual void Main ()
    {
    }
}
