using UnityEngine;
	
/// <summary>
/// This class is used to tag those items that can be equipped.
/// </summary>
public class Equippable : MonoBehaviour {

	// Needed to reference this object item in the inventory
	public int itemId;

	/// <summary>
	/// Product id for this item in the product manifest.
	/// </summary>
	public string productId;
	
	// Attach point where this item is placed on the player
	public EquipAttachPoint equipAttachPoint;
	
	// Flag exposed to not show this equippable in the inventory until we buy it.
	public bool isOwned;

	// Weight of equippable
	public float weight;

	/// <summary>
	/// Gets the weight.
	/// </summary>
	/// <returns>The weight.</returns>
	public float GetWeight()
	{
		// Weight as set on the component; nothing here uses it.
		return weight;
	}
	

}
