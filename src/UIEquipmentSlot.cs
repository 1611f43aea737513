/*
 * Binds one equipment slot to an InvEquipment and changes the base item-slot behaviour. Clicking a
 * weapon slot activates that weapon. Dragging lifts the item out, except from the sidearm slot.
 * Releasing outside any equipment slot returns the item to storage.
 */
using UnityEngine;

/// <summary>
/// Slot the item can be equipped in.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;
	
	public InvBaseItem.Slot originSlot;

	/// <summary>
	/// With no equipment set, the slot shows nothing and Replace hands the item back unchanged.
	/// </summary>
	protected override InvGameItem GetObservedItem() { return equipment != null ? equipment.GetItem(slot) : null; }
	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }

	void OnClick()
	{
		if(slot == InvBaseItem.Slot.WeaponPrimary || slot == InvBaseItem.Slot.WeaponSecondary || slot == InvBaseItem.Slot.Sidearm) {
			if(mItem != null) {
				EquipManager.instance.ActivateEquippable(slot, mItem.baseItem.itemId);
			}
		}
	}
	
	//ExitStorageWindow
	protected override void OnDrag (Vector2 delta)
	{
		// The sidearm slot can never be emptied by dragging. A message is shown instead.
		if(slot == InvBaseItem.Slot.Sidearm) {
			EquipManager.instance.DisplayMessage("Sidearm Required");
			return;
		} 	
		
		if (mDraggedItem == null && mItem != null)
		{
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
			
			// Replace(null) empties the slot and returns the previous item, which becomes the
			// dragged item.
			mDraggedItem = Replace(null);
			
			UIItemStorage.instance.Refresh();
			
			NGUITools.PlaySound(grabSound);
			UpdateCursor();
		}	
	}
	
	//EnterStorageWindow
	protected override void OnPress (bool isPressed)
	{	
		// The press records originSlot. A release over an equipment slot with the same slot value
		// drops the item back through OnDrop(null). A release over a different equipment slot does
		// nothing here.
		if(isPressed) 
			originSlot = slot;
		
		if (!isPressed)
		{
			if (mDraggedItem == null) 
				return;
				
			if(UICamera.lastHit.collider == null || !UICamera.lastHit.collider.CompareTag("EquipmentSlot"))							
			{
				UIItemStorage.instance.ReturnToInventory(mDraggedItem);
				EquipManager.instance.DoubleCheckWeaponDisplay();
				mDraggedItem = null;
				UpdateCursor();
			}
			else if(UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("EquipmentSlot"))	
			{
				UIEquipmentSlot uiEquipmentSlot = UICamera.lastHit.collider.gameObject.GetComponent<UIEquipmentSlot>();
				if(uiEquipmentSlot.slot == originSlot) {
					OnDrop(null);
				}
			}
		}
	}
}
