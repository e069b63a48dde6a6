/*
 * Steers the player's plane. Input from touch, relative touch, tilt, joystick or a secondary pad
 * sets a screen point, which is raycast onto a horizontal plane at the player's height. The plane
 * moves towards the hit point, and the camera slides sideways when the point nears an edge. Each
 * frame the plane's world position is rebuilt as the camera position plus m_rel_pos, so the camera
 * is updated first. Health, lives, upgrade levels, score and coins are kept here and saved through
 * PlayerPrefs checkpoints. Most GUI setters raise a dirty flag that Update flushes with one mesh
 * rebuild per frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class player_controller : MonoBehaviour
{
	#region Constants

	/// <summary>
	/// Upper bound for lifes_cnt on life bonuses and shop purchases; at the default 4, a fifth life
	/// picked up is cut back to 4.
	/// </summary>
	public static int s_max_lifes_cnt = 4;

	public static int s_max_sw_upgrade = 5;

	#endregion

	#region Public Attributes

	public float		smooth			= 2.0f;
	/// <summary>
	/// Bank limit in degrees: sideways tilt is clamped to ±tiltAngle and nose tilt to ±tiltAngle/4,
	/// so the default 30 gives ±30 and ±7.5.
	/// </summary>
	public float		tiltAngle		= 30.0f;
	public float		delta_x			= 20.0f;
	public float		delta_z			= 30.0f;

	/// <summary>
	/// Hit points on a 0..100 scale; the health bar and bonus code treat 100 as full, and reaching
	/// 0 or below costs a life.
	/// </summary>
	public float		health			= 100.0f;

	public GameObject	particle_explosion;

	/// <summary>
	/// When not EXPLOSION_SET_NONE, Awake fetches this set's air explosion, which OnDamage plays at
	/// the plane each time a life is lost.
	/// </summary>
	public eExplosionSetType	explosion_type	= eExplosionSetType.EXPLOSION_SET_NONE;

	public GUIQuadObj	gui_health_bar;
	public GUIQuadObj	gui_bomb_reload_bar;
	public GUIQuadObj	gui_bomb_reload_bar_dark;
	public GUIQuadObj	gui_bomb_btn;
	public GUIQuadObj	gui_background_1;
	public GUIQuadObj	gui_background_2;
	public GUIQuadObj	gui_background_3;
	public GUIQuadObj	gui_background_4;
	public GUIQuadObj	gui_background_5;
	public GUITexture	gui_background_wide_left;
	public GUITexture	gui_background_wide_right;
	public GUIText		gui_score_coins;
	public GUIText		gui_score;
	public GUIText		gui_coins;
	public GUIText		gui_fps;
	public GUIQuadObj	gui_lifes;
	public GUIText		gui_info_text;
	public GUITexture	gui_info_texture;
	public GUITexture	gui_info_icon;
	public GUITexture	gui_pause_texture;
	public GameObject	gui_pause_menu;
	public GUIQuadMgr	gui_manager;

	/// <summary>
	/// Per-axis cap on move_speed in units per second, and the divisor for bank angles, so moving
	/// sideways at max_speed banks by a full tiltAngle.
	/// </summary>
	public float	max_speed				= 20.0f;
	/// <summary>
	/// Cursor travel in screen pixels per second at full tilt or stick deflection, given for a
	/// 480-pixel-high screen; Awake scales both by height/480, so 800 becomes 1600 on a 960-pixel
	/// screen.
	/// </summary>
	public float	acceleration_tilt		= 800.0f;
	public float	acceleration_joypad		= 400.0f;
	/// <summary>
	/// Sideways camera speeds, one per control type; Awake copies them into
	/// m_controlls_camera_speed indexed by eControlType.
	/// </summary>
	public float	camera_speed_touch		= 150.0f;
	public float	camera_speed_relative	= 150.0f;
	public float	camera_speed_tilt		= 75.0f;
	public float	camera_speed_joypad		= 75.0f;

	public float	camera_death_zone		= 10;
	/// <summary>
	/// Furthest the camera may slide sideways from its track; the slide slows past half this value
	/// and is hard-capped at it. Awake enlarges it on tall portrait screens.
	/// </summary>
	public float	camera_out_death_zone	= 100;

	/// <summary>
	/// Selectable plane models indexed by s_plane_model_ix; only the selected one stays active, and
	/// each may carry its own special weapon.
	/// </summary>
	public PlayerPlaneModel[]	plane_models_list;

	/// <summary>
	/// Material shown for a brief flash when a hit does not kill; taken from the selected model.
	/// </summary>
	Material		m_material_hit;


	//--------- weapon upgrades

	public int		weapon_upgrade = 0;

	public int		weapon_upgrade_2 = 0;

	/// <summary>
	/// The third gun, turret and side planes use -1 for not owned; the main and second guns bottom
	/// out at 0 when a life is lost.
	/// </summary>
	public int		weapon_upgrade_3		= -1;
	public int		weapon_upgrade_turret	= -1;
	public int		weapon_upgrade_side_planes = -1;

	/// <summary>
	/// Remaining lives; losing the last one starts the crash, and UpdateLivesCnt picks the lives
	/// image from this count.
	/// </summary>
	public int		lifes_cnt = 3;

	/// <summary>
	/// Coins each run starts with; raised to 1000 when globals.s_max_weapons_upgrade is set.
	/// </summary>
	public int		start_coins = 0;

	public Joystick_2		joystick_scr;

	/// <summary>
	/// Added to the plane's position to place the shadow, except that its y is used as the shadow's
	/// absolute height.
	/// </summary>
	public Vector3			shadow_offset = Vector3.zero;

	public SidePlane		side_plane_left;
	public SidePlane		side_plane_right;

	public GameObject		turret_player;

	/// <summary>
	/// Width in pixels, given for a 320-wide screen, of the edge band that pushes the camera
	/// sideways; Awake rescales it on portrait phones, and Update also divides the push speed by
	/// it.
	/// </summary>
	public float			screen_pos_camera_zone = 100;

	/// <summary>
	/// Parents whose children hold the weapons components for the main, second and third guns; a
	/// child's position in the hierarchy is its upgrade level.
	/// </summary>
	public GameObject		player_weapons1;
	public GameObject		player_weapons2;
	public GameObject		player_weapons3;

	/// <summary>
	/// Special weapons shared by all plane models; Awake files each one under its type and, first
	/// come first served, under its slot.
	/// </summary>
	public PlayerSpecialWeapon[] special_weapons_list;

	#endregion

	#region Attributes

	/// <summary>
	/// Lookup by eSpecialWeaponType; a plane model's own special weapon replaces the shared entry
	/// of the same type.
	/// </summary>
	[System.NonSerialized]
	public PlayerSpecialWeapon[]	special_weapons = new PlayerSpecialWeapon[7];

	/// <summary>
	/// The weapon shown and fired from each GUI slot; touches, buttons and GUI refresh go through
	/// this array, not special_weapons.
	/// </summary>
	[System.NonSerialized]
	public PlayerSpecialWeapon[]	special_weapons_slots = new PlayerSpecialWeapon[7];

	//---

	Camera		m_camera;

	/// <summary>
	/// This frame's displacement, move_speed times delta_time, added to m_rel_pos.
	/// </summary>
	Vector3		moveDirection	= Vector3.zero;
	/// <summary>
	/// Analog input with x to the right and z up the screen, filled by tilt, joystick or the
	/// secondary pad.
	/// </summary>
	Vector3		input_dir		= Vector3.zero;
	/// <summary>
	/// Steering velocity in camera-yaw axes, zeroed every frame before the active control mode sets
	/// it.
	/// </summary>
	Vector3		move_speed		= Vector3.zero;

	bool		grounded		= true;

	float		roll		= 0;

	//--------------

	Vector3	start_position			= Vector3.zero;
	/// <summary>
	/// Cleared when the last life is lost; Update then only moves bullets and runs the death timer.
	/// </summary>
	bool		alive					= true;
	/// <summary>
	/// Seconds, set to 3 on the final death, until OnGameOver runs.
	/// </summary>
	float		death_timer				= 0;

	/// <summary>
	/// FPS counter accumulators, reset after every six frames.
	/// </summary>
	float		frames_time;
	int		frames_cnt;

	/// <summary>
	/// One entry per child of the matching player_weapons parent, in child order, so an upgrade
	/// level indexes its gun directly.
	/// </summary>
	weapons[]	weapons_list;
	weapons[]	weapons_2_list;
	weapons[]	weapons_3_list;

	/// <summary>
	/// Guns selected by the current upgrade levels; active_weapons_2 also fires the bomb and feeds
	/// the reload bar.
	/// </summary>
	weapons		active_weapons;
	weapons		active_weapons_2;
	weapons		active_weapons_3;

	float		cam_roll		= 0;

	float		cam_side_speed	= 0;

	/// <summary>
	/// Sideways bank request in degrees, kept as a field while the nose request tiltAroundX stays
	/// local.
	/// </summary>
	float			tiltAroundZ;

	/// <summary>
	/// Player offset from the camera's track in camera-yaw axes; the world position is rebuilt from
	/// it each frame, so changing it moves the plane without moving the camera.
	/// </summary>
	Vector3 m_rel_pos					= Vector3.zero;
	Transform		m_transform;
	Transform		m_cam_transform;
	Renderer		m_plane_renderer;
	/// <summary>
	/// True during the 0.1 s hit flash; OnDamage ignores hits while it is set.
	/// </summary>
	bool			m_inside_material_change	= false;
	/// <summary>
	/// The selected model's normal material, restored after each hit flash.
	/// </summary>
	Material		m_shared_material;
	/// <summary>
	/// Set for the three seconds of ProcessAfterDeath; OnDamage ignores hits meanwhile.
	/// </summary>
	bool			m_invulnerable	= false;
	/// <summary>
	/// Gain from distance-to-target into speed: at 10, a target 1.5 units away gives 15 units per
	/// second before the max_speed clamp. ProcessAfterDeath ramps it from 0 back to 10.
	/// </summary>
	float			m_move_speed_ratio			= 10;

	/// <summary>
	/// Screen point in pixels that the plane steers towards; touch modes set it directly, while
	/// tilt and joystick integrate it.
	/// </summary>
	Vector3 m_screen_pos				= Vector3.zero;
	/// <summary>
	/// Anchor for relative touch control: the steering point equals this anchor plus the scaled
	/// finger position.
	/// </summary>
	Vector3 m_rel_screen_start_pos		= Vector3.zero;

	/// <summary>
	/// Dirty flag for the GUI quad mesh; setters raise it, and Update rebuilds once per frame on
	/// whichever path it returns by.
	/// </summary>
	bool	m_gui_need_update	= false;

	/// <summary>
	/// When false, input is ignored, the plane glides to x 0, z 30 of the track and the camera
	/// slide decays.
	/// </summary>
	bool		m_controls_enabled	= true;
	/// <summary>
	/// Camera slide speed per control type, indexed by s_controlls_type.
	/// </summary>
	float[]		m_controlls_camera_speed;

	explosion	m_explosion_killed;

	Transform m_plane_transform;

	Transform plane_shadow;

	/// <summary>
	/// Horizontal GUI correction for the screen's aspect, computed in UpdateGuiPositions and reused
	/// by every layout method.
	/// </summary>
	int			m_gui_shift_x;

	/// <summary>
	/// Pixels added to the touch y in direct touch mode so the plane sits above the finger; Awake
	/// sets 56 on iPad, else 10% of screen height (96 on a 960-high screen).
	/// </summary>
	float		m_finger_touch_offset_y	= 56;

	#endregion

	#region Static Attributes

	/// <summary>
	/// Index of the loaded level, saved with checkpoints and advanced when a level is won.
	/// </summary>
	public static int s_level_ix;
	/// <summary>
	/// Set by LoadCheckpointStatic so the next Start restores the saved checkpoint; Start clears it
	/// again.
	/// </summary>
	public static bool s_load_check_point = false;

	public static int s_plane_model_ix;

	public static GameObject s_gui_pause_menu;

	/// <summary>
	/// Player altitude, mirrored into s_player_plane so that plane always lies at the player's
	/// height.
	/// </summary>
	public static float	s_player_height;
	/// <summary>
	/// Plane with normal -up and distance equal to the height; for a Unity Plane that is the set of
	/// points with y equal to the height, e.g. y = 12 when the height is 12.
	/// </summary>
	public static Plane s_player_plane;

	public static int s_player_score;
	public static int s_player_coins;

	public static bool s_paused				= false;

	/// <summary>
	/// Camera pose captured in Start; the camera blend and the FPS timer read it back.
	/// </summary>
	public static Vector3 cam_start_position	= Vector3.zero;
	public static Quaternion cam_start_rotation	= Quaternion.identity;

	public static Transform s_player_transform;
	public static Collider	s_player_collider;

	public static GameObject	s_player;

	/// <summary>
	/// Vertical gap from camera to player, added to the camera y when the player is placed; the
	/// camera blend moves it between two stored values.
	/// </summary>
	public static float			s_player_cam_offset_y;
	public static float			s_start_player_cam_offset_y;

	/// <summary>
	/// Sideways slide of the camera away from its track in world units, kept within
	/// ±camera_out_death_zone.
	/// </summary>
	public static float			s_cam_rel_pos_x;

	/// <summary>
	/// Length and remaining time of a camera/player blend; Update runs the blend only while both
	/// are non-zero, and the timer counts down to 0.
	/// </summary>
	public static float			s_lerp_len;
	public static float			s_lerp_timer;

	/// <summary>
	/// Poses captured when the blend starts; the camera is blended from these back to where
	/// camera_movement puts it.
	/// </summary>
	public static Vector3		s_lerp_start_player_pos;
	public static Quaternion	s_lerp_start_player_rot;
	public static Vector3		s_lerp_start_cam_pos;
	public static Quaternion	s_lerp_start_cam_rot;
	public static float			s_lerp_start_player_cam_offset_y;
	public static float			s_lerp_end_player_cam_offset_y;

	/// <summary>
	/// The live controller, set in Awake; the static checkpoint and pause helpers act through it.
	/// </summary>
	public static player_controller		s_instance;

	/// <summary>
	/// Active eControlType as an int; selects the steering branch in Update and the camera slide
	/// speed.
	/// </summary>
	public static int		s_controlls_type = 0;

	public static bool		s_fps_visible;

	public static Vector3	s_player_pos		= Vector3.zero;

	/// <summary>
	/// Large x and z roll angles of the model in degrees, eased by Update; s_local_roll_dest.z is
	/// the z roll target, ±360 for a full turn.
	/// </summary>
	public static Vector3	s_local_roll		= Vector3.zero;
	public static Vector3	s_local_roll_dest	= Vector3.zero;
	/// <summary>
	/// Small banking tilt, added to s_local_roll when the model's local angles are written.
	/// </summary>
	public static Vector3	s_local_roll_2		= Vector3.zero;

	/// <summary>
	/// Limits for m_screen_pos in pixels; Awake overwrites them from the real screen size and
	/// orientation.
	/// </summary>
	public static float		s_max_touch_pos_x = 310;
	public static float		s_max_touch_pos_y = 390;

	public static float		s_min_touch_pos_x = 10;
	public static float		s_min_touch_pos_y;

	/// <summary>
	/// Steering points beyond these push the camera sideways; on iPad or in landscape Awake sets
	/// them to 0 and the full width, outside the clamped range of m_screen_pos, so the camera does
	/// not slide there.
	/// </summary>
	public static float		s_screen_camera_zone_max = 250;
	public static float		s_screen_camera_zone_min = 70;

	/// <summary>
	/// Tilt readings smaller than this in magnitude count as zero; larger ones have it subtracted,
	/// so the output starts from 0 at the edge of the dead zone.
	/// </summary>
	public static float		s_acc_death_zone_x = 0.035f;
	public static float		s_acc_death_zone_y = 0.035f;

	//controls sensitivity

	static float		s_controlls_zero_pos = -0.50f;

	/// <summary>
	/// Tilt range that maps to full input; its reciprocal is the gain, and SetControllsSensitivity
	/// replaces it.
	/// </summary>
	static float		s_controlls_sensitivity = 0.35f;

	/// <summary>
	/// Gains for tilt past the dead zone: the reciprocal of the sensitivity, or of the distance
	/// from the zero pos to the end of the range if that is shorter. With zero pos -0.5 and
	/// sensitivity 0.35 both are 1/0.35 ≈ 2.86, as is the x gain. Static initializers run in text
	/// order, so these read the values declared above.
	/// </summary>
	static float		s_acc_sens_min_y = 1.0f / Mathf.Min(s_controlls_sensitivity, 1.0f + s_controlls_zero_pos);
	static float		s_acc_sens_max_y = 1.0f / Mathf.Min(s_controlls_sensitivity, 0.30f - s_controlls_zero_pos);

	static float		s_acc_sens_x = 1.0f / s_controlls_sensitivity;

	static Vector3		s_shadow_pos;

	#endregion

	//--------------------

	#region Private Methods

	public void Awake()
	{
		// Runs before any Start: registers the statics, sets the initial pause state, builds the
		// gun lists and screen-dependent limits and files the special weapons, all of which Start
		// and Update rely on. Outside debug builds the FPS text is hidden.
		if (globals.s_debug == false)
		{
			if (gui_fps)
			{
				gui_fps.enabled = false;
				// With the reference nulled, every FPS text update in Update is skipped, because
				// each one checks gui_fps first.
				gui_fps = null;
			}
		}

		s_instance = this;

		// With the main menu already initialized, or the debug plane select forced, the level
		// starts frozen at timeScale 0 until s_paused and timeScale are reset, as
		// WorldPause(false) does.
		if (gui_main_menu.s_initialized || globals.s_debug_show_plane_select_always)
		{
			s_paused = true;
			Time.timeScale = 0;
		}
		else
		{
			s_paused = false;
			Time.timeScale = 1;
		}

		//--------
		m_transform		= transform;

		start_position	= m_transform.position;

		s_player_height = start_position.y;

		s_player_plane.distance = s_player_height;
		s_player_plane.normal	= -Vector3.up;

		s_player_transform = m_transform;

		// First collider found on this object or its children.
		s_player_collider = GetComponentInChildren(typeof(Collider)) as Collider;

		s_cam_rel_pos_x = 0;

		//-------
		s_lerp_len		= 0;
		s_lerp_timer	= 0;

		//-------
		s_player = gameObject;

		//-------
		s_gui_pause_menu = this.gui_pause_menu;

		//----------

		weapons_list	= new weapons[player_weapons1.transform.childCount];

		// Each child becomes one upgrade level, in hierarchy order.
		int ix = 0;

		foreach (Transform tr in player_weapons1.transform)
			weapons_list[ix ++] = tr.gameObject.GetComponent(typeof(weapons)) as weapons;

		//----

		weapons_2_list	= new weapons[player_weapons2.transform.childCount];
		ix = 0;

		foreach (Transform tr in player_weapons2.transform)
			weapons_2_list[ix ++] = tr.gameObject.GetComponent(typeof(weapons)) as weapons;

		//----

		weapons_3_list	= new weapons[player_weapons3.transform.childCount];
		ix = 0;

		foreach (Transform tr in player_weapons3.transform)
			weapons_3_list[ix ++] = tr.gameObject.GetComponent(typeof(weapons)) as weapons;

		//-------

		s_level_ix = Application.loadedLevel;

		//-------

		Vector3 cam_start_position = Vector3.zero;

		//-------

		s_player_score	= 0;
		s_player_coins	= start_coins;

		// The max-upgrade setting guarantees at least 1000 coins and side planes at level 1.
		if (globals.s_max_weapons_upgrade)
		{
			if (s_player_coins < 1000)
				s_player_coins = 1000;

			weapon_upgrade_side_planes = 1;
		}

		// Four entries, one per control type stored below; Update indexes this array with
		// s_controlls_type.
		m_controlls_camera_speed		= new float[4];
		m_controlls_camera_speed[(int) eControlType.SIT_TOUCH]	= camera_speed_touch;
		m_controlls_camera_speed[(int) eControlType.SIT_TILT]		= camera_speed_tilt;
		m_controlls_camera_speed[(int) eControlType.SIT_RELATIVE]	= camera_speed_relative;
		m_controlls_camera_speed[(int) eControlType.SIT_JOYSTICK]	= camera_speed_joypad;

		// Landscape keeps the steering point within 3%–97% of the width and below 95% of the
		// height. Portrait keeps 10 pixels from each side and leaves 70/480 of the height free at
		// the top, e.g. a ceiling of 820 on a 960-pixel screen.
		if (PlatformUtils.IsLandscape())
		{
			s_max_touch_pos_x = PlatformUtils.GetScreenWidth() * 0.97f;
			s_min_touch_pos_x = PlatformUtils.GetScreenWidth() * 0.03f;
			s_max_touch_pos_y = PlatformUtils.GetScreenHeight() * 0.95f;
		}
		else
		{
			s_min_touch_pos_x = 10;
			s_max_touch_pos_x = PlatformUtils.GetScreenWidth() - 10;
			s_max_touch_pos_y = PlatformUtils.GetScreenHeight() - 70.0f * PlatformUtils.GetScreenHeight() / 480.0f;
		}

		acceleration_tilt	*= PlatformUtils.GetScreenHeight() / 480.0f;
		acceleration_joypad *= PlatformUtils.GetScreenHeight() / 480.0f;

		// On iPad or in landscape the slide zones sit at the screen's edges, so the camera does
		// not slide.
		if (PlatformUtils.IsiPad() || PlatformUtils.IsLandscape())
		{
			s_screen_camera_zone_max = PlatformUtils.GetScreenWidth();
			s_screen_camera_zone_min = 0;
		}
		else
		{
			const float	screen_ratio_min	= 1.5f;
			const float	screen_mul			= 1.8f;

			// Screens taller than 3:2 widen the edge band with ratio = 1 + 1.8 × (height/width −
			// 1.5). 640×960 gives 1 and a band of 640×100/320 = 200 pixels, so the zones lie at
			// 200 and 440. 640×1136 gives about 1.495, a band of about 299, and
			// camera_out_death_zone grows to about 149.5.
			float	screen_pos_camera_zone_ratio	= 1 + screen_mul * Mathf.Max(1.0f * PlatformUtils.GetScreenHeight() / PlatformUtils.GetScreenWidth() - screen_ratio_min, 0);

			screen_pos_camera_zone		= screen_pos_camera_zone_ratio * PlatformUtils.GetScreenWidth() * screen_pos_camera_zone / 320.0f;

			s_screen_camera_zone_max	= PlatformUtils.GetScreenWidth() - screen_pos_camera_zone;
			s_screen_camera_zone_min	= screen_pos_camera_zone;

			camera_out_death_zone	*= screen_pos_camera_zone_ratio;
		}

		if (PlatformUtils.IsiPad())
			m_finger_touch_offset_y	= 56;
		else
			m_finger_touch_offset_y	= PlatformUtils.GetScreenHeight() * 0.10f;

		//----

		if (explosion_type != eExplosionSetType.EXPLOSION_SET_NONE)
			m_explosion_killed	= ExplosionSetList.GetExplosionSet(explosion_type).explosion_air;

		//---- special weapons init
		for (int i = 0; i < special_weapons_list.Length; ++ i)
		{
			// Every listed weapon is filed by type, while a slot keeps the first weapon that
			// claims it, so list order decides slot ownership. Both arrays hold 7 entries indexed
			// by the enum values.
			PlayerSpecialWeapon	player_special_weapon	= special_weapons_list[i];

			special_weapons[(int) player_special_weapon.weapon_type]	= player_special_weapon;

			if (special_weapons_slots[(int) player_special_weapon.weapon_slot] == null)
				special_weapons_slots[(int) player_special_weapon.weapon_slot]	= player_special_weapon;
		}

		// A plane model's own special weapon overrides the shared entry of its type, even for
		// models not selected; UpdatePlaneModel then puts the selected model's weapon into its
		// slot.
		for (int i = 0; i < plane_models_list.Length; ++ i)
		{
			if (plane_models_list[i].player_special_weapon)
				special_weapons[(int) plane_models_list[i].player_special_weapon.weapon_type]	= plane_models_list[i].player_special_weapon;
		}
	}

	//---------

	// Use this for initialization
	public void Start()
	{
		// Runs after every Awake. It reads the camera from camera_movement, so that script's
		// static transform must already be set. It then derives the camera-to-player height gap,
		// restores or starts a checkpoint and builds the plane, GUI and controls in order.
		m_camera = camera_movement.s_camera_transform.camera;

		m_cam_transform = camera_movement.s_camera_transform;
		cam_start_position = m_cam_transform.position;
		cam_start_rotation = m_cam_transform.rotation;

		// Example: player at y 10 and camera at y 40 gives -30, which Update adds back to the
		// camera y.
		s_player_cam_offset_y = start_position.y - cam_start_position.y;
		s_start_player_cam_offset_y = s_player_cam_offset_y;

		//-------

		if (gui_pause_texture)  gui_pause_texture.gameObject.active	= false;
		if (gui_info_text)		gui_info_text.gameObject.active		= false;
		if (gui_info_texture)	gui_info_texture.gameObject.active	= false;
		if (gui_info_icon)		gui_info_icon.gameObject.active		= false;

		//-------

		if (s_load_check_point)
			OnLoadCheckpoint();
		else if (gui_main_menu.s_initialized)
			OnSaveStartCheckpoint();

		//-------
		globals.LoadStatsOverall();

		// Loading a checkpoint may have moved the camera's z, so the stored previous position is
		// refreshed afterwards.
		camera_movement.s_prev_cam_pos	= m_cam_transform.position;

		s_load_check_point = false;

		//-------
		UpdatePlaneModel();

		// Must run before the layout calls below, which read m_gui_shift_x.
		UpdateGuiPositions();

		joystick_scr.InitJoystick();

		UpdateJoystickGui();

		RecalcAllSpecialWeaponTextures((eButtonLayout) gui_settings.s_buttons_layout);

		UpdateLivesCnt();
		UpdateHealthBar();

		UpdateScoreAndCoins();
		UpdateSpecialWeaponTextures();

		PlatformUtils.InitTouch();

		// The steering point starts at the horizontal centre, 20 pixels above the screen's lower
		// edge.
		m_screen_pos	= new Vector3(PlatformUtils.GetScreenWidth() * 0.5f, 20, 0);

		if (WorldClipper.s_instance)
			WorldClipper.s_instance.OnPlayerInitialized();

		GUIManager.s_instance.gui_camera.depth	= PlatformUtils.IsLandscape() ? 3.0f : 1.5f;

		if (globals.s_sony_xperia)
			StartCoroutine(PlatformUtils.CheckSecondaryTouchPad());
	}

	//---------

	public void UpdatePlaneModel()
	{
		// Switches to the model at s_plane_model_ix, which must index plane_models_list. It caches
		// the model's transform, shadow, renderer and hit material, activates only that model and
		// its special weapon, re-initializes every model's special weapon and refreshes guns and
		// weapon icons.
		m_plane_transform	= plane_models_list[s_plane_model_ix].gameObject.transform;
		plane_shadow		= plane_models_list[s_plane_model_ix].shadow;
		m_plane_renderer	= plane_models_list[s_plane_model_ix].plane_renderer;
		m_material_hit		= plane_models_list[s_plane_model_ix].material_hit;

		// Without a renderer the normal material keeps its previous value; the hit flash needs
		// both.
		if (m_plane_renderer)
			m_shared_material	= m_plane_renderer.sharedMaterial;

		for (int i = 0; i < plane_models_list.Length; ++ i)
		{
			plane_models_list[i].gameObject.SetActiveRecursively(i == s_plane_model_ix);

			PlayerSpecialWeapon		player_special_weapon	= plane_models_list[i].player_special_weapon;
			if (player_special_weapon)
			{
				player_special_weapon.InitWeapon();

				if (i == s_plane_model_ix)
				{
					special_weapons_slots[(int) player_special_weapon.weapon_slot]	= player_special_weapon;

					player_special_weapon.gameObject.active	= true;
				}
				else
					player_special_weapon.gameObject.active	= false;
			}
		}

		// The shield entry must exist, because it is re-initialized whichever model is chosen.
		special_weapons[(int) eSpecialWeaponType.SW_SHIELD].InitWeapon();

		plane_models_list[s_plane_model_ix].InitPlaneModel();

		OnWeaponUpgrade();

		UpdateSpecialWeaponTextures();
	}

	//---------

	public void UpdateGuiPositions()
	{
		// Offsets GUI quads for the aspect ratio with shift = (768 − 1024·width/height)/2, e.g. 0
		// on 768×1024 and 84 on 600×1024. Locations move relative to their current values, so each
		// call adds the shift again on top of the last.
		m_gui_shift_x	= (int) ((768 - 1024 * PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight()) * 0.5f);

		gui_background_1.Location	+= new Vector2(m_gui_shift_x, 0);

		gui_background_2.Location	+= new Vector2(m_gui_shift_x * 0.25f, 0);
		// Scale narrows the quad by 1.5 × shift of its width: a shift of 84 on a 420-wide quad
		// gives scale x = 1 − 0.3 = 0.7.
		gui_background_2.Scale		=  new Vector2(1 - 1.5f * m_gui_shift_x / gui_background_2.Width, 1);

		gui_background_3.Location	-= new Vector2(m_gui_shift_x * 0.5f, 0);

		gui_background_4.Location	-= new Vector2(m_gui_shift_x * 0.75f, 0);
		gui_background_4.Scale		=  new Vector2(1 - 0.5f  * m_gui_shift_x / gui_background_4.Width, 1);

		gui_background_5.Location	-= new Vector2(m_gui_shift_x, 0);

		gui_lifes.Location			-= new Vector2(m_gui_shift_x, 0);

		gui_bomb_reload_bar_dark.Location	-= new Vector2(m_gui_shift_x * 0.75f, 0);
		gui_bomb_reload_bar_dark.Scale		=  new Vector2(1 - 0.5f * m_gui_shift_x / gui_bomb_reload_bar_dark.Width, 1);

		// Landscape shows the wide side textures and hides the five portrait backgrounds.
		gui_background_wide_left.gameObject.active	= PlatformUtils.IsLandscape();
		gui_background_wide_right.gameObject.active	= PlatformUtils.IsLandscape();

		gui_background_1.Visible	= !PlatformUtils.IsLandscape();
		gui_background_2.Visible	= !PlatformUtils.IsLandscape();
		gui_background_3.Visible	= !PlatformUtils.IsLandscape();
		gui_background_4.Visible	= !PlatformUtils.IsLandscape();
		gui_background_5.Visible	= !PlatformUtils.IsLandscape();

		// Location and visibility changes above take effect only after the mesh is rebuilt.
		gui_manager.DoMeshUpdate();


		//-------
		if (PlatformUtils.IsLandscape())
		{
			// Landscape stretches the text y scale by width/height (0.4 × 1024/768 ≈ 0.533 on
			// 1024×768), places score and coins at fixed viewport points and hides the combined
			// label.
			float	text_scale			= 0.4f;

			var		score_scale			= gui_score.transform.localScale;
			gui_score.transform.localScale	= score_scale = new Vector3(text_scale, text_scale * PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight(), score_scale.z);

			gui_score.transform.position	= new Vector3(0.133f, 0.97f, gui_score.transform.position.z);

			var		coins_scale				= gui_coins.transform.localScale;
			gui_coins.transform.localScale	= coins_scale = new Vector3(text_scale, text_scale * PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight(), coins_scale.z);

			gui_coins.transform.position	= new Vector3(0.08f, 0.836f, gui_coins.transform.position.z);

			gui_lifes.Location			= new Vector2(48 + m_gui_shift_x, 325);
			gui_bomb_reload_bar_dark.Location	= new Vector2(80 + m_gui_shift_x, 253);
			gui_bomb_reload_bar_dark.Scale		= new Vector2(0.53f, 0.93f);

			gui_score_coins.gameObject.active	= false;
		}
		else if (PlatformUtils.IsAndroid())
		{
			// Android keeps two texts, each scaled in y by width/height and placed at the left
			// edge of its background quad, 8·height/(1024·width) of the viewport below the top.
			float	text_scale				= 1.0f * PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight();

			var		score_scale				= gui_score.transform.localScale;
			gui_score.transform.localScale	= score_scale = new Vector3(score_scale.x, text_scale, score_scale.z);

			Rect	screen_rect				= gui_background_3.GetScreenRectMy();
			gui_score.transform.localPosition	= new Vector3(screen_rect.xMin / PlatformUtils.GetScreenWidth(), 1 - 8 * PlatformUtils.GetScreenHeight() / (1024.0f * PlatformUtils.GetScreenWidth()) , 0);

			text_scale				= 1.0f * PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight();

			var		coins_scale				= gui_coins.transform.localScale;
			gui_coins.transform.localScale	= coins_scale = new Vector3(coins_scale.x, text_scale, coins_scale.z);

			screen_rect				= gui_background_5.GetScreenRectMy();
			gui_coins.transform.localPosition	= new Vector3(screen_rect.xMin / PlatformUtils.GetScreenWidth(), 1 - 8 * PlatformUtils.GetScreenHeight() / (1024.0f * PlatformUtils.GetScreenWidth()) , 0);

			gui_score_coins.gameObject.active	= false;
		}
		else
		{
			// Elsewhere one combined label shows both values, padded by UpdateScoreAndCoins.
			gui_score.gameObject.active			= false;
			gui_coins.gameObject.active			= false;

			gui_score_coins.gameObject.active	= true;
		}
	}

	//---------

	// Update is called once per frame
	public void Update()
	{
		//---------
		camera_movement.s_instance.UpdateInternal();

		//------
		if (Time.deltaTime != 0)
			PlatformUtils.UpdateTouches();

		// Per-frame order: camera_movement internals, touch refresh, pause check, then early
		// returns while paused or dead. Otherwise it runs the camera blend, special weapon input,
		// steering for the control mode, the camera slide, player placement from the camera, side
		// planes, bomb, bullets, the one GUI rebuild and the shadow. Touch refresh and pause
		// checks are skipped while deltaTime is 0. Movement uses deltaTime divided by timeScale.
		if (Time.deltaTime != 0 && !s_paused)
		{
			//---------------------------
			bool	pause_raycast	= false;

			// A new touch on the pause icon pauses like the pause, menu and escape keys; on
			// Xperia, Return pauses instead of Escape.
			if (PlatformUtils.GetTouchBegan() && gui_pause_texture && gui_pause_texture.HitTest(PlatformUtils.GetBeganTouchPos()))
				pause_raycast	= true;

			//-------------------------- pause
			if (pause_raycast ||
				(!globals.s_sony_xperia && Input.GetKeyDown(KeyCode.Escape)) ||
				Input.GetKeyDown(KeyCode.Menu) ||
				Input.GetKeyDown(KeyCode.Pause) ||
				(globals.s_sony_xperia && Input.GetKeyDown(KeyCode.Return)))
			{
				PlatformUtils.TouchInternalReset();

				WorldPause(true);

				//--------------- initial set camera position
				m_cam_transform.position = camera_movement.s_prev_cam_pos;

				// Returns before any movement, leaving the camera at its stored previous position.
				return;
			}

			//--------------------------
		}

		// Paused or frozen frames only show elapsed time, put the camera back at
		// camera_movement.s_prev_cam_pos and flush pending GUI changes.
		if (s_paused || Time.deltaTime == 0)
		{
			if (gui_fps)
			{
				// Elapsed time is the distance travelled along z divided by the camera speed, e.g.
				// 900 units at 15 per second gives 60 s; speeds of 0.1 or less count as 0 s.
				int		time_sec	= (int) (camera_movement.s_speed <= 0.1f ? 0 : (camera_movement.s_camera_transform.position.z - cam_start_position.z) / camera_movement.s_speed);

				gui_fps.text = "FPS: 30       Time: " + Mathf.Ceil(time_sec / 60) + ":" + (time_sec % 60).ToString("d2");
			}

			//--------------- initial set camera position
			m_cam_transform.position = camera_movement.s_prev_cam_pos;

			if (m_gui_need_update)
			{
				m_gui_need_update	= false;
				
				gui_manager.DoMeshUpdate();
			}

			return;
		}

		//------------------
		float	delta_time		= Time.deltaTime / Time.timeScale;

		//------------------
		if (gui_fps)
		{
			if (s_fps_visible)
			{
				frames_time += Time.deltaTime;
				++ frames_cnt;

				// FPS is averaged over six frames: 6 frames in 0.2 s gives 30.
				if (frames_cnt > 5)
				{
					int		fps			= (int) (frames_cnt / frames_time);
					int		time_sec	= (int) (camera_movement.s_speed <= 0.1f ? 0 : (camera_movement.s_camera_transform.position.z - cam_start_position.z) / camera_movement.s_speed);

					gui_fps.text = "FPS: " + fps + "       Time: " + Mathf.Ceil(time_sec / 60) + ":" + (time_sec % 60).ToString("d2") + "     Diff: " + globals.s_difficulty + "    Kill: " + globals.s_kill_percentage + " %" + " D:" + globals.s_stats_killed[(int) eStatsType.ST_DISCO_ROBOT_2] + " S:" + globals.s_spawned_enemies_count + " KPH:" + globals.s_game_mode_save_data.kill_percentage_high + " SCH:" + globals.s_game_mode_save_data.score_high;

					frames_cnt		= 0;
					frames_time		= 0;
				}
			}
			else
				gui_fps.text	= string.Empty;
		}

		//-----------------
		if (!alive)
		{
			// While dead, bullets keep moving and the 3 s timer runs down to OnGameOver; steering
			// and placement are skipped.
			BulletsManager.UpdateInternalAll();

			death_timer	-= delta_time;

			if (death_timer < 0)
				OnGameOver();

			//--------------- initial set camera position
			m_cam_transform.position = camera_movement.s_prev_cam_pos;

			if (m_gui_need_update)
			{
				m_gui_need_update	= false;
				
				gui_manager.DoMeshUpdate();
			}

			return;
		}

		//------------------ main player update

		//---------------- reset move speed
		move_speed	= Vector3.zero;

		//--------------------- lerp camera

		Ray			m_touch_ray;
		Plane		zero_plane	= new Plane();

		float		dist;
		Vector3		target_point;

		Matrix4x4 rot90	= new Matrix4x4();

		// Blend progress smooth_lerp runs from 1 at the start to 0 at the end, so each Lerp starts
		// at the stored start value and hands over to the live one. Example: a 2 s blend with 1 s
		// left gives SmoothStep 0.5, a height gap halfway between start and end and a model roll
		// of −360°.
		if (s_lerp_timer != 0 && s_lerp_len != 0)
		{
			// Counts down in scaled time, unlike the movement below.
			s_lerp_timer = Mathf.Max(0, s_lerp_timer - Time.deltaTime);

			float	smooth_lerp	= Mathf.SmoothStep(0, 1, s_lerp_timer / s_lerp_len);

			s_player_cam_offset_y = Mathf.Lerp(s_lerp_end_player_cam_offset_y, s_lerp_start_player_cam_offset_y, smooth_lerp);

			if (camera_movement.s_spline_cam)
				m_cam_transform.position	= Vector3.Lerp(m_cam_transform.position, s_lerp_start_cam_pos, smooth_lerp);
			else
			{
				Vector3		end_pos	= Vector3.zero;

				if (camera_movement.s_spline_end_to_default)
				{
					// Returning to the default track: the camera eases from the start pose to its
					// initial x and y at the current z.
					end_pos			= cam_start_position;
					end_pos.z		= m_cam_transform.position.z;

					m_cam_transform.position	= Vector3.Lerp(end_pos, s_lerp_start_cam_pos, smooth_lerp);
				}
				else
				{
					// Only x and y are blended here; z keeps following the camera's own forward
					// motion.
					s_lerp_start_cam_pos.z	= m_cam_transform.position.z;

					m_cam_transform.position	= Vector3.Lerp(m_cam_transform.position, s_lerp_start_cam_pos, smooth_lerp);
				}
			}

			m_cam_transform.rotation		= Quaternion.Lerp(m_cam_transform.rotation, s_lerp_start_cam_rot, smooth_lerp);

			// Two full turns of the model about z over the blend.
			float		local_roll_z				= Mathf.Lerp(-720, 0, smooth_lerp);

			m_plane_transform.localEulerAngles	= new Vector3(m_plane_transform.localEulerAngles.x, m_plane_transform.localEulerAngles.y, local_roll_z);
		}
		//--------- update camera rigid positions

		Vector3	cam_rel_start_pos	= m_cam_transform.position;

		bool	calc_bomb_touch	= false;

		if (PlatformUtils.GetTouchBegan())
		{
			//-------- raycast for special weapons
			Vector3	touch_point	= GUIManager.s_instance.gui_camera.ScreenToWorldPoint(new Vector3(PlatformUtils.GetBeganTouchPos().x, PlatformUtils.GetBeganTouchPos().y, 1));

			// A new touch is mapped into GUI-camera world space and tested against each slot's
			// icon; the first activable icon hit fires, and the loop stops there.
			for (int i = 0; i < special_weapons_slots.Length; ++ i)
			{
				if (special_weapons_slots[i] && special_weapons_slots[i].IsActivable() && special_weapons_slots[i].gui_quad_icon.HitTest(touch_point))
				{
					special_weapons_slots[i].ActivateWeapon();

					break;
				}
			}

			// A touch on the bomb button marks this frame for a bomb, locks that finger and clears
			// the double-tap timer.
			if (gui_settings.s_bomb_btn_visible && globals.s_sony_xperia == false && gui_bomb_btn.HitTest(touch_point))
			{
				PlatformUtils.LockFingerId();
				PlatformUtils.ClearDoubleTapTimer();

				calc_bomb_touch	= true;
			}
		}

		//------------
		if (PlatformUtils.IsIPhoneOrIPad() == false)
		{
			// Off iPhone and iPad, each slot can also be fired by the input button named in its
			// weapon.
			for (int i = 0; i < special_weapons_slots.Length; ++ i)
			{
				if (special_weapons_slots[i] && special_weapons_slots[i].IsActivable() && Input.GetButtonDown(special_weapons_slots[i].input_name))
				{
					special_weapons_slots[i].ActivateWeapon();

					break;
				}
			}
		}

		//---------------
		if (m_controls_enabled == false)
		{
			//-------------
			s_cam_rel_pos_x				-= s_cam_rel_pos_x * delta_time;

			// With controls off, the slide shrinks by its own size times delta_time (60 becomes
			// 58.8 at 0.02 s), and move_speed points from the plane's offset to x 0, z 30 of the
			// track with no gain, so an offset of z 10 moves at 20.
			move_speed.x	= -m_rel_pos.x;
			move_speed.z	= 30.0f - m_rel_pos.z;

			m_cam_transform.position	= new Vector3(m_cam_transform.position.x + s_cam_rel_pos_x, m_cam_transform.position.y, m_cam_transform.position.z);
		}
		//---------------- touch
		else if (globals.s_sony_xperia && PlatformUtils.IsSecondaryTouchPadVisible())
		{
			// Secondary pad: its left stick is integrated into the steering point like the
			// on-screen joystick.
			input_dir	= Vector3.zero;

			PlatformUtils.GetSecondaryTouchJoypadLeft(ref input_dir);

			// Each axis moves only while inside its limit or when pushing back inward, so the
			// point can pass a limit by at most one step, which the clamp below trims. Example:
			// 800 px/s, input 0.5 and 0.02 s move it 8 px.
			if (m_screen_pos.x < s_max_touch_pos_x || input_dir.x < 0)
				if (m_screen_pos.x > s_min_touch_pos_x || input_dir.x > 0)
					m_screen_pos.x	+= acceleration_joypad * delta_time * input_dir.x;

			if (m_screen_pos.y < s_max_touch_pos_y || input_dir.z < 0)
				if (m_screen_pos.y > 20 || input_dir.z > 0)
					m_screen_pos.y	+= acceleration_joypad * delta_time * input_dir.z;

			//--------- adjust to camera view
			if (PlatformUtils.IsLandscape())
			{
				// In landscape the x limits close in as y rises: the margin is
				// 0.14·width·y/height, about 72 px at mid-height on 1024×768.
				m_screen_pos.y	= Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);

				float		zero_point	= PlatformUtils.GetScreenWidth() * 0.14f * m_screen_pos.y / PlatformUtils.GetScreenHeight();

				m_screen_pos.x	= Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x + zero_point, s_max_touch_pos_x - zero_point);
			}
			else
			{
				m_screen_pos.x	= Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
				m_screen_pos.y	= Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
			}

			//------------- init screen pos and relative world pos
			if (camera_movement.s_spline_cam)
			{
				// The camera is shifted by the slide before the ray is cast, so the screen point
				// maps onto the ground as seen from the slid camera; on a spline camera the slide
				// runs along the camera's yawed right axis.
				rot90.SetTRS(Vector3.zero, Quaternion.Euler(0, m_cam_transform.eulerAngles.y, 0), new Vector3(1, 1, 1));

				m_cam_transform.position = m_cam_transform.position + rot90.MultiplyVector(new Vector3(s_cam_rel_pos_x, 0, 0));
			}
			else
				m_cam_transform.position	= new Vector3(m_cam_transform.position.x + s_cam_rel_pos_x, m_cam_transform.position.y, m_cam_transform.position.z);

			// Casts from the camera through the screen point onto a horizontal plane at the
			// player's current y; with no hit, move_speed stays zero.
			m_touch_ray		= m_camera.ScreenPointToRay(m_screen_pos);

			zero_plane.distance		= m_transform.position.y;
			zero_plane.normal		= -Vector3.up;

			if (zero_plane.Raycast(m_touch_ray, out dist))
			{
				target_point	= m_touch_ray.GetPoint(dist);

				// Steering velocity is m_move_speed_ratio times the world gap to the hit point.
				// Rotating by minus the camera yaw turns it into the camera-relative axes that
				// m_rel_pos uses, and y is dropped.
				move_speed = m_move_speed_ratio * (target_point - m_transform.position);

				rot90.SetTRS(Vector3.zero, Quaternion.Euler(0, -m_cam_transform.eulerAngles.y, 0), new Vector3(1, 1, 1));

				move_speed		= rot90.MultiplyVector(move_speed);
				move_speed.y	= 0;
			}
		}
		//---------------- tilt screen
		else if (s_controlls_type == (int) eControlType.SIT_TILT)
		{
			Vector3		acceleration_input	= Vector3.zero;

			input_dir.y	= 0;

			if (PlatformUtils.GetAccelerationInput(ref acceleration_input))
			{
				input_dir.x	= acceleration_input.x;
				// Tilt y is measured from the chosen neutral angle: a reading of −0.3 with zero
				// pos −0.5 gives 0.2.
				input_dir.z	= acceleration_input.y - s_controlls_zero_pos;

				if (gui_fps)	gui_fps.text = "X: " + acceleration_input.x.ToString("f3") + " Y:" + acceleration_input.y.ToString("f3") + " input_z: " + input_dir.z.ToString("f3");

				// Dead zone, then gain: x 0.1 becomes (0.1 − 0.035) × 2.86 ≈ 0.186, and z 0.2
				// becomes 0.165 × 2.86 ≈ 0.47. Positive and negative z have separate gains, so
				// each direction reaches full input over its own range.
				if (Mathf.Abs(input_dir.x) < s_acc_death_zone_x)
					input_dir.x	= 0;
				else
				{
					if (input_dir.x > 0)
					{
						input_dir.x	-= s_acc_death_zone_x;

						input_dir.x	*= s_acc_sens_x;
					}
					else
					{
						input_dir.x	+= s_acc_death_zone_x;

						input_dir.x	*= s_acc_sens_x;
					}
				}

				if (Mathf.Abs(input_dir.z) < s_acc_death_zone_y)
					input_dir.z	= 0;
				else
				{
					if (input_dir.z > 0)
					{
						input_dir.z	-= s_acc_death_zone_y;

						input_dir.z	*= s_acc_sens_max_y;
					}
					else
					{
						input_dir.z	+= s_acc_death_zone_y;

						input_dir.z	*= s_acc_sens_min_y;
					}
				}

				// Input longer than 1 is scaled back to length 1.
				if (input_dir.sqrMagnitude > 1)
					input_dir.Normalize();
			}
			else
			{
				// Without accelerometer data, the Horizontal and Vertical axes are used instead.
				input_dir.x	= Input.GetAxis("Horizontal");
				input_dir.z	= Input.GetAxis("Vertical");

				if (input_dir.sqrMagnitude > 1)
					input_dir.Normalize();
			}

			if (m_screen_pos.x < s_max_touch_pos_x || input_dir.x < 0)
				if (m_screen_pos.x > s_min_touch_pos_x || input_dir.x > 0)
					m_screen_pos.x	+= acceleration_tilt * delta_time * input_dir.x;

			if (m_screen_pos.y < s_max_touch_pos_y || input_dir.z < 0)
				if (m_screen_pos.y > 0 || input_dir.z > 0)
					m_screen_pos.y	+= acceleration_tilt * delta_time * input_dir.z;

			//--------- adjust to camera view
			if (PlatformUtils.IsLandscape())
			{
				m_screen_pos.y	= Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);

				float		zero_point	= PlatformUtils.GetScreenWidth() * 0.14f * m_screen_pos.y / PlatformUtils.GetScreenHeight();

				m_screen_pos.x	= Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x + zero_point, s_max_touch_pos_x - zero_point);
			}
			else
			{
				m_screen_pos.x	= Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
				m_screen_pos.y	= Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
			}

			//------------- init screen pos and relative world pos
			if (camera_movement.s_spline_cam)
			{
				rot90.SetTRS(Vector3.zero, Quaternion.Euler(0, m_cam_transform.eulerAngles.y, 0), new Vector3(1, 1, 1));

				m_cam_transform.position = m_cam_transform.position + rot90.MultiplyVector(new Vector3(s_cam_rel_pos_x, 0, 0));
			}
			else
				m_cam_transform.position	= new Vector3(m_cam_transform.position.x + s_cam_rel_pos_x, m_cam_transform.position.y, m_cam_transform.position.z);

			m_touch_ray		= m_camera.ScreenPointToRay(m_screen_pos);

			zero_plane.distance		= m_transform.position.y;
			zero_plane.normal		= -Vector3.up;

			if (zero_plane.Raycast(m_touch_ray, out dist))
			{
				target_point	= m_touch_ray.GetPoint(dist);

				move_speed = m_move_speed_ratio * (target_point - m_transform.position);

				rot90.SetTRS(Vector3.zero, Quaternion.Euler(0, -m_cam_transform.eulerAngles.y, 0), new Vector3(1, 1, 1));

				move_speed		= rot90.MultiplyVector(move_speed);
				move_speed.y	= 0;
			}
		}
		else if (s_controlls_type == (int) eControlType.SIT_TOUCH)
		{
			// Direct touch: the finger position plus the finger offset becomes the steering point
			// each frame, clamped like the other modes.
			PlatformUtils.UpdateMovingTouch();

			//-------------- update screen pos
			m_screen_pos	= PlatformUtils.GetMovingTouchPos();

			m_screen_pos.y	+= m_finger_touch_offset_y;

			if (PlatformUtils.IsLandscape())
			{
				m_screen_pos.y	= Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);

				float		zero_point	= PlatformUtils.GetScreenWidth() * 0.14f * m_screen_pos.y / PlatformUtils.GetScreenHeight();

				m_screen_pos.x	= Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x + zero_point, s_max_touch_pos_x - zero_point);
			}
			else
			{
				m_screen_pos.x	= Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
				m_screen_pos.y	= Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
			}

			//------------- init screen pos and relative world pos
			if (camera_movement.s_spline_cam)
			{
				rot90.SetTRS(Vector3.zero, Quaternion.Euler(0, m_cam_transform.eulerAngles.y, 0), new Vector3(1, 1, 1));

				m_cam_transform.position = m_cam_transform.position + rot90.MultiplyVector(new Vector3(s_cam_rel_pos_x, 0, 0));
			}
			else
				m_cam_transform.position	= new Vector3(m_cam_transform.position.x + s_cam_rel_pos_x, m_cam_transform.position.y, m_cam_transform.position.z);

			m_touch_ray		= m_camera.ScreenPointToRay(m_screen_pos);

			zero_plane.distance		= m_transform.position.y;
			zero_plane.normal		= -Vector3.up;

			if (zero_plane.Raycast(m_touch_ray, out dist))
			{
				target_point	= m_touch_ray.GetPoint(dist);

				move_speed = m_move_speed_ratio * (target_point - m_transform.position);

				rot90.SetTRS(Vector3.zero, Quaternion.Euler(0, -m_cam_transform.eulerAngles.y, 0), new Vector3(1, 1, 1));

				move_speed		= rot90.MultiplyVector(move_speed);
				move_speed.y	= 0;
			}
		}
		else if (s_controlls_type == (int) eControlType.SIT_RELATIVE)
		{
			PlatformUtils.UpdateMovingTouch();

			//------------- init relative start screen pos
			if (PlatformUtils.GetTouchBegan())
				m_rel_screen_start_pos	= m_screen_pos - (Vector3) (gui_settings.s_relative_sensitivity * PlatformUtils.GetMovingTouchPos());

			//-------------- update screen pos
			if (PlatformUtils.GetTouchFingerId() != -1)
			{
				// While a finger is down, the point follows the finger scaled by
				// s_relative_sensitivity, starting from where it was when the touch began.
				// Overshoot past a limit moves the anchor back by the excess, so reversing the
				// finger responds at once: with a ceiling of 820 and y reaching 850, the anchor
				// drops by 30. With no finger down the point stays put.
				m_screen_pos	= m_rel_screen_start_pos + (Vector3) (gui_settings.s_relative_sensitivity * PlatformUtils.GetMovingTouchPos());

				if (m_screen_pos.y < 0)
					m_rel_screen_start_pos.y	= m_rel_screen_start_pos.y - m_screen_pos.y;
				else if (m_screen_pos.y > s_max_touch_pos_y)
					m_rel_screen_start_pos.y	= m_rel_screen_start_pos.y - (m_screen_pos.y - s_max_touch_pos_y);

				if (m_screen_pos.x < s_min_touch_pos_x)
					m_rel_screen_start_pos.x	= m_rel_screen_start_pos.x - (m_screen_pos.x - s_min_touch_pos_x);
				else if (m_screen_pos.x > s_max_touch_pos_x)
					m_rel_screen_start_pos.x	= m_rel_screen_start_pos.x - (m_screen_pos.x - s_max_touch_pos_x);

				if (PlatformUtils.IsLandscape())
				{
					m_screen_pos.y	= Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);

					float		zero_point	= PlatformUtils.GetScreenWidth() * 0.14f * m_screen_pos.y / PlatformUtils.GetScreenHeight();

					m_screen_pos.x	= Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x + zero_point, s_max_touch_pos_x - zero_point);
				}
				else
				{
					m_screen_pos.x	= Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
					m_screen_pos.y	= Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
				}
			}

			//------------- init screen pos and relative world pos
			if (camera_movement.s_spline_cam)
			{
				rot90.SetTRS(Vector3.zero, Quaternion.Euler(0, m_cam_transform.eulerAngles.y, 0), new Vector3(1, 1, 1));

				m_cam_transform.position = m_cam_transform.position + rot90.MultiplyVector(new Vector3(s_cam_rel_pos_x, 0, 0));
			}
			else
				m_cam_transform.position	= new Vector3(m_cam_transform.position.x + s_cam_rel_pos_x, m_cam_transform.position.y, m_cam_transform.position.z);

			m_touch_ray		= m_camera.ScreenPointToRay(m_screen_pos);

			zero_plane.distance		= m_transform.position.y;
			zero_plane.normal		= -Vector3.up;

			if (zero_plane.Raycast(m_touch_ray, out dist))
			{
				target_point	= m_touch_ray.GetPoint(dist);

				move_speed = m_move_speed_ratio * (target_point - m_transform.position);

				rot90.SetTRS(Vector3.zero, Quaternion.Euler(0, -m_cam_transform.eulerAngles.y, 0), new Vector3(1, 1, 1));

				move_speed		= rot90.MultiplyVector(move_speed);
				move_speed.y	= 0;
			}
		}
		else if (s_controlls_type == (int) eControlType.SIT_JOYSTICK && joystick_scr)
		{
			// Joystick: the same integration as the secondary pad, using the on-screen stick's
			// position; without a joystick_scr this mode is skipped and move_speed stays zero.
			PlatformUtils.UpdateMovingTouch();

			joystick_scr.UpdateInternal();

			input_dir.x	= joystick_scr.position.x;
			input_dir.z	= joystick_scr.position.y;

			if (m_screen_pos.x < s_max_touch_pos_x || input_dir.x < 0)
				if (m_screen_pos.x > s_min_touch_pos_x || input_dir.x > 0)
					m_screen_pos.x	+= acceleration_joypad * delta_time * input_dir.x;

			if (m_screen_pos.y < s_max_touch_pos_y || input_dir.z < 0)
				if (m_screen_pos.y > 20 || input_dir.z > 0)
					m_screen_pos.y	+= acceleration_joypad * delta_time * input_dir.z;

			//--------- adjust to camera view
			if (PlatformUtils.IsLandscape())
			{
				m_screen_pos.y	= Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);

				float		zero_point	= PlatformUtils.GetScreenWidth() * 0.14f * m_screen_pos.y / PlatformUtils.GetScreenHeight();

				m_screen_pos.x	= Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x + zero_point, s_max_touch_pos_x - zero_point);
			}
			else
			{
				m_screen_pos.x	= Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
				m_screen_pos.y	= Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
			}

			//------------- init screen pos and relative world pos
			if (camera_movement.s_spline_cam)
			{
				rot90.SetTRS(Vector3.zero, Quaternion.Euler(0, m_cam_transform.eulerAngles.y, 0), new Vector3(1, 1, 1));

				m_cam_transform.position = m_cam_transform.position + rot90.MultiplyVector(new Vector3(s_cam_rel_pos_x, 0, 0));
			}
			else
				m_cam_transform.position	= new Vector3(m_cam_transform.position.x + s_cam_rel_pos_x, m_cam_transform.position.y, m_cam_transform.position.z);

			m_touch_ray		= m_camera.ScreenPointToRay(m_screen_pos);

			zero_plane.distance		= m_transform.position.y;
			zero_plane.normal		= -Vector3.up;

			if (zero_plane.Raycast(m_touch_ray, out dist))
			{
				target_point	= m_touch_ray.GetPoint(dist);

				move_speed = m_move_speed_ratio * (target_point - m_transform.position);

				rot90.SetTRS(Vector3.zero, Quaternion.Euler(0, -m_cam_transform.eulerAngles.y, 0), new Vector3(1, 1, 1));

				move_speed		= rot90.MultiplyVector(move_speed);
				move_speed.y	= 0;
			}
		}

		//----------

		move_speed.x	= Mathf.Clamp(move_speed.x, -max_speed, max_speed);
		// Each axis is capped separately, so diagonal speed can reach max_speed × √2, about 28 at
		// the default 20.
		move_speed.z	= Mathf.Clamp(move_speed.z, -max_speed, max_speed);

		moveDirection	= move_speed * delta_time;

		//----------- update camera position and pos && rot && camera position

		float		delta;

		// The camera slides only while controls are on and the steering point is past a zone edge.
		// Speed grows with depth into the band: 40 px into a 200 px band at speed 150 and 0.02 s
		// gives 0.6. Past half of camera_out_death_zone the step is scaled down linearly (from
		// slide 60 with limit 100 the factor is 1 − 10.6/50 ≈ 0.79), and the total is capped at
		// the limit.
		if (m_controls_enabled == false)
		{
		}
		else if (m_screen_pos.x > s_screen_camera_zone_max)
		{
			//--------- speed up camera movement
			delta			= delta_time * m_controlls_camera_speed[s_controlls_type] * (m_screen_pos.x - s_screen_camera_zone_max) / screen_pos_camera_zone;

			if (delta + s_cam_rel_pos_x > camera_out_death_zone * 0.5f)
				delta		*= Mathf.Clamp(1 - (delta + s_cam_rel_pos_x - camera_out_death_zone * 0.5f) / (camera_out_death_zone * 0.5f), 0, 1);

			s_cam_rel_pos_x	+= delta;

			if (s_cam_rel_pos_x > camera_out_death_zone)
				s_cam_rel_pos_x	=  camera_out_death_zone;
		}
		else if (m_screen_pos.x < s_screen_camera_zone_min)
		{
			//--------- speed up camera movement
			delta			= delta_time * m_controlls_camera_speed[s_controlls_type] * (m_screen_pos.x - s_screen_camera_zone_min) / screen_pos_camera_zone;

			// Mirror of the branch above for the left zone, with negative steps and limits.
			if (delta + s_cam_rel_pos_x < -camera_out_death_zone * 0.5f)
				delta		*= Mathf.Clamp(1 - (delta + s_cam_rel_pos_x + camera_out_death_zone * 0.5f) / (-camera_out_death_zone * 0.5f), 0, 1);

			s_cam_rel_pos_x	+= delta;

			if (s_cam_rel_pos_x < -camera_out_death_zone)
				s_cam_rel_pos_x	= -camera_out_death_zone;
		}

		m_rel_pos.x	+=  moveDirection.x;
		m_rel_pos.z	+=  moveDirection.z;

		//----------- roll
		float			tiltAroundX		=  (move_speed.z * tiltAngle * 0.5f) / max_speed;
		// Bank angles follow speed: at full max_speed the request is tiltAngle about z and half of
		// it about x.
		tiltAroundZ						=  (move_speed.x * tiltAngle) / max_speed;

		//----------- update player position
		float			cam_rotation_y	=  0;

		// On a spline camera the player yaws with the camera and, while controls are on, the model
		// spins about z at 60° per second; during a blend only the yaw follows.
		if (camera_movement.s_spline_cam)
		{
			cam_rotation_y	= m_cam_transform.rotation.eulerAngles.y;

			if (m_controls_enabled)
			{
				m_plane_transform.localEulerAngles	= new Vector3(m_plane_transform.localEulerAngles.x, m_plane_transform.localEulerAngles.y, m_plane_transform.localEulerAngles.z - 60 * Time.deltaTime);
			}

			m_transform.eulerAngles				= new Vector3(m_transform.eulerAngles.x, cam_rotation_y, m_transform.eulerAngles.z);
		}
		else if (s_lerp_timer != 0)
		{
			cam_rotation_y	= m_cam_transform.rotation.eulerAngles.y;

			m_transform.eulerAngles				= new Vector3(m_transform.eulerAngles.x, cam_rotation_y, m_transform.eulerAngles.z);
		}

		//-------------- x local roll

		if (move_speed.z < -200)
		{
			// Strong backward speed eases the x roll towards −180°. Angles beyond ±45° are first
			// shifted by 360° so the easing keeps turning the same way instead of unwinding: −170°
			// becomes 190° and then eases down to 0.
			if (s_local_roll.x > 45)
				s_local_roll.x	 += -360;

			s_local_roll.x			=  Mathf.Lerp(s_local_roll.x, -180, 3 * delta_time);
		}
		else
		{
			if (s_local_roll.x < -45)
				s_local_roll.x	 += 360;

			s_local_roll.x			=  Mathf.Lerp(s_local_roll.x, 0, 3 * delta_time);
		}

		//-------------- z local roll

		if (move_speed.x > 180)
		{
			// A full z turn is requested only when none is pending and the x roll is within 10° of
			// level.
			if (s_local_roll_dest.z == 0 && Mathf.Abs(s_local_roll.x) < 10)
				s_local_roll_dest.z	= -360;
		}
		else if (move_speed.x < -180)
		{
			if (s_local_roll_dest.z == 0 && Mathf.Abs(s_local_roll.x) < 10)
				s_local_roll_dest.z	=  360;
		}
		else if (Mathf.Abs(s_local_roll.z - s_local_roll_dest.z) < 180)
		{
			// Once sideways speed drops and the roll is within 180° of its target, the target
			// resets to 0 and the angle is wrapped into ±180°, so the next turn starts from a
			// small value.
			s_local_roll_dest.z	=  0;

			if (s_local_roll.z < -180)
				s_local_roll.z	 +=  360;
			else if (s_local_roll.z > 180)
				s_local_roll.z	 +=  -360;
		}

		//----------- tilts
		if (camera_movement.s_spline_cam == false && s_lerp_timer == 0)
		{
			// The bank integrates the request, decays by 5·delta_time of itself and is clamped,
			// sideways to ±tiltAngle and nose to ±tiltAngle/4. At full sideways speed (request 30)
			// and 0.02 s it moves 18° in a frame before the 30° clamp. It is written only when
			// neither a spline camera nor a blend controls the model's rotation.
			s_local_roll_2.z	 -= tiltAroundZ * 30 * delta_time;
			s_local_roll_2.z	 =  Mathf.Clamp(s_local_roll_2.z - s_local_roll_2.z * 5 * delta_time, -tiltAngle, tiltAngle);

			s_local_roll_2.x	 += tiltAroundX * 30 * delta_time;
			s_local_roll_2.x	 =  Mathf.Clamp(s_local_roll_2.x - s_local_roll_2.x * 5 * delta_time, -0.25f * tiltAngle, 0.25f * tiltAngle);

			m_plane_transform.localEulerAngles	= s_local_roll + s_local_roll_2;
		}

		//--------- camera
		if (camera_movement.s_spline_cam == false)
			m_cam_transform.position	= new Vector3(cam_rel_start_pos.x + s_cam_rel_pos_x, m_cam_transform.position.y, m_cam_transform.position.z);

		// The camera x is rebuilt from cam_rel_start_pos, read before the steering branch shifted
		// it, so the slide is applied once rather than stacked each frame; camera_movement then
		// sets the final camera before the player is placed from it.
		camera_movement.s_instance.UpdateCameraPosition();

		// Player position = final camera position + height gap + m_rel_pos. On a straight camera x
		// comes from the unslid track, so a camera slide does not drag the plane sideways; on a
		// spline camera the offset is turned by the camera yaw.
		s_player_pos	= m_cam_transform.position;

		if (camera_movement.s_spline_cam == false)
		{
			s_player_pos.x	= cam_rel_start_pos.x;
			s_player_pos.y	+= s_player_cam_offset_y;
			s_player_pos	+= m_rel_pos;
		}
		else
		{
			rot90.SetTRS(Vector3.zero, Quaternion.Euler(0, m_cam_transform.eulerAngles.y, 0), new Vector3(1, 1, 1));

			Vector3		rel_offset	= rot90.MultiplyVector(m_rel_pos);
			rel_offset.y	= s_player_cam_offset_y;

			s_player_pos	+= rel_offset;
		}

		m_transform.position	= s_player_pos;

		// Keeps the shared height and s_player_plane in step with the plane.
		s_player_height	= s_player_pos.y;

		s_player_plane.distance		= s_player_height;

		//------- side planes update
		if ((side_plane_left && side_plane_left.gameObject.active) ||
			(side_plane_right && side_plane_right.gameObject.active))
		{
			// Side planes fly 13 units to each side, along the plane's right vector flattened to
			// the ground.
			Vector3		right_offset	= m_transform.right;
			right_offset.y = 0;				right_offset.Normalize();	right_offset *= 13.0f;

			if (side_plane_left && side_plane_left.gameObject.active)
				side_plane_left.UpdateInternal(s_player_pos - right_offset);

			if (side_plane_right && side_plane_right.gameObject.active)
				side_plane_right.UpdateInternal(s_player_pos + right_offset);
		}

		//------- bomb
		if (active_weapons_2 && !active_weapons_2.IsBombReloading())
		{
			// Fires when the second gun is not reloading and a double tap or a bomb-button touch
			// happened this frame. The aim is the plane's flattened forward ×20 plus the
			// camera-to-plane vector, normalized.
			if (PlatformUtils.GetTouchDoubleTap() || calc_bomb_touch)
			{
				Quaternion	bomb_rot	= new Quaternion();

				Vector3		rot_pos	= m_transform.forward * 20;

				rot_pos.y	= 0;

				rot_pos		+= (m_transform.position - m_cam_transform.position);

				rot_pos.Normalize();

				//-------------
				bomb_rot.SetLookRotation(rot_pos);

				//-------------
				active_weapons_2.StartCoroutine(active_weapons_2.OnBombFire(bomb_rot));
			}
		}

		//-------- moving bullets and enemies
		BulletsManager.UpdateInternalAll();

		// Flushes every GUI change made this frame with one mesh rebuild.
		if (m_gui_need_update)
		{
			m_gui_need_update	= false;

			gui_manager.DoMeshUpdate();
		}

		//-- shadow
		if (plane_shadow && plane_shadow.gameObject.active)
		{
			// The shadow follows the plane's x and z at the fixed height shadow_offset.y.
			s_shadow_pos = m_transform.position + shadow_offset;
			s_shadow_pos.y = shadow_offset.y;
			plane_shadow.position = s_shadow_pos;
		}
	}

	//------------

	public void ResetPlaneRotation()
	{
		m_plane_transform.localRotation	= Quaternion.identity;
	}

	//------------

	public void LateUpdate()
	{
		// Enemies moved by the player are updated in LateUpdate, which Unity runs after every
		// Update, so the player has its final position for the frame.
		if (!s_paused && Time.deltaTime != 0)
		{
			//--------- control enemies moved by player
			EnemyManager.UpdateInternalAll();
		}
	}

	#endregion

	#region Public Methods

	public void OnDamage(float damage)
	{
		// Applies a hit scaled by difficulty. Hits are ignored while dead, shielded, invulnerable
		// after a respawn or during the 0.1 s hit flash. A hit that leaves health above 0 starts
		// the flash; otherwise a life and one level per gun are lost, and on the last life the
		// plane crashes. Example: health 30 and damage 20 at ratio 1.5 leave 0, which counts as a
		// death.
		if (!alive || (PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_SHIELD) != 0 || m_invulnerable || m_inside_material_change)
			return;

		health	-= damage * globals.s_diff_player_damage_ratio;

		//---------
		if (health <= 0)
		{
			//---- side planes upgrade
			if (weapon_upgrade_side_planes != -1)
			{
				// Side planes survive as many deaths as their level: level 1 drops to 0 and they
				// stay; level 0 drops to −1, which damages both side planes and tells every
				// slotted special weapon.
				weapon_upgrade_side_planes = Mathf.Max(-1, weapon_upgrade_side_planes - 1);

				if (weapon_upgrade_side_planes == -1)
				{
					if (side_plane_left)
						side_plane_left.OnDamage(damage);

					if (side_plane_right)
						side_plane_right.OnDamage(damage);

					for (int i = 0; i < special_weapons_slots.Length; ++ i)
						if (special_weapons_slots[i])
							special_weapons_slots[i].SidePlanesDestroyed();
				}
			}

			// Each death drops every gun one level, down to 0 for the first two and to −1
			// (removed) for the third gun and turret; OnWeaponUpgrade applies the new levels.
			weapon_upgrade			= Mathf.Max(0, weapon_upgrade - 1);
			weapon_upgrade_2		= Mathf.Max(0, weapon_upgrade_2 - 1);
			weapon_upgrade_3		= Mathf.Max(-1, weapon_upgrade_3 - 1);
			weapon_upgrade_turret	= Mathf.Max(-1, weapon_upgrade_turret - 1);

			OnWeaponUpgrade();

			if (m_explosion_killed)
				m_explosion_killed.OnExplosion(m_transform.position);

			-- lifes_cnt;

			if (lifes_cnt <= 0)
			{
				// On the last life the body is handed to physics to fall under gravity, the 3 s
				// death timer starts and all sound is muted.
				rigidbody.isKinematic	= false;			// disable Rigid body
				rigidbody.useGravity	= true;				// gravity enabled
				rigidbody.interpolation = RigidbodyInterpolation.Interpolate;

				alive					= false;

				death_timer				= 3;

				health					= 0;

				AudioListener.volume	= 0;

				if (particle_explosion)
					particle_explosion.particleEmitter.emit = true;
			}
			else
			{
				// Otherwise the plane respawns at full health under the invulnerability sequence.
				health					= 100.0f;

				StartCoroutine(ProcessAfterDeath());
			}

			UpdateLivesCnt();

			// Clears the hit flag in case a flash was running when the life was lost.
			m_inside_material_change	= false;
		}
		else if (m_material_hit && m_plane_renderer && !m_inside_material_change)
		{
			StartCoroutine(ChangeHitMaterial());

			ExplosionSetList.s_instance.PlayHitSound();
			ExplosionSetList.s_instance.PlayHitParticle(m_transform);
		}

		UpdateHealthBar();
	}

	//------------

	public IEnumerator ProcessAfterDeath()
	{
		// Respawn over 3 s of scaled time: the plane is set to the camera's z with m_rel_pos.z −5,
		// and the steering gain climbs from 0 back to 10 (5 at halfway). Guns that were firing
		// stay off for the first second, the model blinks every 0.067 s, and hits are ignored
		// until the end.
		m_invulnerable			= true;

		float	m_transform_z	= camera_movement.s_camera_pos.z;

		Vector3	m_transform_pos; m_transform_pos		= m_transform.position;
				m_transform_pos.z						= m_transform_z;

				m_transform.position	= m_transform_pos;
				m_rel_pos.z				= -5;

		m_move_speed_ratio		= 0;

		bool	should_enable_weapons	= active_weapons.IsShootingEnabled();
		active_weapons.EnableShooting(false);

		float	blik_delta_time			= 0;

		float	invulnerable_timer		= 3;

		while (invulnerable_timer > 0)
		{
			invulnerable_timer	-= Time.deltaTime;

			blik_delta_time		+= Time.deltaTime;

			m_move_speed_ratio		= Mathf.Lerp(10, 0, invulnerable_timer / 3);

			if (invulnerable_timer < 2 && should_enable_weapons)
			{
				active_weapons.EnableShooting(true);

				should_enable_weapons	= false;
			}

			if (blik_delta_time > 0.067f)
			{
				blik_delta_time				= 0;

				m_plane_renderer.gameObject.SetActiveRecursively(!m_plane_renderer.gameObject.active);
			}

			yield return null;
		}

		m_move_speed_ratio		= 10;

		// Leaves the model visible whatever state the blinking stopped in.
		m_plane_renderer.gameObject.SetActiveRecursively(true);

		m_invulnerable	= false;
	}

	//--------------

	public IEnumerator ChangeHitMaterial()
	{
		// Swaps in the hit material for 0.1 s of scaled time; assigning sharedMaterial changes the
		// reference without creating a material instance. While the flag is set, OnDamage ignores
		// hits.
		m_inside_material_change	= true;

		m_plane_renderer.sharedMaterial	= m_material_hit;

		yield return new WaitForSeconds(0.1f);

		SetDefaultMaterial();

		m_inside_material_change	= false;
	}

	//-------------

	public void SetDefaultMaterial()
	{
		m_plane_renderer.sharedMaterial	= m_shared_material;
	}

	//------------

	public void OnAddScore(int _score)
	{
		// Score is added both to the run total and to the mission score.
		s_player_score		+= _score;

		globals.s_mission_score	+= _score;

		UpdateScoreAndCoins();
	}

	//------------

	public void OnAddCoins(int _coins)
	{
		s_player_coins		+= _coins;

		UpdateScoreAndCoins();
	}

	//------------
	public void UpdateScoreAndCoins()
	{
		// Android shows two texts. Otherwise one label pads score and coins with underscores so
		// that digits plus padding stay 9 characters for up to five-digit coin counts: 1200 and 35
		// give 1200_______35.
		if (PlatformUtils.IsAndroid())
		{
			gui_score.text	= s_player_score.ToString();
			gui_coins.text	= s_player_coins.ToString();
		}
		else if (s_player_coins < 10)
			gui_score_coins.text	= s_player_score + "________" + s_player_coins;
		else if (s_player_coins < 100)
			gui_score_coins.text	= s_player_score + "_______" + s_player_coins;
		else if (s_player_coins < 1000)
			gui_score_coins.text	= s_player_score + "______" + s_player_coins;
		else if (s_player_coins < 10000)
			gui_score_coins.text	= s_player_score + "_____" + s_player_coins;
		else
			gui_score_coins.text	= s_player_score + "____" + s_player_coins;
	}

	//------------

	public void OnTriggerEnter(Collider other)
	{
		// Contacts are forwarded as OnPlayerTriggerEnter unless the shield is up; colliders on
		// layer 2, Unity's Ignore Raycast layer, are forwarded even then.
		if ((PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_SHIELD) == 0 || other.gameObject.layer == 2)
			other.SendMessage("OnPlayerTriggerEnter", null, SendMessageOptions.DontRequireReceiver);
	}

	//------------

	public void OnTriggerStay(Collider other)
	{
		// With the shield up, anything touching takes 7 damage per second of scaled time, counted
		// as shield damage in stats by setting globals.s_weapon_type around the call.
		if ((PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_SHIELD) == 0)
			return;

		globals.s_weapon_type = eStatsWeaponType.SWT_SHIELD;

		other.SendMessage("OnDamage", Time.deltaTime * 7, SendMessageOptions.DontRequireReceiver);

		globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
	}

	//------------

	public void SetFullHealth()
	{
		health				= 100;

		UpdateHealthBar();
	}

	//-------------

	public void OnBonusPickUp(eBonusType bonus_type)
	{
		// Health bonuses add 50 up to 100; coin, random and points bonuses add 100 score; the
		// numbered coin bonuses add coins; the bomb bonus does nothing here; special-weapon
		// bonuses upgrade the weapon of that type, which must exist.
		switch (bonus_type)
		{
			case eBonusType.BONUS_HEALTH:
			{
				health	= Mathf.Min(100, health + 50);

				UpdateHealthBar();

				break;
			}
		case eBonusType.BONUS_COIN:
		{
			OnAddScore(100);

			break;
		}
		case eBonusType.BONUS_LIFE:
		{
			++ lifes_cnt;

			// Lives above the maximum are cut back only below 50, so counts of 50 or more are left
			// as they are.
			if (lifes_cnt > s_max_lifes_cnt && lifes_cnt < 50)
				lifes_cnt	= s_max_lifes_cnt;

			UpdateLivesCnt();

			break;
		}
		case eBonusType.BONUS_WEAPON:
		{
			// The main gun rises one level, up to the last child of player_weapons1.
			if (weapon_upgrade < weapons_list.Length - 1)
			{
				++ weapon_upgrade;

				OnWeaponUpgrade();
			}

			break;
		}
		case eBonusType.BONUS_BOMB:
		{
			break;
		}
		case eBonusType.BONUS_RANDOM:
		{
			OnAddScore(100);

			break;
		}
		case eBonusType.BONUS_COIN_10:
		{
			OnAddCoins(10);

			break;
		}
		case eBonusType.BONUS_COIN_50:
		{
			OnAddCoins(50);

			break;
		}
		case eBonusType.BONUS_COIN_100:
		{
			OnAddCoins(100);

			break;
		}
		case eBonusType.BONUS_COIN_200:
		{
			OnAddCoins(200);

			break;
		}
		case eBonusType.BONUS_POINTS:
		{
			OnAddScore(100);

			break;
		}
		case eBonusType.BONUS_SW_ROCKETS:
		{
			special_weapons[(int) eSpecialWeaponType.SW_ROCKETS].UpgradeWeapon();

			break;
		}
		case eBonusType.BONUS_SW_TIMEWARP:
		{
			special_weapons[(int) eSpecialWeaponType.SW_TIMEWARP].UpgradeWeapon();

			break;
		}
		case eBonusType.BONUS_SW_SHIELD:
		{
			special_weapons[(int) eSpecialWeaponType.SW_SHIELD].UpgradeWeapon();

			break;
		}
		case eBonusType.BONUS_SW_LIGHTING:
		{
			special_weapons[(int) eSpecialWeaponType.SW_LIGHTING].UpgradeWeapon();

			break;
		}
		}
	}

	//------------

	public void OnSaveCheckpoint(bool _level_end)
	{
		// Writes player state to PlayerPrefs under fixed keys, with each special weapon's upgrade
		// under its own game_state_name. A level-end save drops camera_pos_z so the next load
		// starts the level from its beginning; a mid-level save stores it with the bonus and stats
		// state.
		PlayerPrefs.SetFloat("player_health", health);
		PlayerPrefs.SetInt("player_lifes_cnt", lifes_cnt);
		PlayerPrefs.SetInt("player_score", s_player_score);
		PlayerPrefs.SetInt("player_coins", s_player_coins);

		PlayerPrefs.SetInt("wu", weapon_upgrade);
		PlayerPrefs.SetInt("wu_2", weapon_upgrade_2);
		PlayerPrefs.SetInt("wu_3", weapon_upgrade_3);
		PlayerPrefs.SetInt("wu_turret", weapon_upgrade_turret);
		PlayerPrefs.SetInt("wu_side_planes", weapon_upgrade_side_planes);

		for (int i = 0; i < special_weapons.Length; ++ i)
		 	if (special_weapons[i] && special_weapons[i].game_state_name != string.Empty)
				PlayerPrefs.SetInt(special_weapons[i].game_state_name, special_weapons[i].upgrade);

		globals.SaveStatsOverall(_level_end);

		if (_level_end)
		{
			PlayerPrefs.DeleteKey("camera_pos_z");

			PlayerPrefs.SetInt("difficulty", globals.s_difficulty);
		}
		else
		{
			PlayerPrefs.SetFloat("camera_pos_z", m_cam_transform.position.z);

			BonusManager.s_instance.OnSaveCheckPoint();

			globals.SaveStats();
		}
	}

	//------------

	public void OnLoadCheckpoint()
	{
		// Nothing is restored until a checkpoint has written player_health; OnSaveStartCheckpoint
		// deletes that key.
		if (!PlayerPrefs.HasKey("player_health"))
			return;

		// Loaded values are raised to floors: health to at least 100, lives to 2, coins to 500 and
		// the main gun to no less than its current level; the other upgrades are taken as saved.
		health				= Mathf.Max(100, PlayerPrefs.GetFloat("player_health", 100.0f));
		lifes_cnt			= Mathf.Max(2, PlayerPrefs.GetInt("player_lifes_cnt", 3));
		s_player_score		= PlayerPrefs.GetInt("player_score", 0);
		s_player_coins		= Mathf.Max(500, PlayerPrefs.GetInt("player_coins", 0));

		weapon_upgrade				= Mathf.Max(weapon_upgrade, PlayerPrefs.GetInt("wu", weapon_upgrade));
		weapon_upgrade_2			= PlayerPrefs.GetInt("wu_2", weapon_upgrade_2);
		weapon_upgrade_3			= PlayerPrefs.GetInt("wu_3", weapon_upgrade_3);
		weapon_upgrade_turret		= PlayerPrefs.GetInt("wu_turret", weapon_upgrade_turret);
		weapon_upgrade_side_planes	= PlayerPrefs.GetInt("wu_side_planes", weapon_upgrade_side_planes);

		for (int i = 0; i < special_weapons.Length; ++ i)
		 	if (special_weapons[i] && special_weapons[i].game_state_name != string.Empty)
				special_weapons[i].upgrade	= PlayerPrefs.GetInt(special_weapons[i].game_state_name, special_weapons[i].upgrade);

		// Only a mid-level save has a camera z; the camera then jumps there, and bonuses, stats
		// and camera triggers are synced to that point.
		if (PlayerPrefs.HasKey("camera_pos_z"))
		{
			float	cam_pos_z			= PlayerPrefs.GetFloat("camera_pos_z");

			Vector3	tmp	= m_cam_transform.position;	m_cam_transform.position = new Vector3(tmp.x, tmp.y, cam_pos_z);

			BonusManager.s_instance.OnLoadCheckPoint();

			globals.LoadStats();

			camera_movement.s_instance.SeekTriggers(false);
		}
	}

	//------------

	public void OnSaveStartCheckpoint()
	{
		// Marks the start of a level by recording level and difficulty and removing player_health,
		// so OnLoadCheckpoint restores nothing until the next save.
		print("SaveStartCheckPoint()");

		PlayerPrefs.SetInt("level_ix", s_level_ix);

		PlayerPrefs.SetInt("difficulty", globals.s_difficulty);

		PlayerPrefs.DeleteKey("player_health");
	}

	//--------------

	public void ShowInfoText(TextID _text_id)
	{
		// In the Chinese version, ids before TEXT_TANK_LETS_ROLL are skipped; the rest start the
		// fading message.
		if (globals.s_chinese_version && _text_id < TextID.TEXT_TANK_LETS_ROLL)
			return;

		StartCoroutine(ShowInfoText(TextsLibrary.s_texts[(int) _text_id], false, null));
	}

	//--------------

	public IEnumerator ShowInfoText(string _info_text, bool _check_point, Texture _icon)
	{
		// Fades the message in over 0.25 s (alpha 1 − 4t), holds it 2 s and fades it out over 0.5
		// s (alpha 2t), all in scaled time. Backing and icon use 0.3 and 0.5 of the text alpha,
		// and the backing takes one tint for ordinary messages and another for checkpoints.
		// Returns at once if any of the three GUI elements is missing.
		if (!gui_info_text || !gui_info_texture || !gui_info_icon)
			yield break;

		if (globals.s_chinese_version && !_check_point)
			yield break;

		gui_info_text.text	= _info_text;

		gui_info_text.gameObject.active		= true;
		gui_info_texture.gameObject.active	= true;

		float		alpha_timer		= 0.25f;
		float		alpha;

		gui_info_texture.color	= !_check_point ? new Color(0.26f, 0, 0, 1) : new Color(0, 0.46875f, 0.4453125f, 1);

		while (alpha_timer > 0)
		{
			alpha			= 1 - alpha_timer * 4;

			gui_info_text.material.color	= new Color(gui_info_text.material.color.r, gui_info_text.material.color.g, gui_info_text.material.color.b, alpha);

			gui_info_texture.color			= new Color(gui_info_texture.color.r, gui_info_texture.color.g, gui_info_texture.color.b, 0.3f * alpha);
			gui_info_icon.color			= new Color(gui_info_icon.color.r, gui_info_icon.color.g, gui_info_icon.color.b, 0.5f * alpha);

			alpha_timer		-= Time.deltaTime;

			yield return null;
		}

		// Snaps to full alpha, since the last fade step can stop short of it.
		alpha								= 1.0f;

			gui_info_text.material.color	= new Color(gui_info_text.material.color.r, gui_info_text.material.color.g, gui_info_text.material.color.b, alpha);

			gui_info_texture.color			= new Color(gui_info_texture.color.r, gui_info_texture.color.g, gui_info_texture.color.b, 0.3f);
			gui_info_icon.color			= new Color(gui_info_icon.color.r, gui_info_icon.color.g, gui_info_icon.color.b, 0.5f);

		yield return new WaitForSeconds(2);

		alpha_timer		= 0.5f;

		while (alpha_timer > 0)
		{
			alpha			= alpha_timer * 2;

			gui_info_text.material.color	= new Color(gui_info_text.material.color.r, gui_info_text.material.color.g, gui_info_text.material.color.b, alpha);

			gui_info_texture.color			= new Color(gui_info_texture.color.r, gui_info_texture.color.g, gui_info_texture.color.b, 0.3f * alpha);
			gui_info_icon.color			= new Color(gui_info_icon.color.r, gui_info_icon.color.g, gui_info_icon.color.b, 0.5f * alpha);

			alpha_timer		-= Time.deltaTime;

			yield return null;
		}

		gui_info_texture.gameObject.active	= false;
		gui_info_text.gameObject.active		= false;
		gui_info_icon.gameObject.active		= false;
	}

	//--------------

	public void OnEnableControls()
	{
		m_controls_enabled	= true;
	}

	public void OnDisableControls()
	{
		m_controls_enabled	= false;
	}

	//--------------

	public void UpdateWeaponsFromShop(int _weapon_slot, int _weapon_upgrade)
	{
		// Applies a shop purchase to one slot. The lives slot stores purchase level plus one,
		// capped at s_max_lifes_cnt, so level 2 gives 3 lives. Gun levels are only stored here and
		// change the guns when OnWeaponUpgrade next runs.
		switch (_weapon_slot)
		{
			case (int) eWeaponsSlot.SLOT_WEAPON_UPGRADE:	weapon_upgrade = _weapon_upgrade;	break;
			case (int) eWeaponsSlot.SLOT_WEAPON_UPGRADE_2:	weapon_upgrade_2 = _weapon_upgrade;	break;
			case (int) eWeaponsSlot.SLOT_WEAPON_UPGRADE_3:	weapon_upgrade_3 = _weapon_upgrade;	break;
			case (int) eWeaponsSlot.SLOT_WEAPON_UPGRADE_TURRET:	weapon_upgrade_turret = _weapon_upgrade;	break;
			case (int) eWeaponsSlot.SLOT_WEAPON_UPGRADE_SIDE_PLANES:	weapon_upgrade_side_planes = _weapon_upgrade;	break;
			case (int) eWeaponsSlot.SLOT_LIFES_SHOP:	lifes_cnt = Mathf.Min(_weapon_upgrade + 1, s_max_lifes_cnt);	UpdateLivesCnt();	break;
			case (int) eWeaponsSlot.SLOT_SW_BOMB_UPGRADE:	special_weapons[(int) eSpecialWeaponType.SW_LIGHTING].upgrade	= _weapon_upgrade;	break;
			case (int) eWeaponsSlot.SLOT_SW_POWER_UPCARD_UPGRADE:	special_weapons[(int) eSpecialWeaponType.SW_SHIELD].upgrade	= _weapon_upgrade;	break;
			case (int) eWeaponsSlot.SLOT_SW_WARP_UPGRADE:	special_weapons[(int) eSpecialWeaponType.SW_TIMEWARP].upgrade	= _weapon_upgrade;	break;
			case (int) eWeaponsSlot.SLOT_SW_ROCKETS_UPGRADE:	special_weapons[(int) eSpecialWeaponType.SW_ROCKETS].upgrade	= _weapon_upgrade;	break;
		}

		UpdateSpecialWeaponTextures();

		UpdateScoreAndCoins();
	}

	//--------------

	public void UpdateSpecialWeaponTextures()
	{
		// Hides every special weapon's GUI, then redraws only the slotted ones, so a weapon
		// replaced in its slot disappears.
		for (int i = 0; i < special_weapons.Length; ++ i)
			if (special_weapons[i])
				special_weapons[i].HideGui();

		for (int i = 0; i < special_weapons_slots.Length; ++ i)
			if (special_weapons_slots[i])
				special_weapons_slots[i].UpdateGui();

		m_gui_need_update	= true;
	}

	//--------------

	public void RecalcAllSpecialWeaponTextures(eButtonLayout _button_layout)
	{
		// Places the four special weapon icons on a grid for the chosen layout: columns 0–2 count
		// from the left edge, 3–5 from the right, and each row step moves the icon 110 units in y.
		if (_button_layout == eButtonLayout.BL_MID)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 5, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 5, 0);
		}
		else if (_button_layout == eButtonLayout.BL_LEFT)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 0, 3);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 0, 2);
		}
		else if (_button_layout == eButtonLayout.BL_LEFT_DOWN)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 2, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 1, 0);
		}
		else if (_button_layout == eButtonLayout.BL_RIGHT)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 5, 2);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 5, 3);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 5, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 5, 0);
		}
		else if (_button_layout == eButtonLayout.BL_RIGHT_DOWN)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 4, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 3, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 5, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 5, 0);
		}

		m_gui_need_update	= true;
	}

	//--------------

	public void RecalcSpecialWeaponTexturePos(eButtonLayout _button_layout, eSpecialWeaponType _weapon_type, int x_pos, int y_pos)
	{
		// When the bomb button is shown, icons in an outer column (0, or 5 outside BL_MID) move
		// one row along, and the icon that ends up in row 1 puts the bomb button in the row-0
		// position. Example: shield at (0, 0) in BL_MID lands at (55 + shift, 859), its counter at
		// (12 + shift, 898) and the bomb button at (55 + shift, 969).
		if (gui_settings.s_bomb_btn_visible && !globals.s_sony_xperia)
			if (x_pos == 0 || (x_pos == 5 && _button_layout != eButtonLayout.BL_MID))
				++ y_pos;

		gui_bomb_btn.Visible	= (gui_settings.s_bomb_btn_visible && !globals.s_sony_xperia);

		for (int i = 0; i < special_weapons.Length; ++ i)
		{
			// Matches on weapon_slot, so every weapon assigned to that slot is moved, not only the
			// one currently slotted.
			if (special_weapons[i] && special_weapons[i].weapon_slot == _weapon_type)
			{
				if (globals.s_sony_xperia && PlatformUtils.IsLandscape())
				{
					// On an Xperia in landscape the icons are stacked at the right: x = 713 −
					// shift − 10·(3 − slot)², y = 55 + 100·slot, so slot 3 sits at (713 − shift,
					// 355) and slot 2 at (703 − shift, 255).
					int		slot_ix	= _weapon_type == eSpecialWeaponType.SW_LIGHTING ? 3 : _weapon_type == eSpecialWeaponType.SW_SHIELD ? 2 : (int) _weapon_type;

					special_weapons[i].gui_quad_icon.Location		= new Vector2((713 - m_gui_shift_x) - 10 * (3 - slot_ix) * (3 - slot_ix), 55 + 100 * slot_ix);
					special_weapons[i].gui_quad_counter.Location	= special_weapons[i].gui_quad_icon.Location + new Vector2(-39, 39);
				}
				else
				{
					special_weapons[i].gui_quad_icon.Location		= new Vector2(x_pos <= 2 ? 55 + 110 * x_pos + m_gui_shift_x : (713 - m_gui_shift_x) - 110 * (5 - x_pos), 969 - 110 * y_pos);
					special_weapons[i].gui_quad_counter.Location	= special_weapons[i].gui_quad_icon.Location + new Vector2(x_pos <= 2 ? -43 : 37, 39);

					if ((x_pos == 0 || (x_pos == 5 && _button_layout != eButtonLayout.BL_MID)))
						if (y_pos == 1)
							gui_bomb_btn.Location	= special_weapons[i].gui_quad_icon.Location + new Vector2(0, 110);
				}

				if (special_weapons[i].gui_quad_active_icon)
					special_weapons[i].gui_quad_active_icon.Location	= special_weapons[i].gui_quad_icon.Location;

				if (special_weapons[i].gui_quad_xperia_icon)
					special_weapons[i].gui_quad_xperia_icon.Location	= special_weapons[i].gui_quad_icon.Location + new Vector2(-35, -10);
			}
		}
	}

	//--------------

	public void OnWeaponUpgrade()
	{
		//----- disable active weapons

		int i;

		// Applies the current upgrade levels to guns, turret and side planes. While the cannon is
		// off, every main gun is stopped and the chosen one is only recorded; otherwise the
		// previous gun is stopped before the new one starts. The second gun is only selected, not
		// started, and a third gun at −1 is stopped and cleared.
		if (PlayerSpecialWeapon.IsCannonEnabled() == false)
		{
			for (i = 0; i < weapons_list.Length; ++ i)
				weapons_list[i].EnableShooting(false);

			if (weapon_upgrade != -1 && weapon_upgrade < weapons_list.Length)
				active_weapons	= weapons_list[weapon_upgrade];
		}
		else
			if (weapon_upgrade != -1 && weapon_upgrade < weapons_list.Length)
			{
				if (active_weapons)
					active_weapons.EnableShooting(false);

				active_weapons	= weapons_list[weapon_upgrade];
				active_weapons.EnableShooting(true);
			}


		//----- second gun
		if (weapon_upgrade_2 != -1 && weapon_upgrade_2 < weapons_2_list.Length)
			active_weapons_2	= weapons_2_list[weapon_upgrade_2];

		//----- third gun
		if (weapon_upgrade_3 != -1)
		{
			if (weapon_upgrade_3 < weapons_3_list.Length)
			{
				if (active_weapons_3)
					active_weapons_3.EnableShooting(false);

				active_weapons_3	= weapons_3_list[weapon_upgrade_3];
				active_weapons_3.EnableShooting(true);
			}
		}
		else
		{
			if (active_weapons_3)
				active_weapons_3.EnableShooting(false);

			active_weapons_3	= null;
		}

		if (turret_player)
			turret_player.SetActiveRecursively(weapon_upgrade_turret != -1);

		//-------- side planes upgrade
		if (side_plane_left)
		{
			// While the side plane level is not −1, both side planes are activated and get
			// OnActivate on every call, and active special weapons are told about them.
			side_plane_left.gameObject.SetActiveRecursively(weapon_upgrade_side_planes != -1);

			if (weapon_upgrade_side_planes != -1)
				side_plane_left.OnActivate();
		}

		if (side_plane_right)
		{
			side_plane_right.gameObject.SetActiveRecursively(weapon_upgrade_side_planes != -1);

			if (weapon_upgrade_side_planes != -1)
				side_plane_right.OnActivate();
		}

		if (weapon_upgrade_side_planes != -1)
			for (i = 0; i < special_weapons_slots.Length; ++ i)
				if (special_weapons_slots[i] && special_weapons_slots[i].IsWeaponActive())
						special_weapons_slots[i].SidePlanesActivated();
	}

	//--------------

	public void OnGameOver()
	{
		// Freezes time, flags game over for the menu, saves overall stats and shows the game-over
		// screen; s_paused makes Update return early from then on.
		gui_main_menu.s_game_over	= true;

		Time.timeScale	= 0.0f;

		s_paused		= true;

		globals.SaveStatsOverall(false);

		gui_game_over.s_instance.gameObject.active	= true;
	}

	//--------------

	public IEnumerator OnLevelWin()
	{
		// Mutes, waits 3 s of scaled time and, if the player is still alive, pauses, saves a
		// level-end checkpoint and opens the victory screen.
		AudioListener.volume	= 0;

		yield return new WaitForSeconds(3);

		if (!alive)
			yield break;

		Time.timeScale		= 0;
		s_paused			= true;

		SaveCheckpointStatic(true);

		gui_victory_level.s_stast_type_name	= globals.s_gizmo_dir;
		gui_victory_level.s_show_full_version_info	= s_level_ix == globals.s_first_mission_level_ix;
		gui_victory.s_instance.gameObject.active	= true;
	}

	//--------------

	public Vector3 GetRelPos()
	{
		return m_rel_pos;
	}

	//--------------

	public void UpdateHealthBar()
	{
		// The bar quad covers the lost share of health and grows from its anchor. Portrait with no
		// shift at health 60 gives width 129.5 × 2 × 0.4 ≈ 103 at x 445 − 51.8 = 393.2; landscape
		// gives width 56 at x 192 − 28 = 164. Full health gives width 0.
		if (PlatformUtils.IsLandscape())
		{
			gui_health_bar.Location		= new Vector2(192 - 140.0f / 2 * (1 - health * 0.01f) + m_gui_shift_x, 118);
			gui_health_bar.Width		= (int) (140 * (1 - health * 0.01f));
		}
		else
		{
			gui_health_bar.Location	= new Vector2(445 - (129.5f - m_gui_shift_x * 0.75f) * (1 - health * 0.01f) - m_gui_shift_x * 0.5f, 76);
			gui_health_bar.Width	= (int) ((129.5f - m_gui_shift_x * 0.75f) * 2 * (1 - health * 0.01f));
		}
		
		m_gui_need_update		= true;
	}

	//--------------

	public void ShowBombReloadBar(bool _show)
	{
		// The reload bars show while reloading, and the bomb button is dimmed to 0.3 alpha
		// meanwhile.
		gui_bomb_reload_bar.Visible			= _show;
		gui_bomb_reload_bar_dark.Visible	= _show;

		m_gui_need_update					= true;

		gui_bomb_btn.Alpha					= !_show ? 1.0f : 0.3f;
	}

	//--------------

	public void UpdateBombReloadBar()
	{
		// Bar width is proportional to the reload timer times the fire rate, and x moves by half
		// the width change: in landscape a value of 1 gives width 70 at x 120 − 35.245 + shift.
		float	timer	= active_weapons_2.GetBombReloadTimer() * active_weapons_2.cannon_firerate;
		
		if (PlatformUtils.IsLandscape())
		{
			gui_bomb_reload_bar.Location	= new Vector2(120.0f - 35.245f * timer + m_gui_shift_x, 253);
			gui_bomb_reload_bar.Scale		= new Vector2(1, 0.93f);
			gui_bomb_reload_bar.Width		= (int) (70.49f * timer);
		}
		else
		{
			gui_bomb_reload_bar.Location	= new Vector2(621.5f - (66.5f - m_gui_shift_x * 0.25f) * timer - m_gui_shift_x, 75);
			gui_bomb_reload_bar.Width		= (int) ((66.5f - m_gui_shift_x * 0.25f) * 2 * timer);
		}

		m_gui_need_update	= true;
	}

	//--------------

	public void UpdateLivesCnt()
	{
		// Selects the lives image by moving the UV 40 units per life, e.g. 120 for 3 lives.
		gui_lifes.UV	= new Vector2(lifes_cnt * 40, 484);

		m_gui_need_update	= true;
	}

	//---------------

	public int GetMaxWeaponUpgrade()
	{
		// Index of the last main gun, the highest value weapon_upgrade can take from bonuses.
		return weapons_list.Length - 1;
	}

	//---------------

	public void ResyncMusicWithFade(bool _first_resync)
	{
		if (gui_settings.GetMusic() == null)
			return;
	}

	//---------------

	public static void PauseMusicAndSounds()
	{
		if (gui_settings.GetMusic())
			gui_settings.GetMusic().Pause();
			
		// Muting goes through the global AudioListener volume, which PlayMusicAndSounds restores
		// through gui_settings.ApplySoundVolume.
		AudioListener.volume	= 0;
	}

	//---------------

	public static void PlayMusicAndSounds(bool _resync)
	{
		if (gui_settings.GetMusic())
		{
			gui_settings.GetMusic().Play();

				gui_settings.ApplySoundVolume();
		}
		else
			gui_settings.ApplySoundVolume();
	}

	//---------------

	public void StartPositionLerp()
	{
		// Clears the model's local rotation, then runs the selected model's own position lerp
		// coroutine on that model.
		ResetPlaneRotation();

		plane_models_list[s_plane_model_ix].StartCoroutine(plane_models_list[s_plane_model_ix].StartPositionLerp());
	}

	//-----------------

	public void UpdateJoystickGui()
	{
		if (joystick_scr)
		{
			// The on-screen stick is shown only for joystick control and never on Xperia; the
			// plane's shadow and those of active side planes show only at graphic quality above 0.
			joystick_scr.gameObject.SetActiveRecursively(!globals.s_sony_xperia && s_controlls_type == (int) eControlType.SIT_JOYSTICK);

			joystick_scr.ResetInternal();

			m_gui_need_update	= true;
		}

		//--------- shadow
		if (plane_shadow)
			plane_shadow.gameObject.active	= gui_settings.s_graphic_quality > 0;

		if (side_plane_left && side_plane_left.gameObject.active)
			if (side_plane_left.shadow)
				side_plane_left.shadow.gameObject.active	= gui_settings.s_graphic_quality > 0;

		if (side_plane_right && side_plane_right.gameObject.active)
			if (side_plane_right.shadow)
				side_plane_right.shadow.gameObject.active	= gui_settings.s_graphic_quality > 0;
	}

	//-----------------

	public Transform GetPlaneModelTransform()
	{
		return m_plane_transform;
	}

	//-----------------

	public weapons GetActiveWeapons()
	{
		return active_weapons;
	}

	//-----------------

	public static void SaveCheckpointStatic(bool _level_end)
	{
		// Level end: health refilled, lives raised to at least 3, coins to at least 0, the
		// unlocked mission marked passed, then the level index advanced. Unlocks follow (level −
		// 4)/2 in integer division, so levels 9 and 10 unlock 2 and 3; the unlock never goes down
		// and is capped at s_last_missions_ix. Past the last level, play wraps to the first
		// mission level at higher difficulty. Mid-level saves are skipped once the player is dead.
		if (_level_end)
		{
			s_instance.health			= 100;
			s_instance.lifes_cnt		= Mathf.Max(3, s_instance.lifes_cnt);
			s_player_coins				= Mathf.Max(0, s_player_coins);

			gui_main_menu.s_mission_passed_ix	= gui_main_menu.s_mission_unlocked_ix;
					PlayerPrefs.SetInt("MissionPassedIx", gui_main_menu.s_mission_passed_ix);

			s_level_ix ++;

			int		next_unlocked_ix			= Mathf.Min(globals.s_last_missions_ix, (s_level_ix - 4) / 2);
			gui_main_menu.s_mission_unlocked_ix	= Mathf.Max(next_unlocked_ix, gui_main_menu.s_mission_unlocked_ix);		// every 2 levels new mission unlocked

					PlayerPrefs.SetInt("MissionUnlockedIx", gui_main_menu.s_mission_unlocked_ix);

			if (s_level_ix > globals.s_last_mission_level_ix)
			{
				s_level_ix = globals.s_first_mission_level_ix;

				globals.IncreaseDifficulty();
			}
		}
		else
		{
			if (s_instance.alive == false)
				return;
		}

		PlayerPrefs.SetInt("level_ix", s_level_ix);

		s_instance.OnSaveCheckpoint(_level_end);

		// Only mid-level saves show the completed message, in the checkpoint tint.
		if (!_level_end)
			s_instance.StartCoroutine(s_instance.ShowInfoText(TextsLibrary.s_texts[(int) TextID.TEXT_MISSION_COMPLETED], true, null));
	}

	//------------------

	public static int LoadCheckpointStatic()
	{
		// Returns the saved level index and sets s_load_check_point for the next Start, or returns
		// −1 and sets nothing when no level was saved.
		if (PlayerPrefs.HasKey("level_ix"))
		{
			s_level_ix			= PlayerPrefs.GetInt("level_ix");
			s_load_check_point	= true;

			return s_level_ix;
		}

		return -1;
	}

	//------------------

	public static void SetControllsType(int _controlls_type)
	{
		s_controlls_type	= _controlls_type;
	}

	//------------------

	public static void SetControllsZeroPos(float _controlls_zero_pos)
	{
		// Only the zero pos changes here; the y gains derived from it are recomputed in
		// SetControllsSensitivity.
		s_controlls_zero_pos	= _controlls_zero_pos;
	}

	//------------------

	public static void SetControllsSensitivity(float _controlls_sensitivity)
	{
		// Inverts the setting: input clamped to 0.1..0.6 gives a range of 0.6..0.1, so a higher
		// setting means a smaller tilt range and a larger gain. Example: 0.6 gives range 0.1 and
		// gain 10, while 0.1 gives gain about 1.67 on x; with zero pos −0.5 the y range is capped
		// at 0.5, so a y gain of 2.
		s_controlls_sensitivity	= 0.7f - Mathf.Clamp(_controlls_sensitivity, 0.1f, 0.6f);

		s_acc_sens_min_y		= 1.0f / Mathf.Min(s_controlls_sensitivity, 1.0f + s_controlls_zero_pos);
		s_acc_sens_max_y		= 1.0f / Mathf.Min(s_controlls_sensitivity, 0.30f - s_controlls_zero_pos);
		s_acc_sens_x			= 1.0f / s_controlls_sensitivity;
	}

	//------------------

	public static void WorldPause(bool _pause)
	{
		// Pausing freezes time, allows the screen saver and, when a pause menu exists, shows it
		// and saves overall stats. Resuming restores timeScale 1, hides the menu, refreshes the
		// joystick GUI and allows the screen saver except under tilt control.
		if (_pause)
		{
			Time.timeScale		= 0;

			if (s_gui_pause_menu)
			{
				s_gui_pause_menu.active	= true;

				s_gui_pause_menu.SendMessage("OnShowPauseMenu");

				globals.SaveStatsOverall(false);
			}

			s_paused				= true;

			PlatformUtils.EnableScreenSaver(true);
		}
		else
		{
			Time.timeScale		= 1.0f;

			if (s_gui_pause_menu)
				s_gui_pause_menu.active	= false;

			s_paused				= false;

			// s_instance is used only while the player object is set.
			if (s_player)
				s_instance.UpdateJoystickGui();

			PlatformUtils.EnableScreenSaver(s_controlls_type != (int) eControlType.SIT_TILT);
		}
	}

	#endregion
}
