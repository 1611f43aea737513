/*
 * Loads the mission loader through its loading scene after writing mission and history values into
 * a fresh profile, then checks the briefing screen built from them: mission labels, a briefing
 * chosen by type and terrain, the last five results one per line, a quote, and the switch to
 * SceneMaster after about two seconds.
 */
using SIS;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class MissionLoaderTests
{
	static string Text(string name)
	{
		return Engine.FindObject(name).GetComponent<UILabel>().text;
	}

	// Loads the loader as the loadout's LoadMission does, from the main menu of a fresh profile
	// after the given player data was saved.
	static void ToLoader(params (string key, JSONNode value)[] data)
	{
		TestHost.StartTo(TestHost.NewProfile(), "MainMenu");
		foreach (var (key, value) in data)
			DBManager.SetPlayerData(key, value);
		Application.LoadLevel("LoadingMissionLoader");
		TestHost.RunTo("MissionLoader");
	}

	[Fact]
	public void ShowsTheSavedMissionHistoryAndQuoteThenLoadsSceneMaster()
	{
		ToLoader(("MissionType", new JSONData((int)MissionType.Sabotage)), ("Terrain", new JSONData((int)TerrainType.Village)),
			("ReputationGain", new JSONData(3)), ("Resistance", new JSONData((int)Resistance.Heavy)),
			("MissionDuration", new JSONData(330)), ("Reward", new JSONData(1500)),
			("Last5Results", "SUCCESS:FAILURE"), ("Last5Shots", "40:25"), ("Last5Hits", "12:5"),
			("Last5Percent", "30.0%:20.0%"), ("Last5Kills", "5:1"), ("Last5HeadShots", "2:0"));

		Assert.Equal("Sabotage", Text("LabelMissionType"));
		Assert.Equal("Village", Text("LabelTerrain"));
		Assert.Equal("3", Text("LabelReputationGain"));
		Assert.Equal("Heavy", Text("LabelResistance"));
		// Worked: 330 seconds shows as 5 minutes, the whole minutes of 5.5.
		Assert.Equal("5 Min", Text("LabelMissionDuration"));
		Assert.Equal("$1500", Text("LabelReward"));
		Assert.StartsWith("Locate and destroy the enemy's power generator.", Text("LabelBriefing"));
		// Active in the hierarchy, so the block and every parent above it are switched on.
		Assert.True(Engine.FindObject("Last5").activeInHierarchy);
		Assert.Equal("SUCCESS\nFAILURE", Text("LabelLast5Results"));
		Assert.Equal("40\n25", Text("LabelLast5Shots"));
		Assert.Equal("12\n5", Text("LabelLast5Hits"));
		Assert.Equal("30.0%\n20.0%", Text("LabelLast5Percent"));
		Assert.Equal("5\n1", Text("LabelLast5Kills"));
		Assert.Equal("2\n0", Text("LabelLast5HeadShots"));
		// The quote sits in double quotes, then a new line, five spaces and a dash before its
		// source.
		Assert.Matches("^\".+\"\n     -.+$", Text("LabelQuote"));
		// No mission manager exists yet while the loader shows.
		Assert.Null(MissionManager.instance);

		// About 2.1 seconds of frames, then SceneMaster.
		Engine.Run(1.9f);
		// Still on the loader at 1.9 seconds; by 2.2 seconds SceneMaster has loaded.
		Assert.Equal("MissionLoader", Application.loadedLevelName);
		Engine.Run(0.3f);
		Assert.Equal("SceneMaster", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(MissionType.Defense, TerrainType.Island, "The enemy may bring in reinforcements on small boats, so stay alert.")]
	[InlineData(MissionType.Defense, TerrainType.Base, "The enemy has a network of underground tunnels in the surrounding terrain and may bring in reinforcements, so stay alert.")]
	[InlineData(MissionType.Elimination, TerrainType.TrainingCamp, "so you are weapons free.")]
	public void BriefingFollowsTypeAndTerrain(MissionType type, TerrainType terrain, string ending)
	{
		ToLoader(("MissionType", new JSONData((int)type)), ("Terrain", new JSONData((int)terrain)));

		// The ending depends on the terrain as well: a Defense mission ends on boats on the island
		// and on tunnels at the base.
		Assert.EndsWith(ending, Text("LabelBriefing"));
	}

	[Fact]
	public void NoHistoryHidesTheLast5Block()
	{
		ToLoader();

		// With no history saved the block stays hidden, and with no type saved the label reads
		// Elimination.
		Assert.False(Engine.FindObject("Last5").activeSelf);
		Assert.Equal("Elimination", Text("LabelMissionType"));
	}
}
