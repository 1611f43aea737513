/*
 * A target that registers itself as a primary objective and, when Destroy is first called, plays
 * an explosion, deals area damage within radius 4 to enemies and player, shows its destroyed
 * effect and orders exfil at once.
 */
using UnityEngine;


public class DestroyObjective : Objective {

	public GameObject destroyedFX;
	public GameObject explosionPrefab;
	public PlayMakerFSM AIFSM;

	// Destroy state
	private bool isDestroyed = false;

	protected override void Awake() {
		base.Awake();
	} // end Awake()

	private void Start() {
		ObjectivesManager.instance.RegisterPrimaryObjective(this);
	} // end Start()

	public void Hit() {
		if (!isDestroyed) {
		}
	} // end Hit()

	public void Destroy() {
		if (!isDestroyed) {
			// Set first so later calls skip every effect below.
			isDestroyed = true;

			AudioManager.PlaySoundAtLocation("explosionLarge", Player.instance.gameObject.transform.position);

			// an explosion effect
			GameObject newFX = CFX_SpawnSystem.GetNextObject(explosionPrefab, true);
			newFX.transform.position = this.gameObject.transform.position;

			EnemiesManager.instance.CheckAreaEffectDamage(transform.position, 4.0f);
			Player.instance.CheckAreaEffectDamage(transform.position, 4.0f);
			
			destroyedFX.SetActive(true);

			SceneManager.instance.OrderExfil(0.0f);
		}
	} // end Destroy()

	public bool IsDestroyed() {
		return isDestroyed;
	} // end IsDestroyed()

	public override bool IsObjectiveMet() {
		bool retVal = true;

		// Destroying alone is not enough: the game timer must still have time left and the player
		// must be alive.
		if (!isDestroyed ||
			GameTimer.instance.GetTimeRemaining() <= 0 ||
			!Player.instance.IsAlive()) {
			retVal = false;
		}

		return retVal;
	} // end IsObjectiveMet()
}
