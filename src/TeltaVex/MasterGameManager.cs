using UnityEngine;
using Prime31;
using System.Collections.Generic;
using I2.Loc;


namespace TeltaVex
{
	/// <summary>
	/// Persistent singleton that derives the GameType from the enum name of gameName.
	/// </summary>
	public class MasterGameManager : MonoBehaviour {
	
		public static MasterGameManager instance;
		
		
		
		/// <summary>The game name that will determine the GameType used in this game..
		/// If you are adding a game you need to add the proper game name.
		/// The part after the first underscore determines what GameType to apply to this game.
		/// For example: unit_test has no known type part so it will be ShooterThirdPerson by default.
		/// If you were to make a Third Person RPG game, the GameName would be rpg_RTP.</summary>
		/// 
		public GameName gameName;
		
		
		
		
		
		
		
		// IAP
		public string NO_ADS;
		
		
		
		
		
		// Game Type
		private GameType gameType;
		
		
		
		
		
	
		
		
		private static Dictionary<string, int> ln;

		/// <summary>
		/// Only the first instance survives scene loads and runs Init and DetermineGameType; later
		/// copies destroy themselves, so the game type is fixed once per run.
		/// </summary>
		void Awake ()
		{
			if (instance == null)
			{
				instance = this;
				DontDestroyOnLoad(instance.gameObject);
				Init();
				
				
				DetermineGameType();
			}
			else
			{
				Destroy(gameObject);
			}
		}
		
		
		
		void Init()
		{
			NO_ADS = "no_ads";
			

		}
		
		void DetermineGameType ()
		{
			// Only the part after the first underscore is used, e.g. "rpg_RTP" gives "RTP" and so
			// RPGThirdPerson.
			string[] splitGameNameArray = gameName.ToString().Split('_');
			
			// A name with no underscore skips the switch and leaves gameType at the enum's default
			// value, not through the ShooterThirdPerson default case.
			if (splitGameNameArray.Length > 1)
			{
				switch (splitGameNameArray[1])
				{
					case "SFP":// Single FirstPerson
						gameType = GameType.ShooterFirstPerson;
					break;
						
					case "STP":// Single ThirdPerson
						gameType = GameType.ShooterThirdPerson;
					break;
						
					case "STD":// Single TopDown
						gameType = GameType.ShooterTopDown;
					break;
						
					case "SP":// Single Platformer
						gameType = GameType.ShooterPlatformer;
					break;
						
						
						
						
					case "RFP":// RPG FirstPerson
						gameType = GameType.RPGFirstPerson;
					break;
						
					case "RTP":// RPG ThirdPerson
						gameType = GameType.RPGThirdPerson;
					break;
						
					case "RTD":// RPG TopDown
						gameType = GameType.RPGTopDown;
					break;
						
					case "RP":// RPG Platformer
						gameType = GameType.RPGPlatformer;
					break;
						
					
					default:// unit_test and unspecified are 3rd person by default
						gameType = GameType.ShooterThirdPerson;
					break;
				}
			}
			
			
			
			Debug.Log("GameType is: " + gameType.ToString());
		}
		
		public GameType GetGameType ()
		{
			return gameType;
		}
		
		public GameName GetGameName ()
		{
			return gameName;
		}
		
	}
}
