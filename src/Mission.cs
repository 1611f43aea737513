using UnityEngine;
using SimpleJSON;
using System;



/// <summary>
/// Holds the stats for one mission, built either by Randomize or by CreateQuickMission and handed
/// to the mission loader through Serialize.
/// </summary>
public class Mission : MonoBehaviour
{
	
	// this gets serialized, used for background image for level
	public TerrainType terrainType;// should clear to 0 and TerrainType.MountainRange on Done prefab

	
	
	private int reputationRequired;
	
	private int reputationGain;
	
	
	// this gets serialized, used for text Dossier on mission popup
	private MissionType missionType;
	
	
	private Resistance resistance;
	
	
	// this gets serialized, must be in seconds (60 * 5 = 5 min, 60 * 6.5 = 6 min 30 seconds, etc.)
	private int missionDuration;// should clear to 180 on Done prefab
	
	
	// this gets serialized, this is the time bonus you get added for success//makes functionality easier
	private int timeBonus;
	
	
	
	// this gets serialized, it will bump up a lot if the missionDuration is longer/harder
	private int reward;
	
	// This flags the newbie training mission
	// large reward
	// and the short mission would use this
	// Dynamically changes the number of total missions
	public bool isNewbieMission;
	
	
	
	int playerReputation;
	
	
	/// <summary>
	/// Enum value arrays, cached in Awake; only their Length is used, as the exclusive upper bound
	/// when picking random values by cast.
	/// </summary>
	Array terrainTypeArray;
	
	Array missionTypeArray;
	
	Array resistanceArray;
	
	
	public int thisReputationRequired
	{
		get
		{
			return reputationRequired;
		}
	}
	
	public int thisReputationGain
	{
		get
		{
			return reputationGain;
		}
	}
	
	
	public MissionType thisMissionType
	{
		get
		{
			return missionType;
		}
	}
	
	public TerrainType thisTerrainType
	{
		get
		{
			return terrainType;
		}
	}
	
	public Resistance thisResistance
	{
		get
		{
			return resistance;
		}
	}
	
	public int thisMissionDuration
	{
		get
		{
			return missionDuration;
		}
	}
	
	public int thisTimeBonus
	{
		get
		{
			return timeBonus;
		}
	}
	
	public int thisReward
	{
		get
		{
			return reward;
		}
	}
	
	
	void Awake ()
	{
		// Picking by casting 0..Length-1 assumes each enum is numbered from 0 with no gaps.
		terrainTypeArray = Enum.GetValues(typeof (TerrainType));
		
		missionTypeArray = Enum.GetValues(typeof (MissionType));
		
		resistanceArray = Enum.GetValues(typeof (Resistance));
		
		
		timeBonus = 0;
	}
	
	
	
	
	/// <summary>
	/// Randomize all stats for Mission, reputation and reward increases with playerReputation
	/// </summary>
	/// 
	public void Randomize (int currPlayerReputation)
	{
		playerReputation = currPlayerReputation;
		
		missionType = GetRandomMissionType();
		
		reputationRequired = GetRandomReputationRequired(playerReputation);
		
		reputationGain = CalculateReputationGain ();
		
		resistance = GetRandomResistance();
		
		missionDuration = GetRandomMissionDuration();
			
		reward = GetRandomReward();
	}
	
	
	/// <summary>
	/// Randomizes the stats for quick mission
	/// </summary>
	/// 
	public void CreateQuickMission (int currPlayerReputation)
	{
		playerReputation = currPlayerReputation;
		
		// Terrain is chosen first because reward and reputation depend on the fields in this
		// order: type, then required reputation, resistance, duration, and reward last since it
		// reads all of them.
		terrainType = GetRandomTerrainType();
		
		missionType = GetRandomMissionType(playerReputation);

		// Range(1, rep + 1) gives 1..rep; with reputation 0 or below it returns 1, since Unity
		// returns the minimum when max is not above it.
		reputationRequired = UnityEngine.Random.Range(1, playerReputation + 1);// up to your reputation
		
		reputationGain = CalculateReputationGain ();
		
		resistance = GetRandomResistance();
		
		missionDuration = GetRandomMissionDuration();
		
		reward = GetRandomReward();
	}
	
	
	
	
	/// <summary>
	/// Calculates the reputation gain.
	/// Split out for a future game where its not just 1 rep gain for all.
	/// </summary>
	/// <returns>The reputation gain.</returns>
	/// 
	private int CalculateReputationGain ()
	{
		int thisReputationGain = 0; 
		switch (missionType)
		{
		case MissionType.Elimination:
			thisReputationGain = 1;
			break;
			
		case MissionType.Assassination:
			thisReputationGain = 1;
			break;
			
		case MissionType.Defense:
			thisReputationGain = 2;
			break;
			
		case MissionType.Sabotage:
			thisReputationGain = 1;
			break;
			
		case MissionType.Espionage:
			thisReputationGain = 2;
			break;
			
		case MissionType.HostageRescue:
			thisReputationGain = 3;
			break;
		// Any type not listed gives 0 reputation gain.
		default:
			break;
		}
		
		return thisReputationGain;
	}
	
	
	
	
	/// <summary>
	/// Gets the random reputation required.
	/// </summary>
	/// <returns>The random reputation required.</returns>
	/// <param name="playerReputation">Player reputation.</param>
	/// 
	private int GetRandomReputationRequired (int playerReputation)
	{
		int reputationRequired = 1;
		

		if (isNewbieMission && playerReputation <= 10)
		{
			reputationRequired = UnityEngine.Random.Range(1, playerReputation + 1);
		}
		else
		{
			reputationRequired = GetReqRepForMissionType();
		}
		
		
		return reputationRequired;
	}
	
	
	
	/// <summary>
	/// Gets the req rep for mission type.
	/// </summary>
	/// <returns>The req rep for mission type.</returns>
	/// 
	private int GetReqRepForMissionType ()
	{
		int reputationRequired = 1;
		
		
		// Hostage Mission increases sooner
		if (missionType == MissionType.HostageRescue)
		{
			// Range(26, Max(51, rep + 1)) gives 26..50 until reputation passes 50, then 26..rep;
			// e.g. reputation 60 gives 26..60.
			reputationRequired = UnityEngine.Random.Range(26, Mathf.Max(51, playerReputation + 1));
		}
		
		
		// Espionage Mission increases sooner
		else if (missionType == MissionType.Espionage)
		{
			reputationRequired = UnityEngine.Random.Range(11, Mathf.Max(51, playerReputation + 1));
		}
		
		
		// Defense Mission increases sooner
		else if (missionType == MissionType.Defense)
		{
			reputationRequired = UnityEngine.Random.Range(6, Mathf.Max(51, playerReputation + 1));
		}
		
		
		// Assassination Mission increases sooner
		else if (missionType == MissionType.Assassination)
		{
			reputationRequired = UnityEngine.Random.Range(16, Mathf.Max(51, playerReputation + 1));
		}
		
		
		// Default mission reputation calc
		else
		{
			// The other types follow the player's reputation: rep 3 gives 1..11, and the bound
			// stops at 51, so 1..50.
			reputationRequired = UnityEngine.Random.Range(1, Mathf.Min(51, playerReputation + 10));
		}
		
		
		
		// Make other terrains require a min amount
		// Village requires at least rep 10
		// Island requires at least  rep 20
		if (terrainType == TerrainType.Village && reputationRequired < 10)
		{
			reputationRequired = 10;
		}
		else if (terrainType == TerrainType.Island && reputationRequired < 20)
		{
			reputationRequired = 20;
		}
		
		return reputationRequired;
	}
	
	
	
	/// <summary>
	/// Gets the random mission type.
	/// </summary>
	/// <returns>The random mission type.</returns>
	/// 
	private MissionType GetRandomMissionType ()
	{
		// This is the plain draw used by Randomize; newbie missions at reputation 10 or below
		// always get a fixed type instead.
		MissionType missionType = (MissionType)UnityEngine.Random.Range(0, missionTypeArray.Length);
		
		
		// Setting the first two missions, the players's training missions
		if (isNewbieMission && playerReputation <= 5)
		{
			missionType = MissionType.Elimination;
		}
		else if (isNewbieMission && playerReputation <= 10)
		{
			missionType = MissionType.Sabotage;
		}
		
		
		return missionType;
	}
	
	
	
	/// <summary>
	/// Gets the random mission type.
	/// </summary>
	/// <returns>The random mission type.</returns>
	/// <param name="playerReputation">Player reputation.</param>
	/// 
	private MissionType GetRandomMissionType (int playerReputation)
	{
		// Quick missions draw from every type, then swap a hard type for an easier one while the
		// player's reputation is below that type's minimum.
		MissionType missionType = (MissionType)UnityEngine.Random.Range(0, missionTypeArray.Length);
			
		
		// more difficult missions not available until higher reputation on your first playthrough
		// if this is being called then ths mission is over the min to play on your first playtrhough, so if its over
		// the max we need to limit the types available. However, if its not over the max, we are replaying them because it's
		// a newbie training mission in an area you cant replay at your reputation anymore
		MissionType newMissionType = missionType;
		
		
		// min for these is 26
		if (missionType == MissionType.HostageRescue && playerReputation <= 25)
		{
			newMissionType = MissionType.Defense;
		}
		
		// min for these is 16
		else if (missionType == MissionType.Assassination && playerReputation <= 15)
		{
			newMissionType = MissionType.Elimination;
		}
		
		// min for these is 11
		else if (missionType == MissionType.Espionage&& playerReputation <= 10)
		{
			newMissionType = MissionType.Sabotage;
		}
		
	
		
		return newMissionType;
	}
	
	
	
	
	/// <summary>
	/// Gets the random resistance.
	/// </summary>
	/// <returns>The random resistance.</returns>
	/// 
	private Resistance GetRandomResistance ()
	{
		// Assumes the Resistance values go from lightest at 0 upward, since GetRandomReward pays
		// more for higher values.
		Resistance resistance = (Resistance)UnityEngine.Random.Range(0, resistanceArray.Length);
		
		
		// Setting the first two missions, the players's training missions
		// and make the first two missions use the lightest resistance setting
		if (isNewbieMission && playerReputation <= 5)
		{
			resistance = Resistance.Light;
		}
		
		return resistance;
	}
	
	
	
	/// <summary>
	/// Gets the random terrain type.
	/// </summary>
	/// <returns>The random terrain type.</returns>
	/// 
	private TerrainType GetRandomTerrainType ()
	{
		TerrainType terrainType = (TerrainType)UnityEngine.Random.Range(0, terrainTypeArray.Length);
		
		
		// Start off with the training camp for new players
		if (isNewbieMission && playerReputation <= 5)
		{
			terrainType = TerrainType.TrainingCamp;
		}
		
		
		
		// Changes for sub level games
		// only the first terrain type stays allowed below rep 10
		if (playerReputation < 10 && terrainType != TerrainType.TrainingCamp)
		{
			terrainType = TerrainType.TrainingCamp;
		}
		else if (playerReputation < 20 && terrainType == TerrainType.Island)
		{
			terrainType = TerrainType.Village;
		}
		return terrainType;
	}
	
	
	
	
	/// <summary>
	/// Gets the random reward. Uses missionDuration and reputationRequired in the calcs
	/// </summary>
	/// <returns>The random reward.</returns>
	/// 
	private int GetRandomReward ()
	{
		int reward = 400;
		
		
		// for reward, the harder the more they get
		// mult by 1.2 always since the lowest rep is 1,
		// never goes below mult by  1.2
		float rewardByReputationRequiredMult = 1.2f + (reputationRequired / 15.0f);
		
		// pays more depending on the mission type
		float rewardByTypeMult = 1.0f + ((float)missionType / (float)missionTypeArray.Length);
		
		// pays more for heavy/faster
		float rewardByResistanceType = 1.0f + ((float)resistance / (float)resistanceArray.Length);
			
		
		int newReward = (int)(reward * rewardByReputationRequiredMult * rewardByTypeMult * rewardByResistanceType);
		
		// Sabotage is actually a quick mission but has a lot of possible rewards, 
		// tone it down for sibnce it IS quick
		if (missionType == MissionType.Sabotage)
		{
			// Sabotage is cut by 1000 and never goes under 500.
			newReward = Mathf.Max(500, (newReward - 1000));
		}
		else if (missionType == MissionType.Espionage)
		{
			// also add some for part of Espionage variance in time
			newReward += UnityEngine.Random.Range(500, 1500);
			newReward -= newReward % 100;
		}
		
		// round it, mod by 300 to make it have a clean hundredths place and thousandths and above place, like 500/1800,1300/3300, etc.
		newReward += ((reputationRequired / 5) * 300);
		
		
		
		// Bonus for shorter intense missions; none above the bands
		timeBonus = 0;
		if (missionType == MissionType.Defense)
		{
			// no min on defense missions, just max bonus, you cant set it to 2 min
			if (missionDuration >= 300)
			{
				timeBonus = 3500;
			}
			else if (missionDuration >= 240)
			{
				timeBonus = 2000;
			}
			else if (missionDuration >= 180)
			{
				timeBonus = 1000;
			}
		}
		else
		{
			// based off min, so a 2 min mission gets biggest bonus, a 3 min mission gets less, and a 5 min mission gets smallest bonus
			if (missionDuration <= 120)
			{
				timeBonus = 3000;
			}
			else if (missionDuration <= 180)
			{
				timeBonus = 1500;
			}
			else if (missionDuration <= 300)
			{
				timeBonus = 1000;
			}
		}
		
		
		// Rounds down to a whole hundred before adding the bonus, e.g. 2437 becomes 2400.
		return (newReward - (newReward % 100)) + timeBonus;// round it (though this should never occur)
	}
	
	
	
	
	
	/// <summary>
	/// Gets the random mission duration.
	/// </summary>
	/// <returns>The random mission duration.</returns>
	/// 
	private int GetRandomMissionDuration ()
	{
		// Ranges are in minutes and exclude the upper bound: defense 3..5, newbie 11..15, other
		// 2..10.
		int missionDuration = 0;
		
		
		// determine/randomize mission duration in minutes
		if (missionType == MissionType.Defense)
		{
			missionDuration = UnityEngine.Random.Range(3, 6);
		}
		
		// until higher rep is used, mission duration min is higher
		else if (isNewbieMission)
		{
			missionDuration = UnityEngine.Random.Range(11, 16);
		}
		
		else
		{
			missionDuration = UnityEngine.Random.Range(2, 11);
		}
		
		// now convert to seconds from minutes by mult by 60 seconds, min -> sec
		missionDuration *= 60;
		
		return missionDuration;
	}
	
	
	
	
	/// <summary>
	/// Serializes all settings about a mission to be picked up by the missionLoader.
	/// </summary>
	/// 
	public void Serialize ()
	{
		SIS.DBManager.SetPlayerData("ReputationRequired", new JSONData(reputationRequired));
		SIS.DBManager.SetPlayerData("ReputationGain", new JSONData(reputationGain));
		SIS.DBManager.SetPlayerData("MissionType", new JSONData((int)missionType));
		SIS.DBManager.SetPlayerData("Terrain", new JSONData((int)terrainType));
		SIS.DBManager.SetPlayerData("Resistance", new JSONData((int)resistance));
		SIS.DBManager.SetPlayerData("MissionDuration", new JSONData(missionDuration));
		// Goes through the property, which returns the same timeBonus field.
		SIS.DBManager.SetPlayerData("TimeBonus", new JSONData(thisTimeBonus));
		SIS.DBManager.SetPlayerData("Reward", new JSONData(reward));
	}
}
