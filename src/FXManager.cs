/*
 * Scene singleton for the launcher exhaust effect: Start caches its ParticleSystem, and
 * ActivateLauncherExhaust moves the effect to a point and replays it.
 */
using UnityEngine;

public class FXManager : MonoBehaviour {

	public static FXManager instance;

	public GameObject launcherExhaustGameObject;
	ParticleSystem launcherExhaustParticleSystem;

	void Awake ()
	{
		if ((instance == null))
		{
			instance = this;
		}
		else
		{
			GameObject.Destroy(gameObject);
		}
	}

	void Start () {

		if(launcherExhaustGameObject != null){
			launcherExhaustParticleSystem = launcherExhaustGameObject.GetComponent<ParticleSystem> ();
		}
	}

	public void SetActiveLauncherExhaust(bool status){

		launcherExhaustGameObject.SetActive(status);
	}

	public void ActivateLauncherExhaust(Vector3 location){

		launcherExhaustParticleSystem.transform.position = location;
		// Stop and Clear remove the previous burst's particles before Play, so the effect starts
		// fresh at the new location.
		launcherExhaustParticleSystem.Stop ();
		launcherExhaustParticleSystem.Clear ();
		launcherExhaustParticleSystem.Play ();
	}

	public bool IsActiveLauncherExhaust(){

		if(launcherExhaustGameObject.activeSelf){
			return true;
		}

		return false;
	}
}
