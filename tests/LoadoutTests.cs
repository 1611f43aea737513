/*
 * Drives the Loadout scene and checks where owned and saved items end up: in storage slots, in
 * equipment slots, as shown models, and in the profile after the scene is left. StartLoadout
 * writes medkits, inventory and saved slots into a new profile once MainMenu has started, then
 * loads the scene through LoadingLoadout. The other helpers find objects by name and read their
 * state.
 */
using SIS;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class LoadoutTests
{
	// Inventory entries (item id, product id) of an AK47 and a KEVLAR helmet.
	static readonly string[] gear = { "2100", "AK47", "10000", "KEVLAR" };

	// A profile past its first run (P226 owned and saved as sidearm) with the given medkits, owned
	// items and saved slots (slot, product id), opened in the Loadout scene.
	static void StartLoadout(int medkits, string[] owned, params string[] saved)
	{
		TestHost.StartTo(TestHost.NewProfile(), "MainMenu");
		DBManager.SetAmmoData("500000", new JSONData(medkits));
		// owned holds pairs of item id and product id, as in gear, so the loop steps by two; an
		// odd length throws on owned[i + 1].
		for (int i = 0; i < owned.Length; i += 2)
			DBManager.SetInventoryData(owned[i], new JSONData(owned[i + 1]));
		// saved holds pairs of slot name and product id; for example "Head", "KEVLAR" saves the
		// helmet as worn.
		for (int i = 0; i < saved.Length; i += 2)
			DBManager.SetPlayerData(saved[i], new JSONData(saved[i + 1]));
		// Cleared so that the first test's check that it is true shows the ad was loaded again on
		// the way to Loadout.
		Ads().interstitialLoaded = false;
		// LoadLevel only sets the pending level; RunTo steps frames until Loadout has started,
		// then steps one more.
		Application.LoadLevel("LoadingLoadout");
		TestHost.RunTo("Loadout");
	}

	static GoogleMobileAdsDemoScript Ads()
	{
		return Engine.FindObject("AdManager").GetComponent<GoogleMobileAdsDemoScript>();
	}

	static InvEquipment Equipment()
	{
		return Engine.FindObject("Equipment").GetComponent<InvEquipment>();
	}

	static string Stored(int storageSlotId)
	{
		InvGameItem item = UIItemStorage.instance.GetItem(storageSlotId);
		return item != null ? item.baseItem.productId : null;
	}

	static bool Shown(string name)
	{
		return Engine.FindObject(name).activeSelf;
	}

	static string Text(string name)
	{
		return Engine.FindObject(name).GetComponent<UILabel>().text;
	}

	[Fact]
	public void SavedLoadoutIsEquippedADropEquipsAndLeavingSavesIt()
	{
		StartLoadout(0, gear, "Head", "KEVLAR");

		// Saved items are taken out of storage; only the AK47 is left to show.
		Assert.Equal("AK47", Stored(0));
		Assert.Null(Stored(1));
		Assert.True(Shown("StorageSlot(Clone)"));
		// Slot 1 is empty, and its clone, addressed with #1, is expected inactive.
		Assert.False(Commands.Find("StorageSlot(Clone)#1").activeSelf);
		Assert.True(Shown("KEVLAR"));
		Assert.True(Shown("P226"));
		Assert.False(Shown("AK47"));
		Assert.False(Shown("M4"));
		Assert.Equal("", Text("LabelInventory"));
		Assert.Equal("Cash: 0", Text("LabelCash"));
		Assert.Equal("0", Text("LabelGrenadeQuantity"));
		Assert.Equal("Loadout", TestHost.Player("LastCheckpoint"));
		Assert.True(Ads().interstitialLoaded);

		// Equipping a primary weapon is expected to show its model in place of the P226's, while
		// the helmet stays shown.
		Commands.Run("drag StorageSlot(Clone)#0 SlotWeaponPrimary");
		Assert.Equal("AK47", Equipment().GetItem(InvBaseItem.Slot.WeaponPrimary).baseItem.productId);
		Assert.True(Shown("AK47"));
		Assert.False(Shown("P226"));
		Assert.True(Shown("KEVLAR"));

		Commands.Run("click ButtonLoadMission");
		Assert.Equal("LoadingMissionLoader", Application.loadedLevelName);
		// The profile is read again after leaving and must hold the primary weapon, helmet and
		// sidearm that were equipped.
		DBManager.Load();
		Assert.Equal("AK47", TestHost.Player("WeaponPrimary"));
		Assert.Equal("KEVLAR", TestHost.Player("Head"));
		Assert.Equal("P226", TestHost.Player("Sidearm"));
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void AnItemIsRefusedByASlotOfAnotherKind()
	{
		StartLoadout(0, gear);
		Assert.Equal("KEVLAR", Stored(1));

		// KEVLAR is a helmet, so the primary slot stays empty and no weapon model changes.
		Commands.Run("drag StorageSlot(Clone)#1 SlotWeaponPrimary");
		Assert.False(Equipment().HasEquipped(InvBaseItem.Slot.WeaponPrimary));
		Assert.False(Shown("KEVLAR"));
		Assert.True(Shown("P226"));

		// Still carried: released over nothing, it goes back into the slot it was taken from.
		Commands.Run("drag StorageSlot(Clone)#1");
		Assert.Equal("KEVLAR", Stored(1));
	}

	[Fact]
	public void TheSidearmCannotBeDraggedOut()
	{
		StartLoadout(0, new string[0]);

		// A drag with no target: the sidearm stays equipped and the message is shown instead.
		Commands.Run("drag SlotSidearm");
		Assert.Equal("Sidearm Required", Text("LabelMessage"));
		Assert.True(Equipment().HasEquipped(InvBaseItem.Slot.Sidearm));
		Assert.True(Shown("P226"));

		Engine.Run(2.1f);
		Assert.Equal("", Text("LabelMessage"));
	}

	[Fact]
	public void AWeaponDraggedOutGoesToStorageAndItsSlotIsRemovedOnSave()
	{
		// With the AK47 saved as primary, storage slot 0 holds KEVLAR, which the next drag puts on
		// the head.
		StartLoadout(0, gear, "WeaponPrimary", "AK47");
		Assert.True(Shown("AK47"));
		Commands.Run("drag StorageSlot(Clone)#0 SlotHead");

		// Dropped on the storage slot the helmet left empty: back in storage, and the sidearm shows.
		Commands.Run("drag SlotWeaponPrimary StorageSlot(Clone)#0");
		Assert.Equal("AK47", Stored(0));
		Assert.False(Equipment().HasEquipped(InvBaseItem.Slot.WeaponPrimary));
		Assert.False(Shown("AK47"));
		Assert.True(Shown("P226"));

		Commands.Run("click ButtonStore");
		Assert.Equal("LoadingStore", Application.loadedLevelName);
		DBManager.Load();
		// The emptied primary slot is expected to have no player data left, while the helmet and
		// sidearm are kept.
		Assert.Null(TestHost.Player("WeaponPrimary"));
		Assert.Equal("KEVLAR", TestHost.Player("Head"));
		Assert.Equal("P226", TestHost.Player("Sidearm"));
		Assert.Equal(0, Debug.errorCount);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(1, true)]
	public void TheMedkitSpriteShowsWhenAMedkitIsOwned(int medkits, bool shown)
	{
		StartLoadout(medkits, new string[0]);

		Assert.Equal(shown, Shown("SpriteMedkit"));
		Assert.Equal("Inventory Drag n' Drop", Text("LabelInventory"));
	}
}
