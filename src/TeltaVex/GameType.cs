// The game types MasterGameManager picks from a GameName.
namespace TeltaVex
{
	public enum GameType
	{
		// First, so a GameName with no underscore (which skips MasterGameManager's switch) is third
		// person too, as unspecified names are.
		ShooterThirdPerson,
		ShooterFirstPerson,
		ShooterTopDown,
		ShooterPlatformer,
		RPGFirstPerson,
		RPGThirdPerson,
		RPGTopDown,
		RPGPlatformer
	}
}
