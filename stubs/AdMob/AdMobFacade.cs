// Stand-in for the AdMob banner service behind AdsUtils (the Android AdMob bridge): it shows nothing and keeps
// whether a banner is shown.
using UnityEngine;

public class AdMobFacade
{
	public bool m_initialized = false;
	public bool m_ad_shown = false;
	public int m_requests = 0;

	public void InitAdMob()
	{
		m_initialized = true;
	}

	public void ShowAds()
	{
		m_ad_shown = true;
	}

	public void RequestFreshAd()
	{
		m_requests++;
	}

	public void HideAds()
	{
		m_ad_shown = false;
	}
}
