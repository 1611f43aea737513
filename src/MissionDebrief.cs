/*
 * Shows the results of the mission just played. Start reads the saved mission parameters through
 * MissionManager and the last-mission, career and history values from DBManager player data, and
 * marks a non-success result in red. CalculateMarksmanshipRating recomputes the career hit ratio
 * and rating and writes both back. The histories of the last five missions are colon-separated
 * strings with the newest entry first. ReturnToMenu saves the checkpoint, prepends the latest
 * mission to each history, clears singletons and loads the main menu loading scene.
 */
using UnityEngine;
using SimpleJSON;
using SIS;

// =================================================================================
// Handle the values for the Mission Debrief Screen
// =================================================================================
public class MissionDebrief : MonoBehaviour
{


	/// <summary>
	/// Mission summary labels; the first six and the last-mission labels below turn red when the
	/// saved result is not success.
	/// </summary>
	public UILabel labelMissionType;
	public UILabel labelTerrain;
	public UILabel labelReputationGain;
	public UILabel labelResistance;
	public UILabel labelMissionDuration;
	public UILabel labelReward;
	/// <summary>
	/// Only one of these two is active, chosen by the saved result in Start.
	/// </summary>
	public UILabel labelSuccess;
	public UILabel labelFailure;

	public UILabel labelLastShots;
	public UILabel labelLastHits;
	public UILabel labelLastPercent;
	public UILabel labelLastKills;
	public UILabel labelLastHeadShots;

	/// <summary>
	/// Career shots, hits and percent come from CalculateMarksmanshipRating, while kills and head
	/// shots are shown as stored.
	/// </summary>
	public UILabel labelCareerShots;
	public UILabel labelCareerHits;
	public UILabel labelCareerPercent;
	public UILabel labelCareerKills;
	public UILabel labelCareerHeadShots;
	public UILabel labelMarksmanship;
	
	/// <summary>
	/// The overall mission total is the sum of the success and failure counts.
	/// </summary>
	public UILabel labelTotalCareerMission;
	public UILabel labelTotalCareerSuccess;
	public UILabel labelTotalCareerFailure;
	public UILabel labelCurrentReputation;

	/// <summary>
	/// Parent of the last-five history labels, hidden when no history has been saved.
	/// </summary>
	public GameObject last5GameObject;

	public UILabel labelLast5Results;
	public UILabel labelLast5Shots;
	public UILabel labelLast5Hits;
	public UILabel labelLast5Percent;
	public UILabel labelLast5Kills;
	public UILabel labelLast5HeadShots;

	/// <summary>
	/// Latest mission values read in Start and kept so SerializeLast5Missions can prepend them to
	/// the history when leaving.
	/// </summary>
	private string lastResult;
	private int lastShots;
	private int lastHits;
	private int lastKills;
	private int lastHeadShots;
	private string lastFormattedPercent;

	private int careerShots;
	private int careerHits;
	private float careerPercent;
	private string careerFormattedPercent;
	private MarksmanshipRating careerMarksmanshipRating;

	/// <summary>
	/// Colon-separated histories with the newest entry first; all six are expected to hold the same
	/// number of entries, since one delimiter choice serves them all.
	/// </summary>
	private string savedLast5Results;
	private string savedLast5Shots;
	private string savedLast5Hits;
	private string savedLast5FormattedPercent;
	private string savedLast5Kills;
	private string savedLast5HeadShots;


	/// <summary>
	/// Empty defaults matter when no history exists: Start then leaves these untouched, CutOffTail
	/// returns them unchanged, and the save writes just the latest value.
	/// </summary>
	void Awake() {
		savedLast5Results = string.Empty;
		savedLast5Shots = string.Empty;
		savedLast5Hits = string.Empty;
		savedLast5FormattedPercent = string.Empty;
		savedLast5Kills = string.Empty;
		savedLast5HeadShots = string.Empty;
	}

    void Start() {

		AdManager.instance.RequestInterstitialAd();

		// Must run before the GetSaved calls below, which return the fields this call fills from
		// player data.
		MissionManager.instance.LoadSavedMissionParameters();

		// load labels from what was saved when the mission started
		lastResult = (string)DBManager.GetPlayerData("LastResult");
		// Any value other than SUCCESS is shown as a failure.
		if (lastResult.Equals("SUCCESS")) {
			NGUITools.SetActive(labelSuccess.gameObject, true);
			NGUITools.SetActive(labelFailure.gameObject, false);
		} else {
			NGUITools.SetActive(labelSuccess.gameObject, false);
			NGUITools.SetActive(labelFailure.gameObject, true);

			labelMissionType.color = Color.red;
			labelTerrain.color = Color.red;
			labelReputationGain.color = Color.red;
			labelResistance.color = Color.red;
			labelMissionDuration.color = Color.red;
			labelReward.color = Color.red;
			labelLastShots.color = Color.red;
			labelLastHits.color = Color.red;
			labelLastPercent.color = Color.red;
			labelLastKills.color = Color.red;
			labelLastHeadShots.color = Color.red;
			 
			}

		// Update the debrief GUI with the latest data
		labelMissionType.text = MissionManager.instance.GetSavedMissionType().ToString();
		labelTerrain.text = MissionManager.instance.GetSavedTerrainType().ToString();
		labelReputationGain.text = MissionManager.instance.GetSavedReputationGain().ToString();
		labelResistance.text = MissionManager.instance.GetSavedResistance().ToString();
		// Integer division gives whole minutes, e.g. 150 seconds becomes "2 Min".
		labelMissionDuration.text = (MissionManager.instance.GetSavedMissionDuration() / 60) + " Min";
		labelReward.text = ("$" + MissionManager.instance.GetSavedReward());

		lastShots = DBManager.GetPlayerData("LastShots").AsInt;
		lastHits = DBManager.GetPlayerData("LastHits").AsInt;
		lastKills = DBManager.GetPlayerData("LastKills").AsInt;
		lastHeadShots = DBManager.GetPlayerData("LastHeadShots").AsInt;
		lastFormattedPercent = (string)DBManager.GetPlayerData("LastFormattedPercent");

		labelLastShots.text = lastShots.ToString();
		labelLastHits.text = lastHits.ToString();
		labelLastKills.text = lastKills.ToString();
		labelLastHeadShots.text = lastHeadShots.ToString();
		labelLastPercent.text = lastFormattedPercent;
		
		// Fills careerShots, careerHits and careerFormattedPercent used just below, and saves the
		// rating.
		CalculateMarksmanshipRating();
		
		labelCareerShots.text = careerShots.ToString();
		labelCareerHits.text = careerHits.ToString();
		labelCareerKills.text = (string)DBManager.GetPlayerData("CareerKills");
		labelCareerHeadShots.text = (string)DBManager.GetPlayerData("CareerHeadShots");
		labelCareerPercent.text = careerFormattedPercent;
		
		// Below the rating threshold the label keeps whatever text it already has.
		if (careerMarksmanshipRating != MarksmanshipRating.Unrated) {
			labelMarksmanship.text = careerMarksmanshipRating.ToString();
		}
		
		int numSuccessfulMissions = DBManager.GetPlayerData("NumSuccessfulMissions").AsInt;
		labelTotalCareerSuccess.text = numSuccessfulMissions.ToString();
		int numFailedMissions = DBManager.GetPlayerData("NumFailedMissions").AsInt;
		labelTotalCareerFailure.text = numFailedMissions.ToString();
		labelTotalCareerMission.text = (numSuccessfulMissions + numFailedMissions).ToString();
		
		labelCurrentReputation.text = (string)DBManager.GetPlayerData("PlayerReputation");
		
		// Get the last 5 Missions and their stats from the Deserializer
		savedLast5Results = (string)DBManager.GetPlayerData("Last5Results");
		
		// With no saved history the whole panel is hidden and the other saved history fields keep
		// their empty defaults.
		if (savedLast5Results == null) {
			NGUITools.SetActive(last5GameObject, false);
		}
		else {
			savedLast5Shots = (string)DBManager.GetPlayerData("Last5Shots");
			savedLast5Hits = (string)DBManager.GetPlayerData ("Last5Hits");
			savedLast5FormattedPercent = (string)DBManager.GetPlayerData("Last5Percent");
			savedLast5Kills = (string)DBManager.GetPlayerData ("Last5Kills");
			savedLast5HeadShots = (string)DBManager.GetPlayerData ("Last5HeadShots");
			
			// Colons become line breaks so each past mission shows as its own row, newest on top.
			labelLast5Results.text = savedLast5Results.Replace(":", "\n");
			labelLast5Shots.text = savedLast5Shots.Replace(":", "\n");
			labelLast5Hits.text = savedLast5Hits.Replace(":", "\n");
			labelLast5Percent.text = savedLast5FormattedPercent.Replace(":", "\n");
			labelLast5Kills.text = savedLast5Kills.Replace(":", "\n");
			labelLast5HeadShots.text = savedLast5HeadShots.Replace(":", "\n");
		}
    }
	
	/// <summary>
	/// The hit ratio is kept as a fraction from 0 to 1 and written back as CareerPercent; only the
	/// formatted string is a percentage.
	/// </summary>
	private void CalculateMarksmanshipRating() {
		careerShots = DBManager.GetPlayerData("CareerShots").AsInt; 
		careerHits = DBManager.GetPlayerData("CareerHits").AsInt;
		labelCareerPercent.text = (string) DBManager.GetPlayerData("CareerPercent");
		// Zero or negative shots yield 0 instead of dividing by zero; e.g. 180 hits over 600 shots
		// gives 0.3.
		careerPercent = careerShots <= 0 ? 0f : (float)careerHits/careerShots;
		DBManager.SetPlayerData("CareerPercent", new JSONData(careerPercent));
		
		// A rating is given only above 500 shots; 600 shots at 0.3 miss Expert (0.4) and land on
		// Sharpshooter.
		if (careerShots > 500) {
			if (careerPercent >= 0.4f) {
				careerMarksmanshipRating = MarksmanshipRating.Expert;
			} else if (careerPercent >= 0.25f) {
				careerMarksmanshipRating = MarksmanshipRating.Sharpshooter;
			} else if (careerPercent >= 0.15f) {
				careerMarksmanshipRating = MarksmanshipRating.Marksman;
			} else {
				careerMarksmanshipRating = MarksmanshipRating.Unqualified;
			}
		}
		else {
			careerMarksmanshipRating = MarksmanshipRating.Unrated;
		}

		// Stored as the enum's integer value.
		DBManager.SetPlayerData("MarksmanshipRating", new JSONData((int)careerMarksmanshipRating));
		
		// One decimal place, e.g. 0.3 becomes "30.0%" and 0.12345 becomes "12.3%".
		careerFormattedPercent = (string.Format("{0:0.0}",careerPercent*100))+"%";
	}
	
	/// <summary>
	/// Drops the oldest entry once a history already has five: "A:B:C:D:E" has four colons and
	/// becomes "A:B:C:D", leaving room for the new entry; shorter, empty or null strings come back
	/// unchanged.
	/// </summary>
	private string CutOffTail(string savedLast5String) {
		string returnString = savedLast5String;

		if (returnString != null && returnString.Length > 0) {
			int numColons = returnString.Split(new char[]{':'}).Length - 1;
			if (numColons >= 4) {
				int delimeterIndex = returnString.LastIndexOf(":");
				if (delimeterIndex > 0) returnString = returnString.Substring(0, delimeterIndex);
			}
		}
		return returnString;
	}

	/// <summary>
	/// Trims each history, then prepends the latest value; the delimiter is left out when there was
	/// no earlier result, so a first save is just "SUCCESS" rather than "SUCCESS:".
	/// </summary>
	private void SerializeLast5Missions() {
		savedLast5Results = CutOffTail(savedLast5Results);
		savedLast5Shots = CutOffTail(savedLast5Shots);
		savedLast5Hits = CutOffTail(savedLast5Hits);
		savedLast5Kills = CutOffTail(savedLast5Kills);
		savedLast5HeadShots = CutOffTail(savedLast5HeadShots);
		savedLast5FormattedPercent = CutOffTail(savedLast5FormattedPercent);
	
		string delimeter = ":";
		if (savedLast5Results == null || savedLast5Results.Length <= 0) delimeter = string.Empty;

		DBManager.SetPlayerData("Last5Results", new JSONData(lastResult+delimeter+savedLast5Results));
		DBManager.SetPlayerData("Last5Shots", new JSONData(lastShots+delimeter+savedLast5Shots));
		DBManager.SetPlayerData("Last5Hits", new JSONData(lastHits+delimeter+savedLast5Hits));
		DBManager.SetPlayerData("Last5Kills", new JSONData(lastKills+delimeter+savedLast5Kills));
		DBManager.SetPlayerData("Last5HeadShots", new JSONData(lastHeadShots+delimeter+savedLast5HeadShots));
		DBManager.SetPlayerData("Last5Percent", new JSONData(lastFormattedPercent+delimeter+savedLast5FormattedPercent));
	}
	
    public void SoundChime() {
        AudioManager.PlaySound("GlassHitScroll6");
    }

	/// <summary>
	/// The checkpoint and history are written from fields Start filled, before singletons are
	/// cleared and the next scene is loaded.
	/// </summary>
	public void ReturnToMenu() {
		SoundChime();

		if (lastResult.Equals("SUCCESS")) {
			DBManager.SetPlayerData("LastCheckpoint", new JSONData("MissionSuccess"));
		} else {
			DBManager.SetPlayerData("LastCheckpoint", new JSONData("MissionFailure"));
		}

		SerializeLast5Missions();

		LeavingSceneCleanup();
		Application.LoadLevel("LoadingMainMenu");
	}
	
	private void LeavingSceneCleanup() {
		SingletonClearer.ClearSingletons();
	}
}
