using UnityEngine;

[System.Serializable]
public class FontChange : MonoBehaviour
{

	public GUISkin mySkin;
	
	public virtual void Awake()
	{
		// for iphone version fonts are buildin, this is hack
		// for standalone use the "non-standard" fonts
		if( PlatformUtils.IsIPhoneOrIPad() || PlatformUtils.IsAndroid() )
		{
			// small resolution
			bool res_small = PlatformUtils.GetScreenHeight() <= 512;
			guiText.font = mySkin.GetStyle("text_small").font;
		}
	}
}
