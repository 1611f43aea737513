/*
 * Restores saved equipment. Awake ensures there is an InvEquipment component and a six-entry slot
 * array. Init runs once and, for each slot, equips the stored item that matches the saved product
 * id, then plucks that item from storage.
 */
using UnityEngine;
using SIS;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	InvBaseItem[] equippedBaseItemsArray;
	
	InvEquipment invEquipment;
	
	int slotCount;
	
	bool isInitialized = false;
	
	void Awake()
	{
		invEquipment = GetComponent<InvEquipment>();
		
		if (invEquipment == null)
		{
			invEquipment = gameObject.AddComponent<InvEquipment>();
		}
	
		slotCount = 6;
		equippedBaseItemsArray = new InvBaseItem[slotCount];
	}	

	public void Init()
	{
		if(!isInitialized) {
			EquipManager.instance.DeactivateAllEquippables();
				
			for(int i = 0;i < slotCount; i++) {
				// The slot index is cast to InvBaseItem.Slot, and that enum name is the
				// player-data key. A null value leaves the slot empty.
				string productId = (string)DBManager.GetPlayerData(((InvBaseItem.Slot)i).ToString());
				if(productId != null) {
					equippedBaseItemsArray [i] = UIItemStorage.instance.GetFirstAvailableBaseItemByProdId(productId);
					invEquipment.Equip((InvBaseItem.Slot)i, equippedBaseItemsArray [i]);
					UIItemStorage.instance.Pluck(equippedBaseItemsArray [i]);
				}
			}
			
			EquipManager.instance.DisplayWeaponByPrecedence();
			
			isInitialized = true;
		}
	}
}
