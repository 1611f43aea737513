/*
 * Fills the loading screen for the accepted mission. Start reads the saved mission parameters
 * through MissionManager, builds a briefing from the mission type (and the terrain, for defense),
 * and shows the last-five history and a random quote from MilitaryQuotes. It then clears
 * singletons. A coroutine keeps the screen up for about 2.1 seconds before loading SceneMaster.
 * Player data is only read here, never written.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using SIS;

// =================================================================================
// Handle the values for the "Loading Mission" Screen
// =================================================================================
public class MissionLoader : MonoBehaviour
{


	/// <summary>
	/// Filled from MissionManager's saved mission parameters in Start.
	/// </summary>
	public UILabel labelMissionType;
	public UILabel labelTerrain;
	public UILabel labelReputationGain;
	public UILabel labelResistance;
	public UILabel labelMissionDuration;
	public UILabel labelReward;
	public UILabel labelBriefing;

	/// <summary>
	/// Parent of the history labels; hidden when no history is saved.
	/// </summary>
	public GameObject last5GameObject;

	public UILabel labelLast5Results;
	public UILabel labelLast5Shots;
	public UILabel labelLast5Hits;
	public UILabel labelLast5Percent;
	public UILabel labelLast5Kills;
	public UILabel labelLast5HeadShots;

	public UILabel labelQuote;

    void Start() {

		// Must come before the GetSaved calls, which return fields this fills from player data.
		MissionManager.instance.LoadSavedMissionParameters();
		// load the new scene that has already been saved to DB's MissionType and TerrainType

		TerrainType savedTerrainType = MissionManager.instance.GetSavedTerrainType();
		labelTerrain.text = savedTerrainType.ToString();
		labelMissionType.text = MissionManager.instance.GetSavedMissionType().ToString();
		labelReputationGain.text = MissionManager.instance.GetSavedReputationGain().ToString();
		labelResistance.text = MissionManager.instance.GetSavedResistance().ToString();
		// Whole minutes by integer division, e.g. 150 seconds shows as "2 Min".
		labelMissionDuration.text = (MissionManager.instance.GetSavedMissionDuration() / 60) + " Min";
		labelReward.text = ("$" + MissionManager.instance.GetSavedReward());

		// write briefing
		string briefingText = string.Empty;
		
		// One paragraph per mission type; a type not matched here leaves the briefing empty.
		if (MissionManager.instance.GetSavedMissionType() == MissionType.Assassination) {
			briefingText += "Locate the enemy commander and terminate him with extreme prejudice. " +
							"Intel reports he is most likely outfitted in black body armor with a highly " +
							"rated protection level... it is recommended you go for a headshot for " +
							"a quick kill. Afterward, exfil at the designated extraction point.";
		} else if (MissionManager.instance.GetSavedMissionType() == MissionType.Sabotage) {
			briefingText += "Locate and destroy the enemy's power generator. Intel reports it is a " +
							"large rusty dark-colored fuel tank coupled with a low-tech gasoline " +
							"engine. It should be easy to take out with explosives; otherwise you will " +
							"have to resort to using your guns, which will take more time. Afterward, " +
							"exfil at the designated extraction point."; 
		} else if (MissionManager.instance.GetSavedMissionType() == MissionType.HostageRescue) {
			briefingText += "Locate and rescue the hostage. Intel reports the hostage is lightly guarded " +
							"and in good physical condition. Make contact with him and lead him to the " +
							"designated extraction point safely. Protect the safety of the hostage at all costs.";
		} else if (MissionManager.instance.GetSavedMissionType() == MissionType.Defense) {
			briefingText += "The enemy has sent a couple squads to attempt to capture and activate an old " + 
							"communications tower. Get to the tower first and defend it for the alloted mission time. ";

			// Island terrain gets the boat warning; every other terrain gets the tunnel warning.
			if (MissionManager.instance.GetSavedTerrainType() == TerrainType.Island) {
				briefingText +=	"The enemy may bring in reinforcements on small boats, so stay alert.";
			}
			else {
				briefingText += "The enemy has a network of underground tunnels in the surrounding terrain and may bring in reinforcements, so stay alert.";
			}
		} else if (MissionManager.instance.GetSavedMissionType() == MissionType.Espionage) {
			briefingText += "Locate the enemy's primary computer terminal and hack into it to download its " +
							"data. You may need to locate a secondary computer terminal to obtain the necessary " +
							"encryption key. Afterward, exfil at the designated extraction point.";
		} else if (MissionManager.instance.GetSavedMissionType() == MissionType.Elimination) {
			briefingText += "Engage and destroy all enemy combatants in the area. Intel has confirmed that all personnel you " +
							"encounter will be hostile, so you are weapons free.";
		}

		labelBriefing.text = briefingText;
		
		// Get the last 5 Missions and their stats from the Deserializer
		string last5Results = (string)DBManager.GetPlayerData("Last5Results");
		
		// Without saved history the panel is hidden and the other history keys are not read.
		if (last5Results == null) {
			NGUITools.SetActive(last5GameObject, false);
		}
		else {
			string last5Shots = (string)DBManager.GetPlayerData("Last5Shots");
			string last5Hits = (string)DBManager.GetPlayerData ("Last5Hits");
			string last5FormattedPercent = (string)DBManager.GetPlayerData("Last5Percent");
			string last5Kills = (string)DBManager.GetPlayerData ("Last5Kills");
			string last5HeadShots = (string)DBManager.GetPlayerData ("Last5HeadShots");
			
			// Each colon-separated entry goes on its own line, newest first, as MissionDebrief
			// stores them.
			labelLast5Results.text = last5Results.Replace(":", "\n");
			labelLast5Shots.text = last5Shots.Replace(":", "\n");
			labelLast5Hits.text = last5Hits.Replace(":", "\n");
			labelLast5Percent.text = last5FormattedPercent.Replace(":", "\n");
			labelLast5Kills.text = last5Kills.Replace(":", "\n");
			labelLast5HeadShots.text = last5HeadShots.Replace(":", "\n");
		}
		
		labelQuote.text = MilitaryQuotes.instance.GetRandomQuote();
		
		// Clears the static singleton references, MissionManager's included, so nothing after this
		// line may use them; the coroutine below only needs Time and Application.
		LeavingSceneCleanup();

		StartCoroutine(WaitForMusicThenLoadLevel(savedTerrainType));
    }

	private void OnDisable () {
	}



	
	/// <summary>
	/// Waits about 2.1 seconds by subtracting each frame's deltaTime after yielding, then loads
	/// SceneMaster; at 60 frames per second that is roughly 126 frames.
	/// </summary>
	IEnumerator WaitForMusicThenLoadLevel(TerrainType savedTerrainType) {

		float timer = 2.1f;
		while (timer > 0) {
			yield return null;
			timer-=Time.deltaTime;
			
		}
		Application.LoadLevel("SceneMaster");
	}
	
	private void LeavingSceneCleanup() {
		SingletonClearer.ClearSingletons();
	}
}
