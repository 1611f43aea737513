/*
 * Singleton wrapper around the mobile ads script in which every call does nothing while isExecute
 * is false. Show requests also check the NO_ADS purchase and the saved PlayerReputation value. Ads
 * are shown only at reputation 8 or more. Below that, or once NO_ADS is bought, a banner request
 * hides the banner and an interstitial request destroys the interstitial instead.
 */
using UnityEngine;
using SIS;

public class AdManager : MonoBehaviour {

	public static AdManager instance;
	public GoogleMobileAdsDemoScript gmaDemoScript;

	public bool isExecute = true;

	/// <summary>
	/// The first instance survives scene loads, and any later copy destroys its own GameObject, so
	/// instance stays on the first one.
	/// </summary>
	void Awake () {
		if ((instance == null))
		{
			instance = this;
			DontDestroyOnLoad(instance.gameObject);
		}
		else
		{
			GameObject.Destroy(gameObject);
		}
	}

	public void Init()
	{
		if(isExecute)
		{
			//Disable adsTrigger
			if(!DBManager.isPurchased(TeltaVex.MasterGameManager.instance.NO_ADS))
			{

				if(gmaDemoScript != null){
					gmaDemoScript.Init();
				}
			}
			//AdSense
			int adSenseLevel = DBManager.GetPlayerData("PlayerReputation").AsInt;
			// Reputation 7 or less hides the banner at startup even when NO_ADS is not owned,
			// matching the threshold of 8 used by the show methods.
			if(adSenseLevel <= 7)
			{
				HideBannerAd();
			}
		}
	}

	public void RequestInterstitialAd()
	{
		if(isExecute)
		{
			//Disable adsTrigger
			if(!DBManager.isPurchased(TeltaVex.MasterGameManager.instance.NO_ADS))
			{
		
				if(gmaDemoScript != null){
					// Only NO_ADS is checked here, not reputation, so a request can be made that
					// ShowInterstitialAd later refuses.
					gmaDemoScript.RequestInterstitialAd();
				}
			}
		}
	}

	public void ShowBannerAd()
	{
		if(isExecute)
		{
			//Disable
			if(!DBManager.isPurchased(TeltaVex.MasterGameManager.instance.NO_ADS))
			{
				//AdSense
				int adSenseLevel = DBManager.GetPlayerData("PlayerReputation").AsInt;
				if(adSenseLevel >= 8)
				{
					if(gmaDemoScript != null){
						gmaDemoScript.ShowBannerAd();
					}
				}
				else
				{
					HideBannerAd();
				}
			}
			else
			{
				HideBannerAd();
			}
		}
	}

	public void HideBannerAd()
	{
		if(isExecute)
		{
			if(gmaDemoScript != null){
				gmaDemoScript.HideBannerAd();
			}
		}
	}

	public void ShowInterstitialAd()
	{
		if(isExecute)
		{
			//Disable adsTrigger
			if(!DBManager.isPurchased(TeltaVex.MasterGameManager.instance.NO_ADS))
			{
				//AdSense
				int adSenseLevel = DBManager.GetPlayerData("PlayerReputation").AsInt;
				if(adSenseLevel >= 8)
				{
					if(gmaDemoScript != null){
						gmaDemoScript.ShowInterstitialAd();

						// pre-request
						RequestInterstitialAd();
					}
				}
				else
				{
					DestroyInterstitialAd();
				}
			}
			else
			{
				DestroyInterstitialAd();
			}
		}
	}

	public void DestroyInterstitialAd()
	{
		if(isExecute)
		{
			if(gmaDemoScript != null){
				gmaDemoScript.DestroyInterstitialAd();
			}
		}
	}
}
