using UnityEngine;
using System;

/// <summary>
/// Averages FPS over 0.5 second windows, weighting each frame by timeScale.
/// </summary>
public class FPSCounterBasic : MonoBehaviour
{
	public static FPSCounterBasic instance;

	public UILabel labelFPS;
	public UILabel labelMemory;

	float updateInterval = 0.5f;

	private float accum = 0;
	private float frames = 0;
	private float timeleft;
	float currentFPS;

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

		timeleft = updateInterval;
	}
	
	void Update ()
	{
		// part 1
		timeleft -= Time.deltaTime;
		// Adds 1/deltaTime per frame; for example, 30 frames at 0.0167 s gives about 60 FPS after
		// dividing by frames.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		// part 2
		if( timeleft <= 0.0 )
		{
			// display part
			if (labelFPS != null)
			{
				labelFPS.text = "FPS" + (accum/frames).ToString("f2");
			}

			if (labelMemory != null)
			{
				labelMemory.text = GC.GetTotalMemory(false).ToString();
			}

			currentFPS = accum/frames;

			//  This is the end of each
			//          'updateInterval' period
			//  So, now is the time to reset
			//          the accumulator (accum) and
			//          frame-counting-variables (frames), and to restart
			//          the countdown-timer (that's the 
			//          "timeleft=updateInterval;" below).
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}

	public String GetCurrentFPS(){
		
		// The last full window, as the running one may hold no frames yet.
		return currentFPS.ToString("f2");
	}
}
