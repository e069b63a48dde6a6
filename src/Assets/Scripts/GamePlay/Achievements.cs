/*
 * Builds a fixed table of per-mission achievements, restores their completion flags from
 * PlayerPrefs, and polls them during play. Awake builds the shared static array once and loads the
 * saved flags. Start then launches a coroutine that walks the array and asks CheckAchievement
 * whether the statistics in globals now meet an entry's threshold. On success, CompleteAchievement
 * stores the flag and shows the entry through player_controller's info text. Each flag lives under
 * the key "ach" plus the entry's identifier, and SaveAchievements, LoadAchievements and the
 * debug-only clear and complete helpers all use that same key.
 */
using System;
using UnityEngine;


/// <summary>
/// One achievement entry; CheckAchievement reads its fields against the statistics in globals and
/// writes back done and percentage.
/// </summary>
[Serializable]
public class AchievementMy 
{
    /// <summary>
    /// Completion flag: set by CheckAchievement, restored by LoadAchievements and persisted as 1 or
    /// 0.
    /// </summary>
    public bool done = false;
    public String short_name = String.Empty;
    public String text_1 = String.Empty;
    public String text_2 = String.Empty;
    /// <summary>
    /// Forms the PlayerPrefs key "ach" + identifier, so it must be unique per entry and stay
    /// unchanged; a renamed identifier no longer finds its saved value and loads as not done.
    /// </summary>
    public String identifier = String.Empty;
    /// <summary>
    /// Threshold compared with &gt;=: a raw count for AT_NORMAL entries, a percent of spawned
    /// enemies for AT_PERCENTAGE entries.
    /// </summary>
    public int condition_count = 0;
    /// <summary>
    /// Progress from 0 to 100; CheckAchievement sets 100 on completion and, when asked, count * 100
    /// / condition_count with integer division, e.g. 1 of 2 buildings gives 50.
    /// </summary>
    public int percentage = 0;
    /// <summary>
    /// Index into the kill statistic arrays when weapon_type is SWT_NONE; the percentage check
    /// without a weapon only runs while this stays ET_ENEMY.
    /// </summary>
    public eEnemyType enemy_type = eEnemyType.ET_ENEMY;
    /// <summary>
    /// SWT_NONE selects kill counts by enemy_type; any other value selects kills made with this
    /// weapon instead.
    /// </summary>
    public eStatsWeaponType weapon_type = eStatsWeaponType.SWT_NONE;
    public eAchievementsType achievement_type = eAchievementsType.AT_NORMAL;
    /// <summary>
    /// -1 means any mission, checked against the overall statistics; otherwise the entry only
    /// progresses while globals.s_mission_ix equals it.
    /// </summary>
    public int mission_ix = -1;
    public Texture icon = null;
    /// <summary>
    /// Compared as an int with globals.s_game_mode; on a mismatch CheckAchievement returns false
    /// and leaves the entry untouched.
    /// </summary>
    public eGameMode game_mode = eGameMode.GM_ARCADE;
}


/// <summary>
/// Supplies the icon textures for the table and hosts the polling coroutine, while the table itself
/// is static.
/// </summary>
[Serializable]
public class Achievements : MonoBehaviour 
{
    /// <summary>
    /// Textures attached to entries in Awake and passed to the info text when an entry completes.
    /// </summary>
    public Texture icon_bomb_tents;
    public Texture icon_bomb_palms;
    public Texture icon_bomb_buildings;
    public Texture icon_sw_flamethrower;
    public Texture icon_sw_lightning;
    public Texture icon_sw_shield;
    public Texture icon_sw_timewarp;
    public Texture icon_95_percent_enemies;

    /// <summary>
    /// Shared by every instance; null until an Awake runs with achievements enabled, then built
    /// once and reused.
    /// </summary>
    public static AchievementMy[] s_achievements;

    // Use this for initialization
    public virtual void Awake () 
    {
	    // The null check keeps later Awake calls from rebuilding the table and discarding
	    // in-memory flags; with achievements disabled the array stays null.
	    if ( s_achievements == null && globals.s_use_achievements == true )
	    {
            AchievementMy tmp_ach = null;
            // Growable UnityScript list, converted to a typed array once all entries are added.
            UnityScript.Lang.Array tmp_list = new UnityScript.Lang.Array();

            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Cleaner \"Green Fox 1\"";
            tmp_ach.identifier = "cleaner_0";
            tmp_ach.text_1 = "Destroy 95 % of enemies";
            tmp_ach.condition_count = 95;
            tmp_ach.mission_ix = 0;
            // Percentage entry left at the default ET_ENEMY: done when ET_ALL kills * 100 /
            // spawned enemies reaches 95, e.g. 19 of 20 spawned gives 95.
            tmp_ach.achievement_type = eAchievementsType.AT_PERCENTAGE;
            tmp_ach.icon = this.icon_95_percent_enemies;
            tmp_list.Add( tmp_ach ); 

            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Pyromaniac \"Green Fox 1\"";
            tmp_ach.identifier = "sw_flame_0";
            tmp_ach.text_1 = "Destroy 80 % of enemies with FlameThrower";
            // Weapon percentage: flame kills * 100 / spawned enemies must reach 80, e.g. 16 of 20.
            tmp_ach.weapon_type = eStatsWeaponType.SWT_FLAME;
            tmp_ach.condition_count = 80;
            tmp_ach.mission_ix = 0;
            tmp_ach.achievement_type = eAchievementsType.AT_PERCENTAGE;
            tmp_ach.icon = this.icon_sw_flamethrower;
            tmp_list.Add( tmp_ach ); 

            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Bombarder \"Green Fox 1\"";
            tmp_ach.identifier = "bombarder_0";
            tmp_ach.text_1 = "Bomb 2 buildings";
            // Normal count entry: done once 2 ET_BUILDING kills are recorded while mission 0 is
            // running.
            tmp_ach.enemy_type = eEnemyType.ET_BUILDING;
            tmp_ach.condition_count = 2;
            tmp_ach.mission_ix = 0;
            tmp_ach.icon = this.icon_bomb_buildings;
            tmp_list.Add( tmp_ach );

            // 2nd mission 
            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Cleaner \"Green Fox 2\"";
            tmp_ach.identifier = "cleaner_1";
            tmp_ach.text_1 = "Destroy 95 % of enemies";
            tmp_ach.condition_count = 95;
            tmp_ach.mission_ix = 1;
            tmp_ach.achievement_type = eAchievementsType.AT_PERCENTAGE;
            tmp_ach.icon = this.icon_95_percent_enemies;
            tmp_list.Add( tmp_ach ); 

            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Pyromaniac \"Green Fox 2\"";
            tmp_ach.identifier = "sw_flame_1";
            tmp_ach.text_1 = "Destroy 80 % of enemies with FlameThrower";
            tmp_ach.weapon_type = eStatsWeaponType.SWT_FLAME;
            tmp_ach.condition_count = 80;
            tmp_ach.mission_ix = 1;
            tmp_ach.achievement_type = eAchievementsType.AT_PERCENTAGE;
            tmp_ach.icon = this.icon_sw_flamethrower;
            tmp_list.Add( tmp_ach ); 

            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Bombarder \"Green Fox 2\"";
            tmp_ach.identifier = "bombarder_1";
            tmp_ach.text_1 = "Bomb 2 buildings";
            tmp_ach.enemy_type = eEnemyType.ET_BUILDING;
            tmp_ach.condition_count = 2;
            tmp_ach.mission_ix = 1;
            tmp_ach.icon = this.icon_bomb_buildings;
            tmp_list.Add( tmp_ach );

            // mission 3 "White Storm" 
            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Cleaner \"White Storm 1\"";
            tmp_ach.identifier = "cleaner_2";
            tmp_ach.text_1 = "Destroy 95 % of enemies";
            tmp_ach.condition_count = 95;
            tmp_ach.achievement_type = eAchievementsType.AT_PERCENTAGE;
            tmp_ach.mission_ix = 2;
            tmp_ach.icon = this.icon_95_percent_enemies;
            tmp_list.Add( tmp_ach ); 

            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "No camping \"White Storm 1\"";
            tmp_ach.identifier = "bomb_tents_2";
            tmp_ach.text_1 = "No camping - Bomb All tents";
            tmp_ach.enemy_type = eEnemyType.ET_TENT;
            // Number of ET_TENT kills needed in this mission.
            tmp_ach.condition_count = 30;
            tmp_ach.mission_ix = 2;
            tmp_ach.icon = this.icon_bomb_tents;
            tmp_list.Add( tmp_ach ); 

            // mission 4 "White Storm 2" 
            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Bombarder \"White Storm 2\"";
            tmp_ach.identifier = "bombarder_3";
            tmp_ach.text_1 = "Bomb 2 buildings";
            tmp_ach.enemy_type = eEnemyType.ET_BUILDING;
            tmp_ach.condition_count = 2;
            tmp_ach.mission_ix = 3;
            tmp_ach.icon = this.icon_bomb_buildings;
            tmp_list.Add( tmp_ach );

            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Time Warp \"White Storm 2\"";
            tmp_ach.identifier = "sw_timewarp_3";
            tmp_ach.text_1 = "Destroy 25 enemies with Time Warp";
            // Normal weapon entry: needs 25 kills recorded for SWT_TIMEWARP in mission 3.
            tmp_ach.weapon_type = eStatsWeaponType.SWT_TIMEWARP;
            tmp_ach.condition_count = 25;
            tmp_ach.mission_ix = 3;
            tmp_ach.icon = this.icon_sw_timewarp;
            tmp_list.Add( tmp_ach ); 

            // mission 5 "Dark Sand 1" 
            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Burn down palms \"Dark Sand 1\"";
            tmp_ach.identifier = "bomb_palms_4";
            tmp_ach.text_1 = "Bomb 2 palms";
            tmp_ach.enemy_type = eEnemyType.ET_TREE;
            tmp_ach.condition_count = 2;
            tmp_ach.mission_ix = 4;
            tmp_ach.icon = this.icon_bomb_palms;
            tmp_list.Add( tmp_ach ); 

            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "No camping \"Dark Sand 1\"";
            tmp_ach.identifier = "bomb_tents_4";
            tmp_ach.text_1 = "No camping - Bomb All tents";
            tmp_ach.enemy_type = eEnemyType.ET_TENT;
            tmp_ach.condition_count = 11;
            tmp_ach.mission_ix = 4;
            tmp_ach.icon = this.icon_bomb_tents;
            tmp_list.Add( tmp_ach ); 

            // mission 6 "Dark Sand 2" 
            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Burn down palms \"Dark Sand 2\"";
            tmp_ach.identifier = "bomb_palms_5";
            tmp_ach.text_1 = "Bomb 2 palms";
            tmp_ach.enemy_type = eEnemyType.ET_TREE;
            tmp_ach.condition_count = 2;
            tmp_ach.mission_ix = 5;
            tmp_ach.icon = this.icon_bomb_palms;
            tmp_list.Add( tmp_ach ); 

           // mission 7 "Red Sea 1" 
            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Shieldikaze \"Red Sea 1\"";
            tmp_ach.identifier = "sw_shield_6";
            tmp_ach.text_1 = "Shieldikaze - Destroy 20 enemies with Shield";
            tmp_ach.weapon_type = eStatsWeaponType.SWT_SHIELD;
            tmp_ach.condition_count = 20;
            tmp_ach.mission_ix = 6;
            tmp_ach.icon = this.icon_sw_shield;
            tmp_list.Add( tmp_ach );

            // mission 8 "Red Sea 2" 
            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Lightning \"Red Sea 2\"";
            tmp_ach.identifier = "sw_lightning_7";
            tmp_ach.text_1 = "Destroy 80 % of enemies with Lightning";
            tmp_ach.weapon_type = eStatsWeaponType.SWT_LIGHTNING;
            tmp_ach.achievement_type = eAchievementsType.AT_PERCENTAGE;
            tmp_ach.condition_count = 80;
            tmp_ach.mission_ix = 7;
            tmp_ach.icon = this.icon_sw_lightning;
            tmp_list.Add( tmp_ach );

            // mission 9 "Red Sea 3" 
            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Shieldikaze \"Red Sea 3\"";
            tmp_ach.identifier = "sw_shield_8";
            tmp_ach.text_1 = "Shieldikaze - Destroy 20 enemies with Shield";
            tmp_ach.weapon_type = eStatsWeaponType.SWT_SHIELD;
            tmp_ach.condition_count = 20;
            tmp_ach.mission_ix = 8;
            tmp_ach.icon = this.icon_sw_shield;
            tmp_list.Add( tmp_ach );

            // mission 1 "Green Fox 1" Survival mode
            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Survival \"Green Fox 1\"";
            tmp_ach.identifier = "survival_completed_0";
            tmp_ach.text_1 = "Complete Mission in Survival mode";
            // Tracked as 10 ET_FORMATION kills in this mission, and only while the game mode is
            // GM_SURVIVE.
            tmp_ach.enemy_type = eEnemyType.ET_FORMATION;
            tmp_ach.condition_count = 10;
            tmp_ach.mission_ix = 0;
            tmp_ach.icon = this.icon_95_percent_enemies;
            tmp_ach.game_mode = eGameMode.GM_SURVIVE;
            tmp_list.Add( tmp_ach ); 

            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Survival Cleaner \"Green Fox 1\"";
            tmp_ach.identifier = "survival_cleaner_0";
            tmp_ach.text_1 = "Destroy 95 % of enemies";
            tmp_ach.condition_count = 95;
            tmp_ach.mission_ix = 0;
            tmp_ach.achievement_type = eAchievementsType.AT_PERCENTAGE;
            tmp_ach.icon = this.icon_95_percent_enemies;
            tmp_ach.game_mode = eGameMode.GM_SURVIVE;
            tmp_list.Add( tmp_ach ); 

            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Survival Pyromaniac \"Green Fox 1\"";
            tmp_ach.identifier = "survival_sw_flame_0";
            tmp_ach.text_1 = "Destroy 80 % of enemies with FlameThrower";
            tmp_ach.weapon_type = eStatsWeaponType.SWT_FLAME;
            tmp_ach.condition_count = 80;
            tmp_ach.mission_ix = 0;
            tmp_ach.achievement_type = eAchievementsType.AT_PERCENTAGE;
            tmp_ach.icon = this.icon_sw_flamethrower;
            tmp_ach.game_mode = eGameMode.GM_SURVIVE;
            tmp_list.Add( tmp_ach ); 

            // mission 3 "White Storm 1" Survival mode
            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Survival \"White Storm 1\"";
            tmp_ach.identifier = "survival_completed_2";
            tmp_ach.text_1 = "Complete Mission in Survival mode";
            tmp_ach.enemy_type = eEnemyType.ET_FORMATION;
            tmp_ach.condition_count = 10;
            tmp_ach.mission_ix = 2;
            tmp_ach.icon = this.icon_95_percent_enemies;
            tmp_ach.game_mode = eGameMode.GM_SURVIVE;
            tmp_list.Add( tmp_ach ); 

            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Survival Cleaner \"White Storm 1\"";
            tmp_ach.identifier = "survival_cleaner_2";
            tmp_ach.text_1 = "Destroy 95 % of enemies";
            tmp_ach.condition_count = 95;
            tmp_ach.mission_ix = 2;
            tmp_ach.achievement_type = eAchievementsType.AT_PERCENTAGE;
            tmp_ach.icon = this.icon_95_percent_enemies;
            tmp_ach.game_mode = eGameMode.GM_SURVIVE;
            tmp_list.Add( tmp_ach ); 

            tmp_ach = new AchievementMy();
            tmp_ach.short_name = "Survival Pyromaniac \"White Storm 1\"";
            tmp_ach.identifier = "survival_sw_flame_2";
            tmp_ach.text_1 = "Destroy 80 % of enemies with FlameThrower";
            tmp_ach.weapon_type = eStatsWeaponType.SWT_FLAME;
            tmp_ach.condition_count = 80;
            tmp_ach.mission_ix = 2;
            tmp_ach.achievement_type = eAchievementsType.AT_PERCENTAGE;
            tmp_ach.icon = this.icon_sw_flamethrower;
            tmp_ach.game_mode = eGameMode.GM_SURVIVE;
            tmp_list.Add( tmp_ach ); 

            // ToBuiltin turns the list into the typed array shared through s_achievements, 22
            // entries as built here.
            s_achievements = (AchievementMy[])tmp_list.ToBuiltin( typeof(AchievementMy) );
            tmp_list = null;

            // Runs after the table exists so saved flags replace each entry's default false.
            LoadAchievements();
	    }
    }

    // Use this for initialization
    public virtual void Start () 
    {
        // Starts polling only in a game scene; the coroutine expects s_achievements to be built,
        // which Awake does under the same achievements flag.
        if ( gui_settings.s_instance.in_game && globals.s_use_achievements == true )
            StartCoroutine_Auto( CheckAchievementsInGame() );
    }

    /// <summary>
    /// Endless polling loop that visits one entry and then waits 0.1 s, so a full pass over the 22
    /// entries takes about 2.2 s.
    /// </summary>
    public virtual System.Collections.IEnumerator CheckAchievementsInGame () 
    {
        AchievementMy tmp_ach = null;

        while ( true )
        {
            for( int ix=0; ix<Achievements.s_achievements.Length; ix++ )
            {
                tmp_ach = Achievements.s_achievements[ix] as AchievementMy;

                // Entries are skipped while paused or while the info text object is active; a
                // skipped entry is retried on the next pass.
                if ( !player_controller.s_paused && !player_controller.s_instance.gui_info_text.gameObject.active && !tmp_ach.done )
                    if ( Achievements.CheckAchievement( tmp_ach, false ) == true )
                        CompleteAchievement( tmp_ach ); 

                // The wait sits inside the for loop, so it follows every entry, whether checked or
                // skipped.
                yield return new WaitForSeconds(0.1f); // time between achievements check 
            }
        }
    }

    /////////////////////////////////////////////////////////////////////////////
    public static bool CheckAchievement( AchievementMy ach, bool _calc_percentage )
    {
        // Done entries and entries for another game mode return false, so true comes back only
        // when this call newly sets done, which keeps CompleteAchievement to one call per entry
        // until flags are cleared.
        if ( ach.done == true || (int)ach.game_mode != globals.s_game_mode )
            return false;

        // None of the entries built in Awake use -1; this branch reads the overall statistic
        // arrays rather than the per-mission ones.
        if ( ach.mission_ix == -1 ) // general achievements - all missions  
        {
            if ( ach.weapon_type == eStatsWeaponType.SWT_NONE )
            {
                // Count check; when it fails and _calc_percentage is set, progress is scaled, e.g.
                // 3 of 10 gives 30, and the condition_count test keeps the division away from
                // zero.
                if ( globals.s_stats_overall_killed[(int)ach.enemy_type] >= ach.condition_count )
                { 
                    ach.percentage = 100;
                    ach.done = true; 
                } 
                else if ( _calc_percentage == true && ach.condition_count != 0 )
                    ach.percentage = ( 100 * globals.s_stats_overall_killed[(int)ach.enemy_type] ) / ach.condition_count; 
            }
            else 
            {
                if ( globals.s_stats_overall_killing_weapon[(int)ach.weapon_type] >= ach.condition_count )
                { 
                    ach.percentage = 100;
                    ach.done = true; 
                } 
                else if ( _calc_percentage == true && ach.condition_count != 0 )
                    ach.percentage = ( 100 * globals.s_stats_overall_killing_weapon[(int)ach.weapon_type] ) / ach.condition_count; 
            }

        } 
        else if ( ach.mission_ix == globals.s_mission_ix ) // mission particular achievements 
        {
            if ( ach.weapon_type == eStatsWeaponType.SWT_NONE )
            {
                if ( ach.achievement_type == eAchievementsType.AT_NORMAL )
                {
                    if ( globals.s_stats_killed[(int)ach.enemy_type] >= ach.condition_count )
                    {  
                        ach.percentage = 100;
                        ach.done = true; 
                    } 
                    else if ( _calc_percentage == true && ach.condition_count != 0 )
                        ach.percentage = ( 100 * globals.s_stats_killed[(int)ach.enemy_type] ) / ach.condition_count; 
                }
                else if ( ach.achievement_type == eAchievementsType.AT_PERCENTAGE )
                {
                    // Only entries left at ET_ENEMY qualify, the ratio always uses the ET_ALL kill
                    // count, and a zero spawn count skips the check so nothing divides by zero;
                    // partial progress is not written to percentage here.
                    if ( ach.enemy_type == eEnemyType.ET_ENEMY && globals.s_spawned_enemies_count != 0 )
                        if ( ( 100 * globals.s_stats_killed[(int)eEnemyType.ET_ALL] ) / globals.s_spawned_enemies_count 
                                >= ach.condition_count )
                        {
                            ach.percentage = 100;
                            ach.done = true; 
                        } 
                }
            }
            else 
            {
                if ( ach.achievement_type == eAchievementsType.AT_NORMAL ) 
                {
                    if ( globals.s_stats_killing_weapon[(int)ach.weapon_type] >= ach.condition_count )
                    {  
                        ach.percentage = 100;
                        ach.done = true; 
                    } 
                    else if ( _calc_percentage == true && ach.condition_count != 0 )
                        ach.percentage = ( 100 * globals.s_stats_killing_weapon[(int)ach.weapon_type] ) / ach.condition_count; 
                }
                else if ( ach.achievement_type == eAchievementsType.AT_PERCENTAGE)
                {
                    // Weapon kills * 100 / spawned enemies with integer division, e.g. 15 of 19
                    // spawned gives 1500 / 19 = 78, short of 80.
                    if ( globals.s_spawned_enemies_count != 0 )
                        if ( ( 100 * globals.s_stats_killing_weapon[(int)ach.weapon_type] ) / globals.s_spawned_enemies_count 
                                >= ach.condition_count )
                        {
                            ach.percentage = 100;
                            ach.done = true; 
                        } 
                }
            }

        } 

        return ach.done;
    }

    /// <summary>
    /// Called by the polling coroutine after CheckAchievement set done, so it stores 1 under "ach"
    /// + identifier and shows short_name with the icon through player_controller's info text.
    /// </summary>
    public virtual void CompleteAchievement( AchievementMy ach )
    {
        PlayerPrefs.SetInt( "ach" + ach.identifier, ach.done ? 1 : 0 );

        player_controller.s_instance.StartCoroutine_Auto( player_controller.s_instance.ShowInfoText( ach.short_name, false, ach.icon ));

        if ( IsGameCenterActive() == true )
        {
        }
    }

    public static bool IsGameCenterActive() 
    {
		return PlatformUtils.IsIPhoneOrIPad();		
    }
    
    /// <summary>
    /// Writes every entry's flag as 1 or 0 under the same keys LoadAchievements reads; does nothing
    /// before the table is built.
    /// </summary>
    public static void SaveAchievements() 
    {
        if ( s_achievements == null )
            return;

        for ( int ix = 0; ix < s_achievements.Length; ix++ ) 
            PlayerPrefs.SetInt( "ach" + s_achievements[ix].identifier, s_achievements[ix].done ? 1 : 0 );
    }

    /// <summary>
    /// Missing keys default to 0, so an entry that was never saved loads as not done.
    /// </summary>
    public static void LoadAchievements() 
    {
        if ( s_achievements == null )
            return;

        for ( int ix = 0; ix < s_achievements.Length; ix++ ) 
            s_achievements[ix].done = ( PlayerPrefs.GetInt( "ach" + s_achievements[ix].identifier, 0) == 0 ? false : true ); 
    }

    /// <summary>
    /// Debug-only reset: clears each flag and deletes its key so a later load also reads not done;
    /// expects s_achievements to be built.
    /// </summary>
    public static void ClearAchievements() 
    {
        if ( globals.s_debug == false ) 
            return;

        for ( int ix = 0; ix < s_achievements.Length; ix++ ) 
        {
            s_achievements[ix].done = false; 
            PlayerPrefs.DeleteKey("ach" + s_achievements[ix].identifier);
        }
    }

    /// <summary>
    /// Debug-only: marks every entry done and stores 1 directly, without the info text that
    /// CompleteAchievement shows.
    /// </summary>
    public static void CompleteAchievements() 
    {
        if ( globals.s_debug == false ) 
            return;

        for ( int ix = 0; ix < s_achievements.Length; ix++ ) 
        {
            s_achievements[ix].done = true; 
            PlayerPrefs.SetInt("ach" + s_achievements[ix].identifier, 1);
        }
    }
}
