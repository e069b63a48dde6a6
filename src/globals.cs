/*
 * Holds game-wide state in static fields: configuration flags, level indices, difficulty
 * multipliers, kill and spawn statistics per enemy type and weapon, and a registry of up to 100
 * active units used for targeting. Awake copies inspector values into the statics, zeroes the
 * statistics arrays, derives the difficulty ratios and loads the current mission's high scores, so
 * other scripts should read these statics only after it has run. Kill and spawn events update the
 * counters through StatsEnemyKilled and StatsEnemySpawned. The Save and Load methods mirror the
 * counters to PlayerPrefs under keys built from a prefix, an index and a game-mode suffix.
 */
using UnityEngine;
using System;

public class globals : MonoBehaviour
{
	public static bool s_debug = false;
	public static bool s_android_part_2 = false; //game is part 2 or 1 on android
	public static bool s_all_missions_unlocked = false;
	/// <summary>
	/// Static initializers run in textual order, so this copies the value s_android_part_2 already
	/// holds.
	/// </summary>
	public static bool s_all_weapons_unlocked = s_android_part_2;
	public static bool s_max_weapons_upgrade = false;
	public static bool s_demo = false;

	public static eAndroidMarketType s_android_market_type = eAndroidMarketType.AMT_ANDROID_MARKET;
	
	public static bool s_sony_xperia_detection_enabled = true;
	
	public static bool s_debug_resolve_triggers_on_start = s_debug ? false : false;
	public static bool s_debug_show_plane_select_always = s_debug ? false : false;
	public static bool s_mip_map_bias_enabled_in_editor = false;
	
	public static bool s_sony_xperia = s_debug ? false : false;
	
	public static bool s_lepad_android = false;
	public static bool s_use_achievements = false;
	public static bool s_use_survival = true;
	public static bool s_chinese_version = false;
	
	/// <summary>
	/// Same ordering rule: this takes whatever s_demo was set to above.
	/// </summary>
	public static bool s_ads_enabled = s_demo;
	public static int s_game_mode = 0; //0 -- classic, 1 --survival
	public static int s_last_mission_ix_ver_1_0 = s_demo?1:7;
	/// <summary>
	/// Traced: non-demo, not part 2, Android gives 7; non-Android gives 8; part 2 gives 4; demo
	/// gives 2 on Android and 1 elsewhere.
	/// </summary>
	public static int s_last_missions_ix = (s_demo) ? (PlatformUtils.IsAndroid() ? 2 : 1) : (s_android_part_2 ? 4 : (PlatformUtils.IsAndroid() ? 7 : 8));
	public static int s_mainmenu_level_ix = 1;
	public static int s_gameover_level_ix = 2;
	public static int s_victory_level_ix = 3;
	public static int s_first_mission_level_ix = 4;
	/// <summary>
	/// Overwritten in Awake as Application.levelCount - 2.
	/// </summary>
	public static int s_last_mission_level_ix = 1; // auto calc
	
	public static GameObject s_shadow_camera;
	public static explosion s_explosion_house;
	public static explosion s_explosion_factory;
	public static int s_plane_fall_down_freq = 6;
	public static Vector3 s_plane_fall_down_force_vector = new Vector3(0, 30, 0);
	/// <summary>
	/// Seeded from the frequency in Awake, so it starts at the frequency value rather than zero.
	/// </summary>
	public static int s_plane_fall_down_cnt = 0;
	
	public static int s_house_bonus_freq = 5;
	public static int s_house_bonus_cnt = 0;
	public static GUITexture s_gui_boss_health_bar;
	public static string s_gizmo_dir = string.Empty;
	public static int s_difficulty = 2;
	public static float s_diff_player_damage_ratio = 1;
	public static float s_diff_enemy_health_ratio = 1;
	public static float s_diff_enemy_bullet_speed_ratio = 1;
	/// <summary>
	/// Recomputed in Awake as Mathf.Min(s_difficulty, 4); this initial value holds only until then.
	/// </summary>
	public static int s_diff_enemy_bullets_cnt_add = 1;
	public static int s_diff_enemy_cnt_add = 0;
	
	/// <summary>
	/// Arrays indexed by eEnemyType, allocated once in Awake and shared across scene loads because
	/// they are static.
	/// </summary>
	public static int[] s_stats_killed;
	public static int[] s_stats_spawned;
	public static int[] s_stats_overall_killed;
	/// <summary>
	/// Category per enemy type: 1 sends kills to the ET_PLAYER_ALL totals, 0 to ET_ENEMY_ALL, and 2
	/// to neither (see StatsEnemyKilled and StatsRecalcEnemies).
	/// </summary>
	public static int[] s_stats_enemy_type;
	public static int s_spawned_enemies_count = 0;
	public static int s_destroyed_enemies_count = 0;
	public static int s_mission_score = 0;
	public static int s_mission_ix = 0;
	public static int s_kill_percentage = 0;
	
	/// <summary>
	/// Set in every Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static globals s_instance = null;
	public explosion explosion_house;
	public explosion explosion_factory;

	public int plane_fall_down_freq = 6;
	
	public float plane_fall_down_force = 30;
	
	public int house_bonus_freq = 5;
	
	
	public String gizmo_dir = string.Empty;
	
	public int difficulty;
	
	/// <summary>
	/// Fixed table of 100 slots; a slot is free while its m_enemy_go is null, and AddEnemy hands
	/// out the slot index as a handle.
	/// </summary>
	ActiveEnemyInfo[] m_enemies;
	/// <summary>
	/// Indexed by s_game_mode, so mode 0 adds nothing to PlayerPrefs keys and mode 1 appends
	/// "_surv".
	/// </summary>
	public static string[] s_game_mode_sufix = new string[] { string.Empty, "_surv" };
	public static eStatsWeaponType s_weapon_type = eStatsWeaponType.SWT_NONE;
	public static int[] s_stats_killing_weapon;
	public static int[] s_stats_overall_killing_weapon;
	public static GameModeSaveData s_game_mode_save_data = new GameModeSaveData();
	/// <summary>
	/// Live count per eActiveEnemyType, including the aggregate AET_PLAYER_ALL and AET_ENEMY_ALL
	/// slots that AddEnemy and RemoveEnemy keep alongside the specific type.
	/// </summary>
	int[] m_enemies_count = new int[(int)eActiveEnemyType.AET_ENUM_SIZE];
	
	public void Awake()
	{
		s_instance = this;
		// For example, a build with 20 levels makes the last mission level index 18.
		s_last_mission_level_ix = Application.levelCount - 2;
		s_explosion_house = explosion_house;
		s_explosion_factory = explosion_factory;
		s_plane_fall_down_freq = plane_fall_down_freq;
		// The countdown starts full, equal to the frequency.
		s_plane_fall_down_cnt = plane_fall_down_freq;
		
		s_plane_fall_down_force_vector = new Vector3(0,plane_fall_down_force,0);

		s_house_bonus_freq = house_bonus_freq;
		s_house_bonus_cnt = house_bonus_freq;
		
		s_gizmo_dir = gizmo_dir;
		
		m_enemies = new ActiveEnemyInfo[100];
		for ( int i = 0; i < 100; i++)
			m_enemies[i] = new ActiveEnemyInfo();
		
		for ( int i = 0; i < (int)eActiveEnemyType.AET_ENUM_SIZE; i++)
			m_enemies_count[i] = 0;

		// The inspector difficulty applies only before the main menu has initialized; afterwards
		// the value chosen there is kept.
		if ( ! gui_main_menu.s_initialized )
			s_difficulty = difficulty;
		
		// Allocation happens only on the first Awake in the process; later scene loads reuse the
		// same arrays and only zero them below.
		if ( s_stats_killed == null )
		{
			s_stats_killed = new int[(int)eEnemyType.ET_ENUM_SIZE];
			s_stats_spawned = new int[(int)eEnemyType.ET_ENUM_SIZE];
			s_stats_overall_killed = new int[(int)eEnemyType.ET_ENUM_SIZE];
			s_stats_enemy_type = new int[(int)eEnemyType.ET_ENUM_SIZE];
			s_stats_killing_weapon = new int[(int)eStatsWeaponType.SWT_ENUM_SIZE];
			s_stats_overall_killing_weapon = new int[(int)eStatsWeaponType.SWT_ENUM_SIZE];
		}
		// This also zeroes the overall counters; LoadStatsOverall is what refills them from
		// PlayerPrefs.
		for ( int i = 0; i < (int)eEnemyType.ET_ENUM_SIZE; i++)
		{
			s_stats_killed[i] = 0;
			s_stats_spawned[i] = 0;
			s_stats_overall_killed[i] = 0;
			s_stats_enemy_type[i] = 0;
		}
		for ( int i = 0; i < (int)eStatsWeaponType.SWT_ENUM_SIZE; i++)
		{
			s_stats_killing_weapon[i] = 0;
			s_stats_overall_killing_weapon[i] = 0;
		}
		// Types not listed here keep category 0 from the zeroing loop above.
		s_stats_enemy_type[(int)eEnemyType.ET_U2]  = 1;//enemy
		s_stats_enemy_type[(int)eEnemyType.ET_U1]  = 1;//enemy
		s_stats_enemy_type[(int)eEnemyType.ET_F14] = 1;//enemy
		s_stats_enemy_type[(int)eEnemyType.ET_B]   = 1;//enemy
		s_stats_enemy_type[(int)eEnemyType.ET_TK]  = 1;//enemy
		s_stats_enemy_type[(int)eEnemyType.ET_WR]  = 1;//enemy
		s_stats_enemy_type[(int)eEnemyType.ET_BZ]  = 1;//enemy
		s_stats_enemy_type[(int)eEnemyType.ET_FR]  = 1;//enemy
		s_stats_enemy_type[(int)eEnemyType.ET_S]   = 2;//enemy ground
		s_stats_enemy_type[(int)eEnemyType.ET_SH]  = 2;//enemy ground
		s_stats_enemy_type[(int)eEnemyType.ET_R]   = 2;//enemy ground
		s_stats_enemy_type[(int)eEnemyType.ET_L]   = 2;//enemy ground
		s_stats_enemy_type[(int)eEnemyType.ET_SD]  = 2;//enemy ground
		
		// Resuming from a checkpoint overrides the difficulty with the saved value, defaulting to
		// 0 if none was stored.
		if ( player_controller.s_load_check_point )
			s_difficulty = PlayerPrefs.GetInt("difficulty",0);
				
		// Each difficulty step adds 20%: difficulty 2 gives 1.4 and difficulty 5 gives 2.0; bullet
		// speed is capped at 5 (reached at difficulty 20) and extra bullets at 4.
		s_diff_player_damage_ratio = 0.2f * s_difficulty + 1;
		s_diff_enemy_health_ratio = 0.2f * s_difficulty + 1;
		print("s_diff_enemy_health_ratio " + s_diff_enemy_health_ratio);
		s_diff_enemy_bullet_speed_ratio = Mathf.Min(0.2f * s_difficulty + 1,5);
		s_diff_enemy_bullets_cnt_add = Mathf.Min(s_difficulty,4);
	
		s_destroyed_enemies_count = 0;
		s_kill_percentage = 0;
		s_game_mode_save_data.score_high = 0;
		s_game_mode_save_data.kill_percentage_high = 0;
		
		s_mission_score = 0;
		// Integer division maps two consecutive level indices to one mission: loaded level 4 or 5
		// gives 0, level 10 gives 3, capped at 8 (1 in demo).
		s_mission_ix = Mathf.Min((s_demo) ? 1 : 8,(Application.loadedLevel-4) / 2);
		// Must follow the s_mission_ix assignment because the high-score keys include the mission
		// index.
		LoadGameModeData();
	}

	public void Start()
	{
		// In survival the spawned count starts from zero each level, because kill percentage is
		// computed against it.
		if ( s_game_mode == 1 )
			s_spawned_enemies_count = 0;
	}
	
	/// <summary>
	/// Uses GUI calls, so it has to run inside an OnGUI pass; the stacked boxes and the text cover
	/// the screen before the synchronous load.
	/// </summary>
	public static void LoadLevelMy ( int _level_ix , bool _has_loading_screen )
	{	
		GUI.Box(PlatformUtils.GuiRectFull()," ");
		GUI.Box(PlatformUtils.GuiRectFull()," ");
		GUI.Box(PlatformUtils.GuiRectFull()," ");
		GUI.Box(PlatformUtils.GuiRectFull()," ");
		GUI.Box(PlatformUtils.GuiRectFull()," ");
		
		ShadowTextSmall(PlatformUtils.GuiRect(100,50,120,50),"Loading...",new Color(2,2,2,1));
		// Rounds an odd index down to the even one below it: 7 becomes 6, while 6 stays 6.
		if ( _has_loading_screen )
			_level_ix -= ( _level_ix % 2 );
		Application.LoadLevel(_level_ix);		
	}
	
	public static void LoadCheckpointAndLevel ( )
	{	
		// A return of -1 means no checkpoint is stored.
		int _check_point_level_ix = player_controller.LoadCheckpointStatic();		
		if ( _check_point_level_ix == -1 )
			LoadLevelMy(Application.loadedLevel,true); //reload current level as there is no checkpoint for us
		else
			LoadLevelMy(_check_point_level_ix,true);
	}
	
	public static void IncreaseDifficulty ( )
	{
		// The ratios are derived only in Awake, so a raise here takes effect at the next scene's
		// Awake.
		s_difficulty += 3;
	}

	/// <summary>
	/// Claims the first free slot, bumps the type counter and the matching side aggregate, and
	/// returns the slot index to pass to RemoveEnemy; returns -1 without counting anything when all
	/// 100 slots are taken.
	/// </summary>
	public int AddEnemy ( GameObject enemy ,eActiveEnemyType _enemy_type)
	{		
		for ( int i = 0; i < 100; i++ )
			if (m_enemies[i].m_enemy_go == null )
			{
				m_enemies[i].m_enemy_go = enemy;
				m_enemies[i].m_enemy_type = _enemy_type;
				
				m_enemies_count[(int)_enemy_type]++;

				if ( m_enemies[i].IsPlayerSide() )
					m_enemies_count[(int)eActiveEnemyType.AET_PLAYER_ALL]++;
				else
					m_enemies_count[(int)eActiveEnemyType.AET_ENEMY_ALL]++;	
				
				return i;
			}
		return -1;		
	}
	
	/// <summary>
	/// Frees the slot and reverses the counts AddEnemy made, using the type still stored in the
	/// slot; -1 from a full table is ignored.
	/// </summary>
	public void RemoveEnemy ( int index )
	{
		if ( m_enemies_count != null  &&  index != -1 )
		{
			m_enemies[index].m_enemy_go = null;

			m_enemies_count[(int)m_enemies[index].m_enemy_type]--;
			
			if ( m_enemies[index].IsPlayerSide() )
				m_enemies_count[(int)eActiveEnemyType.AET_PLAYER_ALL]--;
			else
				m_enemies_count[(int)eActiveEnemyType.AET_ENEMY_ALL]--;
		}
	}
	

	/// <summary>
	/// Returns a target transform of the requested kind, or null if none is found. AET_PLAYER goes
	/// straight to the player. The side aggregates and ordinary types pick uniformly at random:
	/// Random.Range with int arguments excludes the upper bound, so the index is in [0, count), and
	/// occupied matching slots are counted until that index is reached. With a count of 0 the pick
	/// is 0 and no slot matches, giving null.
	/// </summary>
	public Transform GetRandomEnemyTransform ( eActiveEnemyType _enemy_type,Transform _sender_trans)
	{
		if ( _enemy_type == eActiveEnemyType.AET_PLAYER )
			return player_controller.s_player_transform;
		
		if ( m_enemies_count != null )
		{
			int _pick_index_enemy = UnityEngine.Random.Range(0, m_enemies_count[(int)_enemy_type]);
			int _crnt_enemy_index = 0;

			if ( _enemy_type == eActiveEnemyType.AET_ENEMY_ALL )
			{
				for ( int i = 0; i < 100; i++ )
					if (m_enemies[i].m_enemy_go != null  && ! m_enemies[i].IsPlayerSide()  )
					{
						if ( _crnt_enemy_index == _pick_index_enemy )
						{
								return m_enemies[i].m_enemy_go.transform;
						}
						_crnt_enemy_index ++;					
					}
			}
			else if ( _enemy_type == eActiveEnemyType.AET_PLAYER_ALL )
			{
				for ( int i = 0; i < 100; i++ )
					if (m_enemies[i].m_enemy_go != null  && m_enemies[i].IsPlayerSide()  )
					{
						if ( _crnt_enemy_index == _pick_index_enemy )
						{
								return m_enemies[i].m_enemy_go.transform;
						}
						_crnt_enemy_index ++;					
					}
			}
			else
			{
				// Ground types with a sender pick the nearest target instead of a random one;
				// without a sender they fall through to the random pick below.
				if ( _sender_trans )
				if ( _enemy_type == eActiveEnemyType.AET_ENEMY_GROUND ||  _enemy_type == eActiveEnemyType.AET_PLAYER_GROUND )
				{
					Transform _nearest_enemy_trans = null;
					float _nearest_distance = 1000000;
				
					for ( int i = 0; i < 100; i++ )
						if (m_enemies[i].m_enemy_go != null  && m_enemies[i].m_enemy_type == _enemy_type)
						{	
							// Squared distance is enough for comparison and avoids a square root.
							float _distance = ( m_enemies[i].m_enemy_go.transform.position - _sender_trans.position ).sqrMagnitude;

							// The null check guarantees the first match is taken even if it lies
							// beyond the initial distance.
							if ( ! _nearest_enemy_trans      ||      _distance < _nearest_distance )
							{
								_nearest_distance = _distance;
								_nearest_enemy_trans = m_enemies[i].m_enemy_go.transform;
							}
							_crnt_enemy_index ++;
							
							// Once as many matches as the live count have been visited, no further
							// slot can match, so the scan stops early.
							if ( _crnt_enemy_index == m_enemies_count[(int)_enemy_type] )
							{	
								break;
							}
						}
				
					return _nearest_enemy_trans;
				}
				
				
				for ( int i = 0; i < 100; i++ )
					if (m_enemies[i].m_enemy_go != null  && m_enemies[i].m_enemy_type == _enemy_type)
					{
						if ( _crnt_enemy_index == _pick_index_enemy )
						{
								return m_enemies[i].m_enemy_go.transform;
						}
						_crnt_enemy_index ++;					
					}
			}
		}		
		return null;
	}
	
	/// <summary>
	/// Defaults to centered alignment with localization enabled.
	/// </summary>
	public static void ShadowTextSmall ( Rect _rect , string _text , Color _color )
	{
		ShadowTextSmall ( _rect , _text , _color , eTextAlign.TA_CENTER,true);
	}
	public static void ShadowTextSmall ( Rect _rect , string _text , Color _color , eTextAlign _align)
	{
		ShadowTextSmall ( _rect , _text , _color , _align,true);
	}
	
	/// <summary>
	/// Draws an outlined label: a dark offset shadow at +2,+2, four 1-pixel diagonal copies forming
	/// an outline, then the text in _color on top. GUI.contentColor is saved and restored so later
	/// controls are unaffected.
	/// </summary>
	public static void ShadowTextSmall ( Rect _rect , string _text , Color _color , eTextAlign _align , bool _localized )
	{
		if ( s_chinese_version )
		{
			if ( _localized )
			{
				_text = TextsLibrary.LocalizeText(_text);
				// Odd-length localized text is nudged: x-12 and y+4 in landscape, x-16 in
				// portrait.
				if ( _text.Length % 2 != 0 )
					if ( PlatformUtils.IsLandscape() )
					{
						_rect.x -= 12;
						_rect.y += 4;
					}
					else
						_rect.x -= 16;
			}
		}
		// The style name comes from alignment plus a suffix, e.g. TA_RIGHT outside the Chinese
		// build gives "text_small_right_666"; localized Chinese text uses the unsuffixed style.
		// Styles are looked up by name in the active GUI.skin.
		GUIStyle _my_text_style = new GUIStyle(  ((_align == eTextAlign.TA_LEFT) ? "text_small_left" : ((_align == eTextAlign.TA_RIGHT) ? "text_small_right" : "text_small")) + ( (s_chinese_version && _localized)?string.Empty:"_666") );
		
		Color _old_color = GUI.contentColor;
		
		GUI.contentColor = new Color ( 0.4f , 0.4f , 0.4f , 1);
		
		GUI.Label(new Rect(_rect.xMin + 2  ,_rect.yMin + 2  ,_rect.width,_rect.height), _text ,_my_text_style);		
		
			GUI.contentColor = new Color ( 0.3f , 0.3f , 0.3f , 1);
			
			GUI.Label(new Rect(_rect.xMin + 1  ,_rect.yMin + 1  ,_rect.width,_rect.height), _text ,_my_text_style);		
			GUI.Label(new Rect(_rect.xMin - 1  ,_rect.yMin - 1  ,_rect.width,_rect.height), _text ,_my_text_style);
			GUI.Label(new Rect(_rect.xMin + 1  ,_rect.yMin - 1  ,_rect.width,_rect.height), _text ,_my_text_style);	
			GUI.Label(new Rect(_rect.xMin - 1  ,_rect.yMin + 1  ,_rect.width,_rect.height), _text ,_my_text_style);		
		
		GUI.contentColor = _color;			
		GUI.Label(_rect, _text ,_my_text_style);		
		
		GUI.contentColor = _old_color;
	}
	
	/// <summary>
	/// Same layered drawing with the "text_small_2" style; in the Chinese build every text is
	/// localized, with no position adjustment.
	/// </summary>
	public static void ShadowTextSmall2 ( Rect _rect , string _text , Color _color )
	{
		if ( s_chinese_version )
			_text = TextsLibrary.LocalizeText(_text);		
		
		GUIStyle _my_text_style = new GUIStyle("text_small_2");		
		
		Color _old_color = GUI.contentColor;
		
		GUI.contentColor = new Color ( 0.4f , 0.4f , 0.4f , 1);
		
		GUI.Label(new Rect(_rect.xMin + 2  ,_rect.yMin + 2  ,_rect.width,_rect.height), _text ,_my_text_style);		
		
		GUI.contentColor = new Color ( 0.3f , 0.3f , 0.3f , 1);
		
		GUI.Label(new Rect(_rect.xMin + 1  ,_rect.yMin + 1  ,_rect.width,_rect.height), _text ,_my_text_style);		
		GUI.Label(new Rect(_rect.xMin - 1  ,_rect.yMin - 1  ,_rect.width,_rect.height), _text ,_my_text_style);
		GUI.Label(new Rect(_rect.xMin + 1  ,_rect.yMin - 1  ,_rect.width,_rect.height), _text ,_my_text_style);	
		GUI.Label(new Rect(_rect.xMin - 1  ,_rect.yMin + 1  ,_rect.width,_rect.height), _text ,_my_text_style);		
		
		GUI.contentColor = _color;			
		GUI.Label(_rect, _text ,_my_text_style);		
		
		GUI.contentColor = _old_color;
	}
	
	/// <summary>
	/// Same layering, using the skin's default label style.
	/// </summary>
	public static void ShadowText ( Rect _rect , string _text , Color _color )
	{
		if ( s_chinese_version )
			_text = TextsLibrary.LocalizeText(_text);
		Color _old_color = GUI.contentColor;
		
		GUI.contentColor = new Color ( 0.3f , 0.3f , 0.3f , 1);
		GUI.Label(new Rect(_rect.xMin + 2  ,_rect.yMin + 2  ,_rect.width,_rect.height), _text );		
		
		GUI.contentColor = new Color ( 0.3f , 0.3f , 0.3f , 1);
		
		GUI.Label(new Rect(_rect.xMin + 1  ,_rect.yMin + 1  ,_rect.width,_rect.height), _text );		
		GUI.Label(new Rect(_rect.xMin - 1  ,_rect.yMin - 1  ,_rect.width,_rect.height), _text );
		GUI.Label(new Rect(_rect.xMin + 1  ,_rect.yMin - 1  ,_rect.width,_rect.height), _text );	
		GUI.Label(new Rect(_rect.xMin - 1  ,_rect.yMin + 1  ,_rect.width,_rect.height), _text );		
		
		GUI.contentColor = _color;			
		GUI.Label(_rect, _text );		
		
		GUI.contentColor = _old_color;
	}
	
	/// <summary>
	/// Counts a kill for the mission and overall totals, and credits the current weapon unless it
	/// is SWT_NONE. Only categories 0 and 1 also feed the side aggregate and ET_ALL and refresh the
	/// kill percentage; category 2 kills skip all of that.
	/// </summary>
	public static void StatsEnemyKilled( eEnemyType _enemy_type )
	{
		s_stats_killed[(int)_enemy_type]++;		
		s_stats_overall_killed[(int)_enemy_type]++;
		
		if ( s_weapon_type != eStatsWeaponType.SWT_NONE )
		{
			s_stats_killing_weapon[(int)s_weapon_type]++;
			s_stats_overall_killing_weapon[(int)s_weapon_type]++;
		}
		if ( s_stats_enemy_type[(int)_enemy_type] == 0  || s_stats_enemy_type[(int)_enemy_type] == 1 )
		{
			if ( s_stats_enemy_type[(int)_enemy_type] == 1 )
			{
				s_stats_killed[(int)eEnemyType.ET_PLAYER_ALL]++;		
				s_stats_overall_killed[(int)eEnemyType.ET_PLAYER_ALL]++;
			}
			else
			{
				s_stats_killed[(int)eEnemyType.ET_ENEMY_ALL]++;		
				s_stats_overall_killed[(int)eEnemyType.ET_ENEMY_ALL]++;
			}
			
			// The time-warp counter is credited in addition to the current weapon whenever its
			// flag bit is set.
			if (  (PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_TIMEWARP) != 0 )
			{
				s_stats_killing_weapon[(int)eStatsWeaponType.SWT_TIMEWARP]++;
				s_stats_overall_killing_weapon[(int)eStatsWeaponType.SWT_TIMEWARP]++;
			}
			
			s_stats_killed[(int)eEnemyType.ET_ALL]++;		
			s_stats_overall_killed[(int)eEnemyType.ET_ALL]++;
			
			// Integer percentage: 7 kills of 20 spawned gives 35; no spawns gives 0 rather than a
			// division by zero.
			s_kill_percentage = ( s_spawned_enemies_count == 0) ? 0 : (100*s_stats_killed[(int)eEnemyType.ET_ALL])/s_spawned_enemies_count;
		}
	}
	
	/// <summary>
	/// The spawned total used for kill percentage grows only in survival mode.
	/// </summary>
	public static void StatsEnemySpawned( eEnemyType _enemy_type )
	{
		s_stats_spawned[(int)_enemy_type]++;		
		
		if ( s_game_mode == 1 )
			s_spawned_enemies_count ++;
	}
	
	public static void SaveStatsOverall ( bool _level_end)
	{
		// Stores indices 1 through ET_ENUM_SIZE - 5, so index 0 and the last four indices are not
		// saved.
		for ( int i = 1  ; i < (int)eEnemyType.ET_ENUM_SIZE - 4 ; i++ )
			PlayerPrefs.SetInt("sta"+i, s_stats_overall_killed[i]);
		for ( int i = 0  ; i < (int)eStatsWeaponType.SWT_ENUM_SIZE ; i++ )
			PlayerPrefs.SetInt("stwa"+i, s_stats_overall_killing_weapon[i]);
		
		Achievements.SaveAchievements();
		
		// High scores are saved together with the overall totals.
		SaveGameModeData(_level_end);		
	}
	public static void LoadStatsOverall()
	{
		for ( int i = 1 ; i < (int)eEnemyType.ET_ENUM_SIZE - 4 ; i++ )
			s_stats_overall_killed[i] = PlayerPrefs.GetInt("sta"+i,0);
		for ( int i = 0  ; i < (int)eStatsWeaponType.SWT_ENUM_SIZE ; i++ )
			s_stats_overall_killing_weapon[i]  = PlayerPrefs.GetInt("stwa"+i,0);	
		
		Achievements.LoadAchievements();
	
		// The aggregate slots are not loaded from PlayerPrefs, so they are rebuilt from the
		// per-type values.
		StatsRecalcEnemies();
	}
	
	public static void SaveStats( )
	{
		for ( int i = 1 ; i < (int)eEnemyType.ET_ENUM_SIZE - 4 ; i++ )
		{
			PlayerPrefs.SetInt("stk"+i, s_stats_killed[i]);
			PlayerPrefs.SetInt("sts"+i, s_stats_spawned[i]);
		}
		for ( int i = 0  ; i < (int)eStatsWeaponType.SWT_ENUM_SIZE ; i++ )
			PlayerPrefs.SetInt("stw"+i, s_stats_killing_weapon[i]);
		
		// Suffixed with the game mode so classic and survival progress are kept apart.
		PlayerPrefs.SetInt("stdestr"+ s_game_mode_sufix[s_game_mode],s_destroyed_enemies_count);
		
		PlayerPrefs.SetInt("mission_score"+ s_game_mode_sufix[s_game_mode],s_mission_score);
		
		SaveGameModeData( false);
	}
	
	/// <summary>
	/// Writes a score only when it beats the cached best; keys look like "mission_score_high_surv3"
	/// for survival mission 3.
	/// </summary>
	public static void SaveGameModeData ( bool _level_end)
	{
		if ( s_mission_score > s_game_mode_save_data.score_high )
		{
			s_game_mode_save_data.score_high = s_mission_score;
		  	PlayerPrefs.SetInt("mission_score_high"+s_game_mode_sufix[s_game_mode]+s_mission_ix,s_mission_score);
		}
		// In survival the kill percentage is recorded only at level end, while in other modes
		// every save may record it.
		if ( s_game_mode != (int)eGameMode.GM_SURVIVAL  ||  _level_end )
		{
			// Based on destroyed count, not s_stats_killed: 15 of 40 spawned gives 37 after
			// integer division.
			int _kill_percentage = ( s_spawned_enemies_count == 0) ? 0 : (100*s_destroyed_enemies_count)/s_spawned_enemies_count;
		
			if ( _kill_percentage > s_game_mode_save_data.kill_percentage_high )
			{
				s_game_mode_save_data.kill_percentage_high = _kill_percentage;
			  	PlayerPrefs.SetInt("mission_kill_percentage_high"+s_game_mode_sufix[s_game_mode]+s_mission_ix,_kill_percentage);
			}		
		}
	}
	
	public static void LoadStats(  )
	{
		for ( int i = 1 ; i < (int)eEnemyType.ET_ENUM_SIZE - 4 ; i++ )
		{
			s_stats_killed[i] = PlayerPrefs.GetInt("stk"+i,0);
			s_stats_spawned[i]= PlayerPrefs.GetInt("sts"+i,0);
		}
		for ( int i = 0  ; i < (int)eStatsWeaponType.SWT_ENUM_SIZE ; i++ )
			s_stats_killing_weapon[i] = PlayerPrefs.GetInt("stw"+i,0);
		
		s_destroyed_enemies_count = PlayerPrefs.GetInt("stdestr"+ s_game_mode_sufix[s_game_mode],0);
		
		s_mission_score = PlayerPrefs.GetInt("mission_score" + s_game_mode_sufix[s_game_mode],0);
		
		StatsRecalcEnemies();
	}
	
	/// <summary>
	/// Depends on s_game_mode and s_mission_ix already being set, since both are part of the keys.
	/// </summary>
	public static void LoadGameModeData()
	{
		s_game_mode_save_data.score_high = PlayerPrefs.GetInt("mission_score_high"+s_game_mode_sufix[s_game_mode]+s_mission_ix,0);
		s_game_mode_save_data.kill_percentage_high = PlayerPrefs.GetInt("mission_kill_percentage_high"+s_game_mode_sufix[s_game_mode]+s_mission_ix,0);
	}
	
	/// <summary>
	/// Rebuilds the side aggregates from the category table: category 0 adds to ET_ENEMY_ALL,
	/// category 1 to ET_PLAYER_ALL, category 2 is skipped. ET_ALL is their sum, and the kill
	/// percentage is recomputed from it.
	/// </summary>
	public static void StatsRecalcEnemies ( )
	{
		s_stats_overall_killed[(int)eEnemyType.ET_PLAYER_ALL] = 0;	
		s_stats_overall_killed[(int)eEnemyType.ET_ENEMY_ALL] = 0;
		
		s_stats_killed[(int)eEnemyType.ET_PLAYER_ALL] = 0;	
		s_stats_killed[(int)eEnemyType.ET_ENEMY_ALL] = 0;
		
		for ( int i = 0 ; i < (int)eEnemyType.ET_ENUM_SIZE - 4 ; i++ )
		{
			if ( s_stats_enemy_type[i] == 0 )
			{
				s_stats_killed[(int)eEnemyType.ET_ENEMY_ALL]         += s_stats_killed[i];
				s_stats_overall_killed[(int)eEnemyType.ET_ENEMY_ALL] += s_stats_overall_killed[i];
			}
			else
			if ( s_stats_enemy_type[i] == 1 )
			{
				s_stats_killed[(int)eEnemyType.ET_PLAYER_ALL]         += s_stats_killed[i];
				s_stats_overall_killed[(int)eEnemyType.ET_PLAYER_ALL] += s_stats_overall_killed[i];
			}
		}
		
		s_stats_killed[(int)eEnemyType.ET_ALL] = s_stats_killed[(int)eEnemyType.ET_PLAYER_ALL] + s_stats_killed[(int)eEnemyType.ET_ENEMY_ALL];	
		s_stats_overall_killed[(int)eEnemyType.ET_ALL] = s_stats_overall_killed[(int)eEnemyType.ET_PLAYER_ALL] + s_stats_overall_killed[(int)eEnemyType.ET_ENEMY_ALL];	
		
		s_kill_percentage = ( s_spawned_enemies_count == 0) ? 0 : (100*s_stats_killed[(int)eEnemyType.ET_ALL])/s_spawned_enemies_count;		
	}
	
	/// <summary>
	/// Deletes only the stored keys; the in-memory arrays keep their values until the next Awake or
	/// Load.
	/// </summary>
	public static void ClearStatistics( )
	{
		for ( int i = 1 ; i < (int)eEnemyType.ET_ENUM_SIZE - 4 ; i++ )
		{
			PlayerPrefs.DeleteKey("sta"+i);
			PlayerPrefs.DeleteKey("stk"+i);
			PlayerPrefs.DeleteKey("sts"+i);
		}
		
		for ( int i = 0  ; i < (int)eStatsWeaponType.SWT_ENUM_SIZE ; i++ )
		{
			PlayerPrefs.DeleteKey("stwa"+i);
			PlayerPrefs.DeleteKey("stw"+i);
		}
		
		Achievements.ClearAchievements();
		
		
		// High-score keys are removed for mission indices 0 to 19 in both game modes.
		for ( int i = 0  ; i < 20 ; i++ )
			for ( int j = 0  ; j < 2 ; j++ )
			{
				PlayerPrefs.DeleteKey("mission_score_high"+ s_game_mode_sufix[j]+i);
				PlayerPrefs.DeleteKey("mission_kill_percentage_high"+ s_game_mode_sufix[j]+i);
			}
	}
	
	/// <summary>
	/// s_sony_xperia is set to the landscape state only when detection matches; otherwise it keeps
	/// its current value.
	/// </summary>
	public static void CheckSonyXperiaPlay ( )
	{
		if ( IsSonyXperiaPlay () )
		{
			s_sony_xperia = PlatformUtils.IsLandscape();
		}
	}
	
	/// <summary>
	/// True only on Android with detection enabled and AndroidInput.secondaryTouchEnabled set, and
	/// when the device model contains one of the listed substrings.
	/// </summary>
	public static bool IsSonyXperiaPlay ( )
	{
		return	( Application.platform != RuntimePlatform.Android || ! s_sony_xperia_detection_enabled || ! AndroidInput.secondaryTouchEnabled ||
				( SystemInfo.deviceModel.IndexOf("R800a") == -1 &&
				  SystemInfo.deviceModel.IndexOf("R800at") == -1 &&
				  SystemInfo.deviceModel.IndexOf("R800i") == -1 &&
				  SystemInfo.deviceModel.IndexOf("R800x") == -1 &&
				  SystemInfo.deviceModel.IndexOf("Z1i") == -1 )
				) ? false : true;	
	}
}
