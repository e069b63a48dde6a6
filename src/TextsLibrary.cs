// The game's UI texts: the TextID enum (ids of the info banner texts shown by player_controller.ShowInfoText)
// and TextsLibrary (the text of each TextID, and LocalizeText for English UI strings).
using UnityEngine;

// Stored as an int in scene data (triggered_events.show_info_text_id); indexes TextsLibrary.s_texts.
// TEXT_NONE (no banner) comes first. player_controller.ShowInfoText(TextID) drops ids below TEXT_TANK_LETS_ROLL
// in the Chinese build; nothing else pins the order.
public enum TextID
{
	TEXT_NONE = 0,
	TEXT_MISSION_COMPLETED,
	TEXT_TANK_LETS_ROLL
}

public static class TextsLibrary
{
	// text of each TextID, in TextID order
	public static string[] s_texts = new string[] {
		string.Empty,			// TEXT_NONE
		"Mission Completed",	// TEXT_MISSION_COMPLETED
		"Tank, Let's Roll"		// TEXT_TANK_LETS_ROLL
	};

	// Localized text of an English UI string. This build has no translation table, so the text is its own translation.
	public static string LocalizeText(string _text)
	{
		return _text;
	}
}
