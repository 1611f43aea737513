using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using SIS;

// Handle the missions list
public class MissionManager : MonoBehaviour
{
	// singleton
	public static MissionManager instance;
	
	// flag set by GUI scene
	public bool isGuiMode;
	
	// GUI mission panel gameobjects
	public UILabel labelPlayer;
	public UILabel labelMarksmanship;
	public UILabel labelCash;
	public UILabel missionValues;		// The GUI for the Active Mission, we'll update these with selected mission values
	public UILabel fakeMissionValues;	// The GUI for the Pre-selection Mission, to reduce confusion
	public UILabel labelMessage;
	public UILabel fakeLabelMessage;
	public UIButton acceptButton;
	public UIButton fakeAcceptButton;
	public GameObject selectionFXPrefab;

	private GameObject[] missionGameObjectList;
	private List<Mission> missionList;
	
	// mission parameters
	private Mission currentMission;
	
	// current mission attributes
	private int reputationRequired;
	private int reputationGain;
	private MissionType missionType;
	private TerrainType terrain;
	private Resistance resistance;
	private int missionDuration;
	private int timeBonus;
	private int reward;
	
	private bool isInitialized;
	private int adCounter;
	
	/// <summary>
	/// The first instance wins, and later duplicates destroy their whole GameObject.
	/// SingletonClearer sets instance back to null between scenes so the next scene's copy can
	/// register.
	/// </summary>
	void Awake() { 		
		
		// singleton
		if(instance == null) {
			instance = this;
		}
		else {
			Destroy(gameObject);
		}
	}
	
	void Start() {
		AdManager.instance.RequestInterstitialAd();
		if (isGuiMode) {
			Input.multiTouchEnabled = false;
			Init();
		}
	}
	
	// The GUI and SRC scenes are separate, and here are some steps needed here
	// which would not otherwise have run in SRC mode, so need to be separate
	public void Init() {
		// Guarded so that calls from Start in GUI mode and from other code set the screen up only
		// once.
		if (!isInitialized) {	
			
			Input.multiTouchEnabled = false;
			// set marksmanship rating
			Player.instance.Init();
			labelMarksmanship.text = "MARKSMANSHIP: "+Player.instance.GetMarksmanshipRating();
			labelPlayer.text = "REPUTATION: "+Player.instance.GetPlayerReputation();
			labelCash.text = "CASH: "+DBManager.GetFunds("cash");

			// initialize list
			missionList = new List<Mission>();
			
			// set labelMessage inactive
			NGUITools.SetActive(labelMessage.gameObject, false);
			
			// randomly deactivate a couple missions and randomize the rest
			missionGameObjectList = GameObject.FindGameObjectsWithTag("Mission");

			foreach (GameObject missionGameObject in missionGameObjectList) {
				missionList.Add(missionGameObject.GetComponent<Mission>());
			}
			
			// ActivateAd adds one per roll. From the seventh roll on, each roll has a 1 in 14
			// chance of showing an interstitial.
			adCounter = 0; // count 0-6, for a 1 in 14 chance to show an ad when we hit 7+
			
			ActivateRandomMissions();
			
			isInitialized = true;
		}
		
	}
	
	
	/// <summary>
	/// Missions tagged "Mission" are shown or hidden at random. The first one shown becomes the
	/// selected mission and fills both panels.
	/// </summary>
	public void ActivateRandomMissions() {
		int numMissionsShown = 0;
		bool isInitialActivation = false;

		for (int i=0; i<missionList.Count; i++) {
			Mission currMission = missionList[i];
			GameObject currMissionGameObject = currMission.gameObject;

			int activateChance = Random.Range(0,10); // 0-9, we are setting it to 40%
			
			// A mission is shown if it is a newbie mission and reputation is below 6, or with a
			// 40% chance while fewer than 3 are shown, or if it is the last in the list and fewer
			// than 2 are shown. Newbie missions ignore the cap of 3.
			if ((Player.instance.GetPlayerReputation() < 6 && currMission.isNewbieMission) || 
			    ((numMissionsShown < 3 && activateChance < 4) || 
			    (i > missionList.Count-2 && numMissionsShown < 2))) {
				
				// activate
				NGUITools.SetActive(currMissionGameObject, true);
				// randomize
				currMission.Randomize(Player.instance.GetPlayerReputation());
				
				if (!isInitialActivation) {
					// Place FX prefab (current selection)
					PlaceSelectionFXPrefab(currMissionGameObject.transform.position);
					// set the new mission panel values first time through only
					RefreshMissionPanelValues(currMission);
					RefreshFakePanelValues(currMission);

					isInitialActivation = true;
				}
				
				numMissionsShown++;			
			} else {
				// randomly deactivate this mission
				NGUITools.SetActive(currMissionGameObject, false);
			}
			
		}
		
		ActivateAd();
		
	}
	
	
	private void ActivateAd() {
		adCounter++;
		// The counter is never reset here, so once it reaches 7, every later call rolls the
		// 1-in-14 chance.
		if (adCounter >= 7) {
			if (Random.Range(0,14) == 0) {
				AdManager.instance.ShowInterstitialAd();
			}
		}
	}

	
	// turns all missions to full-opacity
	private void TurnOnFullBrightnessAllMissions() {
		for (int i=0; i<missionList.Count; i++) {
			Mission currMission = missionList[i];
			GameObject currMissionGameObject = currMission.gameObject;
			
			UISprite[] currSprites = currMissionGameObject.GetComponentsInChildren<UISprite>(true);
			// Assumes the first UISprite found in each mission's children is its background.
			// Hidden sprites are included, so it can be switched back on.
			NGUITools.SetActive(currSprites[0].gameObject, true);
		}
	}
	
	
	public void DimMission(Mission currMission) {
		
		// Every mission is restored first, so that only the current selection is left dimmed.
		TurnOnFullBrightnessAllMissions();
		
		// only dim the one with the highlight
		GameObject currMissionGameObject = currMission.gameObject;
		UISprite[] currSprites = currMissionGameObject.GetComponentsInChildren<UISprite>(true);
		
		NGUITools.SetActive(currSprites[0].gameObject, false);	// Dim this mission's background
	}
	
	public void PlaceSelectionFXPrefab(Vector3 location) {
		
		Vector3 displacement = new Vector3(0.0f, -0.15f, 0.0f);
		
		selectionFXPrefab.transform.position = location+displacement;
	}
	
	
	// sets the text values in the mission info panel
	public void RefreshMissionPanelValues(Mission mission) {
		
		currentMission = mission;
		
		DimMission(currentMission);
		
		NGUITools.SetActive(labelMessage.gameObject, false);
		NGUITools.SetActive(fakeLabelMessage.gameObject, false);
		NGUITools.SetActive(acceptButton.gameObject, false);
		NGUITools.SetActive(fakeAcceptButton.gameObject, false);
		
		// The fake panel is copied before missionValues is rewritten, so it keeps the text of the
		// previous selection.
		CopyToFakePanelValues();
		
		missionValues.text =	currentMission.thisReputationRequired			+"\n"+
								currentMission.thisReputationGain.ToString()	+"\n"+
								"\n"	+
								currentMission.thisMissionType.ToString().ToUpper()	+"\n"+
								currentMission.thisTerrainType.ToString().ToUpper()	+"\n"+
								currentMission.thisResistance.ToString().ToUpper()	+"\n"+
								"\n"	+
								currentMission.thisMissionDuration/60	+" MINUTES\n$" +
								currentMission.thisTimeBonus						+"\n"+
								"\n$"												+
								currentMission.thisReward;


		// The Accept button appears only when the player's reputation meets the mission's
		// requirement. Otherwise the message label is shown instead.
		if (Player.instance.GetPlayerReputation() < currentMission.thisReputationRequired) {
			NGUITools.SetActive(labelMessage.gameObject, true);
		}
		else {
			NGUITools.SetActive(acceptButton.gameObject, true);
		}
		
	}
	
	private void CopyToFakePanelValues() {
		fakeMissionValues.text = missionValues.text;
	}
	
	public void RefreshFakePanelValues(Mission mission) {
		
		currentMission = mission;
		
		DimMission(currentMission);
		
		NGUITools.SetActive(fakeLabelMessage.gameObject, false);
		NGUITools.SetActive(fakeAcceptButton.gameObject, false);
		
		fakeMissionValues.text =	currentMission.thisReputationRequired			+"\n"+
									currentMission.thisReputationGain.ToString()	+"\n"+
									"\n"	+
									currentMission.thisMissionType.ToString().ToUpper()	+"\n"+
									currentMission.thisTerrainType.ToString().ToUpper()	+"\n"+
									currentMission.thisResistance.ToString().ToUpper()	+"\n"+
									"\n"	+
									currentMission.thisMissionDuration/60	+" MINUTES\n$" +
									currentMission.thisTimeBonus						+"\n"+
									"\n$"												+
									currentMission.thisReward;
		
		if (Player.instance.GetPlayerReputation() < currentMission.thisReputationRequired) {
			NGUITools.SetActive(fakeLabelMessage.gameObject, true);
		}
		else {
			NGUITools.SetActive(fakeAcceptButton.gameObject, true);
		}
		
	}
	
    public void SoundChime() {
        AudioManager.PlaySound("GlassHitScroll6");
    }
	
	public void CancelToMenu() {
		SoundChime();
		
		LeavingSceneCleanup();
		Application.LoadLevel("LoadingMainMenu");
	}
	
	// accepted this mission
	public void AcceptMission() {
		
		SoundChime();
		
		// save all mission settings to their Serializer -- Time to Save to Player Data Record!
		SerializeMissionParameters();
		
		LeavingSceneCleanup();
		Application.LoadLevel("LoadingLoadout");
	}

	private void SerializeMissionParameters() {

		currentMission.Serialize();
	}
	
	/// <summary>
	/// Missing keys read as 0 through AsInt, so the enums fall back to their first value.
	/// </summary>
	public void LoadSavedMissionParameters() {

		reputationRequired = DBManager.GetPlayerData("ReputationRequired").AsInt;
		reputationGain = DBManager.GetPlayerData("ReputationGain").AsInt;
		missionType = (MissionType)DBManager.GetPlayerData("MissionType").AsInt;
		terrain = (TerrainType)DBManager.GetPlayerData("Terrain").AsInt;
		resistance = (Resistance)DBManager.GetPlayerData("Resistance").AsInt;
		missionDuration = DBManager.GetPlayerData("MissionDuration").AsInt;
		timeBonus = DBManager.GetPlayerData("TimeBonus").AsInt;
		reward = DBManager.GetPlayerData("Reward").AsInt;
	}
	
	public int GetSavedReputationRequired() {
		return reputationRequired;
	}
	
	public int GetSavedReputationGain() {
		return reputationGain;
	}
	
	public MissionType GetSavedMissionType() {
		return missionType;
	}
	
	public TerrainType GetSavedTerrainType() {
		return terrain;
	}
	
	public Resistance GetSavedResistance() {
		return resistance;
	}
	
	public int GetSavedMissionDuration() {
		return missionDuration;
	}
	
	public int GetSavedTimeBonus() {
		return timeBonus;
	}
	
	public int GetSavedReward() {
		return reward;
	}

	private void LeavingSceneCleanup() {
		SingletonClearer.ClearSingletons();
	}
	
}
