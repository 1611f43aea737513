// Starts the host on a fresh profile folder, as CI does, and reads the profile back.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost
{
	public static string NewProfile()
	{
		string folder = Path.Combine(Path.GetTempPath(), "profile-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	// Starts the game on the folder and runs frames until the given scene has started.
	public static void StartTo(string folder, string scene, int seed = 0, string game = null)
	{
		Host.Start(folder, seed, game);
		RunTo(scene);
	}

	public static void RunTo(string scene)
	{
		for (int i = 0; i < 2000 && Application.loadedLevelName != scene; i++)
			Engine.Step();
		Assert.Equal(scene, Application.loadedLevelName);
		Engine.Step();
	}

	public static string Player(string key)
	{
		return (string)SIS.DBManager.GetPlayerData(key);
	}

	// Writes the mission into the profile as accepting one does, then loads SceneMaster as the
	// mission loader does, and runs until the map is generated.
	public static void LoadMission(MissionType type, TerrainType terrain, Resistance resistance, int duration = 300)
	{
		SIS.DBManager.SetPlayerData("MissionType", new SimpleJSON.JSONData((int)type));
		SIS.DBManager.SetPlayerData("Terrain", new SimpleJSON.JSONData((int)terrain));
		SIS.DBManager.SetPlayerData("Resistance", new SimpleJSON.JSONData((int)resistance));
		SIS.DBManager.SetPlayerData("MissionDuration", new SimpleJSON.JSONData(duration));
		SingletonClearer.ClearSingletons();
		Application.LoadLevel("SceneMaster");
		RunTo("SceneMaster");
		Engine.Step();
	}
}
