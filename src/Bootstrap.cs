/*
 * First scene: initialises in-app purchases and seeds saved data on a first run. It then pushes
 * the stored volume and voice settings into the audio and voice managers, initialises ads and
 * loads LoadingMainMenu. The first-run branch is keyed on PlayedOnce being absent, so it runs once
 * per save.
 */
using UnityEngine;
using SIS;

public class Bootstrap : MonoBehaviour {

	void Start () {
		IAPManager.GetInstance().Init();

		// A first run owns and equips P226 as the sidearm with 150 rounds of its ammo, and stores
		// default settings. SoundManager volumes are set to the same defaults directly.
		if(DBManager.GetPlayerData("PlayedOnce") == null)
		{
			DBManager.SetPlayerData("LastCheckpoint", new SimpleJSON.JSONData("Bootstrap"));

			//First time user - startup setup
			DBManager.SetPlayerData("PlayedOnce", new SimpleJSON.JSONData(true));

			DBManager.SetToPurchased("P226");

			DBManager.SetInventoryData(ProductManifest.instance.GetWeaponItemIdOfProdId("P226").ToString(), new SimpleJSON.JSONData("P226"));

			DBManager.SetInventoryData("1100", new SimpleJSON.JSONData("P226"));

			//Auto-equip P226s
			DBManager.SetPlayerData(InvBaseItem.Slot.Sidearm.ToString(), new SimpleJSON.JSONData("P226"));

			//Supply ammo
			DBManager.SetAmmoData(ProductManifest.instance.GetAmmoItemIdOfWeaponProdId("P226").ToString(), new SimpleJSON.JSONData(150));
			
			//Settings
			DBManager.SetPlayerData("VolumeSFX", new SimpleJSON.JSONData(1f));
			DBManager.SetPlayerData("VolumeMusic", new SimpleJSON.JSONData(0.5f));
			DBManager.SetPlayerData("TouchSensitivity", new SimpleJSON.JSONData(0.2f));
			DBManager.SetPlayerData("EnableVoice", new SimpleJSON.JSONData(true));
			
			SoundManager.SetVolume(1f);
			SoundManager.SetVolumeMusic(0.5f);
			
			DBManager.SetPlayerData("LastCheckpoint", new SimpleJSON.JSONData("BootStrap"));
		}

		// The three manager instances are used without null checks, so their objects must already
		// exist when this Start runs.
		AudioManager.instance.Init();
		AudioManager.instance.SetVolumeSoundFX(DBManager.GetPlayerData("VolumeSFX").AsFloat);
		AudioManager.instance.SetVolumeMusic(DBManager.GetPlayerData("VolumeMusic").AsFloat);

		VoiceManager.instance.Init();
		VoiceManager.instance.EnableVoice(DBManager.GetPlayerData("EnableVoice").AsBool);

		AdManager.instance.Init();

		Application.LoadLevel("LoadingMainMenu");
	}
}
