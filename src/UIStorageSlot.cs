using UnityEngine;

/**
 * Attach this script as a parent of the draggable prefabs (Icon_Sword, etc).
 */
[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int storageSlotId;

	/// <summary>
	/// Without a storage, the slot reads as empty and Replace hands the item back unchanged.
	/// </summary>
	protected override InvGameItem GetObservedItem() {
		return (storage != null) ? storage.GetItem(storageSlotId) : null;
	} // end GetObservedItem()
	
	protected override InvGameItem Replace(InvGameItem item) {
		return (storage != null) ? storage.Replace(storageSlotId, item) : item;
	} // end Replace()
}
