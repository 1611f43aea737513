using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	/// <summary>
	/// Equips one random item from the first database.
	/// </summary>
	void OnClick ()
	{
		if (equipment == null)
			return;
	
		// Get the full list of items known so far
		List<InvBaseItem> items = InvDatabase.list[0].items;
	
		// Can't drop a random item if the database is empty
		if (items.Count == 0)
			return;

		// Number of quality types
		int maxQualities = 12;
		
		// Create a random item
		int baseItemID = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[baseItemID];
		// The item's position in the list serves as its id.
		InvGameItem item = new InvGameItem(baseItemID, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQualities);

		// Tweak the item slightly
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Equip it
		equipment.Equip(item);
	}
}
