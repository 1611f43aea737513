using System.Collections.Generic;
using UnityEngine;

/**
 * Attach this script as a parent of the draggable prefabs (Icon_Sword, etc).
 */
[AddComponentMenu("NGUI/Examples/UI Item Storage")]
public class UIItemStorage : MonoBehaviour {

	/// <summary>
	/// Singleton: the first instance to wake keeps the slot, and any later copy destroys its own
	/// GameObject.
	/// </summary>
	public static UIItemStorage instance;

	// Prefab object used to create UI elements
	public GameObject template;

	// Widget that will serve as the background
	public UIWidget background;

	public int maxItemCount = 8;
	public int maxRows = 4;
	public int maxColumns = 4;

	public int spacing = 128;
	public int padding = 10;

	// Array of gameitems used for this item storage (must be in the same order as the UIStorageSlot gameobjects)
	private List<InvGameItem> invGameItemList = new List<InvGameItem>();

	// All of the possible UI storage slot objects
	private UIStorageSlot[] uiStorageSlotArray;

	// Number of UIStorageSlot gameobjects are populated
	private int uiStorageSlotArray_endIndex;

	private List<Equippable> equippableList;

	private bool isInitialized = false;

	private void Awake()
	{
		if (instance == null) {
			instance = this;
		}
		else {
			// if instance is already created, then delete it.
			Destroy(gameObject);
		}
	} // end Awake()
	
	/// <summary>
	/// Runs only once; later calls do nothing. It builds one slot per purchasable equippable, so
	/// EquipManager must be ready first.
	/// </summary>
	public void Init() {
		Bounds b = new Bounds();

		if (!isInitialized) {
			if (template != null)
			{
				int slotId = 0;

				equippableList = EquipManager.instance.GetEquippableList();

				// create array of ui storage slot objects based on the number of equippables that can be purchased
				uiStorageSlotArray = new UIStorageSlot[equippableList.Count];

				// create gameobject for each equippable
				for (int j = 0; j < equippableList.Count; j++) {
					GameObject go = NGUITools.AddChild(gameObject, template);

					// new equipment position and order
					Transform myTransform = go.transform;
					// Slots form a single column: x is fixed and y drops by one spacing per index.
					// With padding 10 and spacing 128, slot 0 sits at (-211, 206) and slot 1 at
					// (-211, 78).
					myTransform.localPosition = new Vector3(padding + 1.0f * spacing / 2 - 285,
															+ -padding - (j + 0.5f) * spacing + 280, 0);

					// tie new gameobject to UIStorageSlot
					UIStorageSlot slot = go.GetComponent<UIStorageSlot>();

					if (slot != null) {
						slot.storage = this;
						// The slot id equals the loop index, so uiStorageSlotArray[i] is the slot
						// that shows list entry i.
						slot.storageSlotId = slotId;
						uiStorageSlotArray[slotId] = slot;
					}

					// determine background size for bounds
					b.Encapsulate(new Vector3(padding * 2 + spacing - 285, -padding * 2 - (j + 1) * spacing + 280, 0));

					slotId++;

					if (slotId >= equippableList.Count) {
						// set the scale of the background component
						if (background != null)	background.transform.localScale = b.size;
						break;
					}
				}

				// make sure invGameItemList has been filled
				while (invGameItemList.Count < equippableList.Count) {
					invGameItemList.Add(null);
				}

				// create InvGameItem based on the itemId attribute for each Equippable
				int index = 0;
				// The index advances only for equippables found in the database, so unmatched
				// products leave trailing nulls that culling strips out.
				foreach (Equippable equippable in equippableList) {
					InvBaseItem currItem = InvDatabase.FindByProductId(equippable.productId);
					if (currItem != null) {
						InvGameItem gameItem = new InvGameItem(currItem.id16);
						Replace(index++, gameItem);
					}
				}

				// set the scale of the background component
				if (background != null) background.transform.localScale = b.size;
			}

			// Culling sorts by itemId and drops nulls, so the displayed order follows itemId, not
			// the equippable list order.
			CullStorageSlotsDisplay();
			isInitialized = true;
		}
	} // end Init()

	public InvGameItem GetItem(int storageSlotId) {
	    // An id past the end of the list reads as an empty slot.
	    return (storageSlotId < invGameItemList.Count) ? invGameItemList[storageSlotId] : null;
	} // end GetItem()

	/// <summary>
	/// Returns the previous occupant. An id at or past the equippable count leaves the list
	/// untouched and hands the item back. This needs Init to have set equippableList.
	/// </summary>
	public InvGameItem Replace(int storageSlotId, InvGameItem item) {
		if (storageSlotId < equippableList.Count) {
			InvGameItem retVal = invGameItemList[storageSlotId];
			invGameItemList[storageSlotId] = item;
			return retVal;
		}
		else {
			return item;
		}
	} // end Replace()

	private void RemoveGameItemById(int itemId) {
		// Scans from the end, so only the last entry with a matching itemId is removed.
		for (int i = invGameItemList.Count-1; i >= 0; i--) {
			if (invGameItemList[i].baseItem.itemId == itemId) {
				invGameItemList.RemoveAt(i);
				CullStorageSlotsDisplay();
				break;
			}
		}
	} // end RemoveGameItemById()

	// Returns the first base item with the given product id (null if not found)
	public InvBaseItem GetFirstAvailableBaseItemByProdId(string searchProdId) {
		InvBaseItem retVal = null;

		// The list is kept sorted, so this finds the match with the lowest itemId.
		for (int i = 0; i < invGameItemList.Count; i++) {
			if (invGameItemList[i].baseItem.productId.Equals(searchProdId)) {
				retVal = invGameItemList[i].baseItem;
				break;
			}
		}

		return retVal;
	} // end GetFirstAvailableBaseItemByProdId()

	// Important part of UI cleaning involves deleting any inventory slots that do not have equippables
	private void RemoveGameItemListNulls() {
		// remove all items that are null
		invGameItemList.RemoveAll(delegate(InvGameItem currInvGameItem) {
			return currInvGameItem == null;
		} );
	} // end RemoveGameItemListNulls()

	// Only way the storage will be ordered consistently is if we implement a crude bubble sort: messy, but effective
	private void SortInvGameItemList() {
		// sort the item list to make sure that it is in order

		// bubble sort!
		RemoveGameItemListNulls();
		// Nulls must be removed first, because the comparison reads baseItem on every entry. This
		// sorts in ascending itemId order.
		for (int j = invGameItemList.Count - 1; j > 0; j--) {
			for (int i = 0; i < j; i++) {
				if (invGameItemList[i].baseItem.itemId > invGameItemList[i+1].baseItem.itemId) {
					InvGameItem tempItem = invGameItemList[i];
					invGameItemList[i] = invGameItemList[i+1];
					invGameItemList[i+1] = tempItem;
				}
			}
		}

	} // end SortInvGameItemList()


	/// <summary>
	/// Shows the first invGameItemList.Count slots and hides the rest. endIndex ends as the index
	/// of the last shown slot, or -1 if none are shown.
	/// </summary>
	public void CullStorageSlotsDisplay() {
		// make sure item list is in order
		SortInvGameItemList();

	    uiStorageSlotArray_endIndex = -1;

		for(int i = 0; i < uiStorageSlotArray.Length; i++)
		{
			UIStorageSlot currUIStorageSlot = uiStorageSlotArray[i];
			if(i >= invGameItemList.Count)
			{
				currUIStorageSlot.gameObject.SetActive(false);
			}
			else
			{
				currUIStorageSlot.gameObject.SetActive(true);
			    uiStorageSlotArray_endIndex++;
			}
		}
	} // end CullStorageSlotsDisplay()


	public void ReturnToInventory(InvGameItem item) {

		// The item is appended, then moved into itemId order by the sort inside culling.
		invGameItemList.Add(item);
		CullStorageSlotsDisplay();
	} // end ReturnToInventory()


	public void Refresh() {
		CullStorageSlotsDisplay();
	} // end Refresh()


	public void Pluck(InvBaseItem pluckedInvBaseItem) {

		// The display is re-culled even when no entry matched.
		RemoveGameItemById(pluckedInvBaseItem.itemId);

		CullStorageSlotsDisplay();
	} // end Pluck()
}
