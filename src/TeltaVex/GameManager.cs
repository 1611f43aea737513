/*
 * Singleton that activates the one gameRoots object named after the current game from
 * MasterGameManager, falling back to shorter underscore prefixes when the full name matches
 * nothing.
 */
using UnityEngine;

namespace TeltaVex
{
	public class GameManager : MonoBehaviour {

			// singleton
		public static GameManager instance;

		public GameObject[] gameRoots;

		void Awake()
		{ 
				if(instance==null) {
						instance = this;
						ActivateGameRoot();
						}
				else Destroy( this.gameObject );
		}

		// returns true if a gameRoot is found with this name
		bool ActivateGameRootByName(string gameRootName)
		{
				bool isMatch = false;
					Debug.Log("Looking to activate game root " + gameRootName );
				for(int i=0; i < gameRoots.Length; i++)
				{
					// Stops at the first root with this exact, case-sensitive name.
					if(gameRoots[i].name.Equals(gameRootName))
						{
							gameRoots[i].SetActive(true);
						isMatch = true;
							break; 
						}
				}
				return isMatch;
		}

		// returns true if gameRoot was activated
		bool ActivateGameRoot()
		{
				bool isGameRootFound = false;

			string fullGameName = MasterGameManager.instance.GetGameName().ToString();
			isGameRootFound = ActivateGameRootByName(fullGameName);
				if(!isGameRootFound)
				{
					// A name "A_B_C" tries "A_B_C", then "A_B", then "A", while a name without an
					// underscore gets only the full-name try; roots that don't match keep their
					// current active state.
					string[] subString = fullGameName.Split('_');

					if(subString.Length > 1)
					{
					isGameRootFound = ActivateGameRootByName(subString[0] + "_" + subString[1]);
						if(!isGameRootFound) isGameRootFound = ActivateGameRootByName(subString[0]);
					}
				}

					if(!isGameRootFound) Debug.LogError("No Game Root found");

				return isGameRootFound;
		}
	}
}
