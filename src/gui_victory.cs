/*
 * Awake stores the instance in a static field and deactivates the object. While the object is
 * active, every GUI pass resets time scale to 1 and loads the victory level index held in globals.
 */
using UnityEngine;
using System;
using System.Security.Permissions;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class gui_victory : MonoBehaviour
{
	public GUISkin mySkin;
	
	public static gui_victory s_instance;

	public virtual void Awake()
	{
		s_instance = this;

		gameObject.active = false;
	}

	public virtual void OnGUI()
	{
		GUI.skin = mySkin;

		Time.timeScale = 1;
		globals.LoadLevelMy(globals.s_victory_level_ix, false);
	}

	public virtual void Main(){}
}
