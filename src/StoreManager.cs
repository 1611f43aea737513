using UnityEngine;
using System.Collections.Generic;
using SIS;

public class StoreManager : MonoBehaviour {

	public static StoreManager instance;
	
	public UILabel labelExitButton;
	public UILabel labelWarning;

	private bool isComingFromLoadout=false;
	public bool isInitInvManager;

	private bool isInitialized = false;

	void Awake () 
	{
		// Keeps the first instance; later copies destroy themselves.
		if (instance == null) 
			instance = this;
		else
			Destroy(gameObject);


		if (DebugManager.instance != null)
		{
			DebugManager.instance.DisplayMessage("StoreManager Awake called");
		}
	}

	public void Start () 
	{
		if (DebugManager.instance != null)
		{
			DebugManager.instance.DisplayMessage("StoreManager Start called");
		}

		if (!isInitialized)
		{
			Input.multiTouchEnabled = false;
			if (ShopManager.instance != null){
				ShopManager.instance.Init();
				// The shop is filled with the cached product list before the containers are
				// refreshed in Init.
				ShopManager.OverwriteWithFetch(IAPManager.GetInstance().GetProductCache());
			}
			
			isComingFromLoadout = false;
			string checkpoint = (string)DBManager.GetPlayerData("LastCheckpoint");
			// The exit button goes back to the loadout when this scene was entered from it;
			// CancelToMenu reads this flag.
			if (checkpoint.Equals("Loadout"))
			{
				labelExitButton.text = "BaCk";
				isComingFromLoadout = true;
			}

			Init();
		}

		// This runs on every Start, even when already set up, and shows an ad about one time in
		// ten.
		ShowInterstitialAd();
	}

	public void ShowInterstitialAd()
	{
		if (Random.Range(0,10)==0)
			AdManager.instance.ShowInterstitialAd();

	}
	public void Init()
	{
		if (DebugManager.instance != null)
		{
			DebugManager.instance.DisplayMessage("StoreManager Init called");
		}
		if (!isInitialized)
		{
			// Without this flag nothing is refreshed, yet the store is still marked as set up.
			if (isInitInvManager)
			{
				Input.multiTouchEnabled = false;
				InventoryManager.instance.Init();
				RefreshContainers();
			}
			
			isInitialized = true;
		}
	}

	public void RefreshContainers()
	{
		//Get the Dictionary ammo table to get productId
		foreach(KeyValuePair<string, int> kvp in ProductManifest.instance.GetAmmoProdIdItemIdTable()) 
		{
			RefreshIAPItem(kvp.Key);
		}	
	}
	
	public void RefreshIAPItem(string productId)
	{
		//Find the IAPItem under the productId
		IAPItem iapItem = ShopManager.GetIAPItem(productId);

		if (iapItem!=null)
		{
			iapItem.title.text = ProductManifest.instance.GetNameOfAmmoProdId(productId) + " (" +InventoryManager.instance.GetQuantityOfAmmoProductId(productId)+" owned)";
			
			//if the current quantity is greater or equal to the quantity of max containable ammo, then we can get rid of the ammo item (no need to show the buy button if we already have the max number of ammo)
			if (InventoryManager.instance.GetQuantityOfAmmoProductId(productId)>=ProductManifest.instance.GetMaxOfAmmoProdId(productId))
			{
				// The button is only ever hidden here, never shown again, so falling below the
				// limit does not bring it back without a new refresh.
				NGUITools.SetActive(iapItem.buyButton,false);
			}
		}
	}
	
	public void SoundChime()
	{
		AudioManager.PlaySound("GlassHitScroll6");
	}

	public void CancelToMenu()
	{
		SoundChime();
		LeavingSceneCleanup();
		if (isComingFromLoadout)
			Application.LoadLevel( "LoadingLoadout" );
		else
			Application.LoadLevel( "LoadingMainMenu" );
	}

	private void LeavingSceneCleanup()
	{
		// Singletons are cleared before the level loads so the next scene's Awake methods can
		// claim the static instances.
		SingletonClearer.ClearSingletons();

	}
}
