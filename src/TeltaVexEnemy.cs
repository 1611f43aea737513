/*
 * Turns hits into a "Damage" state change sent through SendMessage, and on death disables a
 * CharacterController, which must be present.
 */
using UnityEngine;

public class TeltaVexEnemy : MonoBehaviour {
    
    CharacterController characterController;
    
    void Awake(){
        characterController = gameObject.GetComponent<CharacterController>();
    }
    
    public void ProcessHit(){
        Debug.Log("I've been hit!!!!!");
        transform.SendMessage("SetState", "Damage");
    }
    
    public void Die(){
        if (characterController.enabled){
           characterController.enabled = false;
        }
        
    }
    
}
