using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects armour models under this object and hides them until one is equipped.
/// </summary>
public class CarryArmor : MonoBehaviour {

	private bool isInitialized;
	private List<TeltaVex.Armor> carryArmorList = new List<TeltaVex.Armor>();
	
	// initialization depending on level loading
	public void Init()
	{
		if (!isInitialized) {
			TeltaVex.Armor[] carryArmorListArr = GetComponentsInChildren<TeltaVex.Armor>();
			foreach (TeltaVex.Armor a in carryArmorListArr) {
				carryArmorList.Add(a);
				// Every armour piece starts hidden; Init runs only once, so the list holds no
				// duplicates.
				a.gameObject.SetActive(false);
			}
			
			isInitialized = true;
		}
	}

	/// <summary>
	/// Gets the carryArmorList.
	/// </summary>
	/// <returns>The carry Armor list.</returns>
	public List<TeltaVex.Armor> GetCarryArmorList()
	{
		return carryArmorList;
	}


}
