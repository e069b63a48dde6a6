/*
 * Game-over screen for a level. Awake adds a GUIMy helper, applies the saved music volume to the
 * "Music" object, may swap in a texture loaded from disc, and shows ads. OnGUI draws the
 * full-screen texture and two buttons, and a button press hides ads and sets one flag. On later
 * OnGUI calls that flag restores normal time and leaves, either to level 1 or to the last
 * checkpoint.
 */
using UnityEngine;

//////////////////////////////////////////////////
// gui_game_over_level.cs
//
// summary:	start game over level screens gui 
//////////////////////////////////////////////////
[System.Serializable]
public class gui_game_over_level : MonoBehaviour {

  public GUISkin mySkin;
  public Texture gui_game_over_texture;
  
  private bool m_load_main_menu = false;
  private bool m_retry = false;
  private GUIMy m_gui_my;

  public void Awake()
  {
    // The helper must exist before OnGUI calls BeginKeys and Button.
    m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;

    // Full volume is used when no saved value exists.
    float volume = 1.0f;
    if (PlayerPrefs.HasKey("music_volume"))
      volume = PlayerPrefs.GetFloat("music_volume");

    GameObject music_obj = GameObject.Find("Music");
    AudioSource music = (music_obj != null ? music_obj.audio : null);
    if (music)
    {
      music.ignoreListenerVolume = true;
      music.volume = volume;
      // Setting both distances to 20000 keeps distance attenuation from lowering the music within
      // that range.
      music.minDistance = 20000;
      music.maxDistance = 20000;
    }
    
    // load from disc if chinese or landscape
    if (globals.s_chinese_version || PlatformUtils.IsLandscape())
    {
      Texture tex = GUIMy.LoadGUITexture(gui_game_over_texture.name);
      if (tex)
        gui_game_over_texture = tex;
    }

    AdsUtils.ShowAds();
    AdsUtils.RequestFreshAd();
  }
  
  public void OnGUI() 
  {
    GUI.skin = mySkin;
    GUI.Label(PlatformUtils.GuiRect(160,240,20,20),".");

    if (gui_game_over_texture)
      GUI.DrawTexture(PlatformUtils.GuiRectFull(), gui_game_over_texture, ScaleMode.StretchToFill, false);
    
    if (m_load_main_menu)
    {
      globals.ShadowTextSmall(PlatformUtils.GuiRect(100,400,120,50),"Loading...",new Color(2,2,2,1));
      // Restores normal time before leaving, so the next level does not inherit whatever scale the
      // game left.
      Time.timeScale = 1.0f;
      
      if (globals.s_chinese_version)
      {
        // Dropping the reference lets UnloadUnusedAssets free the texture.
        gui_game_over_texture = null;
        Resources.UnloadUnusedAssets();
      }
      
      Application.LoadLevel(1);        
    } else
    if (m_retry)
    {
      Time.timeScale = 1.0f;
      
      if (globals.s_chinese_version)
      {
        gui_game_over_texture = null;
        Resources.UnloadUnusedAssets();
      }
      
      globals.LoadCheckpointAndLevel();
    }
    else
    {
      m_gui_my.BeginKeys();

      if (m_gui_my.Button(PlatformUtils.GuiRect(50,350,220,50),"Retry"))
      {
        AdsUtils.HideAds();
      	m_retry = true;
      }
      
      if (m_gui_my.Button(PlatformUtils.GuiRect(50,(400+20),220,50),"Exit to menu"))
      {
        AdsUtils.HideAds();
      	m_load_main_menu = true;
      }
      
      m_gui_my.EndKeys();
    }
  }

} // end of script
