// Stand-in for the UniRate rating prompt: counts the events the game logs toward asking for a rating.
using UnityEngine;

public class UniRate
{
	static UniRate instance;

	public int eventCount;

	public static UniRate Instance
	{
		get
		{
			if (instance == null)
				instance = new UniRate();
			return instance;
		}
	}

	public void LogEvent(bool canPromptForRating)
	{
		eventCount++;
		Debug.Log("UniRate: event logged");
	}
}
