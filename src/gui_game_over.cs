/*
 * Awake registers the instance and hides its object; once activated, its OnGUI resets the time
 * scale and loads the game-over level.
 */
using UnityEngine;
 
public class gui_game_over : MonoBehaviour {

	public GUISkin mySkin;
	public static gui_game_over s_instance;
	 
	public void Awake ()
	{
		s_instance = this;
		gameObject.active = false;
	}
	
	public void OnGUI()
	{
		GUI.skin = mySkin; 
		Time.timeScale = 1;
		globals.LoadLevelMy(globals.s_gameover_level_ix ,false);
	}
 
}
