/*
 * Sets up a defend-style round. Init caches the tagged enemy spawn and starting points, scatters
 * the enemies EnemiesManager holds around the starting points, schedules the delayed alert, and
 * starts a coroutine that brings dead enemies back at random spawn points. The interval is worked
 * out from reputation in Init and read again by the coroutine on each pass, and a flag keeps
 * repeated Init calls from starting a second cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DefenseScenario : MonoBehaviour 
{
  private GameObject[] spawnPointsEnemiesArray;
  private GameObject[] startingPointsEnemiesArray;
  private float resurrectionInterval;
  private bool isRunning_CoResurrectionCycle = false;

  #region INIT AND DESTROY
  public void Init()
  {
    // cache
    spawnPointsEnemiesArray = GameObject.FindGameObjectsWithTag("spawnPointEnemy");
    startingPointsEnemiesArray = GameObject.FindGameObjectsWithTag("startingPointEnemy");

    // Moves only what EnemiesManager's list holds, which PrepEnemies fills, so PrepEnemies must
    // run first.
    MoveEnemiesToRandomStartingPoint ();

    // override for shooter top down
    float seconds = 30f;
    TeltaVex.GameType gameType = TeltaVex.MasterGameManager.instance.GetGameType();
    if(gameType == TeltaVex.GameType.ShooterTopDown) seconds = 40f;

    // we want to give the player some time to prepare before sending the brutes
    EnemiesManager.instance.StartDelayedAlert(seconds);

    // Integer division, then a clamp to 20–50 seconds: reputation 60 gives (150-60)/3 = 30,
    // reputation 100 gives 16 raised to 20, and reputation 0 gives 50.
    resurrectionInterval = Mathf.Clamp((150 - Player.instance.GetPlayerReputation()) / 3, 20, 50);
    
    // if enemies die they can recycle
    if(!isRunning_CoResurrectionCycle) StartCoroutine(CoResurrectionCycle());
  }

  private void OnDisable()
  {
    // Lets a later Init start a fresh cycle once deactivation has ended the running coroutine.
    isRunning_CoResurrectionCycle = false;
  }
  #endregion

  #region METHODS
  private void MoveEnemiesToRandomStartingPoint()
  {
    List<Enemy> enemiesList = EnemiesManager.instance.GetEnemiesList();
    
    foreach(Enemy currEnemy in enemiesList)
    {
      float x = Random.Range(5f, 10f);
      float z = Random.Range(5f, 10f);

      Vector3 offSet = new Vector3(x, 0, z);

      // Each enemy picks its own starting point, offset 5–10 units on x and z, and at least one
      // object tagged startingPointEnemy must exist.
      Vector3 pos = startingPointsEnemiesArray[Random.Range(0, startingPointsEnemiesArray.Length)].transform.position + offSet;

      if(currEnemy != null)
      {
        if(currEnemy.GetCharacter() == null)
        {
          Debug.LogWarning("currEnemey.Getcharacter() is null");
        }
        else
        {
          currEnemy.GetCharacter().transform.position = pos;
        }
      }
      else
      {
        Debug.LogWarning("currEnemy is null");
      }
    }
  }

  IEnumerator CoResurrectionCycle()
  {
    isRunning_CoResurrectionCycle = true;
    float lastResurrectionCallTime = 0f;

    // wait a minute before beginning resurrection cycle
    yield return new WaitForSeconds(60f);
    
    while(GameTimer.instance.GetTimeRemaining() > 10f)
    {
      // lastResurrectionCallTime starts at 0 and at least 60 seconds have passed, so the first
      // pass always resurrects.
      if(Time.time >= (lastResurrectionCallTime + resurrectionInterval))
      {
        EnemiesManager.instance.ResurrectFirstAvailableEnemy(spawnPointsEnemiesArray[Random.Range(0, spawnPointsEnemiesArray.Length)].transform.position);
        lastResurrectionCallTime = Time.time;
      }
      
      yield return new WaitForSeconds(resurrectionInterval);
    }
    
    isRunning_CoResurrectionCycle = false;
  }
  #endregion
}
