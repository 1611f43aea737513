/*
 * Starts to the main menu under several game names and checks the game type taken from the part
 * after the underscore, and which menu root is switched on, with one error logged when no root
 * fits.
 */
using TeltaVex;
using UnityEngine;
using Xunit;

public class GameTypeTests
{
	/// <summary>
	/// No suffix, or one such as test that names no type, falls back to ShooterThirdPerson.
	/// </summary>
	[Theory]
	[InlineData("tactical_STD", GameType.ShooterTopDown)]
	[InlineData("rpg_RTP", GameType.RPGThirdPerson)]
	[InlineData("tactical", GameType.ShooterThirdPerson)]
	[InlineData("unit_test", GameType.ShooterThirdPerson)]
	public void TheGameTypeComesFromThePartAfterTheUnderscore(string game, GameType type)
	{
		TestHost.StartTo(TestHost.NewProfile(), "MainMenu", 0, game);

		Assert.Equal(type, MasterGameManager.instance.GetGameType());
	}

	// The main menu holds the roots "unit_test" and "tactical".
	[Theory]
	[InlineData("unit_test", "unit_test")]
	[InlineData("tactical_STD", "tactical")]
	[InlineData("rpg_RTP", null)]
	public void TheGameRootIsTheFullNameElseItsFirstPart(string game, string root)
	{
		TestHost.StartTo(TestHost.NewProfile(), "MainMenu", 0, game);

		Assert.Equal(root == "unit_test", Engine.FindObject("unit_test").activeSelf);
		Assert.Equal(root == "tactical", Engine.FindObject("tactical").activeSelf);
		// No root fits: an error.
		Assert.Equal(root == null ? 1 : 0, Debug.errorCount);
	}
}
