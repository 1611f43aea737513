/*
 * Holds one player's stats as a scene singleton, covering health, armour-scaled damage,
 * reputation, mission counts and shots fired. Awake keeps the first instance and destroys the game
 * objects of any later ones. Init must run before Hit can do anything, because it is the only code
 * that sets health. Hit lowers health and pushes the remaining fraction to UIManager.
 */
using UnityEngine;

public class FakePlayer : MonoBehaviour
{
    public bool isInvulnerable;
    
    public static FakePlayer instance;
    
    private int playerReputation;
    private int numSuccessfulMissions;
    private int numFailedMissions;
    
    private int currentCumulativeShots;
    private int currentCumulativeHits;
    private int currentCumulativeKills;
    private int currentCumulativeHeadShots;
    private int shots;
    
    private MarksmanshipRating marksmanshipRating;
    
    private float currHitPoints;
    private float maxHitPoints;
    private float armorRating;
    
    private bool isAlive;
    private bool isInitialized;
    
    private ExfilObjective exfilObjective;
    private bool isExtracted;
    
    private void Awake()
    {
        // Only the first instance registers itself. A duplicate destroys its whole game object and
        // returns before touching any state.
        if (instance == null) {
            instance = this;
        }else{
            Destroy(gameObject);
            return;
        }
        
        shots = 0;
    }
    
    public void Init()
    {
        // This runs once per instance, giving 5 of 5 hit points. Later calls leave health
        // unchanged, even after damage.
        if (!isInitialized)
        {
            isAlive = true;
            maxHitPoints = 5f;
            currHitPoints = maxHitPoints;
            isInitialized = true;
        }
    }
    
    /// <summary>
    /// This reads and writes the same field that GetMaxHitPoints and RaiseMaxHitPoints use.
    /// </summary>
    public float MaxHitPoints
    {
        get { return maxHitPoints; }
        set { maxHitPoints = value; }
    }
    
    public float GetMaxHitPoints(){
        return maxHitPoints;
    }
    
    public float GetCurrHitPoints(){
        return currHitPoints;
    }
    
    public float Hit(float damageTaken)
    {
        // Hits are taken while health is above 0; the hit that takes it to 0 or below is the last.
        if (!isInvulnerable && currHitPoints > 0f)
        {
            // Hit points can drop below 0 here. With 1 point left, a 2-point hit leaves -1, and no
            // later hit is applied.
            currHitPoints -= GetModifiedDamage(damageTaken);
            ReportHit();
        }
        
        // Before Init, health is 0, so no damage is applied and 0 is returned.
        return currHitPoints;
    }
    
    private float GetModifiedDamage(float damage)
    {
        // Random.Range on floats draws from 0.5 to 1, so armour absorbs between half and all of
        // armorRating's share of the damage.
        float armorFactor = Random.Range(0.5f, 1f);
        // For damage 2, armorRating 0.5 and factor 0.8, this is 2 - 2 × 0.4 = 1.2. With
        // armorRating at its default of 0, damage is unchanged.
        damage -= damage * (armorRating * armorFactor);
        return damage;
    }
    
    private void ReportHit()
    {
        // For 3 of 5 points left, the UI receives 0.6.
        UIManager.instance.SetLifeAmount(currHitPoints / maxHitPoints);
    }
    
    /// <summary>
    /// Only the maximum grows; current hit points are unchanged, so the next UI fraction gets
    /// smaller.
    /// </summary>
    public void RaiseMaxHitPoints(float raiseMaxPoints){
        maxHitPoints += raiseMaxPoints;
    }
    
    public bool IsAlive(){
        return isAlive;
    }
    
    public MarksmanshipRating GetMarksmanshipRating(){
        return marksmanshipRating;
    }
    
    public int GetPlayerReputation(){
        return playerReputation;
    }
    
    public void IncrementPlayerReputation(){
        playerReputation++;
    }
    
    public void IncrementPlayerReputation(int amount){
        playerReputation += amount;
    }
    
    public void SetPlayerReputation(int newRep){
        playerReputation = newRep;
    }
    
    public int GetNumSuccessfulMissions(){
        return numSuccessfulMissions;
    }
    
    public void IncrementNumSuccessfulMissions(){
        numSuccessfulMissions++;
    }
    
    public void SetNumSuccessfulMissions(int newNum){
        numSuccessfulMissions = newNum;
    }
    
    public int GetNumFailedMissions(){
        return numFailedMissions;
    }
    
    public void IncrementNumFailedMissions(){
        numFailedMissions++;
    }
    
    public void SetNumFailedMissions(int newNum){
        numFailedMissions = newNum;
    }
    
    public int GetShotsFired(){
        return shots;
    }
    
    public void IncrementShotsFired(){
        shots++;
    }
    
    public void SetShotsFired(int newNum){
        shots = newNum;
    }
}
