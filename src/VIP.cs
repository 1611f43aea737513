/*
 * Tracks the hostage's state. It is alive from each enable until ProcessKilled, and only its first
 * identification orders exfiltration. Death is reported to SceneManager once, and sounds play on
 * the character object.
 */
using UnityEngine;

public class VIP : MonoBehaviour 
{
	//***************************************
	//	FIELDS
	//***************************************
	public GameObject character;
	
	private bool isAlive = false;
	private bool isFound;

	private float maxHitPoints = 2;
	
	void OnEnable()
	{
		isAlive = true;
	}
	
	//***************************************
	//	HIT POINTS
	//***************************************	
	public float GetMaxHitPoints()
	{
		return maxHitPoints;	
	}
	
	public void SetMaxHitPoints(float max)
	{
		maxHitPoints = max;	
	}
	
	public void RaiseMaxHitPoints(float addAmount)
	{
		maxHitPoints += addAmount;	
	}
	
	//***************************************
	//	NOTIFICATIONS
	//***************************************
	public void VIPIdentified()
	{
		// Only the first identification counts. The exfil order waits the same 3.5 s that the
		// found message is shown, then replaces it. A reputation of 10 or lower adds the smoke
		// note.
		if(!isFound) {
			isFound = true;
			SceneManager.instance.DisplayMessage("Hostage found", 3.5f);
			string exfilMessage = "Get hostage to the Extraction Point";
			if (Player.instance.GetPlayerReputation() <= 10) {
				exfilMessage = "Get hostage to the Extraction Point [blue smoke popped]";
			}
			SceneManager.instance.OrderExfil(3.5f,exfilMessage);
		}
	}
	
	public void PlayHelpSound()
	{
		AudioManager.PlaySoundOnGameObject("helpMe", character.gameObject);
	}

	public void Hit()
	{
		if(isAlive) {
			PlaySound("enemyHit");
		}
	}
	
	public void ProcessKilled()
	{
		// The isAlive guard makes sure the death sound and the report to SceneManager happen only
		// once.
		if(isAlive) {		
			PlaySound("headShot");
			isAlive= false;
			SceneManager.instance.ReportVIPKilled();
		}
	}
	
	public bool IsAlive()
	{
		return isAlive;	
	}
	
	public void PlaySound(string soundName)
	{
		AudioManager.PlaySoundOnGameObject(soundName, character);
	}
}
