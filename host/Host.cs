// The start of a run: the engine reset, the settings applied, and the first scene built.
using System;
using System.IO;
using UnityEngine;

public static class Host
{
	public static TeltaVex.GameName gameName;

	public static void Start(string profileFolder, int seed, string game)
	{
		Engine.Reset();
		UnityEngine.Random.seed = seed;
		Directory.CreateDirectory(profileFolder);
		SIS.DBManager.folder = profileFolder;
		SIS.DBManager.Load();
		gameName = game == null ? default(TeltaVex.GameName) : (TeltaVex.GameName)Enum.Parse(typeof(TeltaVex.GameName), game);
		Engine.sceneBuilder = Scenes.Build;
		Engine.BuildScene("Bootstrap", () => Scenes.Build("Bootstrap"));
		Engine.Step();
	}
}
