/*
 * Runs the in-game upgrade shop as an IMGUI overlay: it builds a static catalog of purchasable
 * upgrades once, then walks a fade-in, browse and fade-out sequence each time the shop is opened.
 * OnShowShop must run first; it resets the state, refreshes unlock progress from kill stats and
 * clears the selection. OnGUI then advances the fade states and, while the shop is visible, starts
 * GUIShop, which draws the catalog grid through ShowItemButton, the detail panel and the Buy and
 * Back buttons. The selected catalog index, m_buy_enabled and the player's upgrade levels tie
 * these together. Closing restores time scale, sound and pause, then deactivates the object.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class gui_shop : MonoBehaviour
{
	/// <summary>
	/// Values are advanced by simple increment in OnGUI, so their numeric order is the order the
	/// shop passes through them.
	/// </summary>
	enum EShopStates
	{
		SHOP_STATE_WAIT_BUTTON_UP = 0,
		SHOP_STATE_FADE_IN = 1,
		SHOP_STATE_GUI = 2,
		SHOP_STATE_FADE_OUT = 3,
		SHOP_STATE_FADE_OUT_WAIT_UP = 4,
		SHOP_STATE_CHECK_WAIT_UP = 5
	}

	/// <summary>
	/// Holds an EShopStates value, or 6 once the shop has finished closing, which matches no branch
	/// in OnGUI.
	/// </summary>
	int m_state = 0;
	/// <summary>
	/// Start time of the current fade step; it is reset at each state step and when Back is
	/// pressed.
	/// </summary>
	float m_fade_in_start_time;
	/// <summary>
	/// Recomputed by ShowItemButton for the selected entry during each GUIShop pass, before the
	/// detail panel and the Buy button read it.
	/// </summary>
	bool m_buy_enabled = false;

	/// <summary>
	/// Keyboard cursor in the 2-column by 5-row button grid; a mouse click also moves it to the
	/// clicked cell.
	/// </summary>
	int m_select_item_row = 0;
	int m_select_item_column = 0;

	GUIMy m_gui_my;

	/// <summary>
	/// Builds the shared catalog only when s_shop_data is still null, so later instances reuse the
	/// first instance's list and textures. It ends by deactivating the object, so the shop stays
	/// hidden until it is reactivated and OnShowShop is called.
	/// </summary>
	public virtual void Awake()
	{
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;

		useGUILayout = false;

		s_instance = this;

		m_menu_type = eShopMenuType.SHOP_MENU_MAIN;

		Texture tmp_shop_background;
		
		// The assigned background is replaced only when a texture with the same name loads;
		// otherwise the assigned one stays.
		if (globals.s_sony_xperia || PlatformUtils.IsLandscape())
		{
			tmp_shop_background = GUIMy.LoadGUITexture(shop_background.name);
			
			if (tmp_shop_background)
				shop_background = tmp_shop_background;
		}

		if (s_shop_data == null)
		{	
			s_shop_data = new UnityScript.Lang.Array();
			
			ShopData shop_item;

			#region machine
			// Entries for each weapon slot are added consecutively with ascending weapon_update.
			// The Buy code relies on this when it moves the selected index forward to reach the
			// next level of the same slot.
			shop_item				= new ShopData();
			shop_item.button_name	= "Cannon";
			shop_item.item_name		= "Single\nShot";
			shop_item.description	= "Power: 2";
			shop_item.weapon_slot	= 1;
			shop_item.weapon_update	= 1;
			shop_item.max_update	= 14;
			shop_item.item_texture	= shop_double_shot;
			shop_item.price			= 400;

			s_shop_data.Add(shop_item);
			
			shop_item				= new ShopData();
			shop_item.button_name	= "Cannon";
			shop_item.item_name		= "Single\nShot";
			shop_item.description	= "Power: 3";
			shop_item.weapon_slot	= 1;
			shop_item.weapon_update	= 2;
			shop_item.max_update	= 14;
			shop_item.item_texture	= shop_double_shot;
			shop_item.price			= 400;
			
			s_shop_data.Add(shop_item);
			
			shop_item				= new ShopData();
			shop_item.button_name	= "Cannon";
			shop_item.item_name		= "Double\nShot";
			shop_item.description	= "Power: 1";
			shop_item.weapon_slot	= 1;
			shop_item.weapon_update	= 3;
			shop_item.max_update	= 14;
			shop_item.item_texture	= shop_double_shot;
			shop_item.price			= 500;
			
			s_shop_data.Add(shop_item);

			shop_item				= new ShopData();
			shop_item.button_name	= "Cannon";
			shop_item.item_name		= "Double\nShot";
			shop_item.description	= "Power: 2";
			shop_item.weapon_slot	= 1;
			shop_item.weapon_update	= 4;
			shop_item.max_update	= 14;
			shop_item.item_texture	= shop_double_shot;
			shop_item.price			= 500;
			
			s_shop_data.Add(shop_item);

			shop_item				= new ShopData();
			shop_item.button_name	= "Cannon";
			shop_item.item_name		= "Double\nShot";
			shop_item.description	= "Power: 3";
			shop_item.weapon_slot	= 1;
			shop_item.weapon_update	= 5;
			shop_item.max_update	= 14;
			shop_item.item_texture	= shop_double_shot;
			shop_item.price			= 500;
			
			s_shop_data.Add(shop_item);

			shop_item				= new ShopData();
			shop_item.button_name	= "Cannon";
			shop_item.item_name		= "Triple\nShot";
			shop_item.description	= "Power: 1";
			shop_item.weapon_slot	= 1;
			shop_item.weapon_update	= 6;
			shop_item.max_update	= 14;
			shop_item.item_texture	= shop_triple_shot;
			shop_item.price			= 600;
			
			s_shop_data.Add(shop_item);

			shop_item				= new ShopData();
			shop_item.button_name	= "Cannon";
			shop_item.item_name		= "Triple\nShot";
			shop_item.description	= "Power: 2";
			shop_item.weapon_slot	= 1;
			shop_item.weapon_update	= 7;
			shop_item.max_update	= 14;
			shop_item.item_texture	= shop_triple_shot;
			shop_item.price			= 600;
			
			s_shop_data.Add(shop_item);

			shop_item				= new ShopData();
			shop_item.button_name	= "Cannon";
			shop_item.item_name		= "Triple\nShot";
			shop_item.description	= "Power: 3";
			shop_item.weapon_slot	= 1;
			shop_item.weapon_update	= 8;
			shop_item.max_update	= 14;
			shop_item.item_texture	= shop_triple_shot;
			shop_item.price			= 600;
			
			s_shop_data.Add(shop_item);

			shop_item				= new ShopData();
			shop_item.button_name	= "Cannon";
			shop_item.item_name		= "Spread\nTriple Shot";
			shop_item.description	= "Power: 1";
			shop_item.weapon_slot	= 1;
			shop_item.weapon_update	= 9;
			shop_item.max_update	= 14;
			shop_item.item_texture	= shop_triple_shot;
			shop_item.price			= 700;
			
			s_shop_data.Add(shop_item);

			shop_item				= new ShopData();
			shop_item.button_name	= "Cannon";
			shop_item.item_name		= "Spread\nTriple Shot";
			shop_item.description	= "Power: 2";
			shop_item.weapon_slot	= 1;
			shop_item.weapon_update	= 10;
			shop_item.max_update	= 14;
			shop_item.item_texture	= shop_triple_shot;
			shop_item.price			= 700;
			
			s_shop_data.Add(shop_item);
			
			shop_item				= new ShopData();
			shop_item.button_name	= "Cannon";
			shop_item.item_name		= "Spread\nTriple Shot";
			shop_item.description	= "Power: 3";
			shop_item.weapon_slot	= 1;
			shop_item.weapon_update	= 11;
			shop_item.max_update	= 14;
			shop_item.item_texture	= shop_triple_shot;
			shop_item.price			= 700;
			
			s_shop_data.Add(shop_item);
			
			shop_item				= new ShopData();
			shop_item.button_name	= "Cannon";
			shop_item.item_name		= "Quad\nShot";
			shop_item.description	= "Power: 1";
			shop_item.weapon_slot	= 1;
			shop_item.weapon_update	= 12;
			shop_item.max_update	= 14;
			shop_item.item_texture	= shop_quad_shot;
			shop_item.price			= 800;
			
			s_shop_data.Add(shop_item);
			
			shop_item				= new ShopData();
			shop_item.button_name	= "Cannon";
			shop_item.item_name		= "Quad\nShot";
			shop_item.description	= "Power: 2";
			shop_item.weapon_slot	= 1;
			shop_item.weapon_update	= 13;
			shop_item.max_update	= 14;
			shop_item.item_texture	= shop_quad_shot;
			shop_item.price			= 800;
			
			s_shop_data.Add(shop_item);
			
			shop_item				= new ShopData();
			shop_item.button_name	= "Cannon";
			shop_item.item_name		= "Quad\nShot";
			shop_item.description	= "Power: 3";
			shop_item.weapon_slot	= 1;
			shop_item.weapon_update	= 14;
			shop_item.max_update	= 14;
			shop_item.item_texture	= shop_quad_shot;
			shop_item.price			= 800;
			
			s_shop_data.Add(shop_item);
			
			// Only the first bomb level carries a lock. OnShowShop clears it once the building
			// kill count reaches 100.
			shop_item				= new ShopData();
			shop_item.button_name	= "Bomb";
			shop_item.item_name		= "Super\nBomb";
			shop_item.description	= "Large\narea of effect";
			shop_item.weapon_slot	= 2;
			shop_item.weapon_update	= 1;
			shop_item.max_update	= 3;
			shop_item.item_texture	= shop_super_bomb;
			shop_item.price			= 450;
			shop_item.locked		= true;
			shop_item.locked_button_name		= "Bomb 100\nbuildings";
			shop_item.locked_description		= "Bomb\n100 buildings";
			shop_item.locked_condition_enemy	= eEnemyType.ET_BUILDING;
			shop_item.locked_condition_cnt		= 100;
			
			s_shop_data.Add(shop_item);
			
			shop_item				= new ShopData();
			shop_item.button_name	= "Bomb";
			shop_item.item_name		= "Super\nBomb";
			shop_item.description	= "Faster reload";
			shop_item.weapon_slot	= 2;
			shop_item.weapon_update	= 2;
			shop_item.max_update	= 3;
			shop_item.item_texture	= shop_super_bomb;
			shop_item.price			= 450;
			
			s_shop_data.Add(shop_item);
			
			shop_item				= new ShopData();
			shop_item.button_name	= "Bomb";
			shop_item.item_name		= "Super\nBomb";
			shop_item.description	= "Faster reload";
			shop_item.weapon_slot	= 2;
			shop_item.weapon_update	= 3;
			shop_item.max_update	= 3;
			shop_item.item_texture	= shop_super_bomb;
			shop_item.price			= 450;
			
			s_shop_data.Add(shop_item);
			
			// Life entries have weapon_update 0 to s_max_lifes_cnt - 1. ShowItemButton compares
			// them with lifes_cnt - 1; for example, with 2 lives the offered entry is update 2.
			for (int life_i=0; life_i < player_controller.s_max_lifes_cnt; ++life_i)
			{
				shop_item				= new ShopData();
				shop_item.button_name	= "Extra Life";
				shop_item.item_name		= "Extra\nLife";
				shop_item.description	= "+ 1 life";
				shop_item.weapon_slot	= 6;
				shop_item.weapon_update	= life_i;
				shop_item.max_update	= player_controller.s_max_lifes_cnt - 1;
				shop_item.item_texture	= shop_extra_life;
				shop_item.price			= 500;
				
				s_shop_data.Add(shop_item);
			}
			
			#endregion
			
			#region aircraft
			// Homing rockets start at update 0, so the first entry is the base purchase and the
			// two after it raise the fire rate.
			shop_item				= new ShopData();
			shop_item.button_name	= "Homing\nRockets";
			shop_item.item_name		= "Homing\nRockets";
			shop_item.description	= "Firerate: 1";
			shop_item.weapon_slot	= 3;
			shop_item.weapon_update	= 0;
			shop_item.max_update	= 2;
			shop_item.item_texture	= shop_auto_rockets;
			shop_item.price			= 500;
			shop_item.locked		= true;
			shop_item.locked_button_name		= "Destroy 150\nAircrafts";
			shop_item.locked_description		= "Destroy\n150 Aircrafts";
			shop_item.locked_condition_enemy	= eEnemyType.ET_AIR_ENEMY;
			shop_item.locked_condition_cnt		= 150;
			
			s_shop_data.Add(shop_item);
			
			shop_item				= new ShopData();
			shop_item.button_name	= "Homing\nRockets";
			shop_item.item_name		= "Homing\nRockets";
			shop_item.description	= "Firerate: 2";
			shop_item.weapon_slot	= 3;
			shop_item.weapon_update	= 1;
			shop_item.max_update	= 2;
			shop_item.item_texture	= shop_auto_rockets;
			shop_item.price			= 500;
			
			s_shop_data.Add(shop_item);
			
			shop_item				= new ShopData();
			shop_item.button_name	= "Homing\nRockets";
			shop_item.item_name		= "Homing\nRockets";
			shop_item.description	= "Firerate: 3";
			shop_item.weapon_slot	= 3;
			shop_item.weapon_update	= 2;
			shop_item.max_update	= 2;
			shop_item.item_texture	= shop_auto_rockets;
			shop_item.price			= 500;
			
			s_shop_data.Add(shop_item);
			
			// With weapon_update and max_update both 0, this is a single purchase. Once owned, it
			// shows as "Full".
			shop_item				= new ShopData();
			shop_item.button_name	= "Turret";
			shop_item.item_name		= "Turret";
			shop_item.description	= "Auto fire\nto enemy units";
			shop_item.weapon_slot	= 4;
			shop_item.weapon_update	= 0;
			shop_item.max_update	= 0;
			shop_item.item_texture	= shop_turret;
			shop_item.price			= 500;
			shop_item.locked  		= true;
			shop_item.locked_button_name		= "Destroy 25\nturrets";
			shop_item.locked_description		= "Destroy\n25 turrets";
			shop_item.locked_condition_enemy	= eEnemyType.ET_TURRET;
			shop_item.locked_condition_cnt		= 25;
			
			s_shop_data.Add(shop_item);
			
			// The first side-plane entry costs 500 and has no description; each later level costs
			// 600 and is described as "+ 1 life".
			for (int plane_c=0; plane_c <= player_controller.s_max_lifes_cnt - 1; ++plane_c)
			{			
				shop_item				= new ShopData();
				shop_item.button_name	= "Side\nPlanes";
				shop_item.item_name		= "Side\nPlanes";
				shop_item.description	= plane_c != 0 ? "+ 1 life" : string.Empty;
				shop_item.weapon_slot	= 5;
				shop_item.weapon_update	= plane_c;
				shop_item.max_update	= player_controller.s_max_lifes_cnt - 1;
				shop_item.item_texture	= shop_side_planes;
				shop_item.price			= plane_c != 0 ? 600 : 500;
				
				s_shop_data.Add(shop_item);
			}
			#endregion

			#region special weapons
			// Each special weapon gets one base entry (update 0) plus ammo entries up to
			// s_max_sw_upgrade. Only the base entry can be locked.
			for (int sw_upgrade_c=0; sw_upgrade_c <= player_controller.s_max_sw_upgrade; ++sw_upgrade_c)
			{			
				shop_item				= new ShopData();
				shop_item.button_name	= "TimeWarp";
				shop_item.item_name		= "TimeWarp";
				shop_item.description	= sw_upgrade_c == 0 ? "Slowdown time" : "Ammo";
				shop_item.weapon_slot	= 7;
				shop_item.weapon_update	= sw_upgrade_c;
				shop_item.max_update	= player_controller.s_max_sw_upgrade;
				shop_item.item_texture	= shop_sw_timewarp;
				shop_item.price			= sw_upgrade_c == 0 ? 600 : 100;
				if (sw_upgrade_c == 0)
				{
					shop_item.locked		= true;
					shop_item.locked_button_name		= "50 Ground\nEnemies";
					shop_item.locked_description		= "Destroy\n50 Ground Enemies";
					shop_item.locked_condition_enemy	= eEnemyType.ET_GROUND_ENEMY;
					shop_item.locked_condition_cnt		= 50;
				}
				
				s_shop_data.Add(shop_item);
			}
			
			// Lightning has no kill lock. ShowItemButton instead greys it out and blocks buying
			// while s_plane_model_ix is 2.
			for (int sw_upgrade_c=0; sw_upgrade_c <= player_controller.s_max_sw_upgrade; ++sw_upgrade_c)
			{			
				shop_item				= new ShopData();
				shop_item.button_name	= "Lightning";
				shop_item.item_name		= "Lightning";
				shop_item.description	= sw_upgrade_c == 0 ? string.Empty : "Ammo";
				shop_item.weapon_slot	= 9;
				shop_item.weapon_update	= sw_upgrade_c;
				shop_item.max_update	= player_controller.s_max_sw_upgrade;
				shop_item.item_texture	= shop_sw_lighting;
				shop_item.price			= sw_upgrade_c == 0 ? 750 : 100;
				
				s_shop_data.Add(shop_item);
			}
			
			for (int sw_upgrade_c=0; sw_upgrade_c <= player_controller.s_max_sw_upgrade; ++sw_upgrade_c)
			{			
				shop_item				= new ShopData();
				shop_item.button_name	= "Shield";
				shop_item.item_name		= "Shield";
				shop_item.description	= sw_upgrade_c == 0 ? string.Empty : "Ammo";
				shop_item.weapon_slot	= 8;
				shop_item.weapon_update	= sw_upgrade_c;
				shop_item.max_update	= player_controller.s_max_sw_upgrade;
				shop_item.item_texture	= shop_sw_shield;
				shop_item.price			= sw_upgrade_c == 0 ? 1000 : 100;
				if (sw_upgrade_c == 0)
				{
					shop_item.locked		= true;
					shop_item.locked_button_name		= "Destroy 75\nSquadrons";
					shop_item.locked_description		= "Destroy 75\nAircraft Squadrons";
					shop_item.locked_condition_enemy	= eEnemyType.ET_FORMATION;
					shop_item.locked_condition_cnt		= 75;
				}
				
				s_shop_data.Add(shop_item);
			}
			
			for (int sw_upgrade_c=0; sw_upgrade_c <= player_controller.s_max_sw_upgrade; ++sw_upgrade_c)
			{			
				shop_item				= new ShopData();
				shop_item.button_name	= "Super\nRockets";
				shop_item.item_name		= "Super\nRockets";
				shop_item.description	= sw_upgrade_c == 0 ? "Automatic targeting" : "Ammo";
				shop_item.weapon_slot	= 10;
				shop_item.weapon_update	= sw_upgrade_c;
				shop_item.max_update	= player_controller.s_max_sw_upgrade;
				shop_item.item_texture	= shop_sw_rockets;
				shop_item.price			= sw_upgrade_c == 0 ? 1250 : 100;
				if (sw_upgrade_c == 0)
				{
					shop_item.locked		= true;
					shop_item.locked_button_name		= "Destroy 500\nEnemies";
					shop_item.locked_description		= "Destroy\n500 Enemies";
					shop_item.locked_condition_enemy	= eEnemyType.ET_ENEMY;
					shop_item.locked_condition_cnt		= 500;
				}
				
				s_shop_data.Add(shop_item);
			}
			#endregion
		}

		// Keeps OnGUI from running before the shop is opened.
		gameObject.active = false;
	}
	
	/// <summary>
	/// Runs for every IMGUI event. GUIShop is started first, so the fade texture drawn after it
	/// covers the shop contents during fades.
	/// </summary>
	public virtual void OnGUI ()
	{
		useGUILayout = false;
		GUI.skin = mySkin;
		
		// Each StartCoroutine runs GUIShop synchronously up to its first yield, so the whole draw
		// happens inside this OnGUI call.
		if (m_state == (int)EShopStates.SHOP_STATE_FADE_IN || m_state == (int)EShopStates.SHOP_STATE_GUI || m_state == (int)EShopStates.SHOP_STATE_FADE_OUT)
			StartCoroutine( GUIShop() );

		if (m_state == (int)EShopStates.SHOP_STATE_WAIT_BUTTON_UP || m_state == (int)EShopStates.SHOP_STATE_FADE_OUT || m_state == (int)EShopStates.SHOP_STATE_FADE_IN || m_state == (int)EShopStates.SHOP_STATE_FADE_OUT_WAIT_UP)
		{
			// Grows by 2 per real second, so each fade step lasts half a second, even if timeScale
			// is 0.
			float alpha = 2 * (Time.realtimeSinceStartup - m_fade_in_start_time);
			
			Color prev_color = GUI.color;
			// Draws the background tinted black with changing opacity. Opacity rises from 0 to 1
			// while fading to black (states 0 and 3) and falls from 1 to 0 in states 1 and 4. For
			// example, 0.25 s into state 1 gives alpha 0.5 and opacity 0.5.
			GUI.color = new Color(0, 0, 0, Mathf.Clamp(m_state == (int)EShopStates.SHOP_STATE_FADE_IN || m_state == (int)EShopStates.SHOP_STATE_FADE_OUT_WAIT_UP ? 1f - alpha : alpha, 0, 1));
			
			GUI.DrawTexture(PlatformUtils.GuiRectFull(), shop_background);

			GUI.color = prev_color;

			// Sequence: 0 to 1, 1 to 2 (browsing, where this block no longer runs), and after
			// Back, 3 to 4 and 4 to 5.
			if (alpha >= 1f)
			{
				m_fade_in_start_time = Time.realtimeSinceStartup;

				// Increments m_state by one.
				m_state = ++m_state;

				// Ads are shown only when browsing starts and GuiAdsOffset reports true.
				if (m_state == (int)EShopStates.SHOP_STATE_GUI && globals.s_ads_enabled)
					if (PlatformUtils.GuiAdsOffset())
					{
						AdsUtils.ShowAds();
						AdsUtils.RequestFreshAd();
					}
			}
		}
		
		// Reached in the same OnGUI call that steps 4 to 5, so the close work runs straight after
		// the last fade.
		if (m_state == (int)EShopStates.SHOP_STATE_CHECK_WAIT_UP)
		{
			// Moves past every handled state so this block runs only once per opening.
			m_state = 6;

			// "New" badges are shown only during the opening in which the item unlocked.
			for (int data_i=0; data_i < s_shop_data.length; ++data_i)
			{
				ShopData shop_item = s_shop_data[data_i] as ShopData;
				shop_item.locked_new = false;
			}

			PlatformUtils.GuiAdsOffsetReset();
			
			// Reverses the pause applied while the shop was open, before the player is told about
			// the new upgrades.
			Time.timeScale = 1.0f;
			player_controller.s_paused = false;
			
			player_controller.PlayMusicAndSounds(true);//!play music and sounds
			
			player_controller.s_player.SendMessage("OnWeaponUpgrade");
			
			gameObject.active = false;
		}
	}
	
	/// <summary>
	/// Index into s_shop_data of the item shown in the detail panel; -1 means nothing is selected
	/// yet, and the first ShowItemButton call then fills it.
	/// </summary>
	public static int					s_shop_selected_item_ix		= -1;
	private eShopMenuType				m_menu_type					= eShopMenuType.SHOP_MENU_MAIN;

	/// <summary>
	/// Shared by all instances and built in Awake; unlock flags changed in OnShowShop persist here
	/// for the life of the process.
	/// </summary>
	public static UnityScript.Lang.Array s_shop_data;

	public Texture shop_double_shot, shop_triple_shot, shop_quad_shot, shop_auto_rockets,
		shop_super_bomb, shop_background, shop_turret, shop_extra_life, shop_side_planes,
		shop_sw_timewarp, shop_sw_lighting, shop_sw_shield, shop_sw_rockets;
	
	public Texture shop_star, shop_locked, shop_new, shop_locked_progress, shop_locked_dark;

	public Texture[] shop_icons;

	public static gui_shop				s_instance;

	/// <summary>
	/// Scroll state for the list: the drag origin and last position in top-down pixels, the inertia
	/// speed in pixels per second, and smoothed frame timing used by the Repaint branch of GUIShop.
	/// </summary>
	Vector2 m_list_scroll_pos			= Vector2.zero;
	int m_list_prev_mouse_pos_y			= 0;
	int m_list_start_mouse_pos_y		= 0;
	bool m_list_mouse_down				= false;
	bool m_list_scrolling				= false;
	bool m_list_wait_button_up			= false;
	float m_list_scroll_speed			= 0;
	float m_prev_time					= 0;
	float m_prev_time_delta				= 0;
	float m_prev_shift_delta			= 0;

	public GUISkin				mySkin;

	public virtual void Main () { }

	/// <summary>
	/// Must be called each time the shop is opened. It starts the fade-to-black state, pauses audio
	/// and recomputes which locked items may open.
	/// </summary>
	public virtual void OnShowShop()
	{
		m_state = (int) EShopStates.SHOP_STATE_WAIT_BUTTON_UP;

		player_controller.PauseMusicAndSounds();

		// Time 0 for the first half-second fade in OnGUI.
		m_fade_in_start_time = Time.realtimeSinceStartup;
		
		m_buy_enabled = false;
		
		// prepocitej statys
		globals.StatsRecalcEnemies();
		
		// Only entries still marked locked are checked. unlock_progress is kills divided by the
		// target, for example 40 buildings of 100 gives 0.4, and it drives the progress bar in
		// GUIShop.
		for (int data_i=0; data_i < s_shop_data.length; ++data_i)
		{
			ShopData shop_item = s_shop_data[data_i] as ShopData;
			
			if (shop_item.locked)
			{
				// unlock progress
				if (shop_item.locked_condition_cnt != 0)
					shop_item.unlock_progress = 1f*globals.s_stats_overall_killed[(int)shop_item.locked_condition_enemy] / shop_item.locked_condition_cnt;
				else
					shop_item.unlock_progress = 0;				
				
				// odemkni update
				if (globals.s_all_weapons_unlocked || globals.s_chinese_version)
					shop_item.locked = false;
				else if (shop_item.locked_condition_enemy != eEnemyType.ET_NONE && shop_item.locked_condition_cnt <= globals.s_stats_overall_killed[(int)shop_item.locked_condition_enemy])
				{
					// An unlocked entry stays unlocked in the static catalog, so it is not checked
					// again.
					shop_item.locked = false;
					
					// The PlayerPrefs key makes the "new" badge appear only once across sessions.
					// Entries that share a button name share the key.
					if (!PlayerPrefs.HasKey(shop_item.button_name + "_unlocked5"))
					{
						shop_item.locked_new = true;
						PlayerPrefs.SetInt(shop_item.button_name + "_unlocked5", 1);
					}
				}
			}
		}
		
		// posun shop pokud existuje banner
		if (globals.s_ads_enabled)
			PlatformUtils.GuiAdsOffset();
		
		// Clears the selection and scroll inertia so the list opens at the top-left item.
		InitShopSelect();	
	}
	
	/// <summary>
	/// Resetting m_prev_time stops the first frame delta from covering the whole time the shop was
	/// closed.
	/// </summary>
	public virtual void InitShopSelect()
	{
		s_shop_selected_item_ix = -1;

		m_list_mouse_down = false;
		m_list_scrolling = false;
		m_list_wait_button_up = false;
		m_list_scroll_speed = 0;
		// Without this reset, the smoothed time_delta in GUIShop would start from a huge gap and
		// throw the inertia off.
		m_prev_time = Time.realtimeSinceStartup;
		m_prev_time_delta = 0;

		m_select_item_row = 0;
		m_select_item_column = 0;
	}
	
	/// <summary>
	/// Draws one pass of the shop for the current IMGUI event and handles scrolling, keyboard
	/// navigation, buying and Back. Only the final mouse-up branch yields; everything else finishes
	/// within the calling OnGUI.
	/// </summary>
	public virtual IEnumerator GUIShop ()
	{
		bool is_special_weapon = false;
		Color prev_color = GUI.color;

		// Two full-screen boxes sit under the 320x480 panel and background.
		GUI.Box(PlatformUtils.GuiRectFull(), " ");
		GUI.Box(PlatformUtils.GuiRectFull(), " ");

		GUI.Box(PlatformUtils.GuiRect(-4, -3, 326, 486), string.Empty, "box_2_empty");
		GUI.DrawTexture(!PlatformUtils.IsLandscape() ? PlatformUtils.GuiRect(0, 0, 320, 480) : PlatformUtils.GuiRectFull(), shop_background);
		
		// event - zacatek klik
		int screen_pos_y = (int)(PlatformUtils.GetScreenHeight() - Input.mousePosition.y);
		// Content height and visible height of the item list. The list band on screen starts at y
		// 130.
		int max_scroll_pos_y = 200;
		int scroll_height = 278;
		
		// Any press stops inertia. The press starts a drag only if it lands inside the list band,
		// 130 to 408 pixels from the top.
		if (Event.current.type == EventType.MouseDown)
		{
			// A debug-only tap within 60 pixels of the top adds 1000 coins.
			if (globals.s_debug && screen_pos_y < 60f)
				player_controller.s_player_coins += 1000;

			// Marks that this press only stopped a moving list.
			if (m_list_scroll_speed != 0)
				m_list_wait_button_up = true;
			
			m_list_scroll_speed = 0;
			m_list_scrolling = false;
			
			// screen_pos_y is flipped from Input's bottom-up coordinates into top-down GUI
			// coordinates.
			if (screen_pos_y > 130 && screen_pos_y < 130 + scroll_height)
			{
				m_list_mouse_down = true;
				m_list_prev_mouse_pos_y = screen_pos_y;
				m_list_start_mouse_pos_y = screen_pos_y;
			}
		}

		// Scroll physics runs only on Repaint, which happens once per frame, so each step uses one
		// frame's time.
		if (Event.current.type == EventType.Repaint)
		{
			// Keeps 90% of this frame's time and 10% of the previous delta, smoothing out uneven
			// frame times.
			float time_delta = Mathf.Lerp(Time.realtimeSinceStartup - m_prev_time, m_prev_time_delta, 0.1f);
			m_prev_time = Time.realtimeSinceStartup;
			m_prev_time_delta = time_delta;
			
			if (m_list_mouse_down)
			{
				// A press only becomes a drag once it moves more than 8 pixels from where it
				// started, so taps can still select buttons.
				if (!m_list_scrolling && Mathf.Abs(m_list_start_mouse_pos_y - screen_pos_y) > 8)
					m_list_scrolling = true;

				if (m_list_scrolling)
				{
					// The offset moves opposite to the finger movement. The speed is smoothed
					// toward pixels per second with weight 0.2, to be used for inertia after
					// release.
					int scroll_delta = screen_pos_y - m_list_prev_mouse_pos_y;
					m_list_scroll_pos.y -= scroll_delta;
					m_list_prev_mouse_pos_y = screen_pos_y;

					// Guards against dividing by a zero frame time.
					if (time_delta != 0)
						m_list_scroll_speed = Mathf.Lerp(m_list_scroll_speed, scroll_delta / time_delta, 0.2f);
				}
			}
			
			if (!m_list_mouse_down && m_list_scroll_speed != 0)
			{
				// Inertia: each frame moves about speed times time_delta, blended 80% toward the
				// new value from the previous shift.
				float shift_delta = Mathf.Lerp(m_prev_shift_delta, m_list_scroll_speed * time_delta, 0.8f);
				m_prev_shift_delta = shift_delta;
				m_list_scroll_pos.y -= shift_delta;
				
				// Speed shrinks by time_delta of itself each frame. For example, 300 px/s at 0.02
				// s becomes 294, and below 6 px/s it stops.
				m_list_scroll_speed -= 1f * m_list_scroll_speed * time_delta;
				
				if (Mathf.Abs(m_list_scroll_speed) < 6)
					m_list_scroll_speed = 0;
			}

			// Clamps the offset against 0 and against content height minus view height (200 - 278
			// here). Speed is zeroed at either edge so inertia does not carry on.
			if (m_list_scroll_pos.y < 0)
			{
				m_list_scroll_pos.y = 0;
				m_list_scroll_speed = 0;
			}
			
			if (m_list_scroll_pos.y > max_scroll_pos_y - scroll_height)
			{
				m_list_scroll_pos.y = max_scroll_pos_y - scroll_height;
				m_list_scroll_speed = 0;
			}
		}
		
		// The value BeginScrollView returns is discarded, so the offset changes only through the
		// drag and inertia code above.
		GUI.BeginScrollView(PlatformUtils.GuiRect(0, 132, 320, scroll_height), m_list_scroll_pos, PlatformUtils.GuiRect(0, 0, 300, max_scroll_pos_y));
		int item_row = 0;

		
		// Only one arrow key is handled per pass. The cursor stays within columns 0 to 1 and rows
		// 0 to 4, matching the ten buttons below.
		if (m_gui_my.GetKeyDown(KeyCode.LeftArrow) && m_select_item_column > 0)
			--m_select_item_column;
		
		else if (m_gui_my.GetKeyDown(KeyCode.RightArrow) && m_select_item_column < 1)
			++m_select_item_column;
		
		else if (m_gui_my.GetKeyDown(KeyCode.DownArrow) && m_select_item_row < 4)
			++m_select_item_row;
		
		else if (m_gui_my.GetKeyDown(KeyCode.UpArrow) && m_select_item_row > 0)
			--m_select_item_row;
		
		// Each call passes a catalog slot and the player's current level for it. The order of
		// calls sets the grid cell of each slot, and slot 1 is drawn first, so it gets the default
		// selection.
		ShowItemButton(1, 				player_controller.s_instance.weapon_upgrade,						item_row, 0);
		ShowItemButton(2, 				player_controller.s_instance.weapon_upgrade_2, 						item_row, 1);
		item_row++;
		
		ShowItemButton(3, 				player_controller.s_instance.weapon_upgrade_3, 						item_row, 0);
		ShowItemButton(4, 				player_controller.s_instance.weapon_upgrade_turret, 				item_row, 1);
		item_row++;
		
		ShowItemButton(5,			player_controller.s_instance.weapon_upgrade_side_planes,			item_row, 0);
		ShowItemButton(6,			player_controller.s_instance.lifes_cnt - 1,							item_row, 1);
		item_row++;
		
		// Special weapon slots map to special_weapons indices in a fixed way: 7 to 0, 9 to 2, 8 to
		// 3 and 10 to 1.
		ShowItemButton(7,			player_controller.s_instance.special_weapons[0].upgrade,		item_row, 0);
		ShowItemButton(9,			player_controller.s_instance.special_weapons[2].upgrade,		item_row, 1);
		item_row++;
		
		ShowItemButton(8,				player_controller.s_instance.special_weapons[3].upgrade,		item_row, 0);
		ShowItemButton(10,		player_controller.s_instance.special_weapons[1].upgrade,	item_row, 1);
		
		GUI.EndScrollView();
		
		// DRAW ITEM DESCRIPTION
		if (s_shop_selected_item_ix != -1)
		{
			// Reads the entry chosen by the grid above in this same pass.
			ShopData shop_item = s_shop_data[s_shop_selected_item_ix] as ShopData;
			
			if (shop_item.locked)
				GUI.DrawTexture(PlatformUtils.GuiRect(12, 6, 120, 120), shop_locked);
			else if (shop_item.item_texture)
				GUI.DrawTexture(PlatformUtils.GuiRect(10, 4, 125, 125), shop_item.item_texture);

			GUI.color = new Color(0.3f, 0.2f, 0, 1);
			GUIMy.Label(PlatformUtils.GuiRect(134, 6, 118, 40), !shop_item.locked ? shop_item.item_name : "Locked", "text_small");
			
			GUI.color = Color.black;
			GUIMy.Label(PlatformUtils.GuiRect(138, 38, 170, 60), !shop_item.locked ? shop_item.description : shop_item.locked_description, "text_small");
			GUI.color = prev_color;

			if (m_buy_enabled)
				GUI.Label(PlatformUtils.GuiRect(265, 3, 50, 20), shop_item.price.ToString(), "text_small_666");
			
			if (shop_item.locked)
			{
				GUI.DrawTexture(PlatformUtils.GuiRect(139, 106, 174, 22), shop_locked_progress);
				// The dark strip covers the part not yet earned. For example, progress 0.4 starts
				// it at 139 + 69.6 with width 104.4.
				GUI.DrawTexture(PlatformUtils.GuiRect(139 + shop_item.unlock_progress * 174, 106, 174 * (1f - shop_item.unlock_progress), 22), shop_locked_dark);
				
				globals.ShadowTextSmall(PlatformUtils.GuiRect(139, 106, 174, 22), (globals.s_stats_overall_killed[(int)shop_item.locked_condition_enemy]).ToString() + " / " + (shop_item.locked_condition_cnt).ToString(), new Color(1, 1, 1, 1), eTextAlign.TA_CENTER);
			}
			else
			{
				// details pod itemem
				int icon_size = (shop_item.weapon_slot == 1 ? 11 : 16);
				// Cannon stars are 11 pixels so all 15 levels (0 to 14) fit the 174-pixel strip;
				// other slots use 16 pixels.
				int icon_offset_y = (shop_item.weapon_slot == 1 ? 2 : 0);				

				// Special weapon slots are 7 to 10. For them, bombs and side planes, the first
				// star is tinted red to mark the base purchase.
				is_special_weapon = shop_item.weapon_slot == 7 || shop_item.weapon_slot == 8 || shop_item.weapon_slot == 9 || shop_item.weapon_slot == 10;
				bool red_first_star = is_special_weapon || shop_item.weapon_slot == 5 || shop_item.weapon_slot == 2;

				// When buying is possible, the selected entry is the next level, so the owned
				// level is one less. For example, owning cannon level 3 with entry 4 selected
				// gives bright stars 0 to 3 and dim stars 4 to 14.
				int act_update = m_buy_enabled ? shop_item.weapon_update - 1 : shop_item.weapon_update;
				
				for (int upd_i=0; upd_i <= act_update; ++upd_i)
				{
					GUI.color = red_first_star && upd_i == 0 ? new Color(1, 0.5f, 0.5f, 1) : new Color(1, 1, 1, 1);
					GUI.DrawTexture(PlatformUtils.GuiRect(144 + upd_i * icon_size, 109 + icon_offset_y, icon_size, icon_size), shop_star);
				}
								
				for (int upd_i=act_update + 1; upd_i <= shop_item.max_update; ++upd_i)
				{
					GUI.color = red_first_star && upd_i == 0 ? new Color(0.5f, 0.25f, 0.25f, 1) : new Color(0.5f, 0.5f, 0.5f, 1);				
					GUI.DrawTexture(PlatformUtils.GuiRect(144 + upd_i * icon_size, 109 + icon_offset_y, icon_size, icon_size), shop_star);					
				}
				
				GUI.color = prev_color;
			}
			
			GUI.Label(PlatformUtils.GuiRect(80, 396, 180, 50), player_controller.s_player_coins.ToString(), "text_small_666");
			
			// Buy is clickable only when the player can afford the item and ShowItemButton allowed
			// buying for the selection.
			GUI.enabled = (shop_item.price <= player_controller.s_player_coins && m_buy_enabled);
			
			if (m_gui_my.ButtonAccept(PlatformUtils.GuiRect(180, 430, 120, 50), "Buy") && m_state == (int)EShopStates.SHOP_STATE_GUI)
			{
				player_controller.s_player_coins -= shop_item.price;

				// Buying a special weapon's base entry grants level 2 straight away. The index
				// moves two entries here plus one more below, so the next entry shown for that
				// slot follows level 2.
				if (is_special_weapon && shop_item.weapon_update == 0)
				{
					player_controller.s_instance.UpdateWeaponsFromShop(shop_item.weapon_slot, shop_item.weapon_update + 2);	// upgrades + ammo
					s_shop_selected_item_ix += 2;
				}
				else
					player_controller.s_instance.UpdateWeaponsFromShop(shop_item.weapon_slot, shop_item.weapon_update);
				
				// Entries are consecutive per slot, so the next index is the next level. At
				// max_update the selection stays on the final "Full" entry.
				if (shop_item.weapon_update < shop_item.max_update)
					++s_shop_selected_item_ix;
				
				// Stays false until the next ShowItemButton pass reassesses the new selection.
				m_buy_enabled = false;
			}
			GUI.enabled = true;
		}
		
		// Back starts the fade-out, and OnGUI takes it from there to the final close.
		if (m_gui_my.ButtonCancel(PlatformUtils.GuiRect(20, 430, 120, 50), "Back") && m_state == (int)EShopStates.SHOP_STATE_GUI)
		{
			AdsUtils.HideAds();

			m_state = (int)EShopStates.SHOP_STATE_FADE_OUT;
			m_fade_in_start_time = Time.realtimeSinceStartup;
		}

		// event - konec klik
		if (Input.GetMouseButtonUp(0) && m_list_mouse_down)
		{
			// Cleared here so only one of the several IMGUI calls in this frame handles the
			// release.
			m_list_mouse_down = false;
			
			// Resumes one frame later to clear the flag, after the releasing frame's events are
			// done.
			yield return null;
			
			m_list_wait_button_up = false;
		}
	}
	
	/// <summary>
	/// Draws the button for one slot at grid cell (_row, _col). It scans the catalog for the entry
	/// that is the next level above _act_update, or the slot's final entry once _act_update reaches
	/// max_update. It also updates the selection and m_buy_enabled when that entry is selected.
	/// </summary>
	public virtual void ShowItemButton(int _shop_item_slot, int _act_update, int _row, int _col)
	{
		ShopData shop_item = null;
		Color prev_color = GUI.color;

		// A linear scan over the whole catalog on every call.
		for (int data_i=0; data_i < s_shop_data.length; ++data_i)
		{
			shop_item = s_shop_data[data_i] as ShopData;
			
			if (shop_item.weapon_slot == _shop_item_slot)
			{				
				// For example, cannon level 3 matches entry update 4. Cannon level 14 with max 14
				// matches the final entry and shows "Full".
				if (shop_item.weapon_update == _act_update + 1 || (shop_item.max_update == shop_item.weapon_update && shop_item.weapon_update == _act_update))
				{
					// With no selection yet, the first button drawn becomes selected. After
					// InitShopSelect that is slot 1 at the top-left.
					if (s_shop_selected_item_ix == -1)
						s_shop_selected_item_ix = data_i;
					
					// Greyed out when fully upgraded, too expensive, locked or restricted by plane
					// model. Clicks still select it.
					if (shop_item.weapon_update == _act_update)
						GUI.color = new Color(0.75f, 0.75f, 0.75f, 1);
					else if (shop_item.price > player_controller.s_player_coins || shop_item.locked || (shop_item.weapon_slot == 9 && player_controller.s_plane_model_ix == 2))
						GUI.color = new Color(0.75f, 0.75f, 0.75f, 1);
					
					if (GUIMy.ButtonStatic(PlatformUtils.GuiRect(6 + _col * 153, 56 * _row, 160, 60), !shop_item.locked ? shop_item.button_name : shop_item.locked_button_name, s_shop_selected_item_ix != data_i ? "button_small_left" : "button_small_left_selected"))
					{
						if (m_state == (int)EShopStates.SHOP_STATE_GUI)
						{
							s_shop_selected_item_ix = data_i;
							m_select_item_row = _row;
							m_select_item_column = _col;
						}
					}
					else if (m_state == (int)EShopStates.SHOP_STATE_GUI)
					{
						// Keyboard navigation: while the cursor is on this cell, its entry becomes
						// the selection.
						if (s_shop_selected_item_ix != data_i && m_select_item_row == _row && m_select_item_column == _col)
							s_shop_selected_item_ix = data_i;
					}
					
					if (shop_item.locked || (shop_item.weapon_slot == 9 && player_controller.s_plane_model_ix == 2))
						GUI.DrawTexture(PlatformUtils.GuiRect(134 + _col * 153, 19 + 56 * _row, 24, 24), shop_locked);
					else
					{
						if (shop_item.locked_new)
							GUI.DrawTexture(PlatformUtils.GuiRect(136 + _col * 153, 28 + 56 * _row, 20, 20), shop_new);
						else if (shop_item.weapon_slot < shop_icons.Length && shop_icons[shop_item.weapon_slot])
							GUI.DrawTexture(PlatformUtils.GuiRect(136 + _col * 153, 28 + 56 * _row, 20, 20), shop_icons[shop_item.weapon_slot]);
						
						if (_act_update < shop_item.max_update)
							globals.ShadowTextSmall(PlatformUtils.GuiRect(116 + _col * 153, 8 + 56 * _row, 44, 20), shop_item.price.ToString(), new Color(1.2f, 1.2f, 1.2f, 1), eTextAlign.TA_RIGHT, false);
						else globals.ShadowTextSmall(PlatformUtils.GuiRect(114 + _col * 153, 8 + 56 * _row, 48, 20), "Full", new Color(1.0f, 0.732f, 0.264f, 1), eTextAlign.TA_RIGHT);
					}

					GUI.color = prev_color;
					
					// Buying is allowed only below max level, when not locked, and not for slot 9
					// while s_plane_model_ix is 2. Price is checked separately through GUI.enabled
					// in GUIShop.
					if (s_shop_selected_item_ix == data_i)
						m_buy_enabled = _act_update < shop_item.max_update && !shop_item.locked && !(shop_item.weapon_slot == 9 && player_controller.s_plane_model_ix == 2);
					
					// The final entry is the last of its slot, so the scan can stop once it has
					// been drawn.
					if (shop_item.max_update == shop_item.weapon_update && shop_item.weapon_update == _act_update)
						return;
				}
			}
		}
	}
}
