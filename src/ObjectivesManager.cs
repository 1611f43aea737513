/*
 * Scene singleton that holds three lists of registered objectives and judges mission progress from
 * them. Completion is layered: all secondary objectives must be met before the primary ones count,
 * and all primary ones before exfil ones. A dead player fails the primary and exfil checks.
 * SetMissionType stores the type, picks the entrance and exit prefabs and starts the GameTimer.
 * The time-up, kill and explosion handlers then end the game, order exfil or destroy the sabotage
 * target, depending on that type.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectivesManager : MonoBehaviour {

	public static ObjectivesManager instance;

	List<Objective> exfilObjectivesList;
	List<Objective> primaryObjectivesList;
	List<Objective> secondaryObjectivesList;

	MissionType missionType;
	GameObject entrancePrefab;
	GameObject exitPrefab;

	void Awake () {
		if ((instance == null))
		{
			instance = this;
		}
		else
		{
			GameObject.Destroy(gameObject);
		}

		// The lists are created here, so a Register call made before this Awake would throw.
		exfilObjectivesList = new List<Objective>();
		primaryObjectivesList = new List<Objective>();
		secondaryObjectivesList = new List<Objective>();
	}

	public void RegisterExfilObjective(Objective exfilObjective)
	{
		// No duplicate check: an objective registered twice is tested twice, which does not change
		// the result.
		exfilObjectivesList.Add(exfilObjective);
	}

	public void RegisterPrimaryObjective(Objective primaryObjective)
	{
		primaryObjectivesList.Add(primaryObjective);
	}

	public void RegisterSecondaryObjective(Objective secondaryObjective)
	{
		secondaryObjectivesList.Add (secondaryObjective);
	}

	public bool IsAllExfilObjectivesMet()
	{
		// Always fail if player is dead
		if(!Player.instance.IsAlive()){
			return false;
		}

		bool hasMetAllObjectives = true;

		// Exfil objectives are tested only once all primary objectives, and so all secondary ones,
		// are met. An empty exfil list then counts as met.
		if(IsAllPrimaryObjectivesMet())
		{
			foreach(Objective o in exfilObjectivesList)
			{
				// The loop does not stop at the first failure. The result is simply whether every
				// objective in the list is met.
				if(!o.IsObjectiveMet())
				{
					hasMetAllObjectives = false;
				}
			}
		}
		else
		{
			hasMetAllObjectives = false;
		}
		
		return hasMetAllObjectives;
	}

	public bool IsAllPrimaryObjectivesMet()
	{
		// Always fail if player is dead
		if(!Player.instance.IsAlive()){
			return false;
		}

		bool hasMetAllObjectives = true;

		if(IsAllSecondaryObjectivesMet())
		{
			foreach(Objective o in  primaryObjectivesList)
			{
				if(!o.IsObjectiveMet())
				{
					hasMetAllObjectives = false;
				}
			}
		}
		else
		{
			hasMetAllObjectives = false;
		}

		return hasMetAllObjectives;
	}

	public bool IsAllSecondaryObjectivesMet()
	{
		// Unlike the other two checks, this one ignores whether the player is alive, and an empty
		// list counts as met.
		bool hasMetAllObjectives = true;
		
		foreach(Objective o in secondaryObjectivesList)
		{
			if(!o.IsObjectiveMet())
			{
				hasMetAllObjectives = false;
			}
		}
	
		return hasMetAllObjectives;
	}

	public MissionType GetMissionType(){

		return missionType;
	}

	public void SetMissionType(MissionType assignedMissionType, int missionTimer){

		missionType = assignedMissionType;

		// Assassination and HostageRescue use the boss or hostage object from SceneManager as the
		// exit instead of a loaded prefab. Assassination, Sabotage and Espionage also enable the
		// player's exfil objective. A type matched by no branch keeps the prefabs that were set
		// earlier.
		if(missionType == MissionType.Infiltration){
			entrancePrefab = Resources.Load("Prefabs/Quest/NullCube", typeof(GameObject)) as GameObject;

			exitPrefab = Resources.Load("Prefabs/Quest/NullCube", typeof(GameObject)) as GameObject;
		}
		else if(missionType == MissionType.Assassination){

			entrancePrefab = Resources.Load("Prefabs/Quest/NullCube", typeof(GameObject)) as GameObject;

			exitPrefab = SceneManager.instance.boss;
			Player.instance.EnableExfilObjective();
		}
		else if(missionType == MissionType.Defense){

			entrancePrefab = Resources.Load("Prefabs/Quest/NullCube", typeof(GameObject)) as GameObject;

			exitPrefab = Resources.Load("Prefabs/Quest/TargetObjective", typeof(GameObject)) as GameObject;
		}
		else if(missionType == MissionType.Sabotage){

			entrancePrefab = Resources.Load("Prefabs/Quest/NullCube", typeof(GameObject)) as GameObject;

			exitPrefab = Resources.Load("Prefabs/Quest/Destroy", typeof(GameObject)) as GameObject;
			Player.instance.EnableExfilObjective();
		}
		else if(missionType == MissionType.Espionage){

			entrancePrefab = Resources.Load("Prefabs/Quest/Key", typeof(GameObject)) as GameObject;

			exitPrefab = Resources.Load("Prefabs/Quest/Lock", typeof(GameObject)) as GameObject;
			Player.instance.EnableExfilObjective();
		}
		else if(missionType == MissionType.HostageRescue){

			entrancePrefab = Resources.Load("Prefabs/Quest/NullCube", typeof(GameObject)) as GameObject;

			exitPrefab = SceneManager.instance.hostage;
		}
		
		//Start mission timer
		GameTimer.instance.StartTimer(missionTimer);
	}

	public GameObject GetEntrancePrefab(){

		return entrancePrefab;
	}
	
	public GameObject GetExitPrefab(){
		
		return exitPrefab;
	}

	public void OnTimeUp()
	{
		SceneManager.instance.DisplayMessage("Mission Time Exceeded", 0f);
		SceneManager.instance.EndGame(0f);
	}

	public void OnEnemyKilled()
	{
		//Trigger Assassination mission type enables
		if(missionType == MissionType.Assassination)
		{
			// This check ensures exfil is ordered once, on the first kill after all primary
			// objectives are met, and later kills do nothing more.
			if(!SceneManager.instance.IsExfilOrdered())
			{
				if(IsAllPrimaryObjectivesMet())
				{
					SceneManager.instance.DisplayMessage("Target eliminated", 2);
					SceneManager.instance.OrderExfil(2);
				}
			}
		}
	}

	public void OnAllEnemiesKilled()
	{
		//Trigger Infiltration mission type enables
		if(missionType == MissionType.Infiltration)
		{
			SceneManager.instance.DisplayMessage("All enemies eliminated", 3f);
			SceneManager.instance.EndGame(3f);
		}
	}

	public void CheckAreaEffectDamage(Vector3 explosionPosition, float killRadius){

		//Check if near DestroyObjective and destroy it
		if(missionType == MissionType.Sabotage){

			// FindWithTag returns a single object, so only one DestroyObjective is tested per
			// explosion.
			GameObject destroyObjectiveGO =	GameObject.FindWithTag("DestroyObjective");
			DestroyObjective destroyObjective = destroyObjectiveGO.GetComponent<DestroyObjective>();

			if(!destroyObjective.IsDestroyed()) {

				Vector3 direction = destroyObjective.gameObject.transform.position - explosionPosition;
				float sqrRange = direction.sqrMagnitude;
				
				// Squared distances avoid a square root. Example: with killRadius 5, the target is
				// destroyed when its squared distance is under 25, meaning closer than 5 units.
				if (sqrRange < (killRadius * killRadius)){
					destroyObjective.AIFSM.SendEvent("toDestroy");
				}
				else{
					
				}

			}else{
				
			}
		}
		else{
			
		}

	}

}
