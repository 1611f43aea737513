// Stand-in for the Google Mobile Ads script the game wraps: logs each request and keeps the banner and interstitial state.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	public bool initialized;
	public bool bannerShown;
	public bool interstitialLoaded;
	public int interstitialsShown;

	public void Init()
	{
		initialized = true;
		Debug.Log("Ads: init");
	}

	public void RequestInterstitialAd()
	{
		interstitialLoaded = true;
		Debug.Log("Ads: interstitial requested");
	}

	public void ShowInterstitialAd()
	{
		if (!interstitialLoaded)
		{
			Debug.Log("Ads: no interstitial loaded");
			return;
		}
		interstitialLoaded = false;
		interstitialsShown++;
		Debug.Log("Ads: interstitial shown");
	}

	public void DestroyInterstitialAd()
	{
		interstitialLoaded = false;
		Debug.Log("Ads: interstitial destroyed");
	}

	public void ShowBannerAd()
	{
		bannerShown = true;
		Debug.Log("Ads: banner shown");
	}

	public void HideBannerAd()
	{
		bannerShown = false;
		Debug.Log("Ads: banner hidden");
	}
}
