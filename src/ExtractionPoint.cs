/*
 * Ends the game with no delay when an object with a primary ExfilObjective enters the trigger and
 * ObjectivesManager reports all exfil objectives met.
 */
using UnityEngine;

public class ExtractionPoint : MonoBehaviour 
{
  #region MEMBERS
  #endregion
  
  #region AWAKE AND START METHODS
  #endregion
  
  #region METHODS
  void OnTriggerEnter(Collider collider)
  {
    ExfilObjective exfilObjective = collider.gameObject.GetComponent<ExfilObjective>();
    
    if(exfilObjective != null)
    {
      if(IsExfilAuthorized(exfilObjective))
      {
        SceneManager.instance.EndGame(0f);
      }
    }
  }

  private bool IsExfilAuthorized(ExfilObjective exfilObjective)
  {
    bool isResult = exfilObjective.IsPrimaryExfil();
    
    if(isResult)
    {
      // Marks the objective extracted only while the game runs and the player lives, before the
      // all-met check.
      if(!SceneManager.instance.IsGameOver() && Player.instance.IsAlive()) exfilObjective.SetIsExtracted(true);
      isResult = ObjectivesManager.instance.IsAllExfilObjectivesMet();
    }
    else
    {
      Debug.Log(exfilObjective.gameObject.name + " not primary exfil.");
    }
    
    return isResult;
  }
  #endregion
}
