using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using SIS;

/// <summary>
/// Singleton with in-memory copies of owned weapons and ammo counts, loaded once from DBManager and
/// written back by the serialize methods.
/// </summary>
public class InventoryManager : MonoBehaviour {
	
	public static InventoryManager instance;

	// keep track when init has completed
	private bool isInitialized; 
	
	private Dictionary<int, string> weaponItemIdProdIdHash = new Dictionary<int, string>();
	private Dictionary<int, int> ammoItemIdQuantityHash = new Dictionary<int, int>();
	
	/* ################################
	 * Unity specific initializations
	 * ################################ */
	private void Awake()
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
	/* ################################
	 * End Unity initializations
	 * ################################ */
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		if (!isInitialized) {
			
			Debug.Log("InventoryManager init called.");
			
			weaponItemIdProdIdHash.Clear();
			ammoItemIdQuantityHash.Clear();
			
			List<string> inventoryItems = DBManager.GetAllInventory();

			foreach(string s in inventoryItems)
			{
				// Entries are "itemId:value"; a missing colon throws, and an unparsable id becomes
				// 0.
				string[] arrInventoryItemStrings = s.Split(':');
				
				int intItemId = 0;
				string itemId = arrInventoryItemStrings[0];
				string productId = arrInventoryItemStrings[1];
				
				int.TryParse(itemId, out intItemId);
				
				// Add throws when two entries share an itemId.
				weaponItemIdProdIdHash.Add(intItemId, productId);
				
				Debug.Log("Loaded weapon itemId: " + intItemId + ", productId: " + productId);
			} // end foreach
			
			// load ammo quantities
			List<string> ammoItems = DBManager.GetAllAmmo();
			foreach(string s in ammoItems)
			{
				string[] arrAmmoItemStrings = s.Split(':');
				
				int intItemId = 0;
				
				string itemId = arrAmmoItemStrings[0];
				int intQuantity;
				string quantity = arrAmmoItemStrings[1];
				
				int.TryParse(itemId, out intItemId);
				int.TryParse(quantity, out intQuantity);
				
				ammoItemIdQuantityHash.Add(intItemId, intQuantity);
				
				Debug.Log("Loaded ammo itemId: " + intItemId + ", quantity: " + intQuantity);
			} // end foreach
			
			isInitialized = true;
		}
	}

	/// <summary>
	/// Gets the item identifier of weapon product identifier.
	/// </summary>
	/// <returns>The item identifier of weapon product identifier.</returns>
	/// <param name="productId">Product id.</param>
	public int GetItemIdOfWeaponProdId(string productId)
	{
		foreach (KeyValuePair<int, string> kvp in weaponItemIdProdIdHash) {
			if (kvp.Value.Equals(productId)) {
				return kvp.Key;
			}
		}

		// -1 means no owned weapon has this product id.
		return -1;
	}

	/// <summary>
	/// Gets the quantity of ammo item identifier.
	/// </summary>
	/// <returns>The quantity of ammo item identifier.</returns>
	/// <param name="itemId">Item identifier.</param>
	public int GetQuantityOfAmmoItemId(int itemId)
	{
		int quantity = 0;

		try {
			// An unknown itemId reads as 0 rather than throwing.
			quantity = ammoItemIdQuantityHash[itemId];
		} catch (System.Collections.Generic.KeyNotFoundException) { // throws error if itemId is not found - need to catch it and return 0
		}

		return quantity;
	}

	/// <summary>
	/// Gets the quantity of ammo product identifier.
	/// </summary>
	/// <returns>The quantity of ammo product identifier.</returns>
	/// <param name="productId">Product identifier.</param>
	public int GetQuantityOfAmmoProductId(string productId)
	{
		int quantity = 0;

		try {
			int itemId = ProductManifest.instance.GetAmmoItemIdOfAmmoProdId(productId);
			quantity = ammoItemIdQuantityHash[itemId];
		} catch (System.Collections.Generic.KeyNotFoundException) { // throws error if itemId is not found - need to catch it and return 0
		}
		
		return quantity;
	}
	
	/// <summary>
	/// Gets the quantity of ammo weapon product identifier.
	/// </summary>
	/// <returns>The quantity of ammo weapon product identifier.</returns>
	/// <param name="productId">Product identifier.</param>
	public int GetQuantityOfAmmoWeaponProdId(string productId)
	{
		int quantity = 0;

		try {
			int itemId = ProductManifest.instance.GetAmmoItemIdOfWeaponProdId(productId);
			quantity = ammoItemIdQuantityHash[itemId];
		} catch (System.Collections.Generic.KeyNotFoundException) { // throws error if itemId is not found - need to catch it and return 0
		}
		
		return quantity;
	}

	/// <summary>
	/// Decrements the ammo quantity by weapon product identifier.
	/// </summary>
	/// <returns>The ammo quantity by weapon product identifier.</returns>
	/// <param name="productId">Product identifier.</param>
	/// <param name="ammoCount">Ammo count.</param>
	public int DecrementAmmoQuantByWeaponProdId(string productId, int ammoCount)
	{
		int newQuantity = 0;
		
		try {
			int itemId = ProductManifest.instance.GetAmmoItemIdOfWeaponProdId(productId);
			int currentQuantity = ammoItemIdQuantityHash[itemId];
			newQuantity = currentQuantity - ammoCount;
			// Quantities are not clamped, so a large decrement can make them negative; an unknown
			// item is left absent and 0 is returned.
			ammoItemIdQuantityHash[itemId] = newQuantity;
		} catch (System.Collections.Generic.KeyNotFoundException) { 
			// nothing to add: we are in decrement mode
		}		

		return newQuantity;
	}

	/// <summary>
	/// Increments the quantity of ammo by weapon product identifier.
	/// </summary>
	/// <returns>The of ammo by weapon product identifier.</returns>
	/// <param name="weaponProdId">Weapon product identifier.</param>
	/// <param name="ammoCount">Ammo count.</param>
	public int IncrementQuantityOfAmmoByWeaponProdId(string weaponProdId, int ammoCount)
	{
		int itemId = ProductManifest.instance.GetAmmoItemIdOfWeaponProdId(weaponProdId);
		int newQuantity = 0;
		
		try {
			int currentQuantity = ammoItemIdQuantityHash[itemId];
			newQuantity = currentQuantity + ammoCount;
			ammoItemIdQuantityHash[itemId] = newQuantity;

		} catch (System.Collections.Generic.KeyNotFoundException) { // throws error if itemId is not found - add it
			// no need to decrement: we are in add mode
			newQuantity = ammoCount;
			// An unknown item is added with just the incoming count.
			ammoItemIdQuantityHash.Add(itemId, newQuantity);
		}
		
		return newQuantity;
	}

	/// <summary>
	/// Increments the quantity of ammo by product identifier.
	/// </summary>
	/// <returns>The quantity of ammo by product identifier.</returns>
	/// <param name="productId">Product identifier.</param>
	/// <param name="ammoCount">Ammo count.</param>
	public int IncrementQuantityOfAmmoProdId(string productId, int ammoCount)
	{
		int itemId = ProductManifest.instance.GetAmmoItemIdOfAmmoProdId(productId);
		int newQuantity = 0;
		
		try {
			int currentQuantity = ammoItemIdQuantityHash[itemId];
			newQuantity = currentQuantity + ammoCount;
			ammoItemIdQuantityHash[itemId] = newQuantity;
			
		} catch (System.Collections.Generic.KeyNotFoundException) { // throws error if itemId is not found - add it
			// no need to decrement: we are in add mode
			newQuantity = ammoCount;
			ammoItemIdQuantityHash.Add(itemId, newQuantity);
		}
		
		return newQuantity;
	}
	
	/// <summary>
	/// Decrements the quantity of ammo by product identifier.
	/// </summary>
	/// <returns>The quantity of ammo by product identifier.</returns>
	/// <param name="productId">Product identifier.</param>
	/// <param name="ammoCount">Ammo count.</param>
	public int DecrementQuantityOfAmmoProdId(string productId, int ammoCount)
	{
		int itemId = ProductManifest.instance.GetAmmoItemIdOfAmmoProdId(productId);
		int newQuantity = 0;
		
		try {
			int currentQuantity = ammoItemIdQuantityHash[itemId];
			newQuantity = currentQuantity - ammoCount;
			ammoItemIdQuantityHash[itemId] = newQuantity;
			
		} catch (System.Collections.Generic.KeyNotFoundException) { // throws error if itemId is not found - add it
			// An unknown item holds none, so it is stored with the negative count.
			newQuantity = -ammoCount;
			ammoItemIdQuantityHash.Add(itemId, newQuantity);
		}
		
		return newQuantity;
	}
	
	public void serializeAmmoProdId(string productId)
	{
		int itemId = ProductManifest.instance.GetAmmoItemIdOfAmmoProdId(productId);
		int quantity = 0;
		try {
			quantity = ammoItemIdQuantityHash[itemId];
		} catch (System.Collections.Generic.KeyNotFoundException) { // throws error if itemId is not found - add it with 0
			// An unknown item gets a 0 entry here too, so the next serializeAllAmmo also writes
			// it.
			ammoItemIdQuantityHash.Add(itemId, quantity);
		}
		
		DBManager.SetAmmoData(itemId.ToString(), new JSONData(quantity));
	}
	
	public void serializeAllAmmo()
	{
		foreach (KeyValuePair<int, int> kvp in ammoItemIdQuantityHash) {
			DBManager.SetAmmoData(kvp.Key.ToString(), new JSONData(kvp.Value));
		}
	}

	public void serializeInventory()
	{
		foreach (KeyValuePair<int, string> kvp in weaponItemIdProdIdHash) {
			DBManager.SetInventoryData(kvp.Key.ToString(), new JSONData(kvp.Value));
		}
	}
	

	
}
