/*
 * Reacts to store events for as long as the app runs. It subscribes in OnEnable to purchase,
 * inventory-failure and shop selection events from IAPManager and ShopManager, and removes the
 * same handlers in OnDisable, so handlers run only while the component is enabled. On a successful
 * purchase it first marks one-time items and subscriptions as purchased through ShopManager. A
 * switch on the product id then applies the reward: flags and funds through DBManager, ammo and
 * medkit counts through InventoryManager, and weapon or armor ownership keyed by ProductManifest
 * item ids, each followed by a shop message.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SIS
{
	public class IAPListener : MonoBehaviour {

		public bool debug;

		void Awake()
		{
			// Keeps this object alive across scene loads, so purchase callbacks that arrive after
			// a scene change still reach a subscriber.
			GameObject.DontDestroyOnLoad(this);
		}
		//#################################################################
		void OnEnable()
		{
			if(debug)
				Debug.Log("IAPListener enabled");

			// The events are static, so removing these exact handlers in OnDisable stops the
			// events from holding a disabled listener and prevents double calls when the component
			// is enabled again.
			IAPManager.inventoryRequestFailedEvent += HandleFailedInventory;
			IAPManager.purchaseSucceededEvent += HandleSuccessfulPurchase;
			IAPManager.purchaseFailedEvent += HandleFailedPurchase;
			ShopManager.itemSelectedEvent += HandleSelectedItem;
			ShopManager.itemDeselectedEvent += HandleDeselectedItem;
		}


		//#################################################################
		void OnDisable()
		{
			if(debug)
				Debug.Log("IAPListener disabled");

			IAPManager.inventoryRequestFailedEvent -= HandleFailedInventory;
			IAPManager.purchaseSucceededEvent -= HandleSuccessfulPurchase;
			IAPManager.purchaseFailedEvent -= HandleFailedPurchase;
			ShopManager.itemSelectedEvent -= HandleSelectedItem;
			ShopManager.itemDeselectedEvent -= HandleDeselectedItem;
		}


		static Dictionary<string, int> lh = null;

		//#######################################################################
		public void HandleSuccessfulPurchase( string id )
		{
			if(debug) { Debug.Log ("HandleSuccessfulPurchase: " + id); }

			IAPItem iap = null;

			// The item lookup runs only when a shop instance exists; without one, iap stays null
			// and the purchased-state update is skipped, but the reward switch below still runs.
			if (ShopManager.GetInstance())
			{
				iap = ShopManager.GetIAPItem(id);
			}
			
			// Consumable types are left untouched; only non-consumables, virtual non-consumables
			// and subscriptions are switched to purchased.
			if ( iap != null && (iap.type == IAPType.nonConsumable || 
			    iap.type == IAPType.nonConsumableVirtual ||
			    iap.type == IAPType.subscription) )
			{
				iap.Purchased(true);
			}

			string buymessage = string.Empty;

			switch(id)
			{
			// Restore grants no ads if no_ads or any cash pack is recorded as purchased, because
			// every cash pack below also turns ads off; other owned products get no handling in
			// this case.
			case "restore":
				if ((DBManager.isPurchased("no_ads")) ||
				    (DBManager.isPurchased("cash_pack")) ||
				    (DBManager.isPurchased("big_cash_pack")) ||
				    (DBManager.isPurchased("huge_cash_pack")) ||
				    (DBManager.isPurchased("mega_cash_pack")) )
				{
					DBManager.SetToPurchased("no_ads");
					DBManager.SetPlayerData("no_ads",new SimpleJSON.JSONData(1));
					AdManager.instance.HideBannerAd();
					ShopManager.UnlockItems();
					ShopManager.ShowMessage("Restored No Ads Purchase");
					break;
				}
				else
				{
					ShopManager.ShowMessage("Nothing to Restore");	
					break;	
				}															
			case "no_ads":
				DBManager.SetPlayerData("no_ads",new SimpleJSON.JSONData(1));
				AdManager.instance.HideBannerAd();
				ShopManager.UnlockItems();
				ShopManager.ShowMessage("All ads now disabled.\nMedkits enabled.");
				break;
				
			case "cash_pack":
				DBManager.IncreaseFunds("cash",100000);
				buymessage = "$100,000 cash earned.";
				// The first cash pack also records no_ads as purchased, so a later restore finds
				// it; hiding the banner and unlocking items happen on every pack, even when no_ads
				// was already owned.
				if ((!DBManager.isPurchased("no_ads")))
				{
					DBManager.SetToPurchased("no_ads");	
					DBManager.SetPlayerData("no_ads",new SimpleJSON.JSONData(1));
					buymessage += "\nAll ads now disabled.\nMedkits enabled.";
				}
				AdManager.instance.HideBannerAd();
				ShopManager.UnlockItems();
				ShopManager.ShowMessage(buymessage);				
				break;
				
			case "big_cash_pack":
				DBManager.IncreaseFunds("cash",200000);
				buymessage = "$200,000 cash earned.";
				if ((!DBManager.isPurchased("no_ads")))
				{
					DBManager.SetToPurchased("no_ads");	
					DBManager.SetPlayerData("no_ads",new SimpleJSON.JSONData(1));
					buymessage += "\nAll ads now disabled.\nMedkits enabled.";
				}
				AdManager.instance.HideBannerAd();
				ShopManager.UnlockItems();
				ShopManager.ShowMessage(buymessage);					
				break;
				
			case "huge_cash_pack":
				DBManager.IncreaseFunds("cash",500000);
				buymessage = "$500,000 cash earned.";
				if ((!DBManager.isPurchased("no_ads")))
				{
					DBManager.SetToPurchased("no_ads");	
					DBManager.SetPlayerData("no_ads",new SimpleJSON.JSONData(1));
					buymessage += "\nAll ads now disabled.\nMedkits enabled.";
				}
				AdManager.instance.HideBannerAd();
				ShopManager.UnlockItems();
				ShopManager.ShowMessage(buymessage);		
				break;
				
			case "mega_cash_pack":
				DBManager.IncreaseFunds("cash",1000000);
				buymessage = "$1,000,000 cash earned.";
				if ((!DBManager.isPurchased("no_ads")))
				{
					DBManager.SetToPurchased("no_ads");	
					DBManager.SetPlayerData("no_ads",new SimpleJSON.JSONData(1));
					buymessage += "\nAll ads now disabled.\nMedkits enabled.";
				}
				AdManager.instance.HideBannerAd();
				ShopManager.UnlockItems();
				ShopManager.ShowMessage(buymessage);					
				break;
				
			//-------------------------------------------------------------------
			// AMMO PURCHASES
			case "9x19mm":
			case "5.56x45mm":
			case "308":
			case "45ACP":
			case "7.62x39mm":
			case "50Cal":
			case "4.73x33mm":
			case "12ga":
			case "40x46mm":
			case "HEAT":
			case "Grenade":
				Debug.Log( "IAPListener reports ammo " + id + " bought." );
				
				string safe_id = id;
				int num_owned = InventoryManager.instance.GetQuantityOfAmmoProductId(safe_id);
				int max = ProductManifest.instance.GetMaxOfAmmoProdId(safe_id);
				int pack = ProductManifest.instance.GetPackOfAmmoProdId(safe_id);
				
				// Caps the grant at the room left below the manifest maximum, for example max 300,
				// owned 250, pack 100 gives min(50, 100) = 50; at the maximum delta is 0 and the
				// message reports 0 added.
				int delta = max - num_owned;
				delta = Mathf.Min(delta, pack);
				
				InventoryManager.instance.IncrementQuantityOfAmmoProdId(id, delta);
				// The new count is saved straight after the increment, before the message is shown
				// and the store entry is refreshed.
				InventoryManager.instance.serializeAmmoProdId(id);
				
				string dname = ProductManifest.instance.GetNameOfAmmoProdId(id);
				// Grenade keeps the manifest name for a single grenade and switches to the plural
				// for more than one; every other ammo type gets " ammo" appended.
				if(id.Equals("Grenade"))
				{
					if(delta > 1)
						{ dname = "Grenades"; }
				}
				else
				{
					dname += " ammo";
				}
				
				ShopManager.ShowMessage( "Added " + delta + " \"" + dname + "\" to your inventory." );
				
				// Refreshes only this product's store entry after its quantity changed.
				StoreManager.instance.RefreshIAPItem(safe_id);
			break;
			
			case "Medkit":
				Debug.Log( "IAPListener reports ammo " + id + " bought." );
				// A medkit always adds exactly one with no manifest cap, and all store containers
				// are refreshed rather than one entry.
				InventoryManager.instance.IncrementQuantityOfAmmoProdId(id, 1);
				InventoryManager.instance.serializeAmmoProdId(id);
				
				ShopManager.ShowMessage( "Now carrying a Medkit." );
				
				StoreManager.instance.RefreshContainers();
			break;
				
			//-------------------------------------------------------------------
			// DRONE
			case "Drone":
				// The drone is stored as a player-data flag instead of an inventory entry.
				DBManager.SetPlayerData("miniMap",new SimpleJSON.JSONData(1));
				ShopManager.ShowMessage("Aerial Drone launched. Minimap is now enabled on all missions.");
			break;
			
			//-------------------------------------------------------------------
			// Weapons
			case "G17":
			case "P226":
			case "M9":
			case "M1911":
			case "DE50":
			
			case "G18":
			
			case "AR15":
			case "AK47":
			case "M1928":
			case "MP5":
			case "UMP":
			case "M4":

			case "M14":
			case "G11":
			
			case "M2014":
			case "M500A":
			case "AA12":
			
			case "M79":
			case "AT4":
			case "M32":
				// Each weapon is stored under its manifest item id as the key, with the product id
				// as the stored value.
				DBManager.SetInventoryData(ProductManifest.instance.GetWeaponItemIdOfProdId(id).ToString(),new SimpleJSON.JSONData(id));
				ShopManager.ShowMessage(id + " purchased.");
				break;
				
			case "DBL": //special case since we no longer disambiguate shotguns
				DBManager.SetInventoryData(ProductManifest.instance.GetWeaponItemIdOfProdId(id).ToString(),new SimpleJSON.JSONData(id));
				ShopManager.ShowMessage("Shotgun purchased.");
				break;
			//-------------------------------------------------------------------
			// Armor
			case "KEVLAR":
				// Armor follows the weapon pattern but uses the armor id lookup; these cases
				// differ only in their message.
				DBManager.SetInventoryData(ProductManifest.instance.GetArmorItemIdOfProdId(id).ToString(),new SimpleJSON.JSONData(id));
				ShopManager.ShowMessage("Kevlar helmet purchased.");
				break;
			
			case "FULLFACE":
				DBManager.SetInventoryData(ProductManifest.instance.GetArmorItemIdOfProdId(id).ToString(),new SimpleJSON.JSONData(id));
				ShopManager.ShowMessage("Fullface tactical helmet purchased.");
				break;
				
			case "BODYARMORII":
				DBManager.SetInventoryData(ProductManifest.instance.GetArmorItemIdOfProdId(id).ToString(),new SimpleJSON.JSONData(id));
				ShopManager.ShowMessage("Body Armor II purchased.");
				break;
				
			case "BODYARMORIIIA":
				DBManager.SetInventoryData(ProductManifest.instance.GetArmorItemIdOfProdId(id).ToString(),new SimpleJSON.JSONData(id));
				ShopManager.ShowMessage("Body Armor IIIA purchased.");
				break;
				
			case "BODYARMORIII":
				DBManager.SetInventoryData(ProductManifest.instance.GetArmorItemIdOfProdId(id).ToString(),new SimpleJSON.JSONData(id));
				ShopManager.ShowMessage("Body Armor III purchased.");
				break;
				
			case "FLAK":
				DBManager.SetInventoryData(ProductManifest.instance.GetArmorItemIdOfProdId(id).ToString(),new SimpleJSON.JSONData(id));
				ShopManager.ShowMessage("Flak Jacket purchased.");
				break;

			}
		}
		//#######################################################################
		private void HandleFailedInventory( string error )
		{
			// Both failure handlers show the error only when a shop instance exists; otherwise the
			// error text is dropped.
			if(ShopManager.GetInstance())
				ShopManager.ShowMessage(error);
		}
		//#######################################################################
		private void HandleFailedPurchase (string error)
		{
			if(ShopManager.GetInstance())
				ShopManager.ShowMessage(error);
		}
		//#######################################################################
		private void HandleSelectedItem (string id)
		{
			// Selection and deselection are only logged, and only when debug is set.
			if(debug)
				Debug.Log("Selected: " + id);
		}
		//#######################################################################
		private void HandleDeselectedItem (string id)
		{
			if(debug)
				Debug.Log("Deselected: " + id);
		}
	//#######################################################################
	}
}
