/*
 * Pools rockets: children are found and deactivated in Awake, handed out by Spawn and returned by
 * deactivation.
 */
using UnityEngine;

public class RocketSpawner : MonoBehaviour 
{
    #region INSTANCE
  public static RocketSpawner instance;
  #endregion
    
  #region MEMBERS
  private Rocket[] rocketSpawnList;
  #endregion
  
  #region AWAKE AND START METHODS
  void Awake()
  {
    if(instance == null) instance = this;
    else Destroy( this.gameObject );
    
    rocketSpawnList = GetComponentsInChildren<Rocket>();
    foreach(Rocket r in rocketSpawnList)r.gameObject.SetActive(false);
  }

  #endregion
  #region METHODS
  
  public GameObject Spawn(Vector3 spawnPoint)
  {
    GameObject spawnee = null;
    foreach(Rocket r in rocketSpawnList)
    {
      if(!r.gameObject.activeSelf)
      {
        r.gameObject.transform.position = spawnPoint;
        r.gameObject.SetActive(true);
        // Restarting the FSM after activation makes a reused rocket begin its behavior fresh.
        r.rocketFSM.Fsm.Start();
        spawnee = r.gameObject;
        break;
      }
    }
    // Null means every rocket is currently active.
    return spawnee;
  }

  public void DeSpawn(GameObject gameObject)
  {
    gameObject.SetActive(false);
  }
  #endregion
}
