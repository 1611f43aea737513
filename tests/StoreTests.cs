/*
 * Opens the store from the main menu on a fresh profile that may first receive a profile.json. The
 * tests click the buy, restore and exit buttons and check labels, button visibility, funds and the
 * saved data. Cash purchases are checked against their prices. Billing purchases depend on
 * BillingStandIn.paid, which one test sets and resets in a finally block.
 */
using System.IO;
using SIS;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class StoreTests
{
	// From the main menu to the store, on a profile that starts as the given JSON (none: a first run),
	// with what setup changes in the main menu.
	static void ToStore(string profile = null, System.Action setup = null)
	{
		string folder = TestHost.NewProfile();
		// The file is written before StartTo so the game reads it when it starts. Without one the
		// folder stays empty, as on a first run.
		if (profile != null)
			File.WriteAllText(Path.Combine(folder, "profile.json"), profile);
		TestHost.StartTo(folder, "MainMenu");
		// Setup runs after the main menu has loaded and before the store opens.
		if (setup != null)
			setup();
		Commands.Run("click ButtonStore");
		TestHost.RunTo("Store");
	}

	static string Text(string path)
	{
		return Engine.FindObject(path).GetComponent<UILabel>().text;
	}

	static bool Shown(string path)
	{
		// Uses activeInHierarchy, so an object under an inactive parent counts as hidden.
		return Engine.FindObject(path).activeInHierarchy;
	}

	[Fact]
	public void BuysAmmoAWeaponAndTheDroneForCashAndKeepsThem()
	{
		ToStore("{\"funds\":{\"cash\":5000}}");
		Assert.Equal("9x19mm (150 owned)", Text("9x19mm/title"));
		Assert.Equal("AK-47", Text("AK47/title"));

		Commands.Run("click 9x19mm/buyButton");
		Assert.Equal("Added 50 \"9x19mm ammo\" to your inventory.", Text("LabelMessage"));
		Commands.Run("click AK47/buyButton");
		Assert.Equal("AK47 purchased.", Text("LabelMessage"));
		Commands.Run("click Drone/buyButton");

		Assert.Equal("9x19mm (200 owned)", Text("9x19mm/title"));
		Assert.False(Shown("AK47/buyButton"));
		Assert.False(Shown("Drone/buyButton"));
		// Prices traced: 100 for a pack of 50 rounds, 1200 for the AK47, 2500 for the drone,
		// leaving 1200.
		Assert.Equal(5000 - 100 - 1200 - 2500, DBManager.GetFunds("cash"));
		DBManager.Load();
		Assert.Equal(200, DBManager.GetAmmoData("99000").AsInt);
		Assert.Equal("AK47", (string)DBManager.GetInventoryData("2100"));
		// Buying the drone is saved as miniMap = 1.
		Assert.Equal(1, DBManager.GetPlayerData("miniMap").AsInt);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void APackAddsOnlyUpToTheCarryLimitAndTheButtonHidesThere()
	{
		ToStore("{\"funds\":{\"cash\":1000}}", () => {
			DBManager.SetAmmoData("99000", new JSONData(280));
			// With 3 grenades already owned, the grenade button starts hidden.
			DBManager.SetAmmoData("100000", new JSONData(3));
		});
		Assert.True(Shown("9x19mm/buyButton"));
		Assert.False(Shown("Grenade/buyButton"));

		Commands.Run("click 9x19mm/buyButton");

		// A pack of 50 adds only 20 to 280 because of the cap at 300, and the button hides once
		// that cap is reached.
		Assert.Equal("Added 20 \"9x19mm ammo\" to your inventory.", Text("LabelMessage"));
		Assert.Equal("9x19mm (300 owned)", Text("9x19mm/title"));
		Assert.False(Shown("9x19mm/buyButton"));
		Assert.Equal(300, DBManager.GetAmmoData("99000").AsInt);
	}

	[Fact]
	public void NotEnoughCashFailsAndChangesNothing()
	{
		// 1199 is one short of the AK47's 1200.
		ToStore("{\"funds\":{\"cash\":1199}}");

		Commands.Run("click AK47/buyButton");

		Assert.Equal("Insufficient funds.", Text("LabelMessage"));
		Assert.Equal(1199, DBManager.GetFunds("cash"));
		Assert.False(DBManager.isPurchased("AK47"));
		Assert.True(DBManager.GetInventoryData("2100") == null);
		Assert.True(Shown("AK47/buyButton"));
	}

	[Theory]
	[InlineData("no_ads/buyButton", "Purchase failed: payment not completed.")]
	[InlineData("ButtonRestore", "Restore failed: payment not completed.")]
	public void BillingUnpaidRefusesAndGrantsNothing(string button, string message)
	{
		ToStore();

		Commands.Run("click " + button);

		Assert.Equal(message, Text("LabelMessage"));
		Assert.False(DBManager.isPurchased("no_ads"));
		Assert.Equal(0, DBManager.GetPlayerData("no_ads").AsInt);
		// The medkit stays locked while no_ads has not been bought.
		Assert.False(Shown("Medkit/buyButton"));
	}

	[Fact]
	public void NoAdsPaidHidesTheBannerAndUnlocksTheMedkit()
	{
		// The banner is shown when the store is entered on this profile.
		ToStore("{\"player\":{\"PlayerReputation\":8}}");
		GoogleMobileAdsDemoScript ads = AdManager.instance.gmaDemoScript;
		Assert.True(ads.bannerShown);
		Assert.False(Shown("Medkit/buyButton"));

		BillingStandIn.paid = true;
		try
		{
			Commands.Run("click no_ads/buyButton");
		}
		finally
		{
			// Reset in finally so the later tests see billing as unpaid even if the click throws.
			BillingStandIn.paid = false;
		}

		Assert.Equal("All ads now disabled.\nMedkits enabled.", Text("LabelMessage"));
		Assert.True(DBManager.isPurchased("no_ads"));
		Assert.False(ads.bannerShown);
		Assert.True(Shown("Medkit/buyButton"));
		Assert.False(Shown("no_ads/buyButton"));
	}

	[Theory]
	[InlineData("MainMenu", "Exit", "LoadingMainMenu")]
	[InlineData("Loadout", "BaCk", "LoadingLoadout")]
	public void ExitReturnsWhereTheStoreWasEnteredFrom(string checkpoint, string exitText, string next)
	{
		ToStore(null, () => DBManager.SetPlayerData("LastCheckpoint", new JSONData(checkpoint)));
		Assert.Equal(exitText, Text("LabelExit"));

		Commands.Run("click ButtonExit");

		Assert.Equal(next, Application.loadedLevelName);
	}
}
