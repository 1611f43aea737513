// What the player has equipped, one item per slot, with each item's model on its attachment point.
using System;
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
	// Indexed by (int)Slot; index 0 (None) stays empty.
	private InvGameItem[] mItems = new InvGameItem[Enum.GetValues(typeof(InvBaseItem.Slot)).Length];

	public InvGameItem[] equippedItems { get { return mItems; } }

	/// <summary>
	/// Equips the item into its base item's slot; returns the item it replaced.
	/// </summary>
	public InvGameItem Equip(InvGameItem item)
	{
		if (item != null && item.baseItem != null) {
			return Replace(item.baseItem.slot, item);
		}
		return item;
	}

	/// <summary>
	/// Equips a new item of that base item into the slot (null empties it); returns the item it replaced.
	/// </summary>
	public InvGameItem Equip(InvBaseItem.Slot slot, InvBaseItem baseItem)
	{
		return Replace(slot, baseItem != null ? new InvGameItem(baseItem.id16, baseItem) : null);
	}

	/// <summary>
	/// Puts the item (or null) into the slot and returns the slot's previous item. An item of
	/// another slot kind is refused: it is handed back and the slot is unchanged.
	/// </summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvBaseItem baseItem = (item != null) ? item.baseItem : null;

		if (slot == InvBaseItem.Slot.None || (item != null && (baseItem == null || baseItem.slot != slot))) {
			return item;
		}

		InvGameItem previous = mItems[(int)slot];
		mItems[(int)slot] = item;

		// Swap the model on every attachment point of this slot (none when emptied).
		foreach (InvAttachmentPoint point in GetComponentsInChildren<InvAttachmentPoint>()) {
			if (point.slot == slot) {
				point.Attach(baseItem != null ? baseItem.attachment : null);
			}
		}
		// Show it on the loadout's player; an emptied slot hides the gear on its attach point.
		if (EquipManager.instance != null) {
			EquipManager.instance.ActivateEquippable(slot, baseItem != null ? baseItem.itemId : 0);
		}
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		return mItems[(int)slot];
	}

	public bool HasEquipped(InvBaseItem.Slot slot)
	{
		return GetItem(slot) != null;
	}
}
