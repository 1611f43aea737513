using UnityEngine;
using TeltaVex;


/// <summary>
/// Main menu scene controller; Awake keeps the first instance in a static and destroys any later
/// copy, but unlike the persistent managers it is not kept across loads.
/// </summary>
public class MainMenuManager : MonoBehaviour 
{
	public static MainMenuManager instance;
	public UIButton buttonExit;
	public UIButton buttonQuickMission;
	public Mission quickMission;
	
	public UISlider sliderMusicVolume;
	public UISlider sliderSoundFXVolume;
	public UISlider sliderTouchSensitivity;
	public UIToggle checkboxVoiceFX;
	
	
	private AudioSource exampleSoundAudioSource;
	
	
	// when OnSoundVolumeChange is invoked the first time from enabling the Options Panel
	// set this to false so that the example sounds wont play, don't set to true till after the panel is shown once
	bool isPanelShowing = false;
	
	
	// Checks for showing AdMOB interstitial
	// true if coming from MissionSuccess page
	bool isComingFromMissionSuccess = false;
	
	
	
	
	void Awake ()
	{
		if (instance == null)
			instance = this;
		else
			Destroy(gameObject);
	}
	
	
	
	// Use this for initialization
	void Start () 
	{
		// Disable Multi-touch to prevent multi touch when firing and aiming
		Input.multiTouchEnabled = false;
		
		
		// Only disable these sliders/toggles for certain games, all go default on
		switch (MasterGameManager.instance.GetGameType())
		{
			case GameType.ShooterTopDown:
			case GameType.ShooterPlatformer:
			case GameType.RPGTopDown:
			case GameType.RPGPlatformer:
				sliderTouchSensitivity.enabled = false;
				NGUITools.SetActive(sliderTouchSensitivity.gameObject.transform.parent.gameObject, false);
			break;
		}
		
		
		
		// Set/Refresh options from what is in SIS database file
		LoadSavedOptions();
		
		// Load Player data
		Player.instance.Init();
		
		
		// Only show the quick mission once the player reputation is above 5
		if (Player.instance.GetPlayerReputation() > 5)
		{
			NGUITools.SetActive(buttonQuickMission.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(buttonQuickMission.gameObject, false);
		}
		
		
		
		// Check logic for showing AdMOB interstitial
		isComingFromMissionSuccess = false;
		// The cast assumes a "LastCheckpoint" entry exists; it is overwritten with "MainMenu" at
		// the end of Start, so only a scene that stores "MissionSuccess" before returning triggers
		// this branch.
		string sLastCheckpoint = (string)SIS.DBManager.GetPlayerData("LastCheckpoint");
		if (sLastCheckpoint.Equals("MissionSuccess"))
		{
			isComingFromMissionSuccess = true;
			
			
			
			// first check UniRate logic
			if (Player.instance.GetPlayerReputation() <= 7)
			{
				// 100% UniRate
				UniRate.Instance.LogEvent(true);
			}
			else if (Player.instance.GetPlayerReputation() >= 8 && Random.Range(0, 5) <= 1)
			{
				// 40% AdMOB
				AdManager.instance.ShowInterstitialAd();
			}
			else
			{
				// 60% UniRate
				UniRate.Instance.LogEvent(true);
			}
		}
		else if (Player.instance.GetPlayerReputation() >= 8 && Random.Range(0, 5) <= 1)
		{
			// only 40% of showing AdMOB if only coming off Restart of Mission, not coming off success
			AdManager.instance.ShowInterstitialAd();
		}
		// An interstitial is requested every time the menu starts, whether or not one was just
		// shown, so the next visit has one loaded.
		AdManager.instance.RequestInterstitialAd();// Request for next time ad
		
		AdManager.instance.ShowBannerAd();// Show banner ad at bottom
	
		
		
		// Save Last Checkpoint to 'MainMenu'
		SIS.DBManager.SetPlayerData("LastCheckpoint", new SimpleJSON.JSONData("MainMenu"));
	}
	
	
	
	/// <summary>
	/// Load/Refresh options from what is in SIS database file
	/// </summary>
	///
	void LoadSavedOptions ()
	{
		// Missing keys read through SimpleJSON's As accessors, so unset options come in as zero or
		// false.
		float fTempVolumeSFX = SIS.DBManager.GetPlayerData("VolumeSFX").AsFloat;
		float fTempVolumeMusic = SIS.DBManager.GetPlayerData("VolumeMusic").AsFloat;
		float fTempTouchSensitivity = SIS.DBManager.GetPlayerData("TouchSensitivity").AsFloat;
		bool bTempEnableVoice = SIS.DBManager.GetPlayerData("EnableVoice").AsBool;
		
		sliderSoundFXVolume.value = fTempVolumeSFX;
		sliderMusicVolume.value = fTempVolumeMusic;
		
		
		AudioManager.instance.SetVolumeSoundFX(fTempVolumeSFX);
		AudioManager.instance.SetVolumeMusic(fTempVolumeMusic);
		
		// The slider is disabled in Start for top-down and platformer game types; that happens
		// before this call, so their stored sensitivity is neither shown nor written back in
		// SerializeOptions.
		if (sliderTouchSensitivity.enabled)
		{
			sliderTouchSensitivity.value = fTempTouchSensitivity;
		}
		
		checkboxVoiceFX.value = bTempEnableVoice;
	}
	
	
	
	public void SoundChime ()
	{
		AudioManager.PlaySound("GlassHitScroll6");
	}
	
	
	
	
	public void LoadStore ()
	{
		SoundChime();
		
		LeavingSceneCleanup();
		
		Application.LoadLevel("LoadingStore");
	}
	
	
	public void LoadMissionMap ()
	{
		SoundChime();
		
		LeavingSceneCleanup();
		
		Application.LoadLevel("LoadingMissionMap");
	}
	
	/// <summary>
	/// The order matters: the mission is randomized and written to the save data before the scene
	/// changes, so the mission loader scene can read it.
	/// </summary>
	public void LoadQuickMission ()
	{
		SoundChime();
		
		quickMission.CreateQuickMission(Player.instance.GetPlayerReputation());
		quickMission.Serialize();
		LeavingSceneCleanup();
		Application.LoadLevel("LoadingMissionLoader");
	}
	
	public void RateGame ()
	{
		Application.OpenURL("market://details?id=com.teltavex.counterterror");
	}
	
	
	public void Exit ()
	{
		SoundChime();
		
		LeavingSceneCleanup();
		
		Application.Quit();
	}
	
	
	
	/// <summary>
	/// Sing clear all singletons that arent Don't Destroy on Load
	/// so we dont have to worry about
	/// too many Singleton Clearer scripts in a prefab being loaded from the previous Common folder prefab
	/// </summary>
	/// 
	void LeavingSceneCleanup ()
	{
		SingletonClearer.ClearSingletons();
	}
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// Serializes all options
	/// </summary>
	///
	public void SerializeOptions ()
	{
		SIS.DBManager.SetPlayerData("VolumeSFX", new SimpleJSON.JSONData(sliderSoundFXVolume.value));
		SIS.DBManager.SetPlayerData("VolumeMusic", new SimpleJSON.JSONData(sliderMusicVolume.value));
		
		
		if (sliderTouchSensitivity.enabled)
		{
			SIS.DBManager.SetPlayerData("TouchSensitivity", new SimpleJSON.JSONData(sliderTouchSensitivity.value));
		}
		
		
		SIS.DBManager.SetPlayerData("EnableVoice", new SimpleJSON.JSONData(checkboxVoiceFX.value));
		VoiceManager.instance.EnableVoice(checkboxVoiceFX.value);
		
		
		
		
	}
	
	public void OnMusicVolumeChange ()
	{
		AudioManager.instance.SetVolumeMusic(sliderMusicVolume.value);
	}
	
	
	/// <summary>
	/// The first call comes from NGUI enabling the panel at load; it only sets the flag, so the
	/// example sound starts playing from the second change on.
	/// </summary>
	public void OnSoundVolumeChange ()
	{
		AudioManager.instance.SetVolumeSoundFX(sliderSoundFXVolume.value);
		
		
		if (!isPanelShowing)
		{
			// this is the first time the panel is showing, from the NGUI enabling the panel at prefab load
			// set this to true so from now on the sounds can play whenever the panel is enabled
			isPanelShowing = true;
		}
		else
		{
			// only play sound when Panel is showing
			
			// Only play sound if the Listener AudioSource is not on already playing yet so they dont overlap from continually
			// clicking/adjusting the slider
			// check it null first so it has a chance to get instantiated
			if (exampleSoundAudioSource == null || !exampleSoundAudioSource.isPlaying)
			{
				// play a sound so they know the volume change
				exampleSoundAudioSource = AudioManager.PlaySound("exampleSoundVolume");
			}
		}
	}
}
