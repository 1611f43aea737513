/*
 * Checks the main menu by running text commands against it and reading the scene, saved player
 * data and a log of every message written through Debug: options saved and shown again on the next
 * start, the example sound limit, the buttons to other scenes, rating and quitting, the quick
 * mission offered from reputation 6 and written to the profile, and the advert or rating request
 * on coming back. Each test gets its own instance, so the log starts empty and the handler swapped
 * in by the constructor is put back in Dispose.
 */
using System;
using System.Collections.Generic;
using SIS;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class MainMenuTests : IDisposable
{
	readonly List<string> log = new List<string>();
	/// <summary>
	/// The handler in place before this test, kept to forward messages to and to restore
	/// afterwards.
	/// </summary>
	readonly Action<LogType, string> consoleLog = Debug.logHandler;

	public MainMenuTests()
	{
		// Records the text and still passes it on, so console output is unchanged while the test
		// can search the log.
		Debug.logHandler = (type, text) => { log.Add(text); consoleLog(type, text); };
	}

	public void Dispose()
	{
		Debug.logHandler = consoleLog;
	}

	// A profile from a first run, with these player values, started again to the main menu.
	static string StartWith(string game, params (string key, JSONNode value)[] values)
	{
		string folder = TestHost.NewProfile();
		TestHost.StartTo(folder, "MainMenu", 0, game);
		foreach (var (key, value) in values)
			DBManager.SetPlayerData(key, value);
		// The second start reads the values set after the first run, as a returning player's menu
		// would.
		TestHost.StartTo(folder, "MainMenu", 0, game);
		return folder;
	}

	/// <summary>
	/// With tactical_STD the touch sensitivity slider is hidden, so its setting of 0.7 is not
	/// saved.
	/// </summary>
	[Theory]
	[InlineData(null, true)]
	[InlineData("tactical_STD", false)]
	public void OptionsAreSavedAndShownOnTheNextStart(string game, bool sensitivityShown)
	{
		string folder = StartWith(game);
		Assert.Equal(sensitivityShown, Engine.FindObject("TouchSensitivity").activeSelf);

		Commands.Run("set SliderMusicVolume 0.3");
		Commands.Run("set SliderTouchSensitivity 0.7");
		Commands.Run("set ToggleVoice off");
		Commands.Run("click ButtonSaveOptions");
		// The music volume changes on saving, before any restart.
		Assert.Equal(0.3f, SoundManager.GetVolumeMusic());

		TestHost.StartTo(folder, "MainMenu", 0, game);
		Assert.Equal(0.3f, Engine.FindObject("SliderMusicVolume").GetComponent<UISlider>().value);
		Assert.False(Engine.FindObject("ToggleVoice").GetComponent<UIToggle>().value);
		Assert.False(DBManager.GetPlayerData("EnableVoice").AsBool);
		// A hidden sensitivity slider is neither shown nor saved.
		Assert.Equal(sensitivityShown ? 0.7f : 0.2f, DBManager.GetPlayerData("TouchSensitivity").AsFloat);
	}

	[Fact]
	public void TheExampleSoundPlaysOnlyWhenTheLastOneHasEnded()
	{
		StartWith(null);

		Commands.Run("set SliderSoundFXVolume 0.5");
		Commands.Run("set SliderSoundFXVolume 0.6");
		Assert.Equal(0.6f, SoundManager.GetVolumeSFX());
		Commands.Run("wait 1");
		Commands.Run("set SliderSoundFXVolume 0.7");

		// Worked: 0.5 plays the sample, 0.6 comes while it still plays and is skipped, and after
		// the one-second wait 0.7 plays it again, making 2.
		Assert.Equal(2, log.FindAll(l => l == "SoundManager: play exampleSoundVolume").Count);
	}

	[Theory]
	[InlineData("ButtonStore", "Store")]
	[InlineData("ButtonMissionMap", "MissionMap")]
	public void AButtonLeadsToItsScene(string button, string scene)
	{
		StartWith(null);

		// Reaching the scene is the whole check; nothing else is asserted.
		Commands.Run("click " + button);

		TestHost.RunTo(scene);
	}

	[Fact]
	public void RateOpensTheStoreAndExitQuits()
	{
		StartWith(null);

		Commands.Run("click ButtonRate");
		// Opening the store shows only as a logged line, read back from the captured log; exit
		// sets the engine's quit flag.
		Assert.Contains("Application.OpenURL: market://details?id=com.teltavex.counterterror", log);
		Commands.Run("click ButtonExit");
		Assert.True(Engine.quit);
	}

	/// <summary>
	/// Reputation 5 keeps the quick mission button hidden and 6 shows it.
	/// </summary>
	[Theory]
	[InlineData(5, false)]
	[InlineData(6, true)]
	public void QuickMissionIsOfferedAboveReputationFive(int reputation, bool shown)
	{
		StartWith(null, ("PlayerReputation", new JSONData(reputation)));

		Assert.Equal(shown, Engine.FindObject("ButtonQuickMission").activeSelf);
	}

	[Fact]
	public void QuickMissionIsWrittenToTheProfileAndLoaded()
	{
		StartWith(null, ("PlayerReputation", new JSONData(6)));
		Mission mission = Engine.FindObject("QuickMission").GetComponent<Mission>();

		Commands.Run("click ButtonQuickMission");
		TestHost.RunTo("MissionLoader");

		// Each mission value saved for the loader must equal the one on the quick mission object
		// in the menu.
		Assert.Equal((int)mission.thisMissionType, DBManager.GetPlayerData("MissionType").AsInt);
		Assert.Equal((int)mission.thisResistance, DBManager.GetPlayerData("Resistance").AsInt);
		Assert.Equal(mission.thisMissionDuration, DBManager.GetPlayerData("MissionDuration").AsInt);
		Assert.Equal(mission.thisReward, DBManager.GetPlayerData("Reward").AsInt);
		Assert.Equal(mission.thisTimeBonus, DBManager.GetPlayerData("TimeBonus").AsInt);
		Assert.Equal(mission.thisReputationGain, DBManager.GetPlayerData("ReputationGain").AsInt);
		Assert.InRange(DBManager.GetPlayerData("ReputationRequired").AsInt, 1, 6);
		// Below reputation 10 only the training camp, and no type above the player's reputation.
		Assert.Equal((int)TerrainType.TrainingCamp, DBManager.GetPlayerData("Terrain").AsInt);
		Assert.DoesNotContain((MissionType)DBManager.GetPlayerData("MissionType").AsInt,
			new[] { MissionType.Espionage, MissionType.Assassination, MissionType.HostageRescue });
	}

	// Coming back to the menu (which requested an interstitial on the first visit); the 40% roll
	// Random.Range(0, 5) <= 1 draws 1 after seed ROLL_LOW and 2 after seed ROLL_HIGH.
	[Theory]
	[InlineData("MissionSuccess", 7, ROLL_LOW, 1, 0)]
	[InlineData("MissionSuccess", 8, ROLL_LOW, 0, 1)]
	[InlineData("MissionSuccess", 8, ROLL_HIGH, 1, 0)]
	[InlineData("MainMenu", 8, ROLL_LOW, 0, 1)]
	[InlineData("MainMenu", 8, ROLL_HIGH, 0, 0)]
	public void ComingBackShowsAnAdOrAsksForARating(string checkpoint, int reputation, int seed, int ratingEvents, int interstitials)
	{
		// Rows: after a mission success, reputation 7 asks for a rating and shows no advert, while
		// at 8 a passing roll shows the interstitial and a failing one asks for the rating
		// instead; from the main menu at 8 a passing roll shows the advert and a failing one does
		// nothing.
		StartWith(null, ("PlayerReputation", new JSONData(reputation)));
		DBManager.SetPlayerData("LastCheckpoint", new JSONData(checkpoint));
		// Taken before the trip, so only rating events from this return are compared.
		int events = UniRate.Instance.eventCount;
		UnityEngine.Random.seed = seed;

		Application.LoadLevel("LoadingMainMenu");
		TestHost.RunTo("LoadingMainMenu");
		TestHost.RunTo("MainMenu");

		Assert.Equal(ratingEvents, UniRate.Instance.eventCount - events);
		Assert.Equal(interstitials, AdManager.instance.gmaDemoScript.interstitialsShown);
		// Whatever checkpoint was set, arriving at the menu stores MainMenu again.
		Assert.Equal("MainMenu", TestHost.Player("LastCheckpoint"));
	}

	const int ROLL_LOW = 1, ROLL_HIGH = 9;

	/// <summary>
	/// Reputation 8 shows the banner and 7 does not; buying no_ads removes both the banner and the
	/// loaded interstitial.
	/// </summary>
	[Theory]
	[InlineData(8, false, true)]
	[InlineData(7, false, false)]
	[InlineData(8, true, false)]
	public void TheBannerShowsFromReputationEightUnlessAdsAreBought(int reputation, bool noAds, bool banner)
	{
		string folder = TestHost.NewProfile();
		TestHost.StartTo(folder, "MainMenu");
		DBManager.SetPlayerData("PlayerReputation", new JSONData(reputation));
		if (noAds)
			DBManager.SetToPurchased("no_ads");

		TestHost.StartTo(folder, "MainMenu");

		GoogleMobileAdsDemoScript ads = AdManager.instance.gmaDemoScript;
		Assert.Equal(banner, ads.bannerShown);
		Assert.Equal(!noAds, ads.interstitialLoaded);
	}
}
