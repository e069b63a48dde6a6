// GameplaySurvival: runs the survival mode of a mission.
using UnityEngine;
using System.Collections;

// Active only in survival (globals.s_game_mode), where the camera no longer sets off the plane waves: the waves of
// attack_list come again and again, each placed ahead of the camera, with attacker_cnt_add more attackers for every
// wave already flown and the next of their weapons. A wave comes when the previous one is nearly destroyed
// (AllAttackersDestroyed) or its attack time is over, once as many waves have flown as its survival_delay_cnt. It
// lasts until the player has lost all lives; then the run's kill percentage is kept with its best score.
[System.Serializable]
public class GameplaySurvival : MonoBehaviour
{
	public static GameplaySurvival s_instance;

	public attack_spline[] attack_list;
	public float attacker_cnt_add = 0.5f;
	public float wave_delay = 2.0f;

	private attack_spline m_wave;
	private int m_wave_ix = -1;
	private int m_waves_cnt = 0;
	private float m_wave_timer = 0;
	private bool m_next_wave_pending = false;
	private bool m_game_over_saved = false;

	public virtual void Awake()
	{
		if (globals.s_game_mode == (int) eGameMode.GM_SURVIVAL)
			s_instance = this;
		else
			gameObject.active = false;
	}

	public virtual void Start()
	{
		StartCoroutine(NextWave(wave_delay));
	}

	public virtual void AllAttackersDestroyed(attack_spline _wave)
	{
		if (_wave == m_wave && !m_next_wave_pending)
			StartCoroutine(NextWave(wave_delay));
	}

	public virtual IEnumerator NextWave(float _delay)
	{
		m_next_wave_pending = true;
		yield return new WaitForSeconds(_delay);

		for (int i = 0; i < attack_list.Length; i++)
		{
			m_wave_ix = (m_wave_ix + 1) % attack_list.Length;
			if (attack_list[m_wave_ix].survival_delay_cnt <= m_waves_cnt)
				break;
		}
		m_wave = attack_list[m_wave_ix];

		Vector3 pos = m_wave.transform.position;
		m_wave.transform.position = new Vector3(pos.x, pos.y, camera_movement.s_camera_pos.z);
		m_wave.SetAttackerCount(m_wave.attacker_count + m_waves_cnt * attacker_cnt_add);
		m_wave.SetNextSurvivalWeapon();
		m_wave_timer = m_wave.GetTotalAttackTime() + wave_delay;
		m_waves_cnt++;
		m_next_wave_pending = false;

		m_wave.StartCoroutine(m_wave.SpawnAll());
	}

	public virtual void Update()
	{
		if (!m_game_over_saved && player_controller.s_instance.lifes_cnt <= 0)
		{
			m_game_over_saved = true;
			globals.SaveGameModeData(true);
		}

		if (!m_wave || m_next_wave_pending)
			return;

		m_wave_timer -= Time.deltaTime;
		if (m_wave_timer <= 0)
			StartCoroutine(NextWave(0));
	}
}
