/*
 * Loads the scene named by levelToLoadName as soon as this object starts.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour
{


	public string levelToLoadName;
	
	void Start() {    
		Application.LoadLevel(levelToLoadName);
	}
	
}
