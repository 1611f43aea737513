/*
 * Hides every extraction point at startup and later reveals one at random. In top-down mode the
 * off-screen indicator is pointed at it, and enemies are alerted unless the scene is already on
 * alert.
 */
using UnityEngine;

public class ExfilManager : MonoBehaviour 
{
  #region INSTANCE
  public static ExfilManager instance;
  #endregion
  
  #region MEMBERS
  private ExtractionPoint[] extractionPointArray;
  #endregion
  
  #region AWAKE AND START METHODS
  void Awake()
  {
    if(instance == null) instance = this;
    else Destroy( this.gameObject );
  }

  void Start ()
  {
    // GetComponentsInChildren skips inactive children, so extraction points must be active when
    // Start runs; they are hidden right after.
    extractionPointArray = this.GetComponentsInChildren<ExtractionPoint>();
    // unseen primary exfil until alerted
    foreach(ExtractionPoint currEP in extractionPointArray) currEP.gameObject.SetActive(false);
  }
  #endregion
  
  #region METHODS

  
  public void TurnOnRandomExtractionPoint()
  {
    int index = Random.Range(0, extractionPointArray.Length);
    extractionPointArray[index].gameObject.SetActive(true);
    
    // special case for offscreen indicator
    TeltaVex.GameType gameType = TeltaVex.MasterGameManager.instance.GetGameType ();
    if (gameType == TeltaVex.GameType.ShooterTopDown) {
        TeltaVex.OffScreenIndicator.instance.SetTarget(extractionPointArray[index].gameObject);
    }
    // enemies already alerted?
    if(!SceneManager.instance.GetIsAlertStatus()) PlayMakerFSM.BroadcastEvent("Alert");
  }

  #endregion
}
