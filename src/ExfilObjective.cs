using UnityEngine;

public class ExfilObjective : Objective {

	// track when a mission state has been set
	private bool isExtracted = false;

	/// <summary>
	/// A non-primary exfil always reports met; only the primary one needs an extraction.
	/// </summary>
	public bool isPrimaryExfil = true;

	protected override void Awake() {
		// don't forget, this is how you access parent's methods
		base.Awake();
	} // end Awake()

	private void Start() {
		// register itself
		ObjectivesManager.instance.RegisterExfilObjective(this);
	}// end Start()

	public bool IsPrimaryExfil() {
		return isPrimaryExfil;
	} // end IsPrimaryExfil()

	public void SetIsExtracted(bool status) {
		isExtracted = status;
	} // end SetIsExtracted()
	
	public override bool IsObjectiveMet() {
		bool retVal = true;

		if (isPrimaryExfil && !isExtracted) {
			retVal = false;
		}

		return retVal;
		
	} // end IsObjectiveMet()
}
