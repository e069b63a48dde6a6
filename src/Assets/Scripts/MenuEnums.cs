// Enums of the menu screens: eMenuType (gui_main_menu), eSettingsMenuType (gui_settings),
// ePauseMenuType (gui_pause_menu), eShopMenuType (gui_shop in gui_gameplay.cs). Private state only; plain order, first = start screen.
using UnityEngine;

public enum eMenuType
{
	MENU_MAINMENU = 0,
	MENU_MISSION_SELECT,
	MENU_SCORE,
	MENU_ACHIEVEMENTS,
	MENU_SETTINGS,
	MENU_ENTER_SCORE,
	MENU_HELP,
	MENU_INFO,
	MENU_DEBUG
}

public enum eSettingsMenuType
{
	SMT_MAIN = 0,
	SMT_CALIBRATION,
	SMT_BUTTON_LAYOUT
}

public enum ePauseMenuType
{
	PAUSE_MENU_MAIN = 0,
	PAUSE_MENU_SETTINGS,
	PAUSE_MENU_CONFIRM_EXIT
}

public enum eShopMenuType
{
	SHOP_MENU_MAIN = 0
}
