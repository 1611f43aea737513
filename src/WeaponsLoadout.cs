/*
 * Keeps the player's carried loadout: a primary, a secondary, a sidearm, and head and torso armor,
 * picked from prebuilt child lists by product ids read from saved player data. Init has to run
 * first, because nearly every other method reads activeWeapon. Switching, drawing the sidearm,
 * melee and grenade tosses run as coroutines that share the isRunning_coAction lock. They poll
 * animator states on layers 0 and 1, then set layer 1 back to 0.75. SetActiveWeapon is the one
 * place that enables the in-hand object, tracks lastRifleWeapon and refreshes the ammo UI. Pickups
 * flow through EquipNewWeapon into the Activate methods, and SerializeLoadout and
 * InventorizeLoadoutAmmo write the loadout and its magazine ammo back to the store and inventory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using HutongGames.PlayMaker.Actions;
using HutongGames.PlayMaker;
using TeltaVex;


public class WeaponsLoadout : MonoBehaviour {

	public GameObject defaultImpactPrefab;
	public PlayMakerFSM settingRiflePositionFSM;
	public CarryWeapons carryWeapons;
	public CarryArmor carryArmor;
	public Transform launcherExhaustSpawnPoint;
	public bool isDebug = false;

	/// <summary>
	/// Stays null until Init picks a weapon, and every GetActive*, ammo and FX method dereferences
	/// it, so those calls are only valid after Init.
	/// </summary>
	private Weapon activeWeapon = null;
	/// <summary>
	/// The rifle to return to when leaving the sidearm; it is set whenever the primary or secondary
	/// becomes active or is replaced by a pickup.
	/// </summary>
	private Weapon lastRifleWeapon = null;
	private Weapon primaryWeapon = null;
	private Weapon secondaryWeapon = null;
	private Weapon sidearm = null;
	private Armor headArmor = null;
	private Armor torsoArmor = null;
	/// <summary>
	/// Cached by CalculateSphereCastRadius, so it only changes when that is called after a weapon
	/// change.
	/// </summary>
	private float sphereCastRadius;

	public Animator animator;

	/// <summary>
	/// Shared lock for the switch, draw, melee and grenade coroutines, so only one of them runs at
	/// a time; OnDisable clears it because disabling the object stops its coroutines before they
	/// reach their own reset.
	/// </summary>
	private bool isRunning_coAction;
	/// <summary>
	/// Separate from the action lock, so a pump can run alongside a switch or melee.
	/// </summary>
	private bool isRunning_coShotgunPump;
	/// <summary>
	/// Only stored here; other code sets and reads it through the accessors.
	/// </summary>
	private bool isReloadInProgress = false;

	private List<Weapon> carryWeaponsList = new List<Weapon>();
	private List<Armor> carryArmorList = new List<Armor> ();

	private bool isInitialized = false;


	public void Init(){

		// The flag makes repeat calls no-ops, so slots already chosen are never re-picked or
		// reloaded twice.
		if (isInitialized == false) {
			animator.SetLayerWeight (5, 0.0f);

			carryWeaponsList = carryWeapons.GetCarryWeaponsList ();
			carryArmorList = carryArmor.GetCarryArmorList ();

			UIManager.instance.SetLabelGrenadeCount (GetNumGrenadesRemaining ());

			int activeWeaponId = 0;

			// Find the primary weapon
			string primaryProductId = (string)SIS.DBManager.GetPlayerData ("WeaponPrimary");

			// Find the secondary weapon
			string secondaryProductId = (string)SIS.DBManager.GetPlayerData ("WeaponSecondary");


			// Find the sidearm
			string sidearmProductId = (string)SIS.DBManager.GetPlayerData ("Sidearm");

			// Find the armor
			string headProductId = (string)SIS.DBManager.GetPlayerData ("Head");
			string torsoProductId = (string)SIS.DBManager.GetPlayerData ("Torso");

			// The check is an else-if, so one armor piece can fill at most one slot, and the head
			// match is tested first.
			foreach (Armor a in carryArmorList) {
				if (a.productId == headProductId) {
					headArmor = a;
					a.gameObject.SetActive (true);
				} else if (a.productId == torsoProductId) {
					torsoArmor = a;
					a.gameObject.SetActive (true);
				}
			}


			// Find the associated weapons
			foreach (Weapon w in carryWeaponsList) {
				// The first list entry with a matching id wins each slot.
				if (primaryWeapon == null && w.productId == primaryProductId) {
					primaryWeapon = w;
				}

				// Excluding the primary object lets both rifle slots hold the same product id, as
				// long as the list has two entries for it: the primary takes the first and the
				// secondary the next.
				if (secondaryWeapon == null && w.productId == secondaryProductId && w != primaryWeapon) {
					secondaryWeapon = w;
				}

				if (sidearm == null && w.productId == sidearmProductId) {
					sidearm = w;
				}
			}


			// Prefer the primary, else the secondary; activeWeaponId keeps its 0 default only in
			// the case below where no rifle exists and it is not used.
			if (primaryWeapon != null) {
				activeWeaponId = primaryWeapon.itemId;
				lastRifleWeapon = primaryWeapon;
			} else if (secondaryWeapon != null) {
				activeWeaponId = secondaryWeapon.itemId;
				lastRifleWeapon = secondaryWeapon;
			}

			// No rifles means the sidearm is drawn instead. StartCoroutine runs coDrawSidearm up
			// to its first yield right away, so SetActiveWeapon has already set activeWeapon to
			// the sidearm when the checks below run.
			if (primaryWeapon == null && secondaryWeapon == null) {

				animator.SetTrigger ("IsSwitchPistol");
				DrawSidearm();

			} else {

				SetActiveWeapon (activeWeaponId);
			}


			// Show the unequipped weapons
			if (primaryWeapon != null) {
				// Weapons not in hand are shown as carried models on the body.
				if (primaryWeapon != activeWeapon) {
					WeaponSpawner.instance.ShowUnequippedWeapon (primaryWeapon.itemId);
				}
			}

			if (secondaryWeapon != null && secondaryWeapon != activeWeapon) {
				WeaponSpawner.instance.ShowUnequippedWeapon (secondaryWeapon.itemId);
			}

			if (sidearm != activeWeapon) {
				WeaponSpawner.instance.ShowUnequippedWeapon (sidearm.itemId);
			}


			// Set the ammo capacity
			if (primaryWeapon != null && primaryWeapon != activeWeapon) {
				primaryWeapon.Reload ();
			}

			if (secondaryWeapon != null && secondaryWeapon != activeWeapon) {
				secondaryWeapon.Reload ();
			} 

			if (sidearm != null && sidearm != activeWeapon) {
				sidearm.Reload();
			}

			ReloadActiveWeapon ();

			// Needs activeWeapon, so it must follow the weapon choice above.
			CalculateSphereCastRadius ();

			isInitialized = true;

		}

	}


	public Weapon LookupByProductId(string productId){
		foreach (Weapon w in carryWeaponsList) {
		}

		return null;
	}


	public float GetSphereCastRadius(){
		return sphereCastRadius;
	}


	public void CalculateSphereCastRadius(){
		float accuracy = activeWeapon.GetAccuracy ();

		// A larger accuracy value (wider spread) gives a smaller radius: accuracy 0.03 gives 0.11
		// - 0.03 = 0.08; accuracy 0 gives 0.11, clamped to 0.10; accuracy 0.2 gives -0.09, clamped
		// to 0.01.
		sphereCastRadius = Mathf.Clamp (0.11f - accuracy, 0.01f, 0.10f);
	}


	/// <summary>
	/// Sums the protection of whichever armor slots are filled; with no armor the result is 0.
	/// </summary>
	public float GetArmorProtectionRating(){

		float protectionRating = 0.0f;

		if (headArmor != null) {
			protectionRating += headArmor.GetProtectionLevel ();
		}

		if (torsoArmor != null) {
			protectionRating += torsoArmor.GetProtectionLevel ();
		}

		return protectionRating;
	}


	/// <summary>
	/// Example: with only a primary, switching is allowed from the sidearm (back to
	/// lastRifleWeapon) but refused while the primary is in hand, since there is nothing else to
	/// switch to.
	/// </summary>
	public bool IsOkToSwitch(){
		bool isOkToSwitch = true;

		// No rifles in your inventory:
		if (lastRifleWeapon == null) {
			isOkToSwitch = false;

			// You don't have a rifle equipped:
		} else if (primaryWeapon == null && secondaryWeapon == null) {
			isOkToSwitch = false;

			// You can't switch to nothing:
		} else if (activeWeapon == primaryWeapon && secondaryWeapon == null) {
			isOkToSwitch = false;

		} else if (activeWeapon == secondaryWeapon && primaryWeapon == null) {
			isOkToSwitch = false;

		}

		return isOkToSwitch;
	}


	void OnDisable(){
		isRunning_coAction        = false;
		isRunning_coShotgunPump   = false;
	}


	public void SwitchWeapon(){
		if (IsOkToSwitch () && !isRunning_coAction) {
			StartCoroutine (coSwitchWeapon ());
		}
	}


	/// <summary>
	/// Waits 0.25 s for the weapon to settle, then holds layer 1 at full weight while it polls the
	/// equip and unequip states. If layer 1 is in none of those four states on the first poll, the
	/// loop ends without any switch.
	/// </summary>
	IEnumerator coSwitchWeapon () {
		isRunning_coAction = true;

		// Wait a moment to fix the weapon in the correct position
		float tempTimerA = Time.time;
		while (Time.time < (tempTimerA + 0.25f)) {
			yield return null;
		}

		// Start the layer blend off
		animator.SetLayerWeight (1, 1.0f);

		bool isSwitched = false;

		while (true) {

			AnimatorStateInfo animatorStateInfoLevelAim = animator.GetCurrentAnimatorStateInfo (1);

			// During unequip, just wait; the swap happens once the equip half begins.
			if (animatorStateInfoLevelAim.IsName ("Pistol_UnEquip") ||
			    animatorStateInfoLevelAim.IsName ("Rifle_UnEquip")) {

			} else if (animatorStateInfoLevelAim.IsName ("Pistol_Equip") ||
			           animatorStateInfoLevelAim.IsName ("Rifle_Equip")) {

				// Actually perform the weapon switch in the middle of the animation:
				if (isSwitched == false) {

					// Picks the target by itemId: sidearm goes to lastRifleWeapon, and the primary
					// and secondary swap with each other. Example: holding the primary with a
					// secondary present switches to the secondary.
					int switchWeaponId = activeWeapon.itemId;

					if (activeWeapon.itemId == sidearm.itemId) {
						switchWeaponId = lastRifleWeapon.itemId;

					} else if (activeWeapon.itemId == primaryWeapon.itemId) {
						switchWeaponId = secondaryWeapon.itemId;

					} else if (activeWeapon.itemId == secondaryWeapon.itemId) {
						switchWeaponId = primaryWeapon.itemId;
					}


					SetActiveWeapon (switchWeaponId);
					// Set so the swap runs only on the first equip frame and not again on each
					// later frame of the same animation.
					isSwitched = true;

					animator.SetBool ("IsPistol", false);

				}
			} else {
				break;
			}

			yield return null;
		}

		// Restore the layer blend
		animator.SetLayerWeight (1, 0.75f);

		// Restore the sphere cast raidus
		CalculateSphereCastRadius ();

		isRunning_coAction = false;
	}


	/// <summary>
	/// Does nothing if the sidearm is already in hand, or if another action coroutine holds the
	/// lock.
	/// </summary>
	public void DrawSidearm(){

		if (activeWeapon == sidearm) {
			return;
		}
		
		if (isRunning_coAction == false) {
			StartCoroutine (coDrawSidearm ());
		}
	}


	/// <summary>
	/// Unlike the switch, the weapon changes at once and the coroutine only waits: a 0.15 s delay
	/// so the animator can enter the transition, then any equip or unequip state on layer 1.
	/// </summary>
	IEnumerator coDrawSidearm () {
		isRunning_coAction = true;

		animator.SetLayerWeight (1, 1.0f);

		SetActiveWeapon (sidearm.itemId);
		animator.SetBool ("IsPistol", true);

		float tempTimer = Time.time;
		while (Time.time < tempTimer + 0.15f) {
			yield return null;
		}

		while (true) {

			AnimatorStateInfo animatorStateInfoLevelAim = animator.GetCurrentAnimatorStateInfo (1);

			if (animatorStateInfoLevelAim.IsName ("Pistol_UnEquip") ||
				animatorStateInfoLevelAim.IsName ("Pistol_Equip") ||
				animatorStateInfoLevelAim.IsName ("Rifle_UnEquip") ||
				animatorStateInfoLevelAim.IsName ("Rifle_Equip")) {

				// this just waits 

			} else {
				break;
			}

			yield return null;
		}
 
		// Restore the layer blend
		animator.SetLayerWeight (1, 0.75f);

		// Restore the sphere cast raidus
		CalculateSphereCastRadius ();
		
		isRunning_coAction = false;
	}


	public void MeleeAttack(){
		if (isRunning_coAction == false) {
			StartCoroutine (coMeleeAttack ());
		}
	}
		

	/// <summary>
	/// Layer 1 is set to weight 0 so the base-layer melee plays unblended; the animator trigger
	/// itself comes from SetAnimatorMeleeTrigger.
	/// </summary>
	IEnumerator coMeleeAttack () {
		isRunning_coAction = true;

		// Start the layer blend off
		animator.SetLayerWeight (1, 0.0f);

		// Wait a moment to fix the weapon in the correct position
		float tempTimerA = Time.time;
		// This delay gives the animator time to enter the melee state; polling at once could see
		// the old state and end early.
		while (Time.time < (tempTimerA + 0.15f)) {
			yield return null;
		}

		// Wait for the melee animation to finish
		while (true) {

			AnimatorStateInfo animatorStateInfoLevelBase = animator.GetCurrentAnimatorStateInfo (0);

			if (animatorStateInfoLevelBase.IsName ("Rifle_Melee") ||
			    animatorStateInfoLevelBase.IsName ("Pistol_Melee")) {

				// just wait here

			} else {
				break;
			}
			yield return null;

		}


		// Buffer time between animations
		float tempTimer = Time.time;
		// A 0.45 s buffer after the melee before aiming weight returns and the lock opens.
		while (Time.time < (tempTimer + 0.45f)) {
			yield return null;
		}

		// Restore the layer blend
		animator.SetLayerWeight (1, 0.75f);

		isRunning_coAction = false;
	}


	public GameObject SpawnGrenade(Vector3 spawnPoint){
		return GrenadeSpawner.instance.Spawn (spawnPoint);
	}


	public GameObject SpawnProjectile(Vector3 spawnPoint){
		GameObject projectileGameObject = null;
		// Only the M79, M32 and AT4 ids yield a projectile; any other active weapon returns null.
		if (activeWeapon.productId.Equals("M79") ||
		    activeWeapon.productId.Equals("M32")) {
			projectileGameObject = LauncherGrenadeSpawner.instance.Spawn (spawnPoint);
		} else if (activeWeapon.productId.Equals("AT4")) {
			projectileGameObject = RocketSpawner.instance.Spawn (spawnPoint);
		}
		return projectileGameObject;
	}


	public bool IsGrenadesRemaining(){
		if (InventoryManager.instance.GetQuantityOfAmmoProductId ("Grenade") > 0) {
			return true;
		}

		return false;
	}


	public int GetNumGrenadesRemaining(){
		return InventoryManager.instance.GetQuantityOfAmmoProductId ("Grenade");
	}

		
	/// <summary>
	/// The grenade is taken from inventory and the label updated whether or not the toss coroutine
	/// starts.
	/// </summary>
	public void GrenadeToss(){
		Debug.Log ("GrenadeToss called by WeaponsLoadout");

		InventoryManager.instance.DecrementQuantityOfAmmoProdId ("Grenade", 1);
		UIManager.instance.SetLabelGrenadeCount (GetNumGrenadesRemaining ());

		if (!isRunning_coAction) {
			StartCoroutine (coGrenadeToss ());
		}
	}


	IEnumerator coGrenadeToss () {
		isRunning_coAction = true;
		// The player is invulnerable from here until the toss and its blend-back finish.
		Player.instance.isInvulnerable = true;

		// Start the layer blend off
		animator.SetLayerWeight (1, 0.0f);

		// Wait a moment to fix the weapon in the correct position
		float tempTimerA = Time.time;
		while (Time.time < (tempTimerA + 0.15f)) {
			yield return null;
		}

		while (true) {

			AnimatorStateInfo animatorStateInfoLevelBase = animator.GetCurrentAnimatorStateInfo (0);

			if (animatorStateInfoLevelBase.IsName ("Grenade_Toss")) {

				// just wait here
			} else {
				break;
			}

			yield return null;
		}

		// Buffer time between animations
		tempTimerA = Time.time;
		float smoothLayerBlend = 0.0f;
		// Over 0.65 s the weight rises by deltaTime each frame, so it ends near 0.65 before being
		// set to 0.75 below.
		while (Time.time < (tempTimerA + 0.65f)) {
			
			smoothLayerBlend += Time.deltaTime;
			animator.SetLayerWeight(1, smoothLayerBlend);

			yield return null;
		}

		// Restore the layer blend
		animator.SetLayerWeight (1, 0.75f);
		Player.instance.isInvulnerable = false;
		isRunning_coAction = false;
	}


	public void ShotgunPump(){
		// Pumps only if the magazine holds at least 2 rounds; with 1 round, 1 - 1 = 0 and no pump
		// starts.
		if (GetActiveAmmo () - 1 > 0 && !isRunning_coShotgunPump) {
			StartCoroutine (coShotgunPump ());
		}
	}

	public void PlayMultiShellReload(){

		if (activeWeapon.isPistol) {
			animator.SetTrigger ("IsReloadPistol");
		} else {
			animator.SetTrigger ("IsReloadRifle");
		}

	}


	/// <summary>
	/// Waits 0.05 s, then waits out the single-shot firing state on layer 0 and a 0.1 s gap, so the
	/// pump trigger and sound follow the shot rather than overlapping it.
	/// </summary>
	IEnumerator coShotgunPump () {
		isRunning_coShotgunPump = true;

		// Wait a moment to fix the weapon in the correct position
		float tempTimerA = Time.time;
		while (Time.time < (tempTimerA + 0.05f)) {
			yield return null;
		}


		while (true) {

			AnimatorStateInfo animatorStateInfoLevelBase = animator.GetCurrentAnimatorStateInfo (0);

			if (animatorStateInfoLevelBase.IsName ("Rifle_Shoot_Single")){

				// just wait here
			} else {
				break;
			}

			yield return null;
		}

		// Buffer time between animations
		tempTimerA = Time.time;
		while (Time.time < (tempTimerA + 0.1f)) {
			yield return null;
		}

		animator.SetTrigger ("trShotgunPump");
		AudioManager.PlaySound ("pump");

		isRunning_coShotgunPump = false;
	}

		
	public bool GetIsRunningCoAction(){
		return isRunning_coAction;
	}


	public Weapon GetActiveWeapon(){
		return activeWeapon;
	}


	public int GetActiveAmmo(){
		return activeWeapon.GetMagAmmo();
	}


	public int GetActiveAmmoInv(){
		return activeWeapon.GetInvAmmo();
	}


	public int GetActiveCapacity(){
		return activeWeapon.GetMagCapacity ();
	}


	public void SetActiveAmmo(int ammoAmount){
		activeWeapon.SetMagAmmo(ammoAmount);
		UIManager.instance.SetAmmoAmount (ammoAmount, activeWeapon.GetMagCapacity ());
	}


	/// <summary>
	/// Only updates the UI; ammoAmount is not stored on the weapon.
	/// </summary>
	public void SetActiveInvAmmo(int ammoAmount){
		UIManager.instance.SetInvAmmoAmount (ammoAmount);
		UIManager.instance.SetInvAmmoName (activeWeapon.GetInvAmmoName());
		UIManager.instance.SetSpriteWeapon (activeWeapon.productId);
	}


	public int DecrementActiveAmmo(){
		int curAmmo = activeWeapon.DecrementMagAmmo ();
		UIManager.instance.SetAmmoAmount (curAmmo, activeWeapon.GetMagCapacity ());
		return curAmmo;
	}


	/// <summary>
	/// Unlike DecrementActiveAmmo this also refreshes the inventory ammo, name and sprite, since
	/// adding a round to the magazine changes the reserve display.
	/// </summary>
	public int IncrementActiveAmmo(){
		int curAmmo = activeWeapon.IncrementMagAmmo ();
		UIManager.instance.SetAmmoAmount (curAmmo, activeWeapon.GetMagCapacity ());
		UIManager.instance.SetInvAmmoAmount (activeWeapon.GetInvAmmo ());
		UIManager.instance.SetInvAmmoName (activeWeapon.GetInvAmmoName());
		UIManager.instance.SetSpriteWeapon (activeWeapon.productId);
		return curAmmo;
	}


	public void ReloadActiveWeapon(){

		activeWeapon.Reload ();

		UIManager.instance.SetAmmoAmount (activeWeapon.GetMagAmmo (), activeWeapon.GetMagCapacity ());
		UIManager.instance.SetInvAmmoAmount (activeWeapon.GetInvAmmo ());
		UIManager.instance.SetInvAmmoName (activeWeapon.GetInvAmmoName());
		UIManager.instance.SetSpriteWeapon (activeWeapon.productId);

	}


	public Weapon GetPrimaryWeapon(){
		return primaryWeapon;
	}


	public Weapon GetSecondaryWeapon(){
		return secondaryWeapon;
	}


	public int GetActivePPS(){
		return activeWeapon.GetProjectilesPerShot();
	}


	public float GetActiveRof(){
		// Converts rate of fire into seconds between shots: a rate of 10 gives 0.1 s.
		return 1.0f / activeWeapon.GetRateOfFire ();
	}


	public bool GetActiveIsLauncher(){
		return activeWeapon.GetIsLauncher ();
	}


	public bool GetActiveIsAutomatic(){
		return activeWeapon.GetIsAutomatic ();
	}


	public bool GetActiveIsPistol(){
		return activeWeapon.GetIsPistol ();
	}


	public bool GetActiveIsPump(){
		return activeWeapon.GetIsPump ();
	}


	public bool GetActiveIsMultiShell(){
		return activeWeapon.GetIsMultiShell ();
	}


	public void SetIsReloadInProgress(bool isInProgress){
		isReloadInProgress = isInProgress;
	}


	public bool GetIsReloadInProgress(){
		return isReloadInProgress;
	}


	public void SetAnimatorMeleeTrigger(){
		if (GetActiveIsPistol ()) {
			animator.SetTrigger ("trMeleePistol");

		} else {
			animator.SetTrigger ("trMeleeRifle");
		}
	}


	/// <summary>
	/// Also reports the value to EnemiesManager each time it is read.
	/// </summary>
	public float GetActiveDamagePerProj(){
		EnemiesManager.instance.SetCurrentPlayerDamagePP (activeWeapon.GetDamagePerProj ());
		return activeWeapon.GetDamagePerProj ();
	}


	/// <summary>
	/// x and y are each uniform in [-accuracy, accuracy] with z fixed at 1, so the vector is not
	/// normalized. Example: accuracy 0.05 allows up to about 2.9 degrees off-axis per axis.
	/// </summary>
	public Vector3 GetRandomAimVector(){
		float accuracy = activeWeapon.GetAccuracy();
		return new Vector3 (UnityEngine.Random.Range (-accuracy, accuracy),
							UnityEngine.Random.Range (-accuracy, accuracy), 1.0f);
	}


	public bool GetActiveIsRecoilPistol(){
		return activeWeapon.IsRecoilPistol ();
	}


	public bool GetActiveIsRecoilAutomatic(){
		return activeWeapon.IsRecoilAutomatic ();
	}


	public bool GetActiveIsRecoilLauncher(){
		return activeWeapon.IsRecoilLauncher ();
	}


	public bool GetActiveIsRecoilSingle(){
		return activeWeapon.IsRecoilSingle ();
	}


	public void ShowMuzzleFlash(){
		activeWeapon.ShowMuzzleFlash ();

		// For the AT4, an exhaust that is already active is moved to the spawn point; otherwise it
		// is only switched on.
		if (GetActiveWeapon ().productId.Equals ("AT4")) {
			if (FXManager.instance.IsActiveLauncherExhaust ()) {
				FXManager.instance.ActivateLauncherExhaust (launcherExhaustSpawnPoint.position);
			} else {
				FXManager.instance.SetActiveLauncherExhaust(true);
			}
		}
	}


	public void PlayFiringSound(){
		activeWeapon.PlayFiringSound ();
	}


	public void PlayOutOfAmmoSound(){
		AudioManager.PlayCappedSound ("out_of_ammo");
	}


	public void PlayReloadSound(string reloadSoundName){
		// The AT4 always uses the launcher reload sound, whatever name the caller passes.
		if (GetActiveWeapon ().productId.Equals ("AT4")) {
			AudioManager.PlaySoundOnGameObject ("reloadLauncher", gameObject);
		} else {
			AudioManager.PlaySoundOnGameObject (reloadSoundName, gameObject);
		}
	}


	public void StopReloadSound(){
		AudioManager.StopSoundOnGameObject (gameObject);
	}


	/// <summary>
	/// Moves the old active weapon back to a body model and hides the new one's body model. It then
	/// picks activeWeapon by how many rifle slots are filled, enables it, and refreshes the ammo
	/// UI.
	/// </summary>
	public void SetActiveWeapon(int newWeaponId){

		// Show the unequipped weapon in the player's hand:
		if (activeWeapon != null) {
			WeaponSpawner.instance.ShowUnequippedWeapon (activeWeapon.itemId);
		}

		WeaponSpawner.instance.HideUnequippedWeapon (newWeaponId);


		/////////////////////////////////////////////////////////
		// conditional #1 ///////////////////////////////////////
		/////////////////////////////////////////////////////////
		if (sidearm.itemId == newWeaponId) {

			activeWeapon = sidearm;

			if (primaryWeapon != null) {
				primaryWeapon.gameObject.SetActive (false);
			}

			if (secondaryWeapon != null) {
				secondaryWeapon.gameObject.SetActive (false);
			}


		/////////////////////////////////////////////////////////
		// conditional #2 ///////////////////////////////////////	
		/////////////////////////////////////////////////////////
		} else if (primaryWeapon != null && secondaryWeapon != null) {

			// (1) Determine which weapon to make active

			if (activeWeapon == sidearm) {

				// last state was NONE
				activeWeapon = lastRifleWeapon;
				sidearm.gameObject.SetActive (false);

			} else if (primaryWeapon.productId == secondaryWeapon.productId) {
				if (activeWeapon == primaryWeapon) {
					activeWeapon = secondaryWeapon;
					lastRifleWeapon = secondaryWeapon;
					primaryWeapon.gameObject.SetActive (false);
					sidearm.gameObject.SetActive (false);
				} else {
					activeWeapon = primaryWeapon;
					lastRifleWeapon = primaryWeapon;
					secondaryWeapon.gameObject.SetActive (false);
					sidearm.gameObject.SetActive (false);
				}


			} else if (primaryWeapon.itemId == newWeaponId) {

				activeWeapon = primaryWeapon;
				lastRifleWeapon = primaryWeapon;
				secondaryWeapon.gameObject.SetActive (false);
				sidearm.gameObject.SetActive (false);

			} else {

				activeWeapon = secondaryWeapon;
				lastRifleWeapon = secondaryWeapon;
				primaryWeapon.gameObject.SetActive (false);
				sidearm.gameObject.SetActive (false);
			}

		/////////////////////////////////////////////////////////
		// conditional #3 ///////////////////////////////////////	
		/////////////////////////////////////////////////////////
		} else if (primaryWeapon != null) {

			if (primaryWeapon.itemId == newWeaponId) {
				activeWeapon = primaryWeapon;
				lastRifleWeapon = primaryWeapon;
				sidearm.gameObject.SetActive (false);
			}
			
		/////////////////////////////////////////////////////////
		// conditional #4 ///////////////////////////////////////	
		/////////////////////////////////////////////////////////
		} else if (secondaryWeapon != null) {

			if (secondaryWeapon.itemId == newWeaponId) {
				activeWeapon = secondaryWeapon;
				lastRifleWeapon = secondaryWeapon;
				sidearm.gameObject.SetActive (false);
			}
		}


		activeWeapon.gameObject.SetActive (true);

		UIManager.instance.SetAmmoAmount (activeWeapon.GetMagAmmo (), activeWeapon.GetMagCapacity ());
		UIManager.instance.SetInvAmmoAmount (activeWeapon.GetInvAmmo ());
		UIManager.instance.SetInvAmmoName (activeWeapon.GetInvAmmoName());
		UIManager.instance.SetSpriteWeapon (activeWeapon.productId);

	}


	/// <summary>
	/// The pickup's product id and magazine count carry over to the matching carried copy; the
	/// world object is removed.
	/// </summary>
	public void PickupWeapon (GameObject weaponGameobject){

		Weapon weapon = weaponGameobject.GetComponent<Weapon> ();

		string pickupProductId = weapon.productId;

		// Remove the object from the scene
		WeaponSpawner.instance.DeSpawn (weaponGameobject);

		EquipNewWeapon (pickupProductId, weapon.GetMagAmmo());
	}



	/// <summary>
	/// Routes by which slot is in hand; if activeWeapon matches no slot, nothing is equipped.
	/// </summary>
	public void EquipNewWeapon(string pickupProductId, int ammo){

		// Was the previous weapon a sidearm
		if (activeWeapon == sidearm) {
			sidearm_pickup (pickupProductId, ammo);

			// Was the previous weapon a primary
		} else if (activeWeapon == primaryWeapon) {
			primary_pickup (pickupProductId, ammo);

			// Was the previous weapon a secondary
		} else if (activeWeapon == secondaryWeapon) {
			secondary_pickup (pickupProductId, ammo);
		}

	}


	/// <summary>
	/// Fills an empty rifle slot first, preferring the primary. When both are full, this is reached
	/// only with the sidearm in hand, so the activeWeapon == sidearm test drops and replaces the
	/// primary.
	/// </summary>
	private void sidearm_pickup(string pickupProductId, int ammo){

		if (primaryWeapon == null && secondaryWeapon == null) {
			ActivatePrimaryWeapon (pickupProductId, ammo);

		} else if (primaryWeapon == null) {
			ActivatePrimaryWeapon (pickupProductId, ammo);

		} else if (secondaryWeapon == null) {			
			ActivateSecondaryWeapon (pickupProductId, ammo);


		} else if (activeWeapon == primaryWeapon || activeWeapon == sidearm) {
			DropPrimaryWeapon ();
			ActivatePrimaryWeapon (pickupProductId, ammo);

		} else if (activeWeapon == secondaryWeapon) {
			DropSecondaryWeapon ();
			ActivateSecondaryWeapon (pickupProductId, ammo);
		}

	}


	/// <summary>
	/// Holding the primary, an empty secondary takes the pickup, and ActivateSecondaryWeapon then
	/// switches to it. With both slots full, the primary in hand is dropped and replaced.
	/// </summary>
	private void primary_pickup (string pickupProductId, int ammo){
		
		if (secondaryWeapon == null) {
			ActivateSecondaryWeapon (pickupProductId, ammo);

		} else {
			DropPrimaryWeapon ();
			ActivatePrimaryWeapon (pickupProductId, ammo);
		}
	}


	/// <summary>
	/// Mirror of primary_pickup: an empty primary is filled, otherwise the secondary in hand is
	/// dropped and replaced.
	/// </summary>
	private void secondary_pickup(string pickupProductId, int ammo){

		if (primaryWeapon == null) {
			ActivatePrimaryWeapon (pickupProductId, ammo);

		} else {
			DropSecondaryWeapon ();
			ActivateSecondaryWeapon (pickupProductId, ammo);
		}

	}


	/// <summary>
	/// Hides the body model and spawns a world pickup at the hand with the current magazine count.
	/// The slot reference itself is left for the following Activate call to overwrite.
	/// </summary>
	public void DropPrimaryWeapon(){
		WeaponSpawner.instance.HideUnequippedWeapon (primaryWeapon.itemId);
		WeaponSpawner.instance.Spawn (primaryWeapon.productId, WeaponSpawner.instance.spawnPoint_playerHand, primaryWeapon.GetMagAmmo ());
	}


	public void DropSecondaryWeapon(){

		WeaponSpawner.instance.HideUnequippedWeapon (secondaryWeapon.itemId);
		WeaponSpawner.instance.Spawn (secondaryWeapon.productId, WeaponSpawner.instance.spawnPoint_playerHand, secondaryWeapon.GetMagAmmo ());
	}


	/// <summary>
	/// A switch is needed when the new primary is not the weapon in hand. From the sidearm the
	/// switch goes to lastRifleWeapon, and from the secondary it goes to the primary, so either way
	/// the pickup ends up in hand.
	/// </summary>
	private void ActivatePrimaryWeapon(string pickupProductId, int ammo){

		// Was our last state NONE
		bool isSwitchNeeded = false;
		if (activeWeapon == secondaryWeapon || activeWeapon == sidearm) {
			isSwitchNeeded = true;
		}

		// Swap in the new weapon
		foreach (Weapon w in carryWeaponsList) {
			// Skipping the object in the secondary slot keeps the two slots on distinct objects
			// when they share a product id.
			if (w == secondaryWeapon) {

			} else if (w.productId == pickupProductId) {

				// Was the active weapon the primaryWeapon, then activate the replacement
				if (activeWeapon == primaryWeapon) {
					activeWeapon.gameObject.SetActive (false);
					w.gameObject.SetActive (true);
					activeWeapon = w;
				}

				primaryWeapon = w;
				primaryWeapon.SetMagAmmo (ammo);

				lastRifleWeapon = primaryWeapon;
				break;
			}
		}

		if (isSwitchNeeded) {
			
			// The PlayMaker FSM is sent "toSwitch" before SwitchWeapon; the coroutine may still
			// not start if IsOkToSwitch fails or another action holds the lock.
			settingRiflePositionFSM.Fsm.Event ("toSwitch");
			SwitchWeapon ();

		} else {

			// Update the ammo UI
			UIManager.instance.SetAmmoAmount (activeWeapon.GetMagAmmo (), activeWeapon.GetMagCapacity ());
			UIManager.instance.SetInvAmmoAmount (activeWeapon.GetInvAmmo ());
			UIManager.instance.SetInvAmmoName (activeWeapon.GetInvAmmoName());
			UIManager.instance.SetSpriteWeapon (activeWeapon.productId);

		}
	}

		
	private void ActivateSecondaryWeapon(string pickupProductId, int ammo){

		// Was our last state NONE
		bool isSwitchNeeded = false;
		// Mirror of ActivatePrimaryWeapon: from the primary the switch targets the secondary, and
		// from the sidearm it targets lastRifleWeapon, which is set to the new secondary below.
		if (activeWeapon == primaryWeapon || activeWeapon == sidearm) {
			isSwitchNeeded = true;
		}

		// Swap in the new weapon
		foreach (Weapon w in carryWeaponsList) {
			if (w == primaryWeapon) {
			} else if (w.productId == pickupProductId) {

				// Was the active weapon the seconadryWeapon, then activate the replacement
				if (activeWeapon == secondaryWeapon) {
					activeWeapon.gameObject.SetActive (false);
					w.gameObject.SetActive (true);
					activeWeapon = w;

				}

				secondaryWeapon = w;
				secondaryWeapon.SetMagAmmo (ammo);

				lastRifleWeapon = secondaryWeapon;
				break;
			}
		}

		if (isSwitchNeeded) {
			
			settingRiflePositionFSM.Fsm.Event ("toSwitch");
			SwitchWeapon ();
		} else {

			// Update the ammo UI
			UIManager.instance.SetAmmoAmount (activeWeapon.GetMagAmmo (), activeWeapon.GetMagCapacity ());
			UIManager.instance.SetInvAmmoAmount (activeWeapon.GetInvAmmo ());
			UIManager.instance.SetInvAmmoName (activeWeapon.GetInvAmmoName());
			UIManager.instance.SetSpriteWeapon (activeWeapon.productId);

		}
	}


	public void CreateBulletImpact(Vector3 hitLocation, Vector3 hitNormal){

		// Weapons without their own impact effect fall back to defaultImpactPrefab.
		GameObject impactPrefab = activeWeapon.GetImpactPrefab ();
		if (impactPrefab == null) {
			impactPrefab = defaultImpactPrefab;
		}

		GameObject impactGameObject = CFX_SpawnSystem.GetNextObject (impactPrefab, true);

		impactGameObject.transform.position = hitLocation;
		// Rotates the effect's forward axis onto the surface normal, so it points out of the hit
		// surface.
		impactGameObject.transform.rotation = Quaternion.FromToRotation (Vector3.forward, hitNormal);
	}



	// This can be callsed by the save load controller
	public void SerializeLoadout(){

		// A pair of the same product writes both inventory entries, keyed by each itemId.
		// Otherwise an entry is written only when InventoryManager reports no item id (below 0)
		// for that product.
		if (primaryWeapon != null && secondaryWeapon != null) {

			// Is the loadout completely full
			if (primaryWeapon.productId == secondaryWeapon.productId) {

				SIS.DBManager.SetInventoryData (primaryWeapon.itemId.ToString (), new SimpleJSON.JSONData (primaryWeapon.productId));
				SIS.DBManager.SetInventoryData (secondaryWeapon.itemId.ToString (), new SimpleJSON.JSONData (secondaryWeapon.productId));

			} else {

				if (InventoryManager.instance.GetItemIdOfWeaponProdId (primaryWeapon.productId) < 0) {
					SIS.DBManager.SetInventoryData (primaryWeapon.itemId.ToString (), new SimpleJSON.JSONData (primaryWeapon.productId));
				}

				if (InventoryManager.instance.GetItemIdOfWeaponProdId (secondaryWeapon.productId) < 0) {
					SIS.DBManager.SetInventoryData (secondaryWeapon.itemId.ToString (), new SimpleJSON.JSONData (secondaryWeapon.productId));
				}

			}

		} else if (primaryWeapon != null) {

			if (InventoryManager.instance.GetItemIdOfWeaponProdId (primaryWeapon.productId) < 0) {
				SIS.DBManager.SetInventoryData (primaryWeapon.itemId.ToString (), new SimpleJSON.JSONData (primaryWeapon.productId));
			}

		} else if (secondaryWeapon != null) {
			
			if (InventoryManager.instance.GetItemIdOfWeaponProdId (secondaryWeapon.productId) < 0) {
				SIS.DBManager.SetInventoryData (secondaryWeapon.itemId.ToString (), new SimpleJSON.JSONData (secondaryWeapon.productId));
			}

		}

	
		// in case you got the weapon without going through the weapon store:
		if (primaryWeapon != null && !SIS.DBManager.isPurchased(primaryWeapon.productId) ) {
			SIS.DBManager.SetToPurchased(primaryWeapon.productId);
		}

		if (secondaryWeapon != null && !SIS.DBManager.isPurchased(secondaryWeapon.productId) ) {
			SIS.DBManager.SetToPurchased(secondaryWeapon.productId);
		}

		if (sidearm != null && !SIS.DBManager.isPurchased(sidearm.productId) ) {
			SIS.DBManager.SetToPurchased(sidearm.productId);
		}
	}


	/// <summary>
	/// Adds each carried weapon's current magazine to the inventory ammo for that weapon's product.
	/// Example: 12 rounds in the primary's magazine adds 12 to the primary's ammo type.
	/// </summary>
	public void InventorizeLoadoutAmmo(){

		if (primaryWeapon != null) {
			InventoryManager.instance.IncrementQuantityOfAmmoByWeaponProdId (primaryWeapon.productId, primaryWeapon.GetMagAmmo ());
		}

		if (secondaryWeapon != null) {
			InventoryManager.instance.IncrementQuantityOfAmmoByWeaponProdId (secondaryWeapon.productId, secondaryWeapon.GetMagAmmo ());
		}

		if (sidearm != null) {
			InventoryManager.instance.IncrementQuantityOfAmmoByWeaponProdId (sidearm.productId, sidearm.GetMagAmmo ());
		}
	}
}
