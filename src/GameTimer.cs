/*
 * Scene singleton that counts a mission timer down once per second in a coroutine, updates the UI
 * label on each tick and reports time-up to ObjectivesManager.
 */
using UnityEngine;
using System.Collections;

public class GameTimer : MonoBehaviour {

	public static GameTimer instance;

	bool isRunning_CoTimer;
	float timer;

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

	public void StartTimer(float timeLength){
		
		//Do not start a new timer if there is still a running coroutine
		if(!isRunning_CoTimer){
			// A StartTimer call made while a countdown is running is ignored, and the new length
			// is lost.
			StartCoroutine(CoTimer(timeLength));
		}
	}

	void OnDisable(){

		//Current timer does not stop if running
		isRunning_CoTimer = false;
	}

	IEnumerator CoTimer(float timeLength){
		
		isRunning_CoTimer = true;
		
		timer = timeLength;
		
		// Time is taken off only while the game is not over and the player is alive, but the
		// one-second wait still runs in either case.
		while(timer > 0){

			if(!SceneManager.instance.IsGameOver() && Player.instance.IsAlive()){

				timer = (timer-1);

				//Show on GameTimer, if game not over
				if(!SceneManager.instance.IsGameOver()){
					UIManager.instance.SetLabelTimer(GetFormattedTimeRemaining());
				}
			}

			yield return new WaitForSeconds (1.0f);
		}
		isRunning_CoTimer = false;

		// OnTimeUp fires only if the countdown ran out during play, not after game over or the
		// player's death.
		if(!SceneManager.instance.IsGameOver() && Player.instance.IsAlive()){
			ObjectivesManager.instance.OnTimeUp();
		}
	}
	
	public float GetTimeRemaining(){
		
		return timer;
	}

	public string GetFormattedTimeRemaining(){

		// Example: timer 125 gives 2 minutes and 5 seconds, shown as "2:05" because seconds under
		// 10 get a leading zero.
		string minuteString = ((int)(timer/60)).ToString();
		int secondInt = ((((int)timer)%60));
		string secondString = secondInt.ToString();
		if(secondInt < 10){
			secondString = "0" + secondString;
		}

		return minuteString +":"+ secondString;
	}
}
