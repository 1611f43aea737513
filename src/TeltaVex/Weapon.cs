/*
 * Holds a weapon's stats and flags set in the inspector, exposes them through getters, and keeps
 * its magazine count in step with ammo that InventoryManager tracks under the inherited productId.
 * Firing takes one round from magAmmo; Reload and IncrementMagAmmo move rounds from inventory into
 * the magazine. ShowMuzzleFlash keeps a single coroutine running that flickers the flash object
 * until 0.05 seconds have passed since the latest shot.
 */
using UnityEngine;
using System.Collections;

namespace TeltaVex
{
	public class Weapon : Equippable {

		public string weaponName;
		public int ammoType;
		public GameObject impactPrefab;
		public int projectilesPerShot;
		public float damagePerProjectile;
		public bool isPistol;
		public bool isPump;
		public bool isMultiShell;
		public bool isAutomatic;
		public bool isCaseless;
		public bool isLauncher;
		public bool isRecoilPistol;
		public bool isRecoilAutomatic;
		public bool isRecoilLauncher;
		public bool isRecoilSingle;
		public float accuracy;
		public float rateOfFire;
		public int magAmmo;
		public int magCapacity;
		public int maxCarryAmmo;
		public string firingSoundName;
		public GameObject muzzleFlash;
		public GameObject shell;
		public GameObject impactEffect;
		
		private bool isRunning_CoMuzzleFlash;
		private float timerMuzzleFlash;
		private float timerSpinMuzzleFlash;

		// Use this for initialization
		void Awake () {
			// Starts hidden; only CoMuzzleFlash turns it on.
			if (muzzleFlash!=null)
				muzzleFlash.SetActive(false);
		}

		//GET

		public GameObject GetImpactPrefab()
		{
			return impactPrefab;
		}
		public float GetRateOfFire()
		{
			return rateOfFire;
		}

		public int GetProjectilesPerShot()
		{
			return projectilesPerShot;
		}

		public int GetMagAmmo()
		{
			return magAmmo;
		}

		public int GetInvAmmo()
		{
			// Asks InventoryManager on every call, so the count is never cached here.
			return InventoryManager.instance.GetQuantityOfAmmoWeaponProdId(productId);
		}

		public string GetInvAmmoWithName()
		{
			return InventoryManager.instance.GetQuantityOfAmmoWeaponProdId(productId)+" "+ProductManifest.instance.GetNameOfAmmoWeaponProdId(productId);
		}

		public string GetInvAmmoName()
		{
			return ProductManifest.instance.GetNameOfAmmoWeaponProdId(productId);
		}

		public int GetMagCapacity()
		{
			return magCapacity;
		}

		public bool GetIsPistol()
		{
			return isPistol;
		}

		public bool GetIsPump()
		{
			return isPump;
		}

		public bool GetIsMultiShell()
		{
			return isMultiShell;
		}

		public bool GetIsAutomatic()
		{
			return isAutomatic;
		}

		public bool GetIsLauncher()
		{
			return isLauncher;
		}

		public bool GetIsCaseless()
		{
			return isCaseless;
		}

		public float GetAccuracy()
		{
			return accuracy;
		}
		public float GetDamagePerProj()
		{
			return damagePerProjectile;
		}

		//SET

		public void SetMagAmmo(int ammoAmount)
		{
			magAmmo = ammoAmount;
		}

		public bool IsRecoilPistol()
		{
			return isRecoilPistol;
		}

		public bool IsRecoilAutomatic()
		{
			return isRecoilAutomatic;
		}
		
		public bool IsRecoilLauncher()
		{
			return isRecoilLauncher;
		}
		
		public bool IsRecoilSingle()
		{
			return isRecoilSingle;
		}

		public void PlayFiringSound()
		{
			AudioManager.PlaySound(firingSoundName);
		}

		public bool ShowMuzzleFlash()
		{
			if (muzzleFlash==null)
			{
				return false;
			}
			// Each call resets the timer, so shots fired during a flash lengthen it instead of
			// starting a second coroutine.
			timerMuzzleFlash = 0.05f;
			if (!isRunning_CoMuzzleFlash)
				StartCoroutine(CoMuzzleFlash());

			return true;
		}
		
		IEnumerator CoMuzzleFlash()
		{
			isRunning_CoMuzzleFlash = true;
			muzzleFlash.SetActive(true);
			while(timerMuzzleFlash>0)
			{

				timerMuzzleFlash -= Time.deltaTime;
				muzzleFlash.transform.localScale = Vector3.one * Random.Range(.75f,1.05f);
				// Spins at most once per 0.5 seconds. Random.Range(0,10) returns 0 to 9, so the
				// roll passes 4 times in 10, and a failed roll tries again next frame because the
				// spin timer only updates on success.
				if (Time.time > timerSpinMuzzleFlash + 0.5f)
				{
					if (Random.Range(0,10)>5)
					{
						// This flash is never rotated, but it still resets the spin timer below.
						if (!muzzleFlash.name.Equals("muzzleFlashRearSMG"))
						{
							muzzleFlash.transform.Rotate(0f,Random.Range(-50f,50f),0f);
						}
						timerSpinMuzzleFlash = Time.time;
					}
				}
				yield return null;
				
			}
			muzzleFlash.SetActive(false);
			isRunning_CoMuzzleFlash = false;
		}
		

		/// <summary>
		/// Disabling stops the coroutine, so the flash is hidden and the flag reset or later flashes would
		/// never start.
		/// </summary>
		void OnDisable()
		{
			if (muzzleFlash != null)
				muzzleFlash.SetActive(false);
			isRunning_CoMuzzleFlash = false;
		}

		/// Handle this weapon's functionalities upon firing
		public int DecrementMagAmmo()
		{
			//Increment shots fired and decrement ammo of firing weapon.
			if (!isLauncher)
				Player.instance.IncrementShotsFired();

			// Launcher shots still use a round but are not counted as shots fired.
			magAmmo -=1;

			return magAmmo;
		}

		public int IncrementMagAmmo()
		{
			// Moves one round only when inventory has one; otherwise magAmmo comes back unchanged.
			if (GetInvAmmo()>0) //check if equipped weapon has ammo on hand
			{
				InventoryManager.instance.DecrementAmmoQuantByWeaponProdId(productId,1);
				magAmmo+=1;
			}
			
			return magAmmo;
		}
		

		/// Handle any functionality to do after the player requests Reload
		public void Reload()
		{
			// Example: capacity 30, magAmmo 12 and 10 in inventory give 18 needed, capped to 10,
			// so inventory loses 10 and magAmmo becomes 22. An empty inventory moves 0.
			int ammoNeeded = magCapacity - magAmmo;
			
			ammoNeeded = Mathf.Min(GetInvAmmo(),ammoNeeded);

			InventoryManager.instance.DecrementAmmoQuantByWeaponProdId(productId,ammoNeeded);
			magAmmo+=ammoNeeded;
		}
	}
}
