/*
 * Keeps a singleton pool of weapon objects. Awake collects the child Weapons as spawnable copies
 * and the Equippable-tagged Weapons as display-only unequipped weapons, and deactivates them all.
 * Spawn reuses an inactive child copy by product id. The Show and Hide methods toggle unequipped
 * weapons by item id or pistol flag.
 */
using System.Collections.Generic;
using UnityEngine;
using TeltaVex;

public class WeaponSpawner : MonoBehaviour 
{
	public static WeaponSpawner instance;
	
	public GameObject spawnPoint_playerHand;

	private Weapon[] weaponSpawnArray;
	
	private List<Weapon> unequippedWeaponsList;
	
	void Awake ()
	{
		if (instance == null) {
			instance = this;
		}else{	
			Destroy(gameObject);
		}
		
		// Only children active at Awake are found. All of them are then deactivated, so the pool
		// is fixed from here on.
		weaponSpawnArray = GetComponentsInChildren<Weapon>();
	
		foreach(Weapon weapon in weaponSpawnArray) {
			weapon.gameObject.SetActive(false);	
		}	
	
		// Tagged objects without a Weapon component are left untouched and stay active.
		GameObject[] unequippedGameObjectArray = GameObject.FindGameObjectsWithTag("Equippable");
		unequippedWeaponsList = new List<Weapon>();
		foreach(GameObject go in unequippedGameObjectArray) {
			Weapon weaponComponent = go.GetComponent<Weapon>();
			if(weaponComponent != null) {
				unequippedWeaponsList.Add(weaponComponent);	
				go.SetActive(false);
			}
		}
	}
	
	void Start ()
	{
		spawnPoint_playerHand = GameObject.FindWithTag("SpawnPointHand");
	}

	public void Spawn(string spawnedProductId, GameObject positionGameObject, int ammo)
	{
		// Takes the first inactive copy with a matching productId. If every match is already
		// active or none exists, nothing spawns. Position, rotation and magazine ammo are set
		// before activation.
		foreach(Weapon weapon in weaponSpawnArray) {
			if(!weapon.gameObject.activeSelf && weapon.productId == spawnedProductId) {
				weapon.gameObject.transform.position = positionGameObject.transform.position;
				weapon.gameObject.transform.rotation = positionGameObject.transform.rotation;
				weapon.SetMagAmmo(ammo);
				weapon.gameObject.SetActive(true);
				break;
			}
		}
	}
	
	public void DeSpawn(GameObject gameObject)
	{
		gameObject.SetActive(false);
	}
	
	public void ShowUnequippedWeapon(int itemId)
	{
		// Only the first weapon with this itemId is shown. The same first-match rule applies when
		// hiding.
		foreach(Weapon weapon in unequippedWeaponsList) {
			if(weapon.itemId == itemId) {
				weapon.gameObject.SetActive(true);
				break;
			}	
		}
	}
	
	public void HideUnequippedWeapon(int itemId)
	{
		foreach(Weapon weapon in unequippedWeaponsList) {
			if(weapon.itemId == itemId) {
				weapon.gameObject.SetActive(false);
				break;
			}	
		}	
	}
	
	public void HideAllUnequippedWeapons()
	{
		foreach(Weapon weapon in unequippedWeaponsList) {
			weapon.gameObject.SetActive(false);
		}
	}
	
	public void HideAllSlungWeapons()
	{
		foreach(Weapon weapon in unequippedWeaponsList) {
			// The isPistol flag splits the list: non-pistols count as slung and pistols as
			// holstered.
			if(!weapon.isPistol) {
				weapon.gameObject.SetActive(false);
			}
		}
	}
	
	public void HideAllHolsteredWeapons()
	{
		foreach(Weapon weapon in unequippedWeaponsList) {
			if(weapon.isPistol) {
				weapon.gameObject.SetActive(false);
			}
		}
	}
}
