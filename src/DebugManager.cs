/*
 * Shows debug messages on a label and returns to the main menu after clearing singletons. instance
 * is set in Awake and OnEnable only while null, and a duplicate is not destroyed.
 */
using UnityEngine;

public class DebugManager : MonoBehaviour
{

	public static DebugManager instance;

	public UILabel labelDebug;
	
	void OnEnable()
	{
		this.DisplayMessage ("DebugManager OnEnable called");

		if ((instance == null))
		{
			instance = this;
		}
	}	

	void Awake ()
	{
		this.DisplayMessage ("DebugManager Awake called");
		
		if ((instance == null))
		{
			instance = this;
		}
	}


	public void DisplayMessage(string message)
	{
		// Messages build up separated by ". " and are never cleared here.
		labelDebug.text = labelDebug.text + message + ". ";
	}	
	
	public static void CancelToMenu()
	{
	    LeavingSceneCleanup();
	    Application.LoadLevel("LoadingMainMenu");
	}

	private static void LeavingSceneCleanup()
	{
		SingletonClearer.ClearSingletons();
	}
}
