/*
 * Static wrapper that lets AdMob calls through only when ads are enabled and the runtime is
 * Android, so InitAds must create the facade before ShowAds, RequestFreshAd or HideAds can do
 * anything.
 */
using UnityEngine;

public class AdsUtils : MonoBehaviour
{
    /// <summary>
    /// Set by ShowAds and cleared by HideAds; ShowAds acts only while it is false, and
    /// RequestFreshAd and HideAds only while it is true.
    /// </summary>
    public static bool s_ad_visible;

    public static AdMobFacade s_ad_mob_facade = null;

    public static void InitAds()
    {
        if ( globals.s_ads_enabled == false )
            return;

        // The null check makes repeat calls create and initialise the facade only once.
        if (Application.platform == RuntimePlatform.Android && s_ad_mob_facade == null)
        {          
            print( "InitAds()" );
            s_ad_mob_facade = new AdMobFacade();
            s_ad_mob_facade.InitAdMob();
        }
    }

    public static void ShowAds()
    {
        if ( globals.s_ads_enabled == false || s_ad_visible == true )
            return;

        if (Application.platform == RuntimePlatform.Android && s_ad_mob_facade != null)
        {
            print( "ShowAds()" );
            s_ad_mob_facade.ShowAds();
            s_ad_visible = true;
        }
    }

    public static void RequestFreshAd()
    {
        if ( globals.s_ads_enabled == false || s_ad_visible == false )
            return;

        if (Application.platform == RuntimePlatform.Android && s_ad_mob_facade != null)
        {
            print("RequestFreshAd()");
            s_ad_mob_facade.RequestFreshAd();
        }
    }

    public static void HideAds()
    {
        if ( globals.s_ads_enabled == false || s_ad_visible == false )
            return;

        if (Application.platform == RuntimePlatform.Android && s_ad_mob_facade != null)
        {
            print("HideAds()");
            s_ad_mob_facade.HideAds();
            s_ad_visible = false;
    }
    }
}
