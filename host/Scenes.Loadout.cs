// The loadout: EquipManager, the equipment and its slots, the storage, the item database and the
// player's equippables.
using UnityEngine;

public static partial class Scenes
{
	// Every weapon and armour product of ProductManifest, with the one slot kind that takes it.
	static readonly string[] sidearms = { "G17", "P226", "M9", "M1911", "DE50", "G18" };
	static readonly string[] primaries = { "AR15", "AK47", "M1928", "MP5", "UMP", "M4", "M14", "G11", "M2014" };
	static readonly string[] secondaries = { "M500A", "DBL", "AA12", "M79", "AT4", "M32" };
	static readonly string[] helmets = { "KEVLAR", "FULLFACE" };
	static readonly string[] bodyArmour = { "BODYARMORII", "BODYARMORIIIA", "BODYARMORIII", "FLAK" };

	static void Loadout()
	{
		GameObject root = Obj("Loadout");
		EquipManager manager = Add<EquipManager>(root);
		manager.labelCash = Label("LabelCash", root);
		manager.labelMessage = Label("LabelMessage", root);
		manager.labelInventory = Label("LabelInventory", root);
		manager.spriteMedkit = Add<UISprite>(Obj("SpriteMedkit", root));
		manager.labelGrenadeQuantity = Label("LabelGrenadeQuantity", root);

		GameObject equipment = Obj("Equipment", root);
		manager.invEquipment = Add<InvEquipment>(equipment);
		manager.equipItems = Add<EquipItems>(equipment);

		// The storage slot prefab: a collider for the finger and a label for the item's name.
		GameObject template = Obj("StorageSlot");
		Add<BoxCollider>(template);
		Add<UIStorageSlot>(template).label = Label("LabelItem", template);
		Engine.MakePrefab(template);
		UIItemStorage storage = Add<UIItemStorage>(Obj("Storage", root));
		storage.template = template;
		storage.background = Add<UISprite>(Obj("StorageBackground", storage.gameObject));

		foreach (InvBaseItem.Slot slot in new[] { InvBaseItem.Slot.WeaponPrimary, InvBaseItem.Slot.WeaponSecondary,
			InvBaseItem.Slot.Sidearm, InvBaseItem.Slot.Head, InvBaseItem.Slot.Torso })
		{
			GameObject go = Obj("Slot" + slot, root, "EquipmentSlot");
			Add<BoxCollider>(go);
			UIEquipmentSlot equipmentSlot = Add<UIEquipmentSlot>(go);
			equipmentSlot.equipment = manager.invEquipment;
			equipmentSlot.slot = slot;
			equipmentSlot.label = Label("Label" + slot, go);
		}

		Add<EquipRandomItem>(Button("ButtonEquipRandomItem", null, root).gameObject).equipment = manager.invEquipment;
		Button("ButtonLoadMission", manager.LoadMission, root);
		Button("ButtonCancel", manager.CancelToMenu, root);
		Button("ButtonStore", manager.VisitStore, root);

		// The player model with an equippable for every product, and the database of their items.
		GameObject soldier = Obj("Soldier", root);
		manager.animator = Add<Animator>(soldier);
		InvDatabase database = Add<InvDatabase>(Obj("InvDatabase", root));
		AddItems(database, soldier, sidearms, InvBaseItem.Slot.Sidearm, EquipAttachPoint.RightHand);
		AddItems(database, soldier, primaries, InvBaseItem.Slot.WeaponPrimary, EquipAttachPoint.RightHand);
		AddItems(database, soldier, secondaries, InvBaseItem.Slot.WeaponSecondary, EquipAttachPoint.RightHand);
		AddItems(database, soldier, helmets, InvBaseItem.Slot.Head, EquipAttachPoint.Head);
		AddItems(database, soldier, bodyArmour, InvBaseItem.Slot.Torso, EquipAttachPoint.Torso);
	}

	static void AddItems(InvDatabase database, GameObject soldier, string[] productIds, InvBaseItem.Slot slot, EquipAttachPoint point)
	{
		foreach (string productId in productIds)
		{
			int itemId = point == EquipAttachPoint.RightHand
				? ProductManifest.instance.GetWeaponItemIdOfProdId(productId)
				: ProductManifest.instance.GetArmorItemIdOfProdId(productId);
			// id16 is the item's place in the database, as EquipRandomItem takes it.
			database.items.Add(new InvBaseItem { id16 = database.items.Count, itemId = itemId, productId = productId, name = productId, slot = slot });
			Equippable equippable = Add<Equippable>(Obj(productId, soldier, "Equippable"));
			equippable.itemId = itemId;
			equippable.productId = productId;
			equippable.equipAttachPoint = point;
		}
	}
}
