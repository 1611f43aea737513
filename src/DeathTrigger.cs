using UnityEngine;

/// <summary>
/// Trigger collider that sends the "toDie" event to the player's PlayMaker FSM
/// when an object tagged "Player" enters it.
/// </summary>
public class DeathTrigger : MonoBehaviour 
{
    //set the Player FSM (Play Maker) in the inspector
    public PlayMakerFSM playerFsm;

    /// <summary>
    /// The event goes to the FSM set in the Inspector, not to the colliding object.
    /// </summary>
    void OnTriggerEnter(Collider collider) {    if (collider.CompareTag("Player")){

    //send the event toDie
    playerFsm.SendEvent("toDie");   

      }  }
}
