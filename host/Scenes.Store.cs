// The Store scene: StoreManager fills ShopManager's items from IAPManager's product list in Start.
using UnityEngine;
using SIS;

public static partial class Scenes
{
	static void Store()
	{
		// First, so the store's managers find it in their Awake.
		GameObject debug = Obj("DebugManager");
		Add<DebugManager>(debug).labelDebug = Label("LabelDebug", debug);

		GameObject root = Obj("Store");
		Add<InventoryManager>(Obj("InventoryManager", root));
		// ShopManager.Init puts one child per product under it: <productId>/title, <productId>/buyButton.
		Add<ShopManager>(Obj("ShopManager", root)).message = Label("LabelMessage", root);
		StoreManager store = Add<StoreManager>(root);
		store.isInitInvManager = true;
		store.labelExitButton = Label("LabelExit", Button("ButtonExit", store.CancelToMenu, root).gameObject, "Exit");
		// The shop's restore button.
		Button("ButtonRestore", IAPManager.RestoreTransactions, root);
	}
}
