/*
 * Runs a two-phase boss fight. In the first phase the turrets are vulnerable. Every second turret
 * destruction shuts the turrets down and sends the spheres moving. After sphere_move_time a
 * vulnerable, shooting sphere appears. Damage to that sphere is counted in equal health parts, and
 * each part that empties hides the sphere and restores the surviving turrets, until no parts
 * remain. m_invulnerable, m_health_part and m_health_parts_cnt are shared between the damage and
 * turret-destruction coroutines.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class boss_pyramid : MonoBehaviour{

	public destroyable[] turret_list;
	public turret_controller[] turret_controller_list;
	public GameObject[] sphere_list;
	public GameObject[] sphere_move_list;
	public destroyable sphere_detroyable;
	public float sphere_move_time = 5;
	public float total_health = 100;
	public int health_parts_all_cnt = 6;
	private float m_health_part;
	private float m_start_health;
	private int m_health_parts_cnt;
	public weapons sphere_weapon;
	private bool m_invulnerable;
	public GameObject lighting_trail;
	private int m_destroyed_turret_cnt;
	
	public void Start(){
		m_start_health = total_health;
		m_health_parts_cnt = health_parts_all_cnt;
		// With total_health 100 and 6 parts, each part is about 16.67 health.
		m_health_part = m_start_health/health_parts_all_cnt;
		// The component stays disabled until the sphere phase turns it on.
		enabled = false;
	}
	
	public void InitBoss(){
		for(int i = 0; i < turret_list.Length; i++){
			turret_list[i].OnSetVulnerable();
			turret_list[i].gameObject.SendMessage("AddToEnemyList");
		}
		for(int i = 0; i < turret_controller_list.Length; i++){
			turret_controller_list[i].enabled = true;
		}
	}
	
	public IEnumerator InitTurrets () {
		for(int i = 0; i < this.turret_list.Length; i++){
			this.turret_list[i].gameObject.SetActiveRecursively(true);
			this.turret_list[i].OnSetInvulnerable();			
			yield return null;
		}
		yield return null;
	}
	
	public IEnumerator OnTurretDestroyed(){
		m_destroyed_turret_cnt ++;
		// The counter is reset below, so the sphere phase starts on every second destruction.
		if(m_destroyed_turret_cnt < 2)
			yield break;
		m_destroyed_turret_cnt = 0;
		int cnt = 0;
		for(int i = 0; i < turret_list.Length; i++){
			destroyable turret = turret_list[i];
			turret.OnSetInvulnerable();
			// cnt counts the surviving turrets, which sets the number of trail particles emitted
			// below.
			if(!turret.IsDestroyed())
				cnt ++;
			turret.gameObject.SendMessage("RemoveFromEnemyList");
		}
		print("turret_alives " + cnt);
		for(int i = 0; i < turret_controller_list.Length; i++){
			turret_controller_list[i].gameObject.active = false;
		}
		for(int i = 0; i < sphere_list.Length; i++){
			sphere_list[i].SetActiveRecursively(true);
		}
		for(int i = 0; i < sphere_move_list.Length; i++){
			sphere_move_list[i].SetActiveRecursively(true);
			sphere_move_list[i].SendMessage("StartMovement");
		}

		yield return new WaitForSeconds(sphere_move_time);
		sphere_detroyable.gameObject.SetActiveRecursively(true);
		sphere_detroyable.OnSetVulnerable();
		m_invulnerable = false;
		sphere_detroyable.gameObject.SendMessage("AddToEnemyList");
		sphere_weapon.gameObject.active = true;
		sphere_weapon.EnableShooting(true);
		enabled = true;
		lighting_trail.active = true;
		lighting_trail.particleEmitter.ClearParticles();
		// One particle is emitted per surviving turret. Each is then pushed slowly away from its
		// turret, which keeps the particle order matched to the surviving turrets in the loop
		// below.
		lighting_trail.particleEmitter.Emit(cnt);
		Particle[] pp = lighting_trail.particleEmitter.particles;
		cnt = 0;
		for(int i = 0; i < turret_list.Length; i++){
			if(!turret_list[i].IsDestroyed()){
				pp[cnt].velocity = (pp[cnt].position - turret_list[i].transform.position).normalized * 0.01f;
				cnt ++;
			}
		}
		// The edited array is assigned back, because the particle velocities only take effect once
		// assigned.
		lighting_trail.particleEmitter.particles = pp;
		yield return null;
	}
	
	public IEnumerator OnDamage(float damage){
		if(m_invulnerable)
			yield break;
			
		total_health -= damage;
		m_health_part -= damage;
		// Leftover damage past the part boundary is discarded. For example, 20 damage on a fresh
		// 16.67 part resets the part, drops the count to 5 and sets total_health to 83.33.
		if(m_health_part <= 0){
			m_health_part = m_start_health/health_parts_all_cnt;
			m_health_parts_cnt -= 1;
			total_health = m_health_parts_cnt * m_health_part;
			print("total_health " + total_health + " parts_cnt " + m_health_parts_cnt);
			//destroy sphere
			lighting_trail.active = false;
			sphere_detroyable.gameObject.SendMessage("RemoveFromEnemyList");
			// This is the last part, so the boss is destroyed for good.
			if(m_health_parts_cnt <= 0){
				for(int i = 0; i < sphere_list.Length; i++){
					sphere_list[i].SetActiveRecursively(false);
				}
				sphere_detroyable.OnForcedDestroy();
				sphere_weapon.gameObject.active = false;
				enabled = false;
			}else{
				for(int i = 0; i < sphere_move_list.Length; i++){
					sphere_move_list[i].SetActiveRecursively(true);
					sphere_move_list[i].SendMessage("InvertMovement");
				}
				sphere_detroyable.SetDefaultMaterial();
				sphere_detroyable.gameObject.SetActiveRecursively(false);
				sphere_detroyable.OnSetInvulnerable();
				m_invulnerable = true;
				sphere_weapon.gameObject.active = false;
				enabled = false;
				// The coroutine waits for the spheres to move back before the turrets return.
				yield return new WaitForSeconds(sphere_move_time);
				for(int i = 0; i < sphere_list.Length; i++){
					sphere_list[i].SetActiveRecursively(false);
				}
				int alives = 0;
				for(int i = 0; i < turret_list.Length; i++){
					if(!turret_list[i].IsDestroyed())
						alives ++;
				}
				int count = 0;
				for(int i = 0; i < turret_list.Length; i++){
					if(!turret_list[i].IsDestroyed()){
						count ++;
						// turret_controller_list is indexed by turret index, so it must line up
						// with turret_list.
						turret_controller_list[i].gameObject.active = true;
						// With 3 survivors, each fires at rate 0.333 and gets a shoot delay of 1,
						// 2 or 3 in turn.
						turret_controller_list[i].SendMessage("SetFirerate", (1f/alives));
						turret_controller_list[i].SendMessage("SetShootDelay", (float)count);
						turret_list[i].OnSetVulnerable();
						turret_list[i].gameObject.SendMessage("AddToEnemyList");
					}
				}
			}
		}
		yield return null;
	}
}
