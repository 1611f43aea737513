/*
 * Abstract base for mission objectives; Awake starts a clock that IsObjectiveOnTime compares with
 * timeLimit, which defaults to 300 seconds.
 */
using UnityEngine;

public abstract class Objective : MonoBehaviour
{
	protected float timeLimit;
	private float timerStart;
	
	public abstract bool IsObjectiveMet();

	protected virtual void Awake(){
		timeLimit = 300f;
		timerStart = Time.time;
	} // end Awake()
	
	public virtual void SetObjective(){
	} // end SetObjective()

	protected bool IsObjectiveOnTime()
	{
		bool retVal = true;

		// A limit of 0 or less never expires.
		if (timeLimit > 0 && (Time.time - timerStart) > timeLimit) {
			retVal = false;
		}

		return retVal;
	} // end IsObjectiveOnTime()
}
