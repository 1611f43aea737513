using UnityEngine;

public class KeepAliveObjective : Objective {

	private VIP vip;

	protected override void Awake() {
		// don't forget, this is how you access parent's methods
		base.Awake();

		vip = GetComponent<VIP>();
	} // end Awake()

	private void Start() {
		// register itself
		ObjectivesManager.instance.RegisterPrimaryObjective(this);
	}// end Start()

	public override bool IsObjectiveMet() {
		bool retVal = true;

		// Met while the VIP on this same GameObject lives; it turns false on the VIP's death.
		if (!vip.IsAlive()) {
			retVal = false;
		}

		return retVal;
		
	} // end IsObjectiveMet()
}
