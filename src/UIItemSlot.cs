// Base of the loadout's drag-and-drop slots (the game's edited NGUI example slot): pick up, carry and drop items.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
	public UISprite icon;			// the item's icon
	public GameObject background;	// shown while the slot is empty
	public UILabel label;			// the item's name
	public AudioClip grabSound;

	protected InvGameItem mItem;

	// The item being carried by the cursor, shared by every slot.
	protected static InvGameItem mDraggedItem;

	/// <summary>
	/// The item this slot shows.
	/// </summary>
	protected abstract InvGameItem GetObservedItem();

	/// <summary>
	/// Puts the item (or null) into the slot; returns what the slot held, or the item itself when
	/// the slot refuses it.
	/// </summary>
	protected abstract InvGameItem Replace(InvGameItem item);

	/// <summary>
	/// Released away from every slot while carrying an item: the item goes back into this slot.
	/// A release over a slot is left to that slot's OnDrop.
	/// </summary>
	protected virtual void OnPress(bool isPressed)
	{
		if (!isPressed && mDraggedItem != null) {
			Collider hit = UICamera.lastHit.collider;
			if (hit == null || hit.GetComponent<UIItemSlot>() == null) {
				OnDrop(null);
			}
		}
	}

	/// <summary>
	/// Starts carrying this slot's item.
	/// </summary>
	protected virtual void OnDrag(Vector2 delta)
	{
		if (mDraggedItem == null && mItem != null) {
			Grab();
		}
	}

	/// <summary>
	/// Swaps the carried item into this slot; the cursor then carries what the slot held. A
	/// refused item stays on the cursor.
	/// </summary>
	protected void OnDrop(GameObject go)
	{
		if (mDraggedItem != null) {
			InvGameItem item = Replace(mDraggedItem);
			mDraggedItem = item;
			mItem = GetObservedItem();
			UpdateCursor();
		}
	}

	/// <summary>
	/// A click drops the carried item here, or else picks up this slot's item.
	/// </summary>
	void OnClick()
	{
		if (mDraggedItem != null) {
			OnDrop(null);
		} else if (mItem != null) {
			Grab();
		}
	}

	/// <summary>
	/// Shows the carried item's icon on the cursor, or clears it.
	/// </summary>
	protected void UpdateCursor()
	{
		if (UICursor.instance != null) {
			if (mDraggedItem != null && mDraggedItem.baseItem != null) {
				UICursor.instance.Set(mDraggedItem.baseItem.iconName);
			} else {
				UICursor.instance.Clear();
			}
		}
	}

	void Update()
	{
		mItem = GetObservedItem();

		InvBaseItem baseItem = (mItem != null) ? mItem.baseItem : null;
		if (icon != null) {
			icon.spriteName = (baseItem != null) ? baseItem.iconName : string.Empty;
		}
		if (label != null) {
			label.text = (baseItem != null) ? baseItem.name : string.Empty;
		}
		if (background != null) {
			NGUITools.SetActive(background, baseItem == null);
		}
	}

	private void Grab()
	{
		mDraggedItem = Replace(null);
		mItem = GetObservedItem();
		NGUITools.PlaySound(grabSound);
		UpdateCursor();
	}
}
