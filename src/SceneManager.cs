/*
 * Runs one mission scene as a singleton. Start initialises the player, inventory, UI and saved
 * mission settings in that order, then picks a terrain generator and either generates a map or
 * scans pathfinding right away. FinishedGeneratingMap rescans, prepares enemies and objectives,
 * and then turns on either the minimap or StartOcclusionCulling. During play it shows timed
 * messages, orders exfiltration and ends the game through delayed coroutines, each guarded by an
 * isRunning flag so repeated calls don't stack. Ending the game saves the outcome, rewards, ammo
 * and player data, then hands over to the UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SIS;
using SimpleJSON;
using TeltaVex;

public class SceneManager : MonoBehaviour
{
	//***************************************
	//	FIELDS
	//***************************************
	public static SceneManager instance;
	
	public GameObject boss;
	public GameObject hostage;
	public CarryArmor carryArmor;	
	public CarryWeapons carryWeapons;
	public WeaponsLoadout weaponsLoadout;
	public Player player;
	
	public GameObject miniMap;
	
	public EliminationObjective eliminationObjective;
	public DefenseScenario defenseScenario;
	
	public RuntimeGeneratorBehaviour generatorBase;
	public RuntimeGeneratorBehaviour generatorVillage;
	public RuntimeGeneratorBehaviour generatorIsland;
	private RuntimeGeneratorBehaviour generator;
		
	public bool isGenerateMap;
	
	private IOCcam iOCcam;

	private bool isAlertStatus;
	
	private bool isExfilOrdered;

	private bool isGameOver;
    private bool isAbort;

    private float timer;
	
	// ENCAPSULATION ------
	private bool isRunning_CoDelayedErase = false;
	private bool isRunning_CoOrderExfilAfterDelay = false;
	private bool isRunning_CoEndGameAfterDelay = false;
	
	//***************************************
	//	INIT
	//***************************************
	void Awake ()
	{
		// The first instance becomes the shared one. Later copies destroy their own GameObject.
		if (instance == null) {
			instance = this;
		}else{	
			Destroy(gameObject);
		}	
	}

	void Start ()
	{		
		Input.multiTouchEnabled = true;
		
		player.Init();
		InventoryManager.instance.Init();
		UIManager.instance.Init();
		// Saved mission parameters must be loaded before ObjectivesManager and the branches below
		// read the mission type, duration and terrain.
		MissionManager.instance.LoadSavedMissionParameters();
		ObjectivesManager.instance.SetMissionType(MissionManager.instance.GetSavedMissionType(), MissionManager.instance.GetSavedMissionDuration());
		LandscapeManager.instance.Init();
			
		carryArmor.Init();
		carryWeapons.Init();	
		weaponsLoadout.Init();
		
		SetPlayerStats();
		
		// Maps the saved mission type to a short label code. Any other type leaves the label
		// unchanged.
		if(MissionManager.instance.GetSavedMissionType() == MissionType.Assassination) {
			UIManager.instance.SetLabelMissionType("asa");
		} else if(MissionManager.instance.GetSavedMissionType() == MissionType.Defense) {
			UIManager.instance.SetLabelMissionType("def");		
		} else if(MissionManager.instance.GetSavedMissionType() == MissionType.Elimination) {
			UIManager.instance.SetLabelMissionType("elim");
		} else if(MissionManager.instance.GetSavedMissionType() == MissionType.Espionage) {
			UIManager.instance.SetLabelMissionType("esp");
		} else if(MissionManager.instance.GetSavedMissionType() == MissionType.HostageRescue) {
			UIManager.instance.SetLabelMissionType("hos");
		} else if(MissionManager.instance.GetSavedMissionType() == MissionType.Sabotage) {
			UIManager.instance.SetLabelMissionType("sab");
		}
		
		// Base and TrainingCamp share one generator. The generator field is assigned only for
		// these four terrain types.
		if(MissionManager.instance.GetSavedTerrainType() == TerrainType.Base || MissionManager.instance.GetSavedTerrainType() == TerrainType.TrainingCamp) {
			generatorBase.gameObject.SetActive(true);	
			generator = generatorBase;
		} else if (MissionManager.instance.GetSavedTerrainType() == TerrainType.Village) {
			generatorVillage.gameObject.SetActive(true);	
			generator = generatorVillage;
		} else if (MissionManager.instance.GetSavedTerrainType() == TerrainType.Island) {
			generatorIsland.gameObject.SetActive(true);	
			generator = generatorIsland;
		}
		
		// When generating, the scan waits until FinishedGeneratingMap. Otherwise the existing
		// scene is scanned now.
		if(isGenerateMap) {
			generator.GenerateNewMap(ObjectivesManager.instance.GetEntrancePrefab(), ObjectivesManager.instance.GetExitPrefab());	
		}else{
			AstarPath.active.Scan();
		}
	}
	
	public void FinishedGeneratingMap ()
	{
		// Rescans pathfinding over the generated map before enemies and objectives are prepared.
		AstarPath.active.Scan();

        EnemiesManager.instance.PrepEnemies();
		
		if(ObjectivesManager.instance.GetMissionType() == MissionType.Elimination) {
			eliminationObjective.gameObject.SetActive(true);	
		} else if (ObjectivesManager.instance.GetMissionType() == MissionType.Defense) {
			defenseScenario.Init();
			if (MasterGameManager.instance.GetGameType() == GameType.ShooterTopDown) {
				OffScreenIndicator.instance.SetTarget(GameObject.FindWithTag("TargetObjective"));
			}
		}
		
		// A stored value of exactly 1 enables the minimap. Any other value calls
		// StartOcclusionCulling instead.
		if(DBManager.GetPlayerData("miniMap").AsInt == 1) {
			miniMap.SetActive(true);
			NJGMap.instance.GenerateMap();
			
			// For these four game types the minimap stays fixed instead of rotating. Other types
			// keep their current rotateWithPlayer setting.
			switch(MasterGameManager.instance.GetGameType()) {
			case GameType.ShooterTopDown:
			case GameType.ShooterPlatformer:
			case GameType.RPGTopDown:
			case GameType.RPGPlatformer:
				NJGMap.instance.miniMap.rotateWithPlayer = false;
				break;
			}
				
		} else {
			StartOcclusionCulling();
		}
		
		// Voice output is optional. With no VoiceManager, the briefing is skipped.
		if(VoiceManager.instance != null) {
			VoiceManager.instance.EnableVoice(DBManager.GetPlayerData("EnableVoice").AsBool);
			VoiceManager.instance.PlayMissionBriefing(MissionManager.instance.GetSavedMissionType(), MissionManager.instance.GetSavedResistance(), MissionManager.instance.GetSavedMissionDuration());
		}
	}
	
	public void StartOcclusionCulling()
	{
	}
	
	private void SetPlayerStats()
	{
	}
	
	//***************************************
	//	ORDERS
	//***************************************
	public void ReportVIPKilled ()
	{
		// The message lasts 5.5 s and the end-game delay is 3.5 s, so the text is still showing
		// when the game ends.
		DisplayMessage("Hostage has died", 5.5f);
		EndGame(3.5f);
	}
	
	//***************************************
	//	ALERTS
	//***************************************
	public bool GetIsAlertStatus()
	{
		return isAlertStatus;	
	}
	
	public void SetIsAlertStatus(bool status)
	{
		isAlertStatus = status;	
	}
	
	//***************************************	
	//	MESSAGES
	//***************************************
	public void DisplayMessage(string displayMessage, float displayTime) 
	{
		UIManager.instance.SetLabelGameMessage(displayMessage);
		// The timer field is shared with CoDelayedErase. A new message while it runs only resets
		// the countdown. For example, a 5.5 s message followed 2 s later by a 3 s one is erased 3
		// s after the second.
		timer = displayTime; 
		if(displayTime > 0) {		
			if(!isRunning_CoDelayedErase) {
				StartCoroutine("CoDelayedErase");	
			}	
		}else{
			// A displayTime of zero or less keeps the message on screen by stopping the erase
			// coroutine. Stopping by name works because the coroutine was started by name.
			StopCoroutine("CoDelayedErase");
			isRunning_CoDelayedErase = false;
		}		
 	}
	
	private IEnumerator CoDelayedErase()
	{			
		isRunning_CoDelayedErase = true;
			
		// Counts down by frame time and clears the label once the shared timer reaches zero.
		while (timer > 0) {
			timer -= Time.deltaTime;		
			yield return null;
		}	
		UIManager.instance.SetLabelGameMessage(string.Empty);
		
		isRunning_CoDelayedErase = false;
	}
	
	//***************************************
	//	EXIT
	//***************************************
	public bool IsExfilOrdered()
	{
		return isExfilOrdered;	
	}
	
	public void OrderExfil(float delayTime)
	{
		// Once exfil is ordered or pending, further calls are ignored, so the first message wins.
		// A reputation of 10 or lower gets the smoke note.
		if(!isExfilOrdered && !isRunning_CoOrderExfilAfterDelay) {	
			string exfilMessage = "Get to the Extraction Point";
			if (Player.instance.GetPlayerReputation() <= 10) {
				exfilMessage = "Get to the Extraction Point [blue smoke popped]";
			}
			StartCoroutine(CoOrderExfilAfterDelay(delayTime,exfilMessage));
		}
	}

	/// <summary>
	/// Same guard as above, but takes the caller's message, such as the hostage text sent by VIP.
	/// </summary>
	public void OrderExfil(float delayTime, string exfilMessage)
	{
		if(!isExfilOrdered && !isRunning_CoOrderExfilAfterDelay) {	
			StartCoroutine(CoOrderExfilAfterDelay(delayTime, exfilMessage));
		}
	}
	
	private IEnumerator CoOrderExfilAfterDelay(float delayTime, string exfilMessage)
	{
		isRunning_CoOrderExfilAfterDelay = true;
		
		// This local timer hides the field, so the exfil wait doesn't disturb the message-erase
		// countdown.
		float timer = delayTime;		
		while (timer > 0) {
			timer -= Time.deltaTime;		
			yield return null;
		}	

		// A display time of 0 keeps the extraction message up until another message replaces it.
		DisplayMessage(exfilMessage, 0);
		ExfilManager.instance.TurnOnRandomExtractionPoint();
		if (VoiceManager.instance != null) {
			VoiceManager.instance.PlayExtraction((int)GameTimer.instance.GetTimeRemaining());
		}
		// IsExfilOrdered stays false during the wait. The running flag alone blocks duplicates in
		// that window.
		isExfilOrdered = true;
		
		isRunning_CoOrderExfilAfterDelay = false;
	}
	
	public bool GetIsAbort()
	{
		return isAbort;
	}

	//***************************************
	//	GAME OVER (END GAME)
	//***************************************
	private void OnDisable()
	{
		// Clears the running flags so the guarded coroutines can start again after the object is
		// re-enabled. Deactivating the GameObject stops its coroutines.
		isRunning_CoDelayedErase = false;
		isRunning_CoEndGameAfterDelay = false;
		isRunning_CoOrderExfilAfterDelay = false;
	}
	
	public bool IsGameOver()
	{
		return isGameOver;	
	}
	
	public void EndGame(float delayTime)
	{
		// The PlayerLocator is stopped on every call made before game over, even when an end is
		// already pending. The victory sound plays only when the coroutine starts.
		if(!isGameOver) {
			if(PlayerLocator.instance != null) {
				PlayerLocator.instance.StopPlayerLocator();
			}
			if(!isRunning_CoEndGameAfterDelay) {
				if(ObjectivesManager.instance.IsAllExfilObjectivesMet()) {
					AudioManager.PlaySoundConnection("Victory");	
				}
				StartCoroutine(CoEndGameAfterDelay(delayTime));	
			}
		}
	}
	
	IEnumerator CoEndGameAfterDelay(float delayTime) 
	{
		isRunning_CoEndGameAfterDelay = true;
		
		// isGameOver becomes true only after the delay. Until then, only the running flag rejects
		// further EndGame calls.
		yield return new WaitForSeconds(delayTime);		
		
		isGameOver = true;
		miniMap.SetActive(false);
		
		// The outcome is judged after the delay, not at the moment EndGame was called.
		if(ObjectivesManager.instance.IsAllExfilObjectivesMet()) {
			if(VoiceManager.instance != null) {
				VoiceManager.instance.PlayMissionSuccess();
			}
			if(ObjectivesManager.instance.IsAllExfilObjectivesMet()) {
				weaponsLoadout.SerializeLoadout();
			}			
			player.IncrementNumSuccessfulMissions();
			// LastResult is stored as the JSON string SUCCESS or FAILURE.
			DBManager.SetPlayerData("LastResult",new JSONData("SUCCESS"));			
			player.IncrementPlayerReputation(MissionManager.instance.GetSavedReputationGain());
			DBManager.IncreaseFunds("cash", MissionManager.instance.GetSavedReward());
		} else {
            AudioManager.PlaySoundConnection("Defeat");
			
			if(player.IsAlive() && VoiceManager.instance != null) {
				VoiceManager.instance.PlayMissionFailure((int)GameTimer.instance.GetTimeRemaining());
			}
			player.IncrementNumFailedMissions();
			DBManager.SetPlayerData("LastResult",new JSONData("FAILURE"));
		}
		
		// Runs for both outcomes, so ammo and player data are saved before the UI shows game over.
		weaponsLoadout.InventorizeLoadoutAmmo();
		InventoryManager.instance.serializeAllAmmo();
		player.SerializeAllPlayerData();
		
		UIManager.instance.OnGameOver();
	}
	
	//***************************************
	//	ABORT MISSION
	//***************************************
	public void AbortMission()
	{
		// isAbort is set even when the game is already over or the player is dead. In those cases
		// only the UI abort runs and no immediate end is triggered.
		isAbort = true;
		UIManager.instance.AbortMission();
		if(!instance.IsGameOver() && Player.instance.IsAlive()) {
			instance.DisplayMessage("Mission Aborted", 3.0f);
			instance.EndGame(0);
		}
	}
}
