using UnityEngine;

public class KeyObjective : Objective {

	private bool isPickedUp = false;
	
	protected override void Awake() {
		// don't forget, this is how you access parent's methods
		base.Awake();
	} // end Awake()

	private void Start() {
		// register itself
		ObjectivesManager.instance.RegisterSecondaryObjective(this);
	}// end Start()

	private void OnTriggerEnter(Collider collider){
		// The pickup counts once; later entries show no message.
		if (collider.gameObject.CompareTag("Player") && !isPickedUp) {
			SceneManager.instance.DisplayMessage("Encryption key obtained. Find the main computer", 0f);
			isPickedUp = true;
		}
	} // end OnTriggerEnter()

	public override bool IsObjectiveMet() {
		bool retVal = true;

		// Also fails if time runs out or the player dies after the pickup.
		if (!isPickedUp ||
			GameTimer.instance.GetTimeRemaining() <= 0 ||
			!Player.instance.IsAlive()) {
			retVal = false;
		}

		return retVal;
	} // end IsObjectiveMet()
}
