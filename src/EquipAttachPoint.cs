// Where an equippable sits on the player model.
public enum EquipAttachPoint
{
	Unspecified,
	RightHand,
	Torso,
	Head
}
