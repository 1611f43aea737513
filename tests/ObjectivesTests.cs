/*
 * Plays each mission type's objectives in a loaded SceneMaster. Start builds a fresh profile, sets
 * the reputation, loads a mission and steps one frame. The tests then fire FSM events, send
 * trigger messages and advance game time, checking on-screen messages, the secondary, primary and
 * exfil objective tiers, and the saved result. The constructor wraps Debug.logHandler so that each
 * logged line is collected and still forwarded, and Dispose restores the earlier handler.
 * AssertResult closes the paths that end the game by checking game over and the saved counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SIS;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class ObjectivesTests : IDisposable
{
	/// <summary>
	/// Captured at construction so that Dispose can put it back.
	/// </summary>
	readonly Action<LogType, string> console = Debug.logHandler;
	readonly List<string> logs = new List<string>();

	public ObjectivesTests()
	{
		// Forwards every line to the earlier handler too, so console output is kept while logs
		// collects it.
		Debug.logHandler = (type, text) => { logs.Add(text); console(type, text); };
	}

	public void Dispose()
	{
		Debug.logHandler = console;
	}

	static ObjectivesManager Objectives { get { return ObjectivesManager.instance; } }

	static void Start(MissionType type, int reputation, int duration = 300, string game = null)
	{
		// Seed 0 fixes the start. The game argument is passed through to Host.Start unchanged.
		TestHost.StartTo(TestHost.NewProfile(), "MainMenu", 0, game);
		DBManager.SetPlayerData("PlayerReputation", new JSONData(reputation));
		TestHost.LoadMission(type, TerrainType.Base, Resistance.Light, duration);
		// The objectives switched on after the map register on their first frame.
		Engine.Step();
	}

	static string Message()
	{
		return Engine.FindObject("LabelGameMessage").GetComponent<UILabel>().text;
	}

	static Enemy[] ActiveEnemies()
	{
		return EnemiesManager.instance.GetEnemiesList().Where(e => e.gameObject.activeSelf).ToArray();
	}

	static GameObject Placed(string name)
	{
		// Objects instantiated at runtime carry the "(Clone)" suffix, so this finds placed prefabs
		// by their base name.
		return Engine.FindObject(name + "(Clone)");
	}

	// A trigger entry or exit as the physics engine sends it.
	static void Send(GameObject trigger, string message, GameObject other)
	{
		// The frame that follows lets the trigger's effects show before the caller asserts.
		Engine.Send(trigger, message, other.GetComponent<Collider>());
		Engine.Step();
	}

	static GameObject ExtractionPoint()
	{
		// Single throws unless exactly one active extraction point exists.
		return Engine.SceneObjects.Single(o => o.GetComponent<ExtractionPoint>() != null && o.activeSelf);
	}

	static void AssertResult(string result)
	{
		// 0.1 s lets the end of the game be processed. The counter is chosen from the result:
		// "SUCCESS" checks NumSuccessfulMissions, anything else NumFailedMissions. Each test uses
		// a fresh profile, so the count is 1.
		Engine.Run(0.1f);
		Assert.True(SceneManager.instance.IsGameOver());
		DBManager.Load();
		Assert.Equal(result, TestHost.Player("LastResult"));
		Assert.Equal(1, DBManager.GetPlayerData(result == "SUCCESS" ? "NumSuccessfulMissions" : "NumFailedMissions").AsInt);
		Assert.Equal(0, Debug.errorCount);
	}

	// A dead player fails every tier, even an elimination already met.
	[Theory]
	[InlineData(false, "SUCCESS")]
	[InlineData(true, "FAILURE")]
	public void EliminationIsMetOnceEveryActiveEnemyIsKilledAndTheEndIsJudgedByTheObjectives(bool dies, string result)
	{
		// A 5 s duration lets the branch in which the player survives reach the time limit.
		Start(MissionType.Elimination, 3, 5);
		Enemy[] enemies = ActiveEnemies();
		foreach (Enemy enemy in enemies.Skip(1))
			enemy.enemyAIFSM.SendEvent("toDie");
		// With one enemy still alive, the primary tier is unmet.
		Assert.False(Objectives.IsAllPrimaryObjectivesMet());
		enemies[0].enemyAIFSM.SendEvent("toDie");
		// All exfil objectives are met once the last enemy dies, yet the game goes on.
		Assert.True(Objectives.IsAllExfilObjectivesMet());
		Assert.False(SceneManager.instance.IsGameOver());

		if (dies)
		{
			Player.instance.movementFSM.SendEvent("toDie");
			Assert.False(Objectives.IsAllPrimaryObjectivesMet());
			Assert.False(Objectives.IsAllExfilObjectivesMet());
		}
		else
		{
			// The 5 s limit runs out, and the outcome is a success because the objectives were
			// met.
			Engine.Run(5f);
			Assert.Equal("Mission Time Exceeded", Message());
		}
		AssertResult(result);
	}

	[Theory]
	[InlineData(10, "Get to the Extraction Point [blue smoke popped]")]
	[InlineData(16, "Get to the Extraction Point")]
	public void KillingTheBossOrdersTheExtractionThatThePlayerEndsInSuccess(int reputation, string order)
	{
		Start(MissionType.Assassination, reputation);
		Enemy boss = SceneManager.instance.boss.GetComponent<Enemy>();
		Enemy guard = ActiveEnemies()[0];
		Assert.True(Player.instance.GetComponent<ExfilObjective>().enabled);

		guard.enemyAIFSM.SendEvent("toDie");
		// A guard's death shows no message. Only the boss's death does.
		Assert.Equal("", Message());
		boss.enemyAIFSM.SendEvent("toDie");
		Assert.Equal("Target eliminated", Message());
		// Extraction is ordered about 2 s after the boss dies. At 1.9 s there is no order and no
		// Alert event on the second active enemy. By 2.1 s both have appeared.
		Engine.Run(1.9f);
		Assert.False(SceneManager.instance.IsExfilOrdered());
		Assert.DoesNotContain("Alert", ActiveEnemies()[1].enemyAIFSM.Fsm.events);
		Engine.Run(0.2f);
		Assert.Equal(order, Message());
		Assert.Contains("Alert", ActiveEnemies()[1].enemyAIFSM.Fsm.events);
		Engine.Run(3f);
		// The extraction sound is logged within the next 3 s.
		Assert.Contains("SoundManager: play Extraction", logs);

		Send(ExtractionPoint(), "OnTriggerEnter", Player.instance.gameObject);
		AssertResult("SUCCESS");
	}

	[Theory]
	[InlineData(null, 30f, false)]
	[InlineData("tactical_STD", 40f, true)]
	public void DefensePlacesAlertsAndBringsBackEnemiesAndEndsOnHoldingOrABreach(string game, float alertDelay, bool breach)
	{
		Start(MissionType.Defense, 6, 90, game);
		float start = Time.time;
		GameObject tower = Placed("TargetObjective");
		// Every enemy must lie 5 to 10 units past some starting point in both x and z. For a start
		// at x 0, z 0, that means x and z between 5 and 10.
		GameObject[] starts = GameObject.FindGameObjectsWithTag("startingPointEnemy");
		foreach (Enemy enemy in EnemiesManager.instance.GetEnemiesList())
		{
			Vector3 at = enemy.GetCharacter().transform.position;
			Assert.Contains(starts, s => at.x - s.transform.position.x >= 5f && at.x - s.transform.position.x <= 10f
				&& at.z - s.transform.position.z >= 5f && at.z - s.transform.position.z <= 10f);
		}
		// Entries in the first 3 s are not a breach.
		Send(tower, "OnTriggerEnter", ActiveEnemies()[0].GetCharacter());
		// An empty message shows that the early entry was not treated as a breach.
		Assert.Equal("", Message());

		// The alert is bracketed: half a second before alertDelay no Alert event exists, half a
		// second after it does.
		Engine.Run(alertDelay - 0.5f);
		Assert.DoesNotContain("Alert", ActiveEnemies()[0].enemyAIFSM.Fsm.events);
		Engine.Run(1f);
		Assert.Contains("Alert", ActiveEnemies()[0].enemyAIFSM.Fsm.events);

		if (breach)
		{
			// After the first 3 s an entry counts as capturing the tower, and the failure follows
			// 3.5 s later.
			Send(tower, "OnTriggerEnter", ActiveEnemies()[0].GetCharacter());
			Assert.Equal("Enemy has captured the communications tower", Message());
			Engine.Run(3.5f);
			AssertResult("FAILURE");
			return;
		}
		// Enemy 8 is the reserve, inactive at 59.5 s after the start. Run is given the time left
		// until start + 59.5.
		Enemy reserve = EnemiesManager.instance.GetEnemiesList()[8];
		Engine.Run(start + 59.5f - Time.time);
		Assert.False(reserve.gameObject.activeSelf);
		// Seen in the frame it comes back, before its graph walks it off.
		for (int i = 0; i < 100 && !reserve.gameObject.activeSelf; i++)
			Engine.Step();
		Assert.True(reserve.gameObject.activeSelf);
		// Exact equality of positions, so the reserve must appear on a spawn point.
		Assert.Contains(GameObject.FindGameObjectsWithTag("spawnPointEnemy"), s => s.transform.position == reserve.GetCharacter().transform.position);
		// Holding until the full 90 s ends with the time message and a success.
		Engine.Run(start + 90f - Time.time);
		Assert.Equal("Mission Time Exceeded", Message());
		AssertResult("SUCCESS");
		// A timer started after the last one ended runs.
		GameTimer.instance.StartTimer(5f);
		Assert.Equal(5f, GameTimer.instance.GetTimeRemaining());
	}

	[Fact]
	public void DefenseWarnsOfAnEnemyWithoutACharacterAndPlacesTheRest()
	{
		Start(MissionType.Defense, 6, 90);
		List<Enemy> enemies = EnemiesManager.instance.GetEnemiesList();
		// With a null character, Init logs the warning with the text exactly as written. Enemy 1,
		// moved to the origin, must be moved again, which shows that Init goes on past the bad
		// entry.
		enemies[0].character = null;
		enemies[1].GetCharacter().transform.position = Vector3.zero;

		SceneManager.instance.defenseScenario.Init();

		Assert.Contains("currEnemey.Getcharacter() is null", logs);
		Assert.NotEqual(Vector3.zero, enemies[1].GetCharacter().transform.position);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AnExplosionInReachBlowsUpTheTargetOnceHurtingWhoIsNearAndOrdersExtraction(bool playerNear)
	{
		Start(MissionType.Sabotage, 3);
		DestroyObjective target = GameObject.FindWithTag("DestroyObjective").GetComponent<DestroyObjective>();
		Vector3 at = target.transform.position;
		Enemy[] enemies = ActiveEnemies();
		// Enemy 0 is placed 3 units and enemy 1 is placed 5 units from the target along x.
		enemies[0].GetCharacter().transform.position = at + new Vector3(3f, 0, 0);
		enemies[1].GetCharacter().transform.position = at + new Vector3(5f, 0, 0);
		if (playerNear)
			Player.instance.transform.position = at + new Vector3(0, 0, 1f);

		// Radius 7 from 8 units away misses the target, and from 6 units away reaches it. From the
		// second blast point, enemy 0 is √45 ≈ 6.7 away, enemy 1 √61 ≈ 7.8 away and a nearby
		// player 5 away, which matches who dies.
		Objectives.CheckAreaEffectDamage(at + new Vector3(0, 0, 8f), 7f);
		Assert.False(target.IsDestroyed());
		Objectives.CheckAreaEffectDamage(at + new Vector3(0, 0, 6f), 7f);
		Assert.True(target.destroyedFX.activeSelf);
		Assert.False(enemies[0].IsAlive());
		Assert.True(enemies[1].IsAlive());
		Assert.Equal(!playerNear, Player.instance.IsAlive());
		if (playerNear)
		{
			AssertResult("FAILURE");
			return;
		}
		Assert.True(SceneManager.instance.IsExfilOrdered());
		Assert.Equal("Get to the Extraction Point [blue smoke popped]", Message());

		enemies[1].GetCharacter().transform.position = at + new Vector3(3f, 0, 0);
		// A second destroy event leaves enemy 1 alive even at 3 units: the target blows up only
		// once.
		target.AIFSM.SendEvent("toDestroy");
		Assert.True(enemies[1].IsAlive());

		Send(ExtractionPoint(), "OnTriggerEnter", Player.instance.gameObject);
		AssertResult("SUCCESS");
	}

	[Fact]
	public void TheKeyOpensTheDownloadWhoseEndOrdersExtraction()
	{
		Start(MissionType.Espionage, 12);
		GameObject player = Player.instance.gameObject;
		Send(Placed("Lock"), "OnTriggerEnter", player);
		// Entering the lock without the key only shows this message.
		Assert.Equal("Need encryption key", Message());
		Send(Placed("Key"), "OnTriggerEnter", player);
		Send(Placed("Lock"), "OnTriggerEnter", player);
		Assert.Equal("Downloading data....", Message());
		// Starting the download alerts the enemies.
		Assert.Contains("Alert", ActiveEnemies()[0].enemyAIFSM.Fsm.events);

		// 16.9 s plus 25.2 s is 42.1 s, so the download finishes after 16.9 s and by 42.1 s.
		Engine.Run(16.9f);
		Assert.False(Objectives.IsAllPrimaryObjectivesMet());
		Engine.Run(25.2f);
		Assert.True(Objectives.IsAllPrimaryObjectivesMet());
		Engine.Run(2f);
		Assert.Equal("Get to the Extraction Point", Message());
		Send(Placed("Lock"), "OnTriggerEnter", player);
		// Entering again after the download only repeats the extraction order.
		Assert.Equal("Data already downloaded. Get to the Extraction Point", Message());

		Send(ExtractionPoint(), "OnTriggerEnter", player);
		AssertResult("SUCCESS");
	}

	[Fact]
	public void LeavingTheLockCancelsTheDownloadAndTheNextEntryStartsItAfresh()
	{
		Start(MissionType.Espionage, 12);
		GameObject player = Player.instance.gameObject;
		Send(Placed("Key"), "OnTriggerEnter", player);
		Send(Placed("Lock"), "OnTriggerEnter", player);
		Engine.Run(5f);
		Send(Placed("Lock"), "OnTriggerExit", player);
		// The extra frame lets the cancel message show.
		Engine.Step();
		Assert.Equal("Download canceled", Message());
		// 40 s without the player in the lock leaves the download unfinished, so progress does not
		// carry on after leaving.
		Engine.Run(40f);
		Assert.False(Objectives.IsAllPrimaryObjectivesMet());
		Assert.False(SceneManager.instance.IsExfilOrdered());

		// The same 16.9 and 42.1 s bounds as a first entry show that the earlier 5 s were not
		// kept.
		Send(Placed("Lock"), "OnTriggerEnter", player);
		Engine.Run(16.9f);
		Assert.False(Objectives.IsAllPrimaryObjectivesMet());
		Engine.Run(25.2f);
		Assert.True(Objectives.IsAllPrimaryObjectivesMet());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheFoundHostageIsTheOneToExtractAndItsDeathFails(bool dies)
	{
		Start(MissionType.HostageRescue, 26);
		VIP hostage = SceneManager.instance.hostage.GetComponent<VIP>();
		Assert.True(hostage.IsAlive());
		// In a hostage rescue the player's exfil objective starts disabled, so only the hostage's
		// arrival can end the mission.
		Assert.False(Player.instance.GetComponent<ExfilObjective>().enabled);

		hostage.VIPIdentified();
		Assert.Equal("Hostage found", Message());
		if (dies)
		{
			hostage.ProcessKilled();
			Assert.Equal("Hostage has died", Message());
			Engine.Run(3.5f);
			AssertResult("FAILURE");
			return;
		}
		// The order to bring the hostage comes within 3.6 s of finding it.
		Engine.Run(3.6f);
		Assert.Equal("Get hostage to the Extraction Point", Message());
		Send(ExtractionPoint(), "OnTriggerEnter", Player.instance.gameObject);
		// The player arriving without the hostage does not end the game.
		Engine.Run(0.1f);
		Assert.False(SceneManager.instance.IsGameOver());
		Send(ExtractionPoint(), "OnTriggerEnter", hostage.gameObject);
		AssertResult("SUCCESS");
	}

	[Fact]
	public void ExfilIsMetOnlyWithPrimaryAndPrimaryOnlyWithSecondary()
	{
		Start(MissionType.Espionage, 12);
		GameObject player = Player.instance.gameObject;
		// The player is marked extracted first, so the exfil tier depends only on the lower tiers.
		Player.instance.GetComponent<ExfilObjective>().SetIsExtracted(true);
		Send(Placed("Key"), "OnTriggerEnter", player);
		Send(Placed("Lock"), "OnTriggerEnter", player);
		// The key and the lock entry meet the secondary tier while the download, a primary
		// objective, is still running.
		Assert.True(Objectives.IsAllSecondaryObjectivesMet());
		Assert.False(Objectives.IsAllExfilObjectivesMet());
		Engine.Run(42.1f);
		Assert.True(Objectives.IsAllExfilObjectivesMet());

		// A second key, placed later, is a secondary objective not yet met.
		GameObject secondKey = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Quest/Key", typeof(GameObject)));
		// Like Start's frame, this step lets the new key register as an objective.
		Engine.Step();
		// An unmet secondary leaves the primary tier unmet, and the exfil tier with it.
		Assert.False(Objectives.IsAllPrimaryObjectivesMet());
		Assert.False(Objectives.IsAllExfilObjectivesMet());
		Send(secondKey, "OnTriggerEnter", player);
		Assert.True(Objectives.IsAllExfilObjectivesMet());
	}

	[Fact]
	public void ExtractionIsRefusedToAnExfilObjectiveThatIsNotPrimary()
	{
		Start(MissionType.Assassination, 16);
		SceneManager.instance.boss.GetComponent<Enemy>().enemyAIFSM.SendEvent("toDie");
		Engine.Run(2.1f);
		// Clears the player's primary exfil flag after extraction has been ordered.
		Player.instance.SetPrimaryExfil(false);
		Assert.True(Objectives.IsAllExfilObjectivesMet());

		Send(ExtractionPoint(), "OnTriggerEnter", Player.instance.gameObject);
		Engine.Run(0.1f);
		// Entering with the flag cleared logs a refusal and does not end the game.
		Assert.Contains("Player not primary exfil.", logs);
		Assert.False(SceneManager.instance.IsGameOver());
	}
}
