/*
 * Shows a sequence of full-screen splash images and then loads the next scene in build order. A
 * coroutine started in Awake advances the shared index `m_texture_ix` after each entry's show time
 * and sets the camera background. OnGUI draws whichever entry that index currently selects. The
 * array needs at least one entry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Permissions;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class SplashTextureInfo
{
	public Texture splash_texture;
	public float show_time = 5f;
	public Color background_color = new Color(0, 0, 0, 1);
	// Normal levels: Fit
	// Tutorials : Stretch to fill
	public ScaleMode scale_mode = ScaleMode.ScaleToFit;
}

[Serializable]
public class gui_splash_screen : MonoBehaviour
{
	public GUISkin mySkin;
	public SplashTextureInfo[] splash_textures;
	
	/// <summary>
	/// Written by the coroutine and read by OnGUI. It stays within 0..Length-1 because it only
	/// increments while below the last index.
	/// </summary>
	private int m_texture_ix = 0;

	public virtual void Awake()
	{
		StartCoroutine(ChangeTextureIxCR());
	}

	public virtual IEnumerator ChangeTextureIxCR()
	{
		while(true)
		{
			Camera.main.backgroundColor = splash_textures[m_texture_ix].background_color;
			// Example: with three entries of 5 s each, the index goes 0, 1, 2 at 0 s, 5 s and 10
			// s, and the level load is first requested at 15 s.
			yield return new WaitForSeconds(splash_textures[m_texture_ix].show_time);
			if(m_texture_ix < splash_textures.Length - 1)
				m_texture_ix++;
			else
				Application.LoadLevel(Application.loadedLevel + 1);
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = mySkin;

		// Assure that something is to be drawn to clean framebuffer
		GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20), ".");

		// Stretch-to-fill entries use the whole screen rect, while every other scale mode is
		// fitted into the 320x480 layout rect.
		GUI.DrawTexture(splash_textures[m_texture_ix].scale_mode != ScaleMode.StretchToFill ? PlatformUtils.GuiRect(0, 0, 320, 480) : PlatformUtils.GuiRectFull(),
			splash_textures[m_texture_ix].splash_texture, splash_textures[m_texture_ix].scale_mode, false);
	}

	public virtual void Main(){}
}
