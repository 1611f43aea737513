/*
 * Marker component for InfilManager; entering its trigger does nothing.
 */
using UnityEngine;

public class InfiltrationPoint : MonoBehaviour 
{
  #region MEMBERS
  #endregion
  #region AWAKE AND START METHODS
  #endregion
  #region METHODS
  void OnTriggerEnter(Collider collider)
  {
  }
  #endregion
}
