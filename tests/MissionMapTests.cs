/*
 * Drives the mission map and the Mission randomizer through the running host. OpenMap starts a
 * fresh profile at the main menu, sets the player's reputation and clicks through to the map. The
 * UI tests click missions and Accept, then check the labels, the selection marker, the Accept
 * button and the player data that accepting saves. The randomizer tests call Randomize or
 * CreateQuickMission many times and require every draw to stay in bounds. Only the quick-mission
 * theory also requires each listed type and terrain to appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SIS;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class MissionMapTests
{
	// From the main menu's mission-map button, with the player's reputation set.
	static MissionManager OpenMap(int reputation)
	{
		TestHost.StartTo(TestHost.NewProfile(), "MainMenu");
		DBManager.SetPlayerData("PlayerReputation", new JSONData(reputation));
		Commands.Run("click ButtonMissionMap");
		TestHost.RunTo("MissionMap");
		return MissionManager.instance;
	}

	static Mission Mission(int n)
	{
		// Looks a mission up by its scene object name, so n must match an object named Mission1 to
		// Mission5.
		return Engine.FindObject("Mission" + n).GetComponent<Mission>();
	}

	static bool Dimmed(Mission m)
	{
		// True when the first UISprite under the mission, inactive ones included, is switched off.
		// The tests expect this only for the mission currently selected.
		return !m.GetComponentsInChildren<UISprite>(true)[0].gameObject.activeSelf;
	}

	[Fact]
	public void TheMapShowsMissionsSelectsAndAcceptWritesTheSelectedOne()
	{
		MissionManager map = OpenMap(1);

		Assert.Equal("MARKSMANSHIP: Unrated", map.labelMarksmanship.text);
		Assert.Equal("REPUTATION: 1", map.labelPlayer.text);
		Assert.Equal("CASH: 0", map.labelCash.text);
		// Collects the active missions among Mission1 to Mission5. The next two asserts require
		// that the first two are among them.
		Mission[] shown = Enumerable.Range(1, 5).Select(Mission).Where(m => m.gameObject.activeSelf).ToArray();
		Assert.True(Mission(1).gameObject.activeSelf && Mission(2).gameObject.activeSelf);
		Assert.InRange(shown.Length, 2, 5);
		// The selection effect sits 0.15 below the selected mission, and Mission1 is selected when
		// the map opens.
		Assert.Equal(Mission(1).transform.position + new Vector3(0, -0.15f, 0), map.selectionFXPrefab.transform.position);
		Assert.StartsWith("1\n1\n\nELIMINATION\nTRAININGCAMP\nLIGHT\n", map.missionValues.text);
		Assert.True(map.acceptButton.gameObject.activeSelf);
		Assert.True(Dimmed(Mission(1)));

		// above the player's reputation: the message instead of Accept
		Mission hard = shown.First(m => m.thisReputationRequired > 1);
		Commands.Run("click " + hard.name);
		Assert.True(map.labelMessage.gameObject.activeSelf);
		Assert.False(map.acceptButton.gameObject.activeSelf);
		Assert.Equal(hard.transform.position + new Vector3(0, -0.15f, 0), map.selectionFXPrefab.transform.position);

		string previous = map.missionValues.text;
		Commands.Run("click Mission2");
		Mission chosen = Mission(2);
		// Clicking another mission moves the previously shown values into fakeMissionValues before
		// it shows the new ones.
		Assert.Equal(previous, map.fakeMissionValues.text);
		Assert.Contains("\nBASE\n", map.missionValues.text);
		Assert.True(map.acceptButton.gameObject.activeSelf);
		Assert.False(map.labelMessage.gameObject.activeSelf);
		Assert.True(Dimmed(chosen));
		Assert.False(Dimmed(hard) || Dimmed(Mission(1)));

		// Captured before Accept because accepting leaves the scene. The order matches the keys
		// compared below.
		int[] expected = { chosen.thisReputationRequired, chosen.thisReputationGain, (int)chosen.thisMissionType,
			(int)chosen.thisTerrainType, (int)chosen.thisResistance, chosen.thisMissionDuration, chosen.thisTimeBonus, chosen.thisReward };
		Commands.Run("click ButtonAccept");
		Assert.Equal("LoadingLoadout", Application.loadedLevelName);
		// Load reads the profile again, so the comparison checks what accepting saved.
		DBManager.Load();
		string[] keys = { "ReputationRequired", "ReputationGain", "MissionType", "Terrain", "Resistance", "MissionDuration", "TimeBonus", "Reward" };
		Assert.Equal(expected, keys.Select(k => DBManager.GetPlayerData(k).AsInt).ToArray());
	}

	[Fact]
	public void CancelReturnsToTheMainMenuWithoutWritingAMission()
	{
		OpenMap(1);

		Commands.Run("click ButtonCancel");
		TestHost.RunTo("MainMenu");

		// A null MissionType shows that cancelling never wrote a mission.
		Assert.True(DBManager.GetPlayerData("MissionType") == null);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void NewbieMissionsAreEliminationUpToReputation5AndSabotageUpTo10()
	{
		OpenMap(1);
		Mission m = Mission(1);

		for (int i = 0; i < 50; i++)
		{
			m.Randomize(5);
			Assert.Equal(MissionType.Elimination, m.thisMissionType);
			Assert.Equal(Resistance.Light, m.thisResistance);
			// The duration is 11 to 15 whole minutes: 780 passes both checks, while 790 is in
			// range but fails the modulo.
			Assert.InRange(m.thisMissionDuration, 11 * 60, 15 * 60);
			Assert.Equal(0, m.thisMissionDuration % 60);
			Assert.InRange(m.thisReputationRequired, 1, 5);

			m.Randomize(10);
			Assert.Equal(MissionType.Sabotage, m.thisMissionType);
			Assert.InRange(m.thisReputationRequired, 1, 10);
		}
	}

	[Fact]
	public void RequiredReputationHasTypeMinimumsAndTerrainFloors()
	{
		OpenMap(1);
		Dictionary<MissionType, int> least = new Dictionary<MissionType, int> {
			{ MissionType.Defense, 6 }, { MissionType.Espionage, 11 }, { MissionType.Assassination, 16 }, { MissionType.HostageRescue, 26 } };
		// Indexed by the terrain's enum value: values 0 and 1 have floor 1, value 2 has floor 10,
		// value 3 has floor 20.
		int[] floor = { 1, 1, 10, 20 }; // by TerrainType

		for (int n = 3; n <= 5; n++)
		{
			Mission m = Mission(n);
			for (int i = 0; i < 100; i++)
			{
				m.Randomize(1);
				// Example: Espionage on terrain value 3 gives min 11, max 50 and floor 20, so the
				// allowed range is 20 to 50. Elimination on value 0 gives 1 to 10.
				int min = least.GetValueOrDefault(m.thisMissionType, 1);
				// the other types follow the player's reputation: 1 to reputation + 9
				int max = min == 1 ? 10 : 50;
				Assert.InRange(m.thisReputationRequired, Math.Max(min, floor[(int)m.terrainType]), Math.Max(max, floor[(int)m.terrainType]));
			}
		}
	}

	[Fact]
	public void RewardsRoundToHundredsWithTheSabotageFloorAndTimeBonusBands()
	{
		OpenMap(1);
		Dictionary<int, int> defense = new Dictionary<int, int> { { 180, 1000 }, { 240, 2000 }, { 300, 3500 } };
		Dictionary<int, int> other = new Dictionary<int, int> { { 120, 3000 }, { 180, 1500 }, { 240, 1000 }, { 300, 1000 } };
		Mission m = Mission(3);
		int sabotage = 0;

		for (int i = 0; i < 300; i++)
		{
			// Over 300 draws the reputation cycles through 1 to 30, so each reputation is tried
			// ten times.
			m.Randomize(1 + i % 30);
			Assert.Equal(0, m.thisReward % 100);
			if (m.thisMissionType == MissionType.Sabotage)
			{
				Assert.True(m.thisReward - m.thisTimeBonus >= 500);
				sabotage++;
			}
			// An indexer throws for a duration missing from its table, so any other duration fails
			// the test. Example: a non-defense mission of 240 s needs a bonus of 1000, one of 360
			// s needs 0.
			if (m.thisMissionType == MissionType.Defense)
				Assert.Equal(defense[m.thisMissionDuration], m.thisTimeBonus);
			else if (m.thisMissionDuration <= 300)
				Assert.Equal(other[m.thisMissionDuration], m.thisTimeBonus);
			else
				Assert.Equal(0, m.thisTimeBonus);
		}
		// Confirms that the sabotage floor was checked at least once.
		Assert.True(sabotage > 0);
	}

	[Theory]
	[InlineData(9, "Elimination,Sabotage,Defense,Infiltration", "TrainingCamp")]
	[InlineData(10, "Elimination,Sabotage,Defense,Infiltration", "TrainingCamp,Base,Village")]
	[InlineData(15, "Elimination,Sabotage,Defense,Espionage,Infiltration", "TrainingCamp,Base,Village")]
	[InlineData(25, "Elimination,Sabotage,Defense,Espionage,Assassination,Infiltration", "TrainingCamp,Base,Village,Island")]
	public void QuickMissionTypesAndTerrainsOpenWithReputation(int reputation, string types, string terrains)
	{
		TestHost.StartTo(TestHost.NewProfile(), "MainMenu");
		Mission m = Engine.FindObject("QuickMission").GetComponent<Mission>();
		// SortedSet keeps enum order, so the joined text can be compared regardless of the order
		// of the draws.
		SortedSet<MissionType> seenTypes = new SortedSet<MissionType>();
		SortedSet<TerrainType> seenTerrains = new SortedSet<TerrainType>();

		for (int i = 0; i < 400; i++)
		{
			m.CreateQuickMission(reputation);
			seenTypes.Add(m.thisMissionType);
			seenTerrains.Add(m.thisTerrainType);
			// Because the sets are compared exactly, every listed type and terrain must appear
			// within 400 draws and no others may.
			Assert.InRange(m.thisReputationRequired, 1, reputation);
		}

		Assert.Equal(types, string.Join(",", seenTypes));
		Assert.Equal(terrains, string.Join(",", seenTerrains));
	}
}
