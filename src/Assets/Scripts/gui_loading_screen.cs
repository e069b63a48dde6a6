/*
 * Loading screen that draws a texture and optional text, then on its sixth OnGUI call starts the
 * next level by build index. Awake may force landscape orientation on level 0 for one device and
 * swaps in a texture loaded from disc when needed.
 */
using UnityEngine;

//////////////////////////////////////////////////
// gui_loading_screen.cs
//
// summary:	shows a loading screen while next level is loading
//////////////////////////////////////////////////

[System.Serializable]
public class gui_loading_screen : MonoBehaviour 
{
  public GUISkin mySkin;
  public Texture loading_texture;
  public bool show_loading_text = true;
  public bool full_screen = true;

  /// <summary>
  /// Counts OnGUI calls so the level load starts only after the screen has been drawn a few times.
  /// </summary>
  private int frame_cnt = 0;
  
  public void Awake()
  {
    frame_cnt = 0;

	if (Application.loadedLevel == 0 && globals.IsSonyXperiaPlay() && PlayerPrefs.GetInt("xperia_screen_orientation", 0) == 0)
       Screen.orientation = ScreenOrientation.LandscapeLeft;

    // load from disc if chinese or landscape
    if (globals.s_chinese_version || PlatformUtils.IsLandscape())
    {
      Texture tex = GUIMy.LoadGUITexture(loading_texture.name);
      if (tex)
        loading_texture = tex;
	}

  }

  public void OnGUI() 
  {
    if (mySkin != null)
      GUI.skin = mySkin;

    if (loading_texture != null)
    {
      GUI.Label(PlatformUtils.GuiRect(160,240,20,20), ".");
      if (full_screen)
        GUI.DrawTexture(PlatformUtils.GuiRectFull(), loading_texture, ScaleMode.StretchToFill, false);
      else
        GUI.DrawTexture(PlatformUtils.GuiRect(0, 0, 320, 480), loading_texture, ScaleMode.ScaleToFit, false);
    }

    if (show_loading_text)
      if (!globals.s_chinese_version || !PlatformUtils.IsLandscape())
        globals.ShadowTextSmall(PlatformUtils.GuiRect(100,50,120,50),"Loading...",new Color(2,2,2,1));

    // Equality fires once, on the sixth call (counter values 0 through 5), since the counter keeps
    // rising.
    if (frame_cnt == 5)
    {
      if (globals.s_chinese_version)
      {
        loading_texture = null;
        Resources.UnloadUnusedAssets();
      }

      // Example: from level 2 this loads level 3.
      Application.LoadLevel(Application.loadedLevel+1);    
    }
    
    frame_cnt++;
  }

} // end of script
