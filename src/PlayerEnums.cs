// Enums of the player's plane, controls and HUD used by player_controller.cs:
// eSpecialWeaponType, eWeaponsSlot, eControlType, eButtonLayout.
using UnityEngine;

// Special weapon kind; indexes player_controller.special_weapons / special_weapons_slots (arrays of 7).
// Pinned: BonusManager.cs reads special_weapons[0] timewarp, [1] rockets, [2] lighting, [3] shield,
// gui_gameplay.cs reads the same indices for the shop, and player_controller's Xperia slot_ix needs TIMEWARP/ROCKETS at 0/1.
public enum eSpecialWeaponType
{
	SW_TIMEWARP = 0,
	SW_ROCKETS = 1,
	SW_LIGHTING = 2,
	SW_SHIELD = 3
}

// Shop item slot (ShopData.weapon_slot), switched on by player_controller.UpdateWeaponsFromShop.
// Pinned by the slot numbers gui_shop (gui_gameplay.cs) gives each item: 1 Cannon, 2 Bomb, 3 Homing Rockets, 4 Turret,
// 5 Side Planes, 6 Extra Life, 7 TimeWarp, 8 Shield, 9 Lightning, 10 Super Rockets.
public enum eWeaponsSlot
{
	SLOT_WEAPON_UPGRADE = 1,
	SLOT_WEAPON_UPGRADE_2 = 2,
	SLOT_WEAPON_UPGRADE_3 = 3,
	SLOT_WEAPON_UPGRADE_TURRET = 4,
	SLOT_WEAPON_UPGRADE_SIDE_PLANES = 5,
	SLOT_LIFES_SHOP = 6,
	SLOT_SW_WARP_UPGRADE = 7,
	SLOT_SW_POWER_UPCARD_UPGRADE = 8,
	SLOT_SW_BOMB_UPGRADE = 9,
	SLOT_SW_ROCKETS_UPGRADE = 10
}

// Control scheme (player_controller.s_controlls_type, PlayerPrefs "controlls_type"); indexes a float[4].
// Pinned by gui_settings.cs: grid "Touch" -> 0, "Relative Touch" -> 2, "Tilt" -> 1, "Joypad" -> 3;
// type 1 shows the tilt calibration, type 2 the touch sensitivity, Xperia defaults to 2 "Touch Relative".
public enum eControlType
{
	SIT_TOUCH = 0,
	SIT_TILT = 1,
	SIT_RELATIVE = 2,
	SIT_JOYSTICK = 3
}

// Placement of the special weapon buttons (gui_settings.s_buttons_layout 0..4, cast to this type).
// Pinned by the layout icons of gui_settings.GUIButtonLayout: 0 bottom middle, 1 top left, 2 bottom left, 3 top right, 4 bottom right.
public enum eButtonLayout
{
	BL_MID = 0,
	BL_LEFT = 1,
	BL_LEFT_DOWN = 2,
	BL_RIGHT = 3,
	BL_RIGHT_DOWN = 4
}
