/*
 * Singleton that picks one child infiltration point at random in Awake, so
 * GetStartingInfiltrationPoint is ready by other scripts' Start.
 */
using UnityEngine;

public class InfilManager : MonoBehaviour 
{
  #region INSTANCE
  public static InfilManager instance;
  #endregion
  
  #region MEMBERS
  private InfiltrationPoint[] infiltrationPointArray;
  private InfiltrationPoint startingInfiltrationPoint;
  #endregion
  
  #region AWAKE AND START METHODS
  void Awake()
  {
    if(instance == null) instance = this;
    else Destroy( this.gameObject );
    
    infiltrationPointArray = GetComponentsInChildren<InfiltrationPoint>();
    
    SetRandomInfiltrationPoint();
  }
  #endregion
  
  #region METHODS
  private void SetRandomInfiltrationPoint()
  {
    // Needs at least one active InfiltrationPoint child, and each is equally likely.
    startingInfiltrationPoint = infiltrationPointArray[Random.Range(0, infiltrationPointArray.Length)];
  }
  
  public InfiltrationPoint GetStartingInfiltrationPoint()
  {
    return startingInfiltrationPoint;
  }
  #endregion
}
