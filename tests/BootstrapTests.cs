/*
 * Starts the game on a new profile folder to the main menu and checks what a first run saves, from
 * the owned and equipped sidearm and starting ammo to sound and touch settings and the checkpoint,
 * with no error logged; a second start on the same folder must keep an edited value.
 */
using System.IO;
using SIS;
using UnityEngine;
using Xunit;

public class BootstrapTests
{
	[Fact]
	public void FirstRunWritesTheDefaultsAndEndsInTheMainMenu()
	{
		string folder = TestHost.NewProfile();
		TestHost.StartTo(folder, "MainMenu");

		DBManager.Load();
		Assert.True(DBManager.GetPlayerData("PlayedOnce").AsBool);
		Assert.True(DBManager.isPurchased("P226"));
		Assert.Equal("P226", (string)DBManager.GetInventoryData("1100"));
		Assert.Equal("P226", TestHost.Player("Sidearm"));
		Assert.Equal(150, DBManager.GetAmmoData("99000").AsInt);
		Assert.Equal(1f, DBManager.GetPlayerData("VolumeSFX").AsFloat);
		Assert.Equal(0.5f, DBManager.GetPlayerData("VolumeMusic").AsFloat);
		Assert.Equal(0.2f, DBManager.GetPlayerData("TouchSensitivity").AsFloat);
		Assert.True(DBManager.GetPlayerData("EnableVoice").AsBool);
		Assert.Equal("MainMenu", TestHost.Player("LastCheckpoint"));
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void SecondStartKeepsAChangedValue()
	{
		string folder = TestHost.NewProfile();
		TestHost.StartTo(folder, "MainMenu");
		DBManager.SetPlayerData("VolumeMusic", new SimpleJSON.JSONData(0.3f));

		// Same folder again: the 0.3 set above must survive rather than the 0.5 default coming
		// back.
		TestHost.StartTo(folder, "MainMenu");

		Assert.Equal(0.3f, DBManager.GetPlayerData("VolumeMusic").AsFloat);
		Assert.Equal(0.3f, Engine.FindObject("SliderMusicVolume").GetComponent<UISlider>().value);
	}
}
