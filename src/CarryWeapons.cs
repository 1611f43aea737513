/*
 * Gathers the Weapon components on this object and its children into a list and hides them on the
 * first Init; GetCarryWeaponsList returns that list, which stays empty until Init runs.
 */
using System.Collections.Generic;
using UnityEngine;
using TeltaVex;

public class CarryWeapons : MonoBehaviour {

	private bool isInitialized;
	private List<Weapon> carryWeaponsList = new List<Weapon>();
	
	// initialization depending on level loading
	public void Init()
	{
		if (!isInitialized) {
			// Finds only active objects, since includeInactive defaults to false, so weapons that
			// are already hidden are left out.
			Weapon[] carryWeaponsListArr = GetComponentsInChildren<Weapon>();
			foreach (Weapon w in carryWeaponsListArr) {
				carryWeaponsList.Add(w);
				w.gameObject.SetActive(false);
			}

			isInitialized = true;
		}
	}

	public List<Weapon> GetCarryWeaponsList()
	{
		return carryWeaponsList;
	}
}
