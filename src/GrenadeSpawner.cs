/*
 * Pool of grenades kept as child objects. Spawn reuses the first inactive one, moves it, activates
 * it and restarts its FSM, and DeSpawn returns an object by deactivating it.
 */
using UnityEngine;

public class GrenadeSpawner : MonoBehaviour 
{
    #region INSTANCE
  public static GrenadeSpawner instance;
  #endregion
    
  #region MEMBERS
  private Grenade[] grenadeSpawnList;
  #endregion
  
  #region AWAKE AND START METHODS
  void Awake()
  {
    if(instance==null) instance = this;
    else Destroy( this.gameObject );
    
    // Only active children are found, so grenades must start active; Spawn returns null when every
    // grenade is out.
    grenadeSpawnList = GetComponentsInChildren<Grenade>();
    foreach(Grenade g in grenadeSpawnList)g.gameObject.SetActive(false);
  }

  #endregion
  
  #region METHODS
  
  public GameObject Spawn(Vector3 spawnPoint)
  {
    GameObject spawnee = null;
    foreach(Grenade g in grenadeSpawnList)
    {
      if(!g.gameObject.activeSelf)
      {
        g.gameObject.transform.position = spawnPoint;
        g.gameObject.SetActive(true);
        g.grenadeFSM.Fsm.Start();
        spawnee = g.gameObject;
        break;
      }
    }
    return spawnee;
  }
  
  public void DeSpawn(GameObject gameObject)
  {
    gameObject.SetActive(false);
  }
  #endregion
}
