using UnityEngine;

public class AssassinationObjective : Objective{

	private Enemy enemy;

	protected override void Awake() {
		// don't forget, this is how you access parent's methods
		base.Awake();

		enemy = GetComponent<Enemy>();
		// Set after base.Awake, which would otherwise leave the 300-second default in place.
		timeLimit = 120f;
	} // end Awake()

	private void Start() {
		// register itself
		ObjectivesManager.instance.RegisterPrimaryObjective(this);
	} // end Start()

	/// <summary>
	/// Met once the Enemy on this same GameObject is dead.
	/// </summary>
	public override bool IsObjectiveMet() {
		bool retVal = true;

		if (enemy.IsAlive()) {
			retVal = false;
		}

		return retVal;
	} // end IsObjectiveMet()


}
