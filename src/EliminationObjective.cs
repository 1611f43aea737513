public class EliminationObjective : Objective
{
	protected override void Awake() {
		// don't forget, this is how you access parent's methods
		base.Awake();

		// A zero limit disables the timeout in IsObjectiveOnTime.
		timeLimit = 0;
	} // end Awake()

	private void Start() {
		// register itself
		ObjectivesManager.instance.RegisterPrimaryObjective(this);
	}// end Start()

	public override bool IsObjectiveMet() {
		bool retVal = true;

		// Met when kills reach the enemy count. With zero enemies it is met at once.
		if ((EnemiesManager.instance.GetKills() < EnemiesManager.instance.GetNumEnemies())) {
			retVal = false;
		}

		return retVal;
		
	} // end IsObjectiveMet()
}
