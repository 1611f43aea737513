using UnityEngine;
using System.Collections;

public class LockObjective : Objective {

	// Tracks the unlock state
	private bool isUnlocked = false;
	/// <summary>
	/// Set when the player leaves during a download; the coroutine checks it on its next frame.
	/// </summary>
	private bool isCancelDownload = false;

	private bool isRunning_CoUnlock = false;

	protected override void Awake() {
		// don't forget, this is how you access parent's methods
		base.Awake();
	} // end Awake()

	private void Start() {
		// register itself
		ObjectivesManager.instance.RegisterPrimaryObjective(this);
	}// end Start()

	private void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.CompareTag("Player")) {
			if (isUnlocked) {
				// Reputation above 10 picks the message without the smoke notice.
				if (Player.instance.GetPlayerReputation() > 10) {
					SceneManager.instance.DisplayMessage("Data already downloaded. Get to the Extraction Point", 3.5f);
				} else {
					SceneManager.instance.DisplayMessage("Data already downloaded. Get to the Extraction Point [blue smoke popped]", 3.5f);
				}
			}
			else {
				// begin the unlock procedure ONLY if key has been picked up
				// else display key is missing!
				if (ObjectivesManager.instance.IsAllSecondaryObjectivesMet()) {
					// 17-43sec
					float estimatedUnlockTime = Random.Range(17, 43);

					SceneManager.instance.DisplayMessage("Downloading data....", estimatedUnlockTime);
					// Alert is broadcast only if the scene is not already on alert.
					if (!SceneManager.instance.GetIsAlertStatus()) {
						PlayMakerFSM.BroadcastEvent ("Alert");
					}

					// Re-entering during a download repeats the message and withdraws a cancel
					// but does not start a second coroutine.
					isCancelDownload = false;
					if (!isRunning_CoUnlock) {
						StartCoroutine(CoUnlock(estimatedUnlockTime));
					}
				}
				else {
					SceneManager.instance.DisplayMessage("Need encryption key", 3.5f);
				}
			}
		}
	} // end OnTriggerEnter()

	private void OnDisable()
	{
		// Deactivating the object stops its coroutines, so the flag is cleared here to let a later
		// entry start a new download.
		isRunning_CoUnlock = false;
	}

	private void OnTriggerExit(Collider collider)
	{
		// Leaving only requests a cancel, and only while a download is running and the data is not
		// yet unlocked.
		if (!isUnlocked && collider.gameObject.CompareTag("Player")) {
			if (isRunning_CoUnlock) {
				isCancelDownload = true;
			}
		}
	} // end OnTriggerExit()

	private void CancelDownload()
	{
		// Both flags are reset, so the next entry restarts the download from its full time.
		isCancelDownload = false;
		isRunning_CoUnlock = false;

	} // end CancelDownload()
	
	private IEnumerator CoUnlock(float unlockTime) {
		isRunning_CoUnlock = true;
		float timer = unlockTime;

		// The cancel flag is checked every frame before yielding. A time of zero or less completes
		// at once.
		while (timer > 0 && unlockTime > 0) {
			timer -= Time.deltaTime;

			// cancel download if outside of the object
			if (isCancelDownload) {
				CancelDownload();
				SceneManager.instance.DisplayMessage("Download canceled", 3.5f);
				yield break;
			}
			else {
				yield return null;
			}
		}
		isUnlocked = true;

		// make extraction available
		SceneManager.instance.DisplayMessage("Download complete", 2.0f);
		// Extraction is ordered 2 seconds after completion.
		SceneManager.instance.OrderExfil(2.0f);
		isRunning_CoUnlock = false;
	} // end CoUnlock()

	public override bool IsObjectiveMet() {
		bool retVal = true;

		if (!isUnlocked ||
			GameTimer.instance.GetTimeRemaining() <= 0 ||
			!Player.instance.IsAlive()) {
			retVal = false;
		}

		return retVal;
	} // end IsObjectiveMet()
}
