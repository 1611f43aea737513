/*
 * Sets the static instance field of each listed manager, spawner and UI class to null, then forces
 * a garbage collection. It is called before scene loads so that a fresh object in the next scene
 * can register itself; MissionManager.Awake, for one, keeps itself only when instance is null and
 * otherwise destroys its own GameObject.
 */
using System;
using UnityEngine;
using TeltaVex;
using SIS;

// Wipes out the references of every singleton in this application
public class SingletonClearer
{
		
	public static void ClearSingletons() {
		
		// The null checks only skip redundant writes; the end state is the same as assigning null
		// directly.
		if (Player.instance != null) {Player.instance = null;}
		if (EquipManager.instance != null) {EquipManager.instance = null;}
		if (InventoryManager.instance != null) {InventoryManager.instance = null;}
		if (StoreManager.instance != null) {StoreManager.instance = null;}
		if (EnemiesManager.instance != null) {EnemiesManager.instance = null;}
		if (ExfilManager.instance != null) {ExfilManager.instance = null;}
		if (GrenadeSpawner.instance != null) {GrenadeSpawner.instance = null;}
		if (InfilManager.instance != null) {InfilManager.instance = null;}
		if (LauncherGrenadeSpawner.instance != null) {LauncherGrenadeSpawner.instance = null;}
		if (RocketSpawner.instance != null) {RocketSpawner.instance = null;}
		if (SceneManager.instance != null) {SceneManager.instance = null;}
		if (WeaponSpawner.instance != null) {WeaponSpawner.instance = null;}
		if (UICursor.instance != null) {UICursor.instance = null;}
		if (UIItemStorage.instance != null) {UIItemStorage.instance = null;}
		if (ObjectivesManager.instance != null) { ObjectivesManager.instance = null;}
		if (GameTimer.instance != null) {GameTimer.instance = null;}
		if (LandscapeManager.instance != null) {LandscapeManager.instance = null;}
		if (MainMenuManager.instance != null) {MainMenuManager.instance = null;}
		if (MissionManager.instance != null) {MissionManager.instance = null;}
		if (PanelManager.instance != null) {PanelManager.instance = null;}
		if (ShopManager.instance != null) {ShopManager.instance = null;}
		if (UIManager.instance != null) {UIManager.instance = null;}
		if (FPSCounterBasic.instance != null) {FPSCounterBasic.instance = null;}
		if (PlayerLocator.instance != null) {PlayerLocator.instance = null;}
		if (OffScreenIndicator.instance != null) {OffScreenIndicator.instance = null;}
		if (FXManager.instance != null) {FXManager.instance = null;}
		// Qualified with its namespace to name the GameManager in TeltaVex.
		if (TeltaVex.GameManager.instance != null) { TeltaVex.GameManager.instance = null;}

		// Forces a collection of all generations so objects reachable only through the cleared
		// fields can be reclaimed.
		GC.Collect();
	}
	
	
	
}
