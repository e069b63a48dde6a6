/*
 * Spawns a wave of enemies from one EnemyInfo. Start fixes the wave size, including the difficulty
 * adjustment for airplane formations. It also takes the spawn anchor and spline offset from the
 * first child transform. OnTriggerEnterMy starts SpawnAll, which calls Respawn once per attacker
 * with spawn_delay between calls. Each Respawn sends the enemy along SplineParent, plays
 * anim_clip, or places it at the anchor; it also respawns every child attack_spline with this
 * enemy as their parent. SpawnedDestroyed counts the kills, and the last kill spawns the bonus.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class attack_spline : MonoBehaviour 
{
    public AnimationClip anim_clip;
    public SplineControllerEx attacker;
    /// <summary>
    /// Inspector wave size; the working copy in m_attacker_cnt is counted down during spawning.
    /// </summary>
    public int attacker_count = 1;

    public float spawn_delay = 1;

    public float health = 0;

    public int shoots_cnt = 1;
    public int shoots_firerate = 1;
    public float shoot_delay = 0;
    public float turret_delay = 0;
    public EnemyWeaponType weapon_type = EnemyWeaponType.EWT_DEFAULT;

    public float shoot2_delay = 0;
    public EnemyWeaponType weapon2_type = EnemyWeaponType.EWT_DEFAULT;


    public float anim_speed = 1;
    public float anim_start_delay = 0;

    public Vector3 pos_shift = Vector3.zero;
    public Vector3 rot_shift = Vector3.zero;

    public bool use_spline_pos = true;
    public bool rotate_to_player = false;

    public bool destroyable_path = false; 
    public float destroyable_time = 1;

    public float undestroyable_time = 0;

    public bool use_camera_collider = true;


    //---camera stuff---
    public FollowCamera follow_camera = null;

    public eAppearEffect enter_effect = eAppearEffect.AE_NONE; 

    public attack_spline[] childs_attacks;
    /// <summary>
    /// Minus one means the enemy is not pinned to a pin point on its parent enemy.
    /// </summary>
    public int pin_index = -1;

    public Spline SplineParent = null;

    public eBonusType bonus_type = eBonusType.BONUS_COIN;

    //---dog_fight---
    public eDogFightType dog_fight_type = eDogFightType.DFT_NONE;
    public float dog_fight_time = 0;
    //---------------

    public int survival_delay_cnt = 0;

    public int debug_enemy_ix = -1;

    private float time_offset= 0;
    private EnemyInfo m_enemy_info = null;

    private Vector3 m_spline_offset = Vector3.zero;

    /// <summary>
    /// Counted down to zero by SpawnAll, so GetTotalAttackTime reads the full size only before the
    /// wave starts.
    /// </summary>
    private int m_attacker_cnt = 1;
    /// <summary>
    /// A parent's SpawnAll sets this value on its children, because each parent spawn respawns
    /// every child once.
    /// </summary>
    private int m_alive_cnt = 0;
    /// <summary>
    /// Created only for destroyable_path, with one slot per attacker.
    /// </summary>
    private SplineControllerEx[] m_attacker_list;

    private Transform m_spline_pos_trans = null;
    /// <summary>
    /// Spawn position for the next attacker; it advances by m_pos_shift_tr after each Respawn.
    /// </summary>
    private Vector3 m_pos_offset = Vector3.zero;
    private Vector3 m_rot_offset = Vector3.zero;

    private bool m_path_destroyed = false;

    private Vector3 m_pos_shift_tr = Vector3.zero;

    private EnemyInfo m_parent_enemy_info = null;

    private int m_weapons_used_cnt = 0;


    public virtual void Start()
    {     
        if(attacker)
            m_enemy_info = attacker.GetEnemyInfo();
        
        m_attacker_cnt = attacker_count;

        // Extra enemies for the difficulty level apply only to airplane formations of more than
        // one attacker.
        if (m_attacker_cnt > 1 && m_enemy_info && m_enemy_info.IsAirplane())
            m_attacker_cnt += globals.s_diff_enemy_cnt_add;

        // Spawners with no shots get no difficulty bonus bullets.
        if (shoots_cnt > 0)
            shoots_cnt += globals.s_diff_enemy_bullets_cnt_add;


        //---get spline offset---
        m_spline_offset = Vector3.zero;        

        if(use_spline_pos)
        {
            // Only the first child transform is used; the loop breaks after it.
            foreach(Transform tr in transform)
            {
                m_spline_pos_trans = tr;
                // pos_shift is local to the anchor; for example, (1,0,0) on an anchor turned 90
                // degrees in yaw becomes roughly (0,0,-1) in world space.
                m_pos_shift_tr = m_spline_pos_trans.TransformDirection(pos_shift);

                if(SplineParent)
                    m_spline_offset = tr.position - SplineParent.transform.position;
 
                break;
            }                
        }


        if (destroyable_path)
        {
            // Sized after the difficulty adjustment, so every index that Respawn writes fits.
            m_attacker_list = new SplineControllerEx[m_attacker_cnt];

            for (int i = 0; i < m_attacker_cnt; i++)
                m_attacker_list[i] = null;
        }

    }


    public virtual void OnDrawGizmos()
    {
        // The offset is recomputed here because Start does not run in edit mode.
        if (SplineParent && Spline.s_splines_visible)
        {
            //---get spline offset---
            m_spline_offset = Vector3.zero;
            
            if (use_spline_pos)
            {
                foreach (Transform tr in transform)
                {
                    m_spline_offset = tr.position - SplineParent.transform.position;
                    break;
                }
            }

            SplineParent.DrawGizmoInternal(m_spline_offset, false, null);
        }
    }


    public virtual void OnDrawGizmosSelected()
    {
        if (SplineParent)
        {
            //---get spline offset---
            m_spline_offset = Vector3.zero;

            if (use_spline_pos)
            {
                foreach (Transform tr in transform)
                {
                    m_spline_offset = tr.position - SplineParent.transform.position;
                    break;
                }
            }

            // The selected path is drawn twice, at z +0.5 and then at z -0.5 relative to the
            // offset.
            m_spline_offset.z += 0.5f;
            SplineParent.DrawGizmoInternal(m_spline_offset, true, gameObject); m_spline_offset.z -= 1;
            SplineParent.DrawGizmoInternal(m_spline_offset, true, gameObject); 

        }
    }


    public virtual void OnTriggerEnterMy()
    {
        if (!attacker)
            return;

        //---survival mode, skip big formations---
        if (globals.s_game_mode == (int)eGameMode.GM_SURVIVAL && m_enemy_info)
            if (m_enemy_info.IsAirplane() || m_enemy_info.GetEnemyType() == eEnemyType.ET_HINDENBURG)
                return;

        
        StartCoroutine(SpawnAll()); 
    }    


    public virtual void Respawn()
    {
        //---setup weapons---
        EnemyInfo enemy = null;

        // With no EnemyInfo or a failed spawn, nothing is set up, but SpawnAll still counts the
        // attempt.
        if (m_enemy_info)
        {
            enemy = m_enemy_info.SpawnEnemy();

            if (!enemy)
                return;
        }
        else
            return;


        //---animation---
        GameObject obj = enemy.child_obj == null ? enemy.gameObject : enemy.child_obj;

        obj.SendMessage("OnSpawn", null, SendMessageOptions.DontRequireReceiver);


        if (enemy.m_child_destroyable)
        {
            //---setup spawner---
            enemy.m_child_destroyable.SetSpawner(this);

            if (enter_effect != eAppearEffect.AE_NONE)
                enemy.m_child_destroyable.PlayEnterEffect(enter_effect);
        }


        if (enemy.m_ai_controller_spline)
        {
            //---dog_fight---
            if(dog_fight_type != eDogFightType.DFT_NONE)
                enemy.m_ai_controller_spline.StartDogFight(dog_fight_type, dog_fight_time, anim_start_delay);


            if (shoots_cnt > 0 || shoot_delay != 0)
                enemy.m_ai_controller_spline.SetShootsCount(1, shoots_firerate, shoot_delay, weapon_type);

            if (turret_delay != 0)
                enemy.m_ai_controller_spline.SetTurretDelay(turret_delay);

            if (weapon2_type != EnemyWeaponType.EWT_DEFAULT)
                enemy.m_ai_controller_spline.SetShootsCount2(1, shoots_firerate, shoot2_delay, weapon2_type);

        }


        SplineControllerEx spline = enemy.m_spline_controller;
        Animation anim = enemy.m_child_animation;

        Transform root_tr = enemy.m_root_transform;


        //---with childs---
        if (childs_attacks != null && childs_attacks.Length > 0)
        {
            for (int i = 0; i < childs_attacks.Length; i++)
            {
                childs_attacks[i].SetParentEnemyInfo(enemy);
                childs_attacks[i].Respawn();
            }
        }

        // Movement priority: a spline path first, then the animation clip, otherwise placement at
        // the anchor.
        if(SplineParent && spline)//---spline---
        {
            spline.StartSplineEx(SplineParent, m_spline_offset, time_offset);

            if(follow_camera)
                spline.SetFollowCamera(follow_camera);
        }
        else if (anim_clip && anim)//---animation---
        {
            if (use_spline_pos && m_spline_pos_trans)
            {
                // m_pos_offset holds the anchor position plus the shifts added by earlier spawns.
                root_tr.position = m_pos_offset;

                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;

                if(rotate_to_player)
                    root_tr.rotation = Quaternion.LookRotation(player_controller.s_player_pos - m_pos_offset);
                else if (m_rot_offset == Vector3.zero)
                    root_tr.rotation = m_spline_pos_trans.rotation;
                else
                    root_tr.rotation = m_spline_pos_trans.rotation * Quaternion.Euler(m_rot_offset);
            }
            else
            {
                root_tr.position = Vector3.zero;
                root_tr.rotation = Quaternion.identity;
            }

            
                
            if (spline)
            {
                spline.StartAnimation();

                if (follow_camera)
                    spline.SetFollowCamera(follow_camera);
            }


            // Any existing clips cause anim_1 to be removed first, so that name always plays this
            // spawner's clip.
            if (anim.GetClipCount() != 0)
                anim.RemoveClip("anim_1");
            
            anim.AddClip(anim_clip, "anim_1");

            anim["anim_1"].speed = anim_speed;
            // With a follow camera the clip loops; otherwise it plays once and the spline waits
            // for it to end.
            anim.wrapMode = follow_camera ? WrapMode.Loop : WrapMode.Once;

            anim.Play("anim_1");

            if(spline && !follow_camera)//---spline wait for anim---
               spline.StartCoroutine(spline.WaitForAnimEnd(anim_clip.length / anim_speed, anim_start_delay));
        }
        else//moving, wait anim
        {            
            if (use_spline_pos && m_spline_pos_trans)//---teleport on target---
            {
                root_tr.position = m_pos_offset;

                //---setup spawn---
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;

                if (rotate_to_player)
                    root_tr.rotation = Quaternion.LookRotation(player_controller.s_player_pos - m_pos_offset);
                else if (m_rot_offset == Vector3.zero)
                    root_tr.rotation = m_spline_pos_trans.rotation;
                else
                    root_tr.rotation = m_spline_pos_trans.rotation * Quaternion.Euler(m_rot_offset);

                // A placed enemy with no dog fight is handed to WaitForAnimEnd with zero time and
                // zero delay.
                if (spline && dog_fight_type == eDogFightType.DFT_NONE)//---dog_fight---
                    spline.StartCoroutine(spline.WaitForAnimEnd(0, 0));
            }
        }


        //---pinned, parent`s spline---
        if (m_parent_enemy_info && pin_index != -1)
        {            
            // The pin is applied only when pin_index falls inside the parent's pin_list.
            if (m_parent_enemy_info.m_ai_controller_spline.pin_list != null && m_parent_enemy_info.m_ai_controller_spline.pin_list.Length > pin_index)
            {                
                root_tr.parent = m_parent_enemy_info.m_ai_controller_spline.pin_list[pin_index];
                root_tr.localPosition = Vector3.zero;
            }
        }        


        //---destroyable groups---
        if(spline && destroyable_path)
        {
            // SpawnAll decrements after each Respawn, so a wave of 3 fills slots 2, 1 and then 0.
            m_attacker_list[m_attacker_cnt - 1] = spline;
            spline.StartCoroutine(spline.SetCheckDestroyedTime(destroyable_time));

            // Attackers spawned after the path was destroyed are flagged immediately.
            if (m_path_destroyed)
                spline.SetPathDestroyed();
        }

        if (enemy.m_child_destroyable)
        {
            //---boss health---
            if (health != 0)
                enemy.m_child_destroyable.SetHealthMultiplyer(health);

            if(undestroyable_time != 0)
                enemy.m_child_destroyable.StartCoroutine(enemy.m_child_destroyable.SetUndestroyableTime(undestroyable_time));

        }


        //---camera collider for blockers---
        if (enemy && enemy.camera_collider_obj)
            enemy.camera_collider_obj.SendMessage("OnPostSpawn", null, SendMessageOptions.DontRequireReceiver);


        // Uses up one shot from the budget per spawn.
        if (shoots_cnt > 0)
            shoots_cnt--;

        // Shifts accumulate: spawn two appears at anchor plus shift, spawn three at anchor plus
        // twice the shift.
        m_pos_offset += m_pos_shift_tr;
        m_rot_offset += rot_shift;

    }


    public virtual IEnumerator SpawnAll()
    {
        if(childs_attacks != null && childs_attacks.Length > 0)
        {
            for(int i = 0; i < childs_attacks.Length; i++)
            {
                // Each child expects as many kills as this wave has attackers.
                childs_attacks[i].m_alive_cnt = m_attacker_cnt;
            } 
        }
              
        // Resets to the anchor at the start of each wave.
        if (m_spline_pos_trans)
        {
            m_pos_offset = m_spline_pos_trans.position;
            m_rot_offset = Vector3.zero;
        }
        
        m_alive_cnt = m_attacker_cnt;

        // The loop also waits spawn_delay after the last spawn before the coroutine ends.
        while (m_attacker_cnt > 0)
        {
            Respawn();

            m_attacker_cnt--;

            yield return new WaitForSeconds(spawn_delay);
        }
    }


    public virtual void OnPathDestroy()
    {
        // The flag also covers attackers that spawn later in Respawn.
        if(destroyable_path)
        {
            m_path_destroyed = true;

            for(int i = 0; i < m_attacker_list.Length; i++)
            {
                if(m_attacker_list[i])
                    m_attacker_list[i].SetPathDestroyed();
            }
        }
    }


    public virtual void SpawnedDestroyed(GameObject _sender)
    {
        if (destroyable_path)
        {
            for (int i = 0; i < m_attacker_list.Length; i++)
            {
                // Clearing the slot keeps OnPathDestroy from touching an enemy already destroyed.
                if (m_attacker_list[i] && m_attacker_list[i].gameObject == _sender)
                {
                    m_attacker_list[i] = null;
                    break;
                }
            }
        }

        
        if (m_enemy_info)
            m_enemy_info.IncrementKilledCounter();


        globals.s_destroyed_enemies_count++;
        m_alive_cnt--;
        
        // The last kill of the wave drops the bonus where that enemy was.
        if (m_alive_cnt == 0)
        {
            //---spawn bonus---
            bonus.SpawnBonus(bonus_type, _sender.transform.position);


            //---stats, change type to bombers, serve effect---
            if (attacker_count > 1 && m_enemy_info && m_enemy_info.IsAirplane())//---hitch for many formation groups---
                globals.StatsEnemyKilled(eEnemyType.ET_FORMATION);
        }
  

        // Fires on every kill while two or fewer remain, for example three times for the last
        // three kills.
        if (m_alive_cnt <= 2 && GameplaySurvival.s_instance && GameplaySurvival.s_instance.gameObject.active)
            GameplaySurvival.s_instance.AllAttackersDestroyed(this);
    }


    public virtual void SetAttackerCount(float _attacker_cnt)
    {
        // The fraction is dropped by the cast: 2.9 becomes 2.
        m_attacker_cnt = (int)_attacker_cnt;
    }

    public virtual float GetTotalAttackTime()
    {
        float totalTime = 0;

        // Example for the clip case: a 6 s clip at speed 1, start delay 1, spawn delay 0.5 and 4
        // attackers gives 6 + 1 + 1.5 = 8.5.
        if (follow_camera)
        {
            totalTime = follow_camera.follow_camera_stay_time + follow_camera.follow_lerp_time * 1.5f + spawn_delay * (m_attacker_cnt - 1);
        }
        else if (anim_clip && anim_speed != 0)
        {
            totalTime = anim_clip.length / anim_speed + anim_start_delay + spawn_delay * (m_attacker_cnt - 1);
        }
        else if (dog_fight_type != eDogFightType.DFT_NONE && dog_fight_time != 0)
        {
            // Five seconds are subtracted from the dog fight estimate.
            totalTime = dog_fight_time + spawn_delay * (m_attacker_cnt - 1) - 5;//---stay on screen---
        }

        return totalTime;
    }

    public virtual void SetNextSurvivalWeapon()
    {
        //---non static---
        if (!m_enemy_info || !m_enemy_info.m_ai_controller_spline)
            return;


        // The first call keeps the configured weapon; each later call advances to the next weapon.
        if (m_weapons_used_cnt != 0)
            weapon_type = (EnemyWeaponType)m_enemy_info.m_ai_controller_spline.GetNextWeapon((int)weapon_type);
        
        m_weapons_used_cnt++;
    }

    public virtual void SetParentEnemyInfo(EnemyInfo _enemy_info)
    {
        m_parent_enemy_info = _enemy_info;
    }

    public virtual void Main() {}
}
