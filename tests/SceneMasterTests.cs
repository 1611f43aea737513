/*
 * Checks what SceneMaster sets up and what it saves when a mission ends. StartToMenu seeds
 * reputation, reputation gain, reward and an AK47 in the primary weapon slot that is not in the
 * inventory. LoadMission then writes the mission and loads the scene. The tests check which
 * terrain objects are active, the enemy counts and hit points, and the timer label. After an end
 * they read the profile again and check the counters, reputation, cash, kills, ammo and inventory.
 */
using System.Linq;
using SIS;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class SceneMasterTests
{
	static string Label(string name)
	{
		return Engine.FindObject(name).GetComponent<UILabel>().text;
	}

	static void StartToMenu(int reputation = 1, int gain = 0, int reward = 0)
	{
		TestHost.StartTo(TestHost.NewProfile(), "MainMenu");
		DBManager.SetPlayerData("PlayerReputation", new JSONData(reputation));
		DBManager.SetPlayerData("ReputationGain", new JSONData(gain));
		DBManager.SetPlayerData("Reward", new JSONData(reward));
		// A rifle in hand that the inventory lacks, as after a pickup: only a success saves it.
		DBManager.SetPlayerData("WeaponPrimary", new JSONData("AK47"));
	}

	[Theory]
	[InlineData(TerrainType.TrainingCamp, "GeneratorBase", "BaseScenery", Resistance.Light, 8, 2f)]
	[InlineData(TerrainType.Village, "GeneratorVillage", "VillageScenery", Resistance.Medium, 12, 3f)]
	[InlineData(TerrainType.Island, "GeneratorIsland", "IslandScenery", Resistance.Heavy, 16, 4f)]
	public void StartBuildsTheTerrainsMapPrepsAndCapsTheEnemiesAndRunsTheTimer(TerrainType terrain, string generator, string scenery, Resistance resistance, int regulars, float hitPoints)
	{
		StartToMenu(reputation: 20);
		TestHost.LoadMission(MissionType.Assassination, terrain, resistance);

		// Exactly one generator and one scenery are active, and TrainingCamp uses the base ones.
		foreach (string name in new[] { "GeneratorBase", "GeneratorVillage", "GeneratorIsland" })
			Assert.Equal(name == generator, Engine.FindObject(name).activeSelf);
		foreach (string name in new[] { "BaseScenery", "VillageScenery", "IslandScenery" })
			Assert.Equal(name == scenery, Engine.FindObject(name).activeSelf);
		// DeathTrigger is active only on Island.
		Assert.Equal(terrain == TerrainType.Island, Engine.FindObject("DeathTrigger").activeSelf);
		Assert.Equal(InfilManager.instance.GetStartingInfiltrationPoint().transform.position, Player.instance.transform.position);
		Assert.Equal("asa", Label("LabelMissionType"));

		Enemy[] active = EnemiesManager.instance.GetEnemiesList().Where(e => e.gameObject.activeSelf).ToArray();
		// The scene always holds 19 enemies. With Medium resistance, 13 of them are active: 12
		// regulars and the boss.
		Assert.Equal(19, EnemiesManager.instance.GetEnemiesList().Count);
		Assert.Equal(regulars + 1, active.Length);
		Assert.Equal(regulars + 1, EnemiesManager.instance.GetNumEnemies());
		Enemy regular = active[0];
		Assert.Equal(hitPoints, regular.GetMaxHitPoints());
		Assert.Equal(hitPoints > 3f, regular.vest.activeSelf);
		// The boss is the last active enemy, with 8 hit points and a helmet at every resistance.
		Enemy boss = active.Last();
		Assert.True(boss.IsBoss());
		Assert.Equal(8f, boss.GetMaxHitPoints());
		Assert.True(boss.helmet.activeSelf);

		// A 300 s mission shows 4:59 just after loading and 4:58 one second later.
		Assert.Equal("4:59", Label("LabelTimer"));
		Engine.Run(1f);
		Assert.Equal("4:58", Label("LabelTimer"));
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void KillingEveryEnemyOfAnInfiltrationSavesTheSuccess()
	{
		// On success the reputation should become 3 + 2 = 5 and the 1500 reward should become
		// cash.
		StartToMenu(reputation: 3, gain: 2, reward: 1500);
		TestHost.LoadMission(MissionType.Infiltration, TerrainType.Base, Resistance.Light);

		foreach (Enemy enemy in EnemiesManager.instance.GetEnemiesList().Where(e => e.gameObject.activeSelf))
			enemy.enemyAIFSM.SendEvent("toDie");
		Assert.Equal("All enemies eliminated", Label("LabelGameMessage"));
		// The game ends within 3.1 s of the "All enemies eliminated" message.
		Engine.Run(3.1f);

		Assert.True(SceneManager.instance.IsGameOver());
		DBManager.Load();
		Assert.Equal("SUCCESS", TestHost.Player("LastResult"));
		Assert.Equal(1, DBManager.GetPlayerData("NumSuccessfulMissions").AsInt);
		Assert.Equal(0, DBManager.GetPlayerData("NumFailedMissions").AsInt);
		Assert.Equal(5, DBManager.GetPlayerData("PlayerReputation").AsInt);
		Assert.Equal(1500, DBManager.GetFunds("cash"));
		// All 8 active enemies were killed, counted both for this mission and for the career.
		Assert.Equal(8, DBManager.GetPlayerData("LastKills").AsInt);
		Assert.Equal(8, DBManager.GetPlayerData("CareerKills").AsInt);
		// The sidearm's full magazine went back into the ammo inventory.
		Assert.Equal(150, DBManager.GetAmmoData("99000").AsInt);
		// A success stores the AK47 in slot 2100 and marks it purchased. The failure test below
		// expects that slot to stay empty.
		Assert.Equal("AK47", (string)DBManager.GetInventoryData("2100"));
		Assert.True(DBManager.isPurchased("AK47"));
		Assert.True(Engine.FindObject("PanelGameOver").activeSelf);
		Assert.Equal(0, Debug.errorCount);
	}

	[Theory]
	[InlineData("abort", "Mission Aborted")]
	[InlineData("time", "Mission Time Exceeded")]
	[InlineData("death", "")]
	public void AbortTimeUpAndDeathSaveAFailureThenLeadToTheDebrief(string end, string message)
	{
		StartToMenu(reputation: 3, gain: 2, reward: 1500);
		// Preset career shots must come back as 40 because no shot is fired.
		DBManager.SetPlayerData("CareerShots", new JSONData(40));
		// The time-up case uses a 3 s mission and then runs 3.2 s.
		TestHost.LoadMission(MissionType.Elimination, TerrainType.Base, Resistance.Light, end == "time" ? 3 : 300);

		if (end == "abort")
			Commands.Click(Engine.FindObject("ButtonAbort"));
		else if (end == "death")
			Player.instance.movementFSM.SendEvent("toDie");
		Engine.Run(end == "time" ? 3.2f : 0.1f);

		// A death leaves the message label empty.
		Assert.Equal(message, Label("LabelGameMessage"));
		Assert.True(SceneManager.instance.IsGameOver());
		DBManager.Load();
		Assert.Equal("FAILURE", TestHost.Player("LastResult"));
		Assert.Equal(1, DBManager.GetPlayerData("NumFailedMissions").AsInt);
		Assert.Equal(0, DBManager.GetPlayerData("NumSuccessfulMissions").AsInt);
		// After a failure the reputation stays 3 and the cash stays 0, so neither gain nor reward
		// is applied.
		Assert.Equal(3, DBManager.GetPlayerData("PlayerReputation").AsInt);
		Assert.Equal(0, DBManager.GetFunds("cash"));
		Assert.Equal(150, DBManager.GetAmmoData("99000").AsInt);
		Assert.Null((string)DBManager.GetInventoryData("2100"));
		Assert.Equal(40, DBManager.GetPlayerData("CareerShots").AsInt);
		// With zero shots the accuracy is saved as "0.0%".
		Assert.Equal("0.0%", TestHost.Player("LastFormattedPercent"));
		Assert.True(Engine.FindObject("PanelGameOver").activeSelf);
		Assert.False(Engine.FindObject("ButtonAbort").activeSelf);

		// RunTo fails the test unless the debrief scene is reached.
		TestHost.RunTo("MissionDebrief");
	}

	[Fact]
	public void AMessageClearsAfterItsLatestTimeAndATimeOfZeroKeepsIt()
	{
		StartToMenu();
		TestHost.LoadMission(MissionType.Elimination, TerrainType.Base, Resistance.Light);
		SceneManager scene = SceneManager.instance;

		// "second", shown at 0.5 s for 1 s, is still shown at 1.3 s although "first" was due to
		// clear at 1.0 s, and it is cleared by 1.6 s. The latest clear time wins.
		scene.DisplayMessage("first", 1f);
		Engine.Run(0.5f);
		scene.DisplayMessage("second", 1f);
		Engine.Run(0.8f);
		Assert.Equal("second", Label("LabelGameMessage"));
		Engine.Run(0.3f);
		Assert.Equal("", Label("LabelGameMessage"));

		scene.DisplayMessage("third", 1f);
		// A time of 0 keeps "kept" on screen past the clear time still pending from "third".
		scene.DisplayMessage("kept", 0f);
		Engine.Run(2f);
		Assert.Equal("kept", Label("LabelGameMessage"));

		// A timed message after a kept one clears again.
		scene.DisplayMessage("fourth", 1f);
		Engine.Run(1.2f);
		Assert.Equal("", Label("LabelGameMessage"));
	}
}
