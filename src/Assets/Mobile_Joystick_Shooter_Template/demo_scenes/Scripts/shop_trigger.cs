/*
 * Runs a per-frame state machine that places the shop object ahead of the camera, slides it in to
 * camera_distance, holds it for stay_time seconds, then slides it back to camera_clip_dist and
 * deactivates it. Positions follow the live camera z, so the object keeps pace with the scrolling
 * camera. A player touch pauses the game, opens the shop, heals the player and sends the object
 * out through state 3.
 */
using UnityEngine;

[System.Serializable]
public class shop_trigger : MonoBehaviour
{
	public float camera_distance;
	public float camera_clip_dist;
	public float stay_time;
	private Transform m_transform;
	private float m_lerp_start_position;
	private int m_state;
	private float m_lerp;

	public shop_trigger ()  {
		camera_distance	= 150.0f;
		camera_clip_dist = 200.0f;
		stay_time = 10.0f;
		m_state = -1;
		m_lerp = 1.0f;
	}

	//*********************************************************************
	//*				Awake()
	//*********************************************************************
	public virtual void  Awake (){
		m_transform = transform;
		if (PlatformUtils.IsLandscape())	{
			camera_distance += 40.0f;
			camera_clip_dist += 40.0f;
		}
	}

	//*********************************************************************
	//*				Update()
	//*********************************************************************
	public virtual void  Update (){
		// While the shop holds timeScale at 0 the state machine freezes, so the exit slide waits
		// until play resumes.
		if (Time.deltaTime == 0)	return;
		if (m_state == -1)	{
			m_transform.position = new Vector3(player_controller.cam_start_position.x, player_controller.s_player_height, camera_movement.s_camera_pos.z+camera_clip_dist);
			m_lerp_start_position = m_transform.position.z;
			m_state = 0; m_lerp = 1.0f;
		}
		if (m_state == 0)	{
			if (m_lerp > 0)	{
				// m_lerp runs from 1 to 0 at 0.75 per second, so the slide takes about 1.33 s and
				// SmoothStep eases it from the start z to the target.
				m_transform.position = new Vector3(m_transform.position.x, m_transform.position.y, Mathf.Lerp(camera_movement.s_camera_pos.z + camera_distance, m_lerp_start_position, Mathf.SmoothStep(0.0f, 1.0f, m_lerp)));
				m_lerp -= Time.deltaTime*0.75f;
			}
			else	{
				m_lerp = stay_time; m_state = 1;
			}
		}
		if (m_state == 1)	{
			if (m_lerp > 0)	{
				m_lerp -= Time.deltaTime;
				m_transform.position = new Vector3(m_transform.position.x, m_transform.position.y, camera_movement.s_camera_pos.z + camera_distance);
			}
			else	{
				m_lerp = 1.0f;
				m_lerp_start_position = m_transform.position.z;
				m_state = 2;
			}
		}
		if (m_state == 2 || m_state == 3)	{
			if (m_lerp > 0)	{
				m_transform.position = new Vector3(m_transform.position.x, m_transform.position.y, Mathf.Lerp(camera_movement.s_camera_pos.z + camera_clip_dist, m_lerp_start_position, Mathf.SmoothStep(0.0f, 1.0f, m_lerp)));
				m_lerp -= Time.deltaTime*0.75f;
			}
			else	{
				m_state = -1;
				gameObject.SetActiveRecursively(false);
			}
		}
	}

	public virtual void  OnPlayerTriggerEnter ()	{
		// States above 1 are already leaving, so one slide-out opens the shop only once.
		if (gui_shop.s_instance != null && m_state <= 1)	{
			Time.timeScale = 0;
			player_controller.s_paused = true;
			PlatformUtils.TouchInternalReset();
			gui_shop.s_instance.gameObject.active = true;
			m_lerp_start_position = m_transform.position.z;
			m_state = 3; m_lerp = 1.0f;
			player_controller.s_instance.SetFullHealth();
			gui_shop.s_instance.OnShowShop();
		}
	}

	public virtual void Main ()
	{
	}
}
