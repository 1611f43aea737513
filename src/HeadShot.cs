/*
 * Relays a head-shot call to the enemy AI FSM as its toGetHeadShot event.
 */
using UnityEngine;

public class HeadShot : MonoBehaviour 
{
  #region MEMBERS
  public PlayMakerFSM enemyAIFSM;
  #endregion
  
  #region AWAKE AND START METHODS
  #endregion
  
  #region METHODS
  
  // FSM event
  public void ProcessHeadShot()
  {
    enemyAIFSM.Fsm.Event("toGetHeadShot");
  }
  
  #endregion
}
