// This game's variants: the part after the first underscore picks the GameType (see MasterGameManager).
namespace TeltaVex
{
	public enum GameName
	{
		unit_test,		// "test" is no known type part: ShooterThirdPerson
		tactical_STP,	// ShooterThirdPerson
		tactical_SFP,	// ShooterFirstPerson
		tactical_STD,	// ShooterTopDown
		rpg_RTP,		// RPGThirdPerson, the example of MasterGameManager's comment
		tactical		// no underscore: the GameType's default
	}
}
