// An item the loadout knows of (the game's edited NGUI example item): its ids, slot kind, icon and model.
using System;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
	// The names are the profile keys of the equipped products; None is no slot.
	public enum Slot
	{
		None,
		WeaponPrimary,
		WeaponSecondary,
		Sidearm,
		Head,
		Torso
	}

	public int id16;			// the id InvGameItem looks it up by (InvDatabase.FindByID)
	public int itemId;			// the Equippable's itemId
	public string productId;	// the store's product id
	public string name;
	public Slot slot = Slot.None;	// the only equipment slot that takes it
	public int minItemLevel = 1;
	public int maxItemLevel = 1;
	public string iconName;
	public GameObject attachment;	// model put on the InvAttachmentPoint of its slot when equipped
}
