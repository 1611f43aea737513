using UnityEngine;
using SimpleJSON;
using SIS;

/// <summary>
/// Singleton that owns the player's health, armour, reputation and mission stats, and writes them
/// to the player profile through DBManager.
/// </summary>
public class Player : MonoBehaviour
{
	public bool isInvulnerable;
	public static Player instance; // static singleton reference
	public PlayMakerFSM movementFSM; // used to control behavior

	// player reputation: the higher the number, the less likely he will be able to avoid hits.
	private int playerReputation;
	private int numSuccessfulMissions;
	private int numFailedMissions;
	
	// Serializable stats. These will need to be serialized at regular intervals.
	private int currentCumulativeShots;
	private int currentCumulativeHits;
	private int currentCumulativeKills;
	private int currentCumulativeHeadShots;
	private int shots;

	private MarksmanshipRating marksmanshipRating;
	
	// Health
	float currHitPoints;
	float maxHitPoints;

	// armor
	float armorRating;

	bool isAlive;

	// shortcuts
	private bool isInitialized;

	ExfilObjective exfilObjective;

	private bool isExtracted;



	/* ################################
	 * Unity specific initializations
	 * ################################ */
	private void Awake()
	{
		// Initialize the static singleton instance
		if(instance == null)
		{
			// The first instance wins; later copies destroy their whole GameObject and stop before
			// caching components.
			instance = this;
		} else
		{
			Destroy(gameObject);
			return;
		}


		exfilObjective = GetComponent<ExfilObjective>();


		shots = 0;
	}

	// initialization depending on level loading
	public void Init()
	{
		// Guarded so a second Init call does not reset hit points, reputation or armour mid-level.
		if (!isInitialized) {
			// Initialize the transform position for the player's parent
			if (InfilManager.instance != null) {
				// Moves the parent rather than this transform, so the whole player rig lands on
				// the infiltration point.
				transform.parent.gameObject.transform.position = InfilManager.instance.GetStartingInfiltrationPoint().gameObject.transform.position;
			}


			isAlive = true;

			// Initialize persistent stats
			numSuccessfulMissions = DBManager.GetPlayerData("NumSuccessfulMissions").AsInt;
			numFailedMissions = DBManager.GetPlayerData("NumFailedMissions").AsInt;
			
			// Marksmanship rating
			int intMarksmanshipRating = DBManager.GetPlayerData("MarksmanshipRating").AsInt;
			
			// Cast int to enum type
			if (intMarksmanshipRating > 0) {
				// A stored value of 0 or below falls back to Unrated instead of being cast.
				marksmanshipRating = (MarksmanshipRating)intMarksmanshipRating;
			} else {
				marksmanshipRating = MarksmanshipRating.Unrated;
			}


			// Armor rating
			armorRating = 0f;

			string head = (string)DBManager.GetPlayerData("Head");

			if (head != null) {
				// Head and torso ratings add up; with 0.2 and 0.3 the total armorRating is 0.5.
				armorRating += ProductManifest.instance.GetArmorProtRatingOfProdId(head);
			}

			string torso = (string)DBManager.GetPlayerData("Torso");

			if (torso != null) {
				armorRating += ProductManifest.instance.GetArmorProtRatingOfProdId(torso);
			}

			Debug.Log("Armor Protection Rating is now: " + armorRating);

			playerReputation = DBManager.GetPlayerData("PlayerReputation").AsInt;

			// no zero or neg
			if (playerReputation < 1) {
				// Reputation is kept at 1 or above, since GetPlayerEvasiveness reads it.
				playerReputation = 1;
			}


			// Health always starts at 5 on Init; it is not loaded from saved data.
			maxHitPoints = 5f;
			currHitPoints = maxHitPoints;
			isInitialized = true;
		}
	}
	/* ################################
	 * End Unity initializations
	 * ################################ */

	public void EnableExfilObjective()
	{
		if (exfilObjective != null) {
			exfilObjective.enabled = true;
		}
	}

	public void SetPrimaryExfil(bool status)
	{
		if (exfilObjective != null) {
			exfilObjective.isPrimaryExfil = status;
		}
	}

	public void Exfil()
	{
		isExtracted = true;
	}

	public bool IsExtracted()
	{
		return isExtracted;
	}


	// =======================================
	// Getters & Setters
	// =======================================
	public float MaxHitPoints {
		get {
			return maxHitPoints;
		}
		set {
			maxHitPoints = value;
		}
	}

	public float GetMaxHitPoints()
	{
		return maxHitPoints;
	}

	public float GetCurrHitPoints()
	{
		return currHitPoints;
	}

	/// <summary>
	/// Sends the 'get hit' transition to the movement FSM unless invulnerable.
	/// </summary>
	public void FSMtoGetHitTransition()
	{
		if (!isInvulnerable) {
			movementFSM.SendEvent("toGetHit");
		}
	}

	/// <summary>
	/// Hit the player with 'damageTaken' points of damage. 
	/// </summary>
	/// <param name="damageTaken">Damage taken.</param>
	public float Hit(float damageTaken) {
		if (!isInvulnerable) { // invulnerable during scripted vignettes
			// Damage applies only above 0; this method does not end the game.
			if (currHitPoints > 0.0f) {
				currHitPoints -= GetModifiedDamage(damageTaken);
				ReportHit();
			}
		}
		return currHitPoints;
	}

	private float GetModifiedDamage(float damage)
	{
		// Armour absorbs a random 50% to 100% of its rating per hit.
		float armorProtLevelHalfLevel = Random.Range(0.5f,1f);
		// Example: damage 2 and armorRating 0.5 with a roll of 0.8 gives 2 - 2*0.4 = 1.2. A rating
		// above 1 can make damage negative and heal.
		damage = damage - (damage * (armorRating * armorProtLevelHalfLevel));
		return damage;
	}

	/// <summary>
	/// Reports the hit.
	/// </summary>
	private void ReportHit()
	{
		// The life bar takes a 0..1 fraction of max hit points.
		UIManager.instance.SetLifeAmount(currHitPoints / maxHitPoints);
	}

	public void RaiseMaxHitPoints(float raiseMaxPoints)
	{
		// Only the maximum rises; current hit points stay as they are until a heal.
		maxHitPoints += raiseMaxPoints;
	}

	/// <summary>
	/// Uses a Medkit to attempt to heal player.
	/// </summary>
	public void Heal()
	{
		// Check for available medkits
		if (IsMedkitsAvailable()) {

			// Check current hit points against max hit points. If already max hit points, then no need to heal.
			if (currHitPoints >= maxHitPoints) {
				SceneManager.instance.DisplayMessage("You have full health", 2.0f);
			} else { // decrement inventory of 'Medkit' and refill hit points.
				// The medkit is spent before the refill, and only when health is below max.
				InventoryManager.instance.DecrementQuantityOfAmmoProdId("Medkit", 1);
				currHitPoints = maxHitPoints; // refill hit points.
				UIManager.instance.SetLifeAmount(currHitPoints / maxHitPoints);
			}

		} // no else here since we want to hide the medkit button below

		// Check for available medkits
		if (!IsMedkitsAvailable()) {
			// Checked again after a possible use, so the button hides once the last medkit is
			// gone.
			UIManager.instance.HideMedkitButton();
		}


	}

	/// <summary>
	/// Determines whether this instance is medkit available.
	/// </summary>
	/// <returns><c>true</c> if this instance is medkit available; otherwise, <c>false</c>.</returns>
	public bool IsMedkitsAvailable()
	{
		if (InventoryManager.instance.GetQuantityOfAmmoProductId("Medkit") > 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Determines whether this instance is alive.
	/// </summary>
	/// <returns><c>true</c> if this instance is alive; otherwise, <c>false</c>.</returns>
	public bool IsAlive()
	{
		return isAlive;
	}

	/// <summary>
	/// Gets the marksmanship rating.
	/// </summary>
	/// <returns>The marksmanship rating.</returns>
	public MarksmanshipRating GetMarksmanshipRating()
	{
		return marksmanshipRating;
	}

	/// <summary>
	/// Gets the player reputation.
	/// </summary>
	/// <returns>The player reputation.</returns>
	public int GetPlayerReputation()
	{
		return playerReputation;
	}

	/// <summary>
	/// Increments the player reputation.
	/// </summary>
	public void IncrementPlayerReputation()
	{
		playerReputation++;
	}

	/// <summary>
	/// Increments the player reputation.
	/// </summary>
	/// <param name="amount">The reputation amount to be increased by.</param>
	public void IncrementPlayerReputation(int amount)
	{
		playerReputation = playerReputation + amount;
	}


	/// <summary>
	/// Sets the player reputation.
	/// </summary>
	/// <param name="newRep">The new repuation.</param>
	public void SetPlayerReputation(int newRep)
	{
		playerReputation = newRep;
	}

	/// <summary>
	/// Gets the number successful missions.
	/// </summary>
	/// <returns>The number successful missions.</returns>
	public int GetNumSuccessfulMissions()
	{
		return numSuccessfulMissions;
	}

	/// <summary>
	/// Increments the number of successful missions.
	/// </summary>
	public void IncrementNumSuccessfulMissions()
	{
		numSuccessfulMissions++;
	}

	/// <summary>
	/// Sets the number successful missions.
	/// </summary>
	/// <param name="newNum">The new number.</param>
	public void SetNumSuccessfulMissions(int newNum)
	{
		numSuccessfulMissions = newNum;
	}

	/// <summary>
	/// Gets the number failed missions.
	/// </summary>
	/// <returns>The number failed missions.</returns>
	public int GetNumFailedMissions()
	{
		return numFailedMissions;
	}

	/// <summary>
	/// Increments the number failed missions.
	/// </summary>
	public void IncrementNumFailedMissions()
	{
		numFailedMissions++;
	}

	/// <summary>
	/// Sets the number failed missions.
	/// </summary>
	/// <param name="newNum">The new number for failed missions.</param>
	public void SetNumFailedMissions(int newNum)
	{
		numFailedMissions = newNum;
	}

	/// <summary>
	/// Gets the shots fired.
	/// </summary>
	public int GetShotsFired()
	{
		return shots;
	}
	/// <summary>
	/// Increments the shots fired.
	/// </summary>
	public void IncrementShotsFired()
	{
		shots++;
	}
	/// <summary>
	/// Sets the shots fired.
	/// </summary>
	public void SetShotsFired(int newNum)
	{
		shots = newNum;
	}


	/// <summary>
	/// Serialize the player reputation object.
	/// </summary>
	private void SerializePlayerReputation()
	{
		DBManager.SetPlayerData("PlayerReputation", new JSONData(playerReputation));
	}

	/// <summary>
	/// Serializes the number of successful missions.
	/// </summary>
	private void SerializeNumSuccessfulMissions()
	{
		DBManager.SetPlayerData("NumSuccessfulMissions", new JSONData(numSuccessfulMissions));
	}

	/// <summary>
	/// Serializes the number of failed missions.
	/// </summary>
	private void SerializeNumFailedMissions()
	{
		DBManager.SetPlayerData("NumFailedMissions", new JSONData(numFailedMissions));
	}

	/// <summary>
	/// Serializes the field 'shots'.
	/// </summary>
	private void SerializeShots()
	{
		DBManager.SetPlayerData("LastShots", new JSONData(shots));
		// The career total is the previously saved total plus this mission's shots;
		// currentCumulativeShots must be read first.
		DBManager.SetPlayerData("CareerShots", new JSONData(shots + currentCumulativeShots));
	}

	/// <summary>
	/// Serializes the field 'hits'.
	/// </summary>
	private void SerializeHits()
	{
		int hits = EnemiesManager.instance.GetHits();
		DBManager.SetPlayerData("LastHits", new JSONData(hits));
		DBManager.SetPlayerData("CareerHits", new JSONData(hits + currentCumulativeHits));
	}

	/// <summary>
	/// Serializes the field 'kills'.
	/// </summary>
	private void SerializeKills()
	{
		int kills = EnemiesManager.instance.GetKills();
		DBManager.SetPlayerData("LastKills", new JSONData(kills));
		DBManager.SetPlayerData("CareerKills", new JSONData(kills + currentCumulativeKills));
	}

	/// <summary>
	/// Serializes the field 'headshots'.
	/// </summary>
	private void SerializeHeadShots()
	{
		int headshots = EnemiesManager.instance.GetHeadShots();
		DBManager.SetPlayerData("LastHeadShots", new JSONData(headshots));
		DBManager.SetPlayerData("CareerHeadShots", new JSONData(headshots + currentCumulativeHeadShots));
	}

	/// <summary>
	/// Serializes the field 'percentage'.
	/// </summary>
	private void SerializePercentage()
	{
		int hits = EnemiesManager.instance.GetHits();
		// A zero shot count gives 0% instead of dividing by zero. Example: 3 hits from 12 shots is
		// stored as "25.0%".
		float percentage = (shots > 0) ? (((float)hits)/((float)shots)) : 0.0f;
		string formattedPercentage = string.Format("{0:0.0}", percentage*100) + "%";
		DBManager.SetPlayerData("LastFormattedPercent", new JSONData(formattedPercentage));
	}

	/// <summary>
	/// Serializes all player data.
	/// </summary>
	public void SerializeAllPlayerData()
	{
		Debug.Log ("Serializing all player data");

		// keep track of this mission's cumulative data
		currentCumulativeShots = DBManager.GetPlayerData("CareerShots").AsInt;
		currentCumulativeHits = DBManager.GetPlayerData("CareerHits").AsInt;
		currentCumulativeKills = DBManager.GetPlayerData("CareerKills").AsInt;
		currentCumulativeHeadShots = DBManager.GetPlayerData("CareerHeadShots").AsInt;


		SerializeShots();
		SerializeHits();
		SerializeKills();
		SerializeHeadShots();
		SerializePercentage();
		SerializeNumSuccessfulMissions();
		SerializeNumFailedMissions();
		SerializePlayerReputation();

		Debug.Log ("Done serializing all player data");
	}

	/// <summary>
	/// Checks the area effect damage.
	/// </summary>
	/// <param name="explosionPosition">Explosion position.</param>
	/// <param name="killRadius">Kill radius.</param>
	public void CheckAreaEffectDamage(Vector3 explosionPosition, float killRadius)
	{
		if (IsAlive()) {
			// Squared distance, compared with the squared radius, avoids a square root.
			float sqrDistance = (transform.position - explosionPosition).sqrMagnitude;
			// hardcode to radius of 2.0f for tutorial vignette
			killRadius = 2.0f;
			if (sqrDistance < (killRadius * killRadius)) {
				movementFSM.SendEvent("toDie");
			}
		}
	}

	/// <summary>
	/// Gets the player evasiveness.
	/// </summary>
	/// <returns>The player's evasiveness based on his level of reputation.</returns>
	public int GetPlayerEvasiveness()
	{
		// clamps the level from 3 to 11 (lowest to hardest)
		return Mathf.Clamp((int)((55f - playerReputation)/5f), 3, 11);
	}

	/// <summary>
	/// Plaies a footstep sound.
	/// </summary>
	public void PlayFootstep()
	{
		AudioManager.PlaySound("footstepDirt");
	}

	/// <summary>
	/// Plaies a sound.
	/// </summary>
	/// <param name="soundName">Sound name.</param>
	public void PlaySound(string soundName)
	{
		AudioManager.PlaySound(soundName);
	}

	public void Die()
	{
		// Guards against ending the game twice when several damage sources kill in the same frame.
		if(!SceneManager.instance.IsGameOver()&& isAlive)
		{
			isAlive = false;
			
			SceneManager.instance.EndGame(0f);
		}
	}




}
