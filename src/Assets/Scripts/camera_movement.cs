/*
 * Moves a scrolling camera forward along z each frame and fires level triggers as it passes them.
 * Outside spline segments the camera advances at a shared speed, with x, y and rotation pinned to
 * forced values. During a spline segment the spline controller moves it instead. A cursor walks
 * trigger_list and sends each passed trigger a message. Most state is static so other scripts can
 * read the camera position or start shakes, speed ramps and spline hand-offs, and Awake must run
 * before anything that uses s_camera_transform.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[Serializable]
public partial class camera_movement : MonoBehaviour {
	public CameraInfo camera_normal;
	public CameraInfo camera_widescreen;
	public float speed = 1f;
	public static float s_shake_amplitude;
	public static Quaternion s_shake_rot;
	public static float s_shake_len;
	public static float s_shake_time;
	public static Vector3 s_forced_cam_pos = Vector3.zero;
	public static Quaternion s_forced_cam_rot = Quaternion.identity;
	public Transform rain_particel;
	public Transform[] trigger_list;
	public static float s_default_speed;
	public Transform water_light_trans;
	public float water_light_dist_z = 200f;
	public Texture hint_texture;
	private Quaternion m_start_rot;
	private bool m_triggers_enabled = true;
	private SplineControllerEx m_spline_contr_ex;
	private int m_trigger_ix;
	public static Vector3 s_shake_euler = new Vector3(0f, 0f, 0f);
	public static Vector3 s_shake_act = new Vector3(0f, 0f, 0f);
	public static Transform s_camera_transform;
	public static bool s_spline_cam;
	public static bool s_spline_end_to_default;
	public static float s_speed = 8f;
	public static Vector3 s_camera_pos = Vector3.zero;
	public static Vector3 s_prev_cam_pos = Vector3.zero;
	public static camera_movement s_instance;
	/// <summary>
	/// Records the scene's camera pose as the forced pose, so free movement keeps the starting x, y
	/// and rotation until something changes them.
	/// </summary>
	public virtual void Awake() {
		s_instance = this;
		s_camera_transform = transform;
		UpdateCameraFromAspectRatio(PlatformUtils.IsLandscape());
		m_start_rot = s_camera_transform.rotation;
		s_speed = speed;
		s_default_speed = speed;
		s_camera_pos = s_camera_transform.position;
		s_spline_cam = false;
		s_spline_end_to_default = false;
		s_forced_cam_pos = s_camera_pos;
		s_forced_cam_rot = m_start_rot;
		m_trigger_ix = 0;
		m_spline_contr_ex = ( SplineControllerEx)((SplineControllerEx)GetComponent(typeof( SplineControllerEx)));
		if (Application.platform == RuntimePlatform.WindowsEditor && globals.s_debug_resolve_triggers_on_start) {
			OnResolveTriggers(false);
		}
		// Sets the global spawned-enemy total from the attack triggers before any of them fire.
		CalcEnemiesCount();
		if (globals.s_chinese_version || globals.s_sony_xperia) {
			if (hint_texture) {
				Texture val = GUIMy.LoadGUITexture(hint_texture.name);
				if (val) {
					hint_texture = val;
				}
			}
		}
	}
	/// <summary>
	/// Returns without moving while paused; otherwise s_prev_cam_pos keeps the position from before
	/// this frame's move.
	/// </summary>
	public virtual void UpdateInternal() {
		if (player_controller.s_paused) {
			return;
		}
		s_prev_cam_pos = s_camera_transform.position;
		if (s_spline_cam) {
			if (Time.deltaTime != 0f) {
				m_spline_contr_ex.UpdateInternal();
			}
		} else {
			// Free mode advances z by deltaTime * s_speed, e.g. speed 8 over a 0.02 s frame moves
			// 0.16 units, then overwrites y, x and rotation from the forced values.
			s_camera_transform.position = new Vector3(s_camera_transform.position.x, s_camera_transform.position.y, (s_camera_transform.position.z + Time.deltaTime * s_speed));
			s_camera_transform.position = new Vector3(s_camera_transform.position.x, s_forced_cam_pos.y, s_camera_transform.position.z);
			s_camera_transform.position = new Vector3(s_forced_cam_pos.x, s_camera_transform.position.y, s_camera_transform.position.z);
			s_camera_transform.rotation = s_forced_cam_rot;
		}
		s_camera_pos.z = s_camera_transform.position.z;
		// A trigger fires once its z is within a lookahead ahead of the camera: 39 units in
		// landscape, 1 otherwise. The loop stops at the first trigger not yet reached, so it
		// relies on trigger_list being sorted by ascending z, and several triggers can fire in one
		// frame.
		while (m_triggers_enabled && m_trigger_ix < trigger_list.Length && trigger_list[m_trigger_ix].position.z < s_camera_pos.z + (float)(!PlatformUtils.IsLandscape() ? 1 : 39)) {
			trigger_list[m_trigger_ix].gameObject.SendMessage("OnTriggerEnterMy");
			m_trigger_ix++;
		}
	}
	public virtual void UpdateCameraPosition() {
		// Copies the whole camera position, since UpdateInternal only refreshes z, then keeps the
		// rain 200 units ahead and the water light at its set distance and the camera's x.
		s_camera_pos = s_camera_transform.position;
		if (rain_particel) {
			rain_particel.position = new Vector3(rain_particel.position.x, rain_particel.position.y, (s_camera_pos.z + 200f));
		}
		if (water_light_trans) {
			water_light_trans.position = new Vector3(s_camera_pos.x, water_light_trans.position.y, (s_camera_pos.z + water_light_dist_z));
		}
	}
	public virtual void SetDebugPos(float debug_pos) {
		// Jumps the camera to debug_pos past the start z, puts the player at its usual offset from
		// the camera, and updates the previous position so the jump isn't treated as frame
		// movement.
		s_camera_transform.position = new Vector3(s_camera_transform.position.x, s_camera_transform.position.y, debug_pos + player_controller.cam_start_position.z);
		player_controller.s_player_transform.position = new Vector3(player_controller.s_player_transform.position.x, player_controller.s_player_transform.position.y, s_camera_transform.position.z + player_controller.s_instance.GetRelPos().z);
		s_prev_cam_pos = s_camera_transform.position;
	}
	/// <summary>
	/// Hands the camera to the spline and starts a 4-second blend from the current player and
	/// camera poses; the offset's end equals its start, so the y offset stays put.
	/// </summary>
	public virtual void OnSplineStart() {
		s_spline_cam = true;
		player_controller.s_lerp_timer = 4f;
		player_controller.s_lerp_len = 4f;
		player_controller.s_lerp_start_player_pos = player_controller.s_player_pos;
		player_controller.s_lerp_start_player_rot = player_controller.s_player_transform.rotation;
		player_controller.s_lerp_start_cam_pos = s_camera_transform.position;
		player_controller.s_lerp_start_cam_rot = s_camera_transform.rotation;
		player_controller.s_lerp_start_player_cam_offset_y = player_controller.s_player_cam_offset_y;
		player_controller.s_lerp_end_player_cam_offset_y = player_controller.s_player_cam_offset_y;
	}
	/// <summary>
	/// Starts a 2-second blend back to free movement; with s_spline_end_to_default the forced pose
	/// returns to the start pose, otherwise free movement keeps the last forced values.
	/// </summary>
	public virtual void OnSplineFinished() {
		s_spline_cam = false;
		player_controller.s_lerp_timer = 2f;
		player_controller.s_lerp_len = 2f;
		player_controller.s_lerp_start_player_pos = player_controller.s_player_pos;
		player_controller.s_lerp_start_player_rot = player_controller.s_player_transform.rotation;
		player_controller.s_lerp_start_cam_pos = s_camera_transform.position;
		player_controller.s_lerp_start_cam_rot = s_camera_transform.rotation;
		player_controller.s_lerp_start_player_cam_offset_y = player_controller.s_player_cam_offset_y;
		if (s_spline_end_to_default) {
			player_controller.s_lerp_end_player_cam_offset_y = player_controller.s_start_player_cam_offset_y;
			s_camera_transform.rotation = player_controller.cam_start_rotation;
			s_forced_cam_pos = player_controller.cam_start_position;
			s_forced_cam_rot = player_controller.cam_start_rotation;
		}
	}
	public virtual void OnSetWaterLight(GameObject _water_light) {
		water_light_trans = _water_light ? _water_light.transform : null;
	}
	public virtual void OnEnableTriggers() {
		m_triggers_enabled = true;
	}
	public virtual void OnDisableTriggers() {
		m_triggers_enabled = false;
	}
	public virtual void OnToggleTriggers() {
		m_triggers_enabled = !m_triggers_enabled;
	}
	public static void StartShake(float shake_amplitude) {
		s_shake_time = 0f;
		s_shake_len = 1f;
		s_shake_amplitude = shake_amplitude;
		// Each of x and y gets the amplitude times a random factor from 0.8 to 1, e.g. amplitude 2
		// gives values between 1.6 and 2, with z left at zero.
		s_shake_euler = (s_shake_amplitude * new Vector3(UnityEngine.Random.Range(0.8f, 1f), UnityEngine.Random.Range(0.8f, 1f), 0f));
		s_shake_act = s_shake_euler;
	}
	/// <summary>
	/// Coroutine that moves s_speed toward new_speed by deltaTime per frame (one unit per second)
	/// until it is within 0.1, then snaps to it; going from 8 to 4 takes about 3.9 seconds.
	/// </summary>
	public static IEnumerator SetCameraSpeed(float new_speed) {
		print(s_speed.ToString());
		while (Mathf.Abs(s_speed - new_speed) > 0.1f) {
			print(s_speed.ToString());
			if (s_speed < new_speed) {
				s_speed += Time.deltaTime;
			} else {
				s_speed -= Time.deltaTime;
			}
			yield return null;
		}
		s_speed = new_speed;
	}
	public virtual void CalcEnemiesCount() {
		globals.s_spawned_enemies_count = 0;
		for (int i = 0; i < trigger_list.Length; i++) {
			attack_spline spline = null;
			if (trigger_list[i].GetComponent(typeof( attack_spline))) {
				spline = ( attack_spline)((attack_spline)trigger_list[i].GetComponent(typeof( attack_spline)));
			}
			// Only triggers carrying an attack_spline with an attacker set and a positive count
			// add to the total.
			if (spline && spline.attacker && spline.attacker_count > 0) {
				globals.s_spawned_enemies_count += spline.attacker_count;
			}
		}
	}
	public virtual void UpdateCameraFromAspectRatio(bool _wide_screen) {
		if (_wide_screen) {
			camera_widescreen.ApplyToCamera(camera);
		} else {
			camera_normal.ApplyToCamera(camera);
		}
	}
	/// <summary>
	/// Re-syncs the trigger cursor after the camera was moved directly. s_camera_pos still holds
	/// the last recorded position, so a jump forward of more than 5 or backward of more than 0.5
	/// counts as a seek.
	/// </summary>
	public virtual void SeekTriggers(bool _in_pause_menu) {
		if (!m_triggers_enabled) {
			return;
		}
		bool reset_seek = false;
		if (s_camera_transform.position.z - s_camera_pos.z > 5f) {
			reset_seek = true;
		} else if (s_camera_pos.z - s_camera_transform.position.z > 0.5f) {
			reset_seek = true;
			m_trigger_ix = 0;
		}
		if (reset_seek) {
			if (!_in_pause_menu) {
				m_trigger_ix = 0;
				// Looks for a checkpoint from 5 units behind to 44 units ahead of the new
				// position.
				while (m_trigger_ix < trigger_list.Length && trigger_list[m_trigger_ix].position.z < s_camera_transform.position.z + 39f + 5f) {
					if (trigger_list[m_trigger_ix].position.z > s_camera_transform.position.z - 5f && ( checkpoint)((checkpoint)trigger_list[m_trigger_ix].gameObject.GetComponent(typeof( checkpoint)))) {
						// Snaps the camera so the checkpoint sits exactly at the lookahead, e.g. a
						// landscape checkpoint at z 500 puts the camera at 461. The cursor moves
						// past it, so neither it nor earlier triggers fire.
						float num = trigger_list[m_trigger_ix].position.z - (float)(!PlatformUtils.IsLandscape() ? 1 : 39);
						Vector3 position = s_camera_transform.position;
						position.z = num;
						s_camera_transform.position = position;
						m_trigger_ix++;
						return;
					}
					m_trigger_ix++;
				}
				// Without a checkpoint the cursor restarts at the first trigger; in the pause menu
				// the search is skipped.
				m_trigger_ix = 0;
			}
			// Skips, without firing, every trigger already inside the lookahead of the new
			// position.
			while (m_trigger_ix < trigger_list.Length && trigger_list[m_trigger_ix].position.z < s_camera_transform.position.z + (float)(!PlatformUtils.IsLandscape() ? 1 : 39)) {
				m_trigger_ix++;
			}
		}
	}
	public virtual void Main() {
	}
}
