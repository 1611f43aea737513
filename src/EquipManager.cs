using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using SIS;

/// <summary>
/// Singleton for the loadout screen: shows owned gear, equips it, and saves the loadout when
/// leaving the scene.
/// </summary>
public class EquipManager : MonoBehaviour
{
	public static EquipManager instance; // static singleton reference
	public EquipItems equipItems;
	public InvEquipment invEquipment;
	public CameraLayout cameraLayout;
	public UILabel labelCash;
	public UILabel labelMessage;
	public UILabel labelInventory;
	public UISprite spriteMedkit;
	public UILabel labelGrenadeQuantity;
	public Animator animator;

	List<Equippable> equippableList;
	GameObject[] equippableGameObjectList;

	float timer;
	bool isRunning_CoDelayedErase;
	
	/* ################################
	 * Unity specific initializations
	 * ################################ */
	void Awake()
	{
		// Initialize the static singleton instance
		if(instance == null)
		{
			instance = this;
		} else
		{
			Destroy(gameObject);
		}
	}

	void Start ()
	{
		if (cameraLayout != null) {
			cameraLayout.AdjustLayout();
		}
			
		equippableList = new List<Equippable>();
		
		// Unity replacement for equipables list
		equippableGameObjectList = GameObject.FindGameObjectsWithTag("Equippable");
		foreach(GameObject go in equippableGameObjectList) {
			Equippable equippable = go.GetComponent<Equippable>();
			
			// only add ones which are owned
			if (equippable != null) {				
				// if item exists in inventory, it must be owned
				if (DBManager.GetInventoryData(equippable.itemId.ToString()) != null) {
					equippable.isOwned = true;
					equippableList.Add(equippable);
				} else { // not owned
					equippable.isOwned = false;
					equippable.gameObject.SetActive(false);
				} // end inventory check
			}
		} // end foreach
				

		if (equippableList.Count > 0) {
			UIItemStorage.instance.Init();
		}
		// and UI
		if (equippableList.Count <= 1) {
			// The drag-and-drop hint shows only when at most one item is owned.
			labelInventory.text = "Inventory Drag n' Drop";
		} else {
			labelInventory.text = string.Empty;
		}


		// disable multitouch
		Input.multiTouchEnabled = false;

		// init equip items to load the player's persistent loadout
		equipItems.Init();


		// UI update
		if (spriteMedkit != null) {
			// get the ammo itemId for 'Medkit', then check inventory to see if there are any left
			int itemIdForMedkitSpritePlaceholder = ProductManifest.instance.GetAmmoItemIdOfAmmoProdId("Medkit");
			
			int medkitCountPlaceholder = DBManager.GetAmmoData(itemIdForMedkitSpritePlaceholder.ToString()).AsInt;
			
			// set the medkit sprite
			if (medkitCountPlaceholder > 0) {
				NGUITools.SetActive(spriteMedkit.gameObject, true);
			} else {
				NGUITools.SetActive(spriteMedkit.gameObject, false);
			}
		} // end medkit sprite placeholder code
		

		// update the grenade count label
		if (labelGrenadeQuantity != null) {
			int itemIdForGrenade = ProductManifest.instance.GetAmmoItemIdOfAmmoProdId("Grenade");
			int grenadeCount = DBManager.GetAmmoData(itemIdForGrenade.ToString()).AsInt;
			
			if (grenadeCount > 0) {
				labelGrenadeQuantity.text = grenadeCount.ToString();
			} else {
				labelGrenadeQuantity.text = "0";
			}
		}

		// update the cash amount
		if (labelCash != null) {
			labelCash.text = "Cash: " + DBManager.GetFunds("cash");
		}

		// set the last checkpoint in the player data
		Debug.Log("Setting checkpoint: Loadout");
		// Records the loadout screen as the last checkpoint each time it opens.
		DBManager.SetPlayerData("LastCheckpoint", new JSONData("Loadout"));

		AdManager.instance.RequestInterstitialAd();
	}
	/* ################################
	 * End Unity initializations
	 * ################################ */

	public List<Equippable> GetEquippableList()
	{
		return equippableList;
	}

	/// <summary>
	/// Displays the message.
	/// </summary>
	/// <param name="displayMessage">Display message.</param>
	public void DisplayMessage(string displayMessage)
	{
		labelMessage.text = displayMessage;
		// A new message resets the timer, so a running erase waits another 2 seconds from now.
		timer = 0f;
		
		// start the erase only if not already running
		if (!isRunning_CoDelayedErase) {
			StartCoroutine(CoDelayedErase());
		}
	}
	
	/// <summary>
	/// Erase the message.
	/// </summary>
	IEnumerator CoDelayedErase()
	{
		// The flag keeps a single erase coroutine running; restarting one would erase new messages
		// early.
		isRunning_CoDelayedErase = true;
		
		// wait until time is reached
		while (timer < 2.0f) {
			timer += Time.deltaTime;
			yield return null;
		}
		
		labelMessage.text = string.Empty;
		
		isRunning_CoDelayedErase = false;
	}

	private void OnDisable()
	{
		// Disabling stops the coroutine without reaching its end, so the flag must be cleared here
		// or no erase would start again.
		isRunning_CoDelayedErase = false;
	}

	/// <summary>
	/// Determines the equip attach point.
	/// </summary>
	/// <returns>The equip attach point.</returns>
	/// <param name="slot">Slot.</param>
	private EquipAttachPoint GetEquipAttachPoint(InvBaseItem.Slot slot)
	{
		// Slots not listed stay Unspecified.
		EquipAttachPoint eap = EquipAttachPoint.Unspecified;
		
		switch (slot) {
		case InvBaseItem.Slot.WeaponPrimary:
		case InvBaseItem.Slot.WeaponSecondary:
		case InvBaseItem.Slot.Sidearm:
			eap = EquipAttachPoint.RightHand;
			break;
		case InvBaseItem.Slot.Torso:
			eap = EquipAttachPoint.Torso;
			break;
		case InvBaseItem.Slot.Head:
			eap = EquipAttachPoint.Head;
			break;
		}
		
		return eap;
	}
	
	/// <summary>
	/// Deactivates all equippables.
	/// </summary>
	public void DeactivateAllEquippables()
	{
		foreach(Equippable e in equippableList) {
			e.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Activates the equippable.
	/// </summary>
	/// <param name="slot">Slot.</param>
	/// <param name="itemId">Item identifier.</param>
	public void ActivateEquippable(InvBaseItem.Slot slot, int itemId)
	{
		EquipAttachPoint eap = GetEquipAttachPoint(slot);

		foreach (Equippable e in equippableList) {
			// Only items on the same attach point are toggled, so equipping a weapon leaves head
			// and torso gear showing.
			if (e.equipAttachPoint == eap) {
				if (e.itemId == itemId) {
					e.gameObject.SetActive(true);
				} else {
					e.gameObject.SetActive(false);
				}
			} // end correct eap
		} // end foreach
		
		
		// set the proper anim clip based on equippable
		if (eap == EquipAttachPoint.RightHand) {
			SetProperAimIdleAnimation(slot);
		}
		
	}

	/// <summary>
	/// Sets the proper aim idle animation.
	/// </summary>
	/// <param name="slot">Slot.</param>
	private void SetProperAimIdleAnimation(InvBaseItem.Slot slot)
	{
		switch (slot) {
		case InvBaseItem.Slot.WeaponPrimary:
		case InvBaseItem.Slot.WeaponSecondary:
			// actually should be 0 weight, but the pistol only has one layer of idle
			animator.SetLayerWeight(5, 0f);
			break;
		case InvBaseItem.Slot.Sidearm:
			animator.SetLayerWeight(5, 0.85f);
			break;
		}
	}

	private bool isHandsEmpty()
	{
		bool isEmpty = true;

		foreach (Equippable e in equippableList) {
			if (e.equipAttachPoint == EquipAttachPoint.RightHand && e.gameObject.activeSelf) {
				isEmpty = false;
			}
		}

		return isEmpty;
	}
	
	/// <summary>
	/// Shows a weapon only when nothing is in the right hand, picking primary, then secondary, then
	/// sidearm.
	/// </summary>
	public void DoubleCheckWeaponDisplay()
	{
		if (isHandsEmpty()) {
			if (invEquipment.HasEquipped(InvBaseItem.Slot.WeaponPrimary)) {
				ActivateEquippable(InvBaseItem.Slot.WeaponPrimary, invEquipment.GetItem(InvBaseItem.Slot.WeaponPrimary).baseItem.itemId);
			} else if (invEquipment.HasEquipped(InvBaseItem.Slot.WeaponSecondary)) {
				ActivateEquippable(InvBaseItem.Slot.WeaponSecondary, invEquipment.GetItem(InvBaseItem.Slot.WeaponSecondary).baseItem.itemId);
			} else {
				// The sidearm branch reads its item without a HasEquipped check.
				ActivateEquippable(InvBaseItem.Slot.Sidearm, invEquipment.GetItem(InvBaseItem.Slot.Sidearm).baseItem.itemId);
			}
		}
	}

	public void DisplayWeaponByPrecedence()
	{
		if (invEquipment.HasEquipped(InvBaseItem.Slot.WeaponPrimary)) {
			ActivateEquippable(InvBaseItem.Slot.WeaponPrimary, invEquipment.GetItem(InvBaseItem.Slot.WeaponPrimary).baseItem.itemId);
		} else if (invEquipment.HasEquipped(InvBaseItem.Slot.WeaponSecondary)) {
			ActivateEquippable(InvBaseItem.Slot.WeaponSecondary, invEquipment.GetItem(InvBaseItem.Slot.WeaponSecondary).baseItem.itemId);
		} else {
			ActivateEquippable(InvBaseItem.Slot.Sidearm, invEquipment.GetItem(InvBaseItem.Slot.Sidearm).baseItem.itemId);
		}
	}

	private void Serialize()
	{
		if (invEquipment.equippedItems != null) {
			for (int i = 0; i < invEquipment.equippedItems.Length; i++) {
				if (invEquipment.equippedItems[i] != null) {
					InvBaseItem baseItem = invEquipment.equippedItems[i].baseItem;
					// The slot index is cast to the enum and its name is the save key, which
					// Player.Init reads as "Head" and "Torso".
					DBManager.SetPlayerData(((InvBaseItem.Slot)i).ToString(), new JSONData(baseItem.productId)); // slot string to product id
				} else {
					// Empty slots are removed from the save so a stale product id is not read
					// back.
					DBManager.RemovePlayerData(((InvBaseItem.Slot)i).ToString());
				}
			}
		}
	}

	public void SoundChime()
	{
		AudioManager.PlaySound("GlassHitScroll6");
	}

	public void LoadMission()
	{
		SoundChime();
		Serialize();
		// Save first, then clear singletons, then load; each exit path keeps this order.
		LeavingSceneCleanup();
		Application.LoadLevel("LoadingMissionLoader");
	}

	public void CancelToMenu()
	{
		SoundChime();
		Serialize();
		LeavingSceneCleanup();
		Application.LoadLevel("LoadingMainMenu");
	}

	public void VisitStore()
	{
		SoundChime();
		Serialize();
		LeavingSceneCleanup();
		Application.LoadLevel("LoadingStore");
	}

	// Clean up for next 'Loading' scene
	private void LeavingSceneCleanup()
	{
		SingletonClearer.ClearSingletons();
	}


}
