/*
 * Fixed pool of launcher grenades, made from the active LauncherGrenade children found in Awake
 * and then deactivated; the pool never grows.
 */
using UnityEngine;

public class LauncherGrenadeSpawner : MonoBehaviour 
{
    #region INSTANCE
  public static LauncherGrenadeSpawner instance;
  #endregion
    
  #region MEMBERS
  private LauncherGrenade[] launcherGrenadeSpawnList;
  #endregion
  #region AWAKE AND START METHODS
  void Awake()
  {
    if(instance==null) instance = this;
    else Destroy( this.gameObject );
    
    launcherGrenadeSpawnList = GetComponentsInChildren<LauncherGrenade>();
    foreach(LauncherGrenade lg in launcherGrenadeSpawnList)lg.gameObject.SetActive(false);
  }

  #endregion
  #region METHODS
  /// <summary>
  /// Takes the first inactive grenade, places and activates it, then restarts its FSM so it runs
  /// from the start; returns null when all are active.
  /// </summary>
  public GameObject Spawn(Vector3 spawnPoint)
  {
    GameObject spawnee = null;
    foreach(LauncherGrenade lg in launcherGrenadeSpawnList)
    {
      if(!lg.gameObject.activeSelf)
      {
        lg.gameObject.transform.position = spawnPoint;
        lg.gameObject.SetActive(true);
        lg.launcherGrenadeFSM.Fsm.Start();
        spawnee = lg.gameObject;
        break;
      }
    }
    return spawnee;
  }
  
  public void DeSpawn(GameObject gameObject)
  {
    // Any object passed here is deactivated, which returns a pooled grenade to service.
    gameObject.SetActive(false);
  }
  #endregion
}
