/*
 * Singleton that owns the scene's enemies and the player's combat tallies. PrepEnemies gathers
 * active objects tagged Enemy and sets their hit points from reputation and mission resistance. It
 * also deactivates non-boss enemies past the cap, and the kept count becomes the target for the
 * all-killed objective. Enemies report hits, head shots and kills here, area blasts kill enemies
 * within a radius, and ResurrectFirstAvailableEnemy recycles inactive or dead enemies for the
 * defense round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemiesManager : MonoBehaviour 
{
  #region INSTANCE
  public static EnemiesManager instance;
  #endregion
  
  #region MEMBERS
  private List<Enemy> enemiesList; // the enemies added to the scene manually
  
  private float maxHitPointsGlobal;
  private int numEnemies;
  private int maxEnemies;
  private int hits;
  private int headShots;
  private int kills;
  private bool isEnemyHit;
  private bool isHeadShot;
  
  private float currentPlayerDamagePP;
  #endregion
  
  #region AWAKE AND START METHODS
  void Awake()
  {
    if(instance==null) instance = this;
    else Destroy( this.gameObject );
    
    enemiesList = new List<Enemy>();
    
    maxEnemies = 15;
    numEnemies = 0;
    
    isEnemyHit = false;
    hits = 0;
    headShots = 0;
    kills = 0;
  }
  #endregion
  
  #region METHODS
  public void ReportHeadShot()
  {
    headShots += 1;
  }
  
  public void ReportEnemyHit()
  {
    isEnemyHit = true;
  }
  
  public void ReportEnemyKilled()
  {
    IncrementKills();
    ObjectivesManager.instance.OnEnemyKilled();
    // Resurrected enemies add kills without raising numEnemies, so once kills reaches it every
    // later kill sends the all-killed notice again.
    if(kills >= numEnemies) ObjectivesManager.instance.OnAllEnemiesKilled();
  }
  
  public void CheckIsEnemyHit()
  {
    // Any number of ReportEnemyHit calls between two checks, head shots included, count as one
    // hit.
    if(isEnemyHit) IncrementHits();
    isEnemyHit = false;
  }
  
  public int GetNumEnemies()
  {
    return numEnemies;
  }
  
  public int GetHits()
  {
    return hits;
  }
  
  public void IncrementHits()
  {
    hits += 1;
  }
  
  public void SetHits(int newNum)
  {
    hits = newNum;
  }
  
  public int GetKills()
  {
    return kills;
  }
  
  public void IncrementKills()
  {
    kills += 1;
  }
  
  public void SetKills(int newNum)
  {
    kills = newNum;
  }
  
  public int GetHeadShots()
  {
    return headShots;
  }
  
  public void SetCurrentPlayerDamagePP(float damagePerProj)
  {
    currentPlayerDamagePP = damagePerProj;
  }
  
  public float GetCurrentPlayerDamagePP()
  {
    return currentPlayerDamagePP;
  }
  
  public void CheckAreaEffectDamage(Vector3 explosionPosition, float killRadius)
  {
      foreach(Enemy currEnemy in enemiesList)
      {
        // Skips deactivated and already-dead enemies, so reserves hidden by PrepEnemies are
        // untouched.
        if(currEnemy.gameObject.activeSelf == true && currEnemy.IsAlive())
        {
          Vector3 distanceBetweenColliders = currEnemy.GetCharacter().transform.position - explosionPosition;
          float sqrLen = distanceBetweenColliders.sqrMagnitude;
          // Squared lengths avoid a square root: with radius 4, an enemy 3 units along x and 2
          // along z is at 13 < 16 and dies, while one exactly on the radius survives.
          if (sqrLen < killRadius*killRadius)
          {
            // Each sound is further gated by the enemy's own cooldown and coin toss, so many blast
            // victims stay silent.
            if(Random.Range(0,2)==0) currEnemy.PlaySporadicSound("enemyHit");
            else currEnemy.PlaySporadicSound("headshot");             
            currEnemy.enemyAIFSM.SendEvent("toDie");
          }
        }
      }
  }

  /// <summary>
  /// Adds to maxHitPointsGlobal, which starts at 0, instead of assigning it, so every call stacks
  /// another bonus; one call with reputation 20 and Heavy resistance gives 2 + 2 = 4 hit points and
  /// a cap of 16.
  /// </summary>
  private void SetEnemyLevel()
  {
    int rep = Player.instance.GetPlayerReputation();
    if(rep <= 5)
    {

    }
    else if(rep < 15)
    {
      maxHitPointsGlobal += 1;
    }
    else if(rep < 25)
    {
      maxHitPointsGlobal += 2;
    }
    else if(rep < 35)
    {
      maxHitPointsGlobal += 3;
    }
    else if(rep < 50)
    {
      maxHitPointsGlobal += 4;
    }
    else
    {
      maxHitPointsGlobal += 5;
    }

    Resistance resistance = MissionManager.instance.GetSavedResistance();
    if(resistance == Resistance.Heavy)
    {
      maxEnemies = 16;
      maxHitPointsGlobal += 2;          
    }
    else if(resistance == Resistance.Medium)
    {
      maxEnemies = 12;
      maxHitPointsGlobal += 1;    
    }
    else
    {
      // Any other resistance adds nothing, so on a first call with reputation 5 or less hit points
      // stay at 0.
      maxEnemies = 8;
    }
  }
    
  public void PrepEnemies()
  {
    // give them gear
    SetEnemyLevel();

    // FindGameObjectsWithTag returns only active objects, so enemies already inactive in the scene
    // never join the list.
    GameObject[] enemyAsGObjectList = GameObject.FindGameObjectsWithTag("Enemy");

    foreach(GameObject currEnemyObject in enemyAsGObjectList)
    {
      if(currEnemyObject == null) Debug.LogWarning("adding to enemiesList but currEnemyObject is null");
      else if(currEnemyObject.GetComponent<Enemy>() == null)
      {
        Debug.LogWarning(currEnemyObject.name + " does not have Enemy component");
      }
      else
      {
        Debug.Log("adding " + currEnemyObject.name);
        enemiesList.Add(currEnemyObject.GetComponent<Enemy>());
      }
    }
    
    // all enemies get full hp about to have hp adjusted
    foreach(Enemy currEnemy in enemiesList)
    {
      if(currEnemy != null)
      {
        // Hit points must be set before SetAppearance, which picks the armor tier from them and,
        // for a boss, replaces them with its reputation table.
        currEnemy.SetMaxHitPoints(maxHitPointsGlobal);
        currEnemy.SetAppearance();
        // Bosses are never cut and still count, so the kept total depends on list order: with a
        // cap of 8, eight regulars then a boss keep 9, while a boss first keeps 8.
        if(currEnemy.IsBoss() == false && numEnemies >= maxEnemies)
        {
          currEnemy.gameObject.SetActive(false);
        }
        else
        {
          numEnemies += 1;
        }
      }
    }
    
  }
  
  /// <summary>
  /// Only OnDisable clears this flag, so once one alert has fired, further StartDelayedAlert calls
  /// do nothing until the manager is disabled.
  /// </summary>
  private bool isRunning_CoDelayedAlert = false;
  
  private void OnDisable()
  {
    isRunning_CoDelayedAlert = false;
  }
  
  public void StartDelayedAlert(float delayTime)
  {
    if(!isRunning_CoDelayedAlert)StartCoroutine(CoDelayedAlert(delayTime));
  }

  IEnumerator CoDelayedAlert(float delayTime)
  {
    isRunning_CoDelayedAlert = true;
    float timer = 0f;
    
    // Counts scaled frame time, so a time scale of 0 holds the alert back.
    while (timer < delayTime)
    {
      timer += Time.deltaTime;
      yield return null;
    }

    // Goes to every PlayMaker FSM in the scene, not only the enemies.
    PlayMakerFSM.BroadcastEvent("Alert"); 
  }
  
  public List<Enemy> GetEnemiesList()
  {
    return enemiesList;
  }
  
  // used to bring back dead enemies
  public Enemy ResurrectFirstAvailableEnemy(Vector3 resurrectionLocation)
  {
    // An inactive enemy whose FSM has not finished is taken at once. Otherwise the finished enemy
    // with the earliest time of death wins, and ties go to the later one in the list. Example: B
    // finished at t=100 and C at t=80 gives C, but an inactive unfinished D after them replaces C.
    // Live active enemies are skipped, and null is returned when none qualify.
    Enemy resurrectee =  null;

    // we prefer enemies that have been cleaned from the scene so that there isn't a pop
    foreach(Enemy currEnemy in enemiesList)
    {
      if(currEnemy.gameObject.activeSelf == false && !currEnemy.enemyAIFSM.Fsm.Finished)
      {
        resurrectee = currEnemy;
        break;
      }
      else if(currEnemy.enemyAIFSM.Fsm.Finished)
      {
        if(resurrectee != null)
        {
          if(currEnemy.GetTimeOfDeath() <= resurrectee.GetTimeOfDeath())
          {
            resurrectee = currEnemy;  
          }
        }
        else resurrectee = currEnemy;    
      }
    }
    
    if(resurrectee != null)
    {
      // reset position
      resurrectee.GetCharacter().transform.position = resurrectionLocation;

      // make alive
      resurrectee.gameObject.SetActive(true);

      // start fsm
      if(resurrectee.enemyAIFSM.Fsm.Finished)
      {
        // A finished enemy may still be active, in which case SetActive does not run
        // Enemy.OnEnable, so the alive flag is set here as well.
        resurrectee.SetIsAlive(true);
        resurrectee.enemyAIFSM.Fsm.Start();
      }
      
      // go after the player
      resurrectee.enemyAIFSM.SendEvent("Alert");
    }
    
    return resurrectee;
  }
  #endregion
}
