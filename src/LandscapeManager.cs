/*
 * Scene singleton that sets up the scenery once for the saved terrain type. It activates the
 * matching scenery root, deactivates the other two and randomly hides objects carrying that
 * terrain's tag. It then rolls for one sky and deactivates every Sky-tagged object with a
 * different name. TrainingCamp uses the Base scenery. Island also enables the vertical and death
 * triggers and frees the player's rigidbody on Y.
 */
using UnityEngine;

public class LandscapeManager : MonoBehaviour {

	public static LandscapeManager instance;

	public GameObject baseScenery;
	public GameObject villageScenery;
	public GameObject islandScenery;

	public GameObject verticalTrigger;
	public GameObject deathTrigger;

	public GameObject[] miniMapFloors;

	bool isInitialized;

	void Awake(){
		
		if ((instance == null))
		{
			instance = this;			
		}
		else
		{
			GameObject.Destroy(gameObject);
		}
	}

	public void Init(){

		if(!isInitialized){

			string skySkin;
			// skipProbability is the lowest value the sky roll can take, so raising it removes the
			// low-numbered skies from the pool.
			int skipProbability = 0;

			if(MissionManager.instance.GetSavedTerrainType () == TerrainType.Base || MissionManager.instance.GetSavedTerrainType () == TerrainType.TrainingCamp){

				if (baseScenery != null){

					baseScenery.SetActive(true);
				}

				if (villageScenery != null){

					villageScenery.SetActive(false);
				}
				
				if (islandScenery != null){
					
					islandScenery.SetActive(false);
				}

				//Randomly disable parts of the scenery with 'Base' Tag
				GameObject [] baseList = GameObject.FindGameObjectsWithTag("Base");
				foreach (GameObject baseObj in baseList) {

					// Range(0,10) gives 0 to 9, so each tagged object is hidden with a 5 in 10
					// chance.
					int outcome = UnityEngine.Random.Range(0,10);
					if(outcome < 5){

						baseObj.SetActive(false);
					}
				}
			}
			else if(MissionManager.instance.GetSavedTerrainType () == TerrainType.Village){

				skipProbability = 6;
				if (villageScenery != null){

					villageScenery.SetActive(true);
				}
				
				if (baseScenery != null){
					
					baseScenery.SetActive(false);
				}
				
				if (islandScenery != null){
					
					islandScenery.SetActive(false);
				}

				//Randomly disable parts of the scenery with 'Village' Tag
				GameObject [] villageList = GameObject.FindGameObjectsWithTag("Village");
				foreach (GameObject villageObj in villageList) {

					int outcome = UnityEngine.Random.Range(0,10);
					if(outcome < 5){

						villageObj.SetActive(false);
					}
				}
			}
			else if(MissionManager.instance.GetSavedTerrainType () == TerrainType.Island){

				//Set up navigation constraints
				verticalTrigger.SetActive(true);
				deathTrigger.SetActive(true);
				// Only the Y-position freeze bit is cleared, and the other constraints stay as
				// they were.
				Player.instance.gameObject.rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionY;

				skipProbability = 16;
				if (islandScenery != null){
					
					islandScenery.SetActive(true);
				}
				
				if (baseScenery != null){
					
					baseScenery.SetActive(false);
				}
				
				if (villageScenery != null){
					
					villageScenery.SetActive(false);
				}

				//Randomly disable parts of the scenery with 'Island' Tag
				GameObject [] islandList = GameObject.FindGameObjectsWithTag("Island");
				foreach (GameObject islandObj in islandList) {

					int outcome = UnityEngine.Random.Range(0,10);
					if(outcome < 5){

						islandObj.SetActive(false);
					}
				}
			}

			// The roll runs from skipProbability to 99. Base gets sky_desert for 0 to 5, Village
			// (6) can never get sky_desert, and Island (16) gets only sky_blue, sky or sky_city.
			// Example: any roll from 73 to 99 gives sky_city.
			int skyChoice = UnityEngine.Random.Range(skipProbability,100);
			if (skyChoice > 72){
				skySkin = "sky_city";
			}
			else if (skyChoice > 29){
				skySkin = "sky";
			}
			else if (skyChoice > 15){
				skySkin = "sky_blue";
			}
			else if (skyChoice > 5){
				skySkin = "sky_cloudy";
			}
			else{
				skySkin = "sky_desert";
			}

			GameObject [] skies = GameObject.FindGameObjectsWithTag("Sky");
			foreach (GameObject go in skies) {
				
				// Skies are matched by exact GameObject name, so if no name matches skySkin, every
				// sky is hidden.
				if(!go.name.Equals(skySkin)){
					go.SetActive(false);
				}
			}

			// Set last, so any later Init call does nothing.
			isInitialized = true;
		}
	}

}
