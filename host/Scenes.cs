// The scenes the game loads by name, built with only the objects and inspector fields their scripts
// read. No scene files: art is a named placeholder.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using SIS;
using TeltaVex;

public static partial class Scenes
{
	/// <summary>
	/// Maps each loading scene's name to the scene its SceneLoader loads next; for example,
	/// "LoadingStore" builds nothing but a SceneLoader whose levelToLoadName is "Store".
	/// </summary>
	static readonly Dictionary<string, string> loadingScenes = new Dictionary<string, string> {
		{ "LoadingMainMenu", "MainMenu" },
		{ "LoadingMissionMap", "MissionMap" },
		{ "LoadingLoadout", "Loadout" },
		{ "LoadingStore", "Store" },
		{ "LoadingMissionLoader", "MissionLoader" },
		{ "LoadingMissionDebrief", "MissionDebrief" },
	};

	/// <summary>
	/// Loading names are answered from the map before any reflection. Any other name must match a
	/// non-public static method of Scenes exactly, and Invoke(null, null) needs that method to take
	/// no parameters; Build("Store"), for example, runs Store().
	/// </summary>
	public static void Build(string name)
	{
		Debug.Log("Scene: " + name);
		if (loadingScenes.ContainsKey(name))
		{
			Add<SceneLoader>(Obj("SceneLoader")).levelToLoadName = loadingScenes[name];
			return;
		}
		// Each scene is the method of its name, in the Scenes.<name>.cs file beside this one.
		MethodInfo scene = typeof(Scenes).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic);
		// An unknown name logs an error and leaves the scene with only the log line's effects, no
		// objects.
		if (scene == null)
			Debug.LogError("The host has no scene named " + name);
		else
			scene.Invoke(null, null);
	}

	// ---- helpers ----

	public static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		// With no parent the object stays at the scene's root.
		if (parent != null)
			go.transform.parent = parent.transform;
		if (tag != null)
			go.tag = tag;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The text defaults to empty, so callers that set text later may omit it.
	/// </summary>
	public static UILabel Label(string name, GameObject parent = null, string text = "")
	{
		UILabel label = Add<UILabel>(Obj(name, parent));
		label.text = text;
		return label;
	}

	/// <summary>
	/// The click runs onClick directly. Every button also gets a BoxCollider on the same object.
	/// </summary>
	public static UIButton Button(string name, Action onClick, GameObject parent = null)
	{
		UIButton button = Add<UIButton>(Obj(name, parent));
		button.onClick = onClick;
		Add<BoxCollider>(button.gameObject);
		return button;
	}

	// ---- Bootstrap: the persistent managers ----

	static void Bootstrap()
	{
		// MasterGameManager takes the host's game name; per GameName, the part after the first
		// underscore picks the GameType.
		Add<MasterGameManager>(Obj("MasterGameManager")).gameName = Host.gameName;
		Add<ProductManifest>(Obj("ProductManifest"));
		Add<AudioManager>(Obj("AudioManager"));
		Add<VoiceManager>(Obj("VoiceManager"));
		GameObject ads = Obj("AdManager");
		// The ad script shares the AdManager's object and is handed to it as gmaDemoScript.
		Add<AdManager>(ads).gmaDemoScript = Add<GoogleMobileAdsDemoScript>(ads);
		Add<MilitaryQuotes>(Obj("MilitaryQuotes"));
		// IAPManager and IAPListener share one object.
		GameObject iap = Obj("IAPManager");
		Add<IAPManager>(iap);
		Add<IAPListener>(iap);
		Add<Bootstrap>(Obj("Bootstrap"));
	}

	// ---- MainMenu ----

	static void MainMenu()
	{
		GameObject root = Obj("MainMenu");
		MainMenuManager menu = Add<MainMenuManager>(root);
		menu.quickMission = Add<Mission>(Obj("QuickMission", root));

		GameObject options = Obj("OptionsPanel", root);
		menu.sliderMusicVolume = Add<UISlider>(Obj("SliderMusicVolume", options));
		menu.sliderMusicVolume.onChange = menu.OnMusicVolumeChange;
		menu.sliderSoundFXVolume = Add<UISlider>(Obj("SliderSoundFXVolume", options));
		menu.sliderSoundFXVolume.onChange = menu.OnSoundVolumeChange;
		// This slider gets no change callback and sits one level deeper, under its own
		// TouchSensitivity object.
		menu.sliderTouchSensitivity = Add<UISlider>(Obj("SliderTouchSensitivity", Obj("TouchSensitivity", options)));
		menu.checkboxVoiceFX = Add<UIToggle>(Obj("ToggleVoice", options));
		Button("ButtonSaveOptions", menu.SerializeOptions, options);

		Button("ButtonStore", menu.LoadStore, root);
		Button("ButtonMissionMap", menu.LoadMissionMap, root);
		menu.buttonQuickMission = Button("ButtonQuickMission", menu.LoadQuickMission, root);
		Button("ButtonRate", menu.RateGame, root);
		menu.buttonExit = Button("ButtonExit", menu.Exit, root);
		SoundManager.Register("GlassHitScroll6", new AudioClip("GlassHitScroll6", 0.5f));
		SoundManager.Register("exampleSoundVolume", new AudioClip("exampleSoundVolume", 1f));

		// The roots GameManager picks from by game name; only the matching one is switched on.
		GameObject[] gameRoots = { Obj("unit_test"), Obj("tactical") };
		// Every root starts off; GameManager switches on just the one for the game name.
		foreach (GameObject gameRoot in gameRoots)
			gameRoot.SetActive(false);
		Add<GameManager>(Obj("GameManager")).gameRoots = gameRoots;

		FPSCounterBasic fps = Add<FPSCounterBasic>(Obj("FPSCounter"));
		fps.labelFPS = Label("LabelFPS", fps.gameObject);
		fps.labelMemory = Label("LabelMemory", fps.gameObject);

		PlayerRig();
	}

	// The player under its parent rig, as every scene with a Player holds it.
	static Player PlayerRig()
	{
		// MissionPlayer reads this Player's transform parent to place the camera, so the Player
		// must stay a child of the PlayerRig object.
		GameObject player = Obj("Player", Obj("PlayerRig"), "Player");
		return Add<Player>(player);
	}
}
