using UnityEngine;

public class DefenseObjective : Objective {

	private bool isDefensesBreached = false;
	
	protected override void Awake() {
		// don't forget, this is how you access parent's methods
		base.Awake();
	} // end Awake()

	private void Start() {
		// register itself
		ObjectivesManager.instance.RegisterPrimaryObjective(this);
	}// end Start()

	// poor hack: a breach is detected by the name of the object entering the trigger
	private void OnTriggerEnter(Collider collider)
	{
		// Entries during the first 3 seconds after level load are ignored. A breach ends the game
		// after 3.5 s, the same time the message stays up.
		if (Time.timeSinceLevelLoad > 3.0f && collider.gameObject.name.Equals("TalibanNew")) {
			isDefensesBreached = true;
			SceneManager.instance.DisplayMessage("Enemy has captured the communications tower", 3.5f);
			SceneManager.instance.EndGame(3.5f);
		}
	} // end OnTriggerEnter()

	/// <summary>
	/// Fails on a breach, on player death or on abort; otherwise it reports met.
	/// </summary>
	public override bool IsObjectiveMet() {
		bool retVal = true;

		if (isDefensesBreached ||
			!Player.instance.IsAlive() ||
			SceneManager.instance.GetIsAbort()) {
			retVal = false;
		}
		
		return retVal;

	} // end IsObjectiveMet()
}
