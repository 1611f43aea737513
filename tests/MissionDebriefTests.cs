/*
 * Drives the mission debrief by writing the results a mission's end saves into a fresh profile and
 * loading the debrief through its loading scene, then reads the labels back. The tests cover the
 * success and failure layouts, the career hit ratio and marksmanship bands, and what the return
 * button saves: the checkpoint and six five-entry histories with the newest value in front, each
 * joined by colons.
 */
using SIS;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class MissionDebriefTests
{
	static string Text(string name)
	{
		return Engine.FindObject(name).GetComponent<UILabel>().text;
	}

	// Loads the debrief as the mission's game over does, from the main menu of a fresh profile,
	// with the results a mission's end writes; history null means no mission recorded yet.
	static void ToDebrief(string result, string history, int careerShots = 600, int careerHits = 150)
	{
		TestHost.StartTo(TestHost.NewProfile(), "MainMenu");
		DBManager.SetPlayerData("MissionType", new JSONData((int)MissionType.Espionage));
		DBManager.SetPlayerData("Terrain", new JSONData((int)TerrainType.Island));
		DBManager.SetPlayerData("ReputationGain", new JSONData(2));
		DBManager.SetPlayerData("Resistance", new JSONData((int)Resistance.Medium));
		DBManager.SetPlayerData("MissionDuration", new JSONData(150));
		DBManager.SetPlayerData("Reward", new JSONData(900));
		// Saved as a plain string; the debrief shows success only for SUCCESS in capitals, as the
		// Success row below shows.
		DBManager.SetPlayerData("LastResult", result);
		DBManager.SetPlayerData("LastShots", new JSONData(40));
		DBManager.SetPlayerData("LastHits", new JSONData(12));
		DBManager.SetPlayerData("LastKills", new JSONData(5));
		DBManager.SetPlayerData("LastHeadShots", new JSONData(2));
		DBManager.SetPlayerData("LastFormattedPercent", "30.0%");
		DBManager.SetPlayerData("CareerShots", new JSONData(careerShots));
		DBManager.SetPlayerData("CareerHits", new JSONData(careerHits));
		DBManager.SetPlayerData("CareerKills", new JSONData(70));
		DBManager.SetPlayerData("CareerHeadShots", new JSONData(9));
		DBManager.SetPlayerData("NumSuccessfulMissions", new JSONData(7));
		DBManager.SetPlayerData("NumFailedMissions", new JSONData(3));
		DBManager.SetPlayerData("PlayerReputation", new JSONData(11));
		// The same string goes into all six histories, which is why the shots and hits histories
		// also hold FAILURE:SUCCESS.
		if (history != null)
		{
			foreach (string key in new[] { "Last5Results", "Last5Shots", "Last5Hits", "Last5Percent", "Last5Kills", "Last5HeadShots" })
				DBManager.SetPlayerData(key, history);
		}
		Application.LoadLevel("LoadingMissionDebrief");
		TestHost.RunTo("MissionDebrief");
	}

	[Fact]
	public void ShowsTheResultsAndReturnWritesTheHistoryFirst()
	{
		ToDebrief("SUCCESS", "FAILURE:SUCCESS");

		Assert.True(Engine.FindObject("LabelSuccess").activeSelf);
		Assert.False(Engine.FindObject("LabelFailure").activeSelf);
		Assert.Equal(Color.white, Engine.FindObject("LabelMissionType").GetComponent<UILabel>().color);
		Assert.Equal("Espionage", Text("LabelMissionType"));
		Assert.Equal("Island", Text("LabelTerrain"));
		Assert.Equal("2", Text("LabelReputationGain"));
		Assert.Equal("Medium", Text("LabelResistance"));
		// Worked: 150 seconds shows as 2 minutes, the whole minutes of 2.5.
		Assert.Equal("2 Min", Text("LabelMissionDuration"));
		Assert.Equal("$900", Text("LabelReward"));
		Assert.Equal("40", Text("LabelLastShots"));
		Assert.Equal("12", Text("LabelLastHits"));
		Assert.Equal("5", Text("LabelLastKills"));
		Assert.Equal("2", Text("LabelLastHeadShots"));
		Assert.Equal("30.0%", Text("LabelLastPercent"));
		Assert.Equal("600", Text("LabelCareerShots"));
		Assert.Equal("150", Text("LabelCareerHits"));
		Assert.Equal("70", Text("LabelCareerKills"));
		Assert.Equal("9", Text("LabelCareerHeadShots"));
		// Worked: 150 hits from 600 career shots is 25.0%, which lands in the Sharpshooter band.
		Assert.Equal("25.0%", Text("LabelCareerPercent"));
		Assert.Equal("Sharpshooter", Text("LabelMarksmanship"));
		// The career total is 7 successes plus 3 failures.
		Assert.Equal("10", Text("LabelTotalCareerMission"));
		Assert.Equal("7", Text("LabelTotalCareerSuccess"));
		Assert.Equal("3", Text("LabelTotalCareerFailure"));
		Assert.Equal("11", Text("LabelCurrentReputation"));
		// The saved history is split at each colon and shown one entry per line.
		Assert.Equal("FAILURE\nSUCCESS", Text("LabelLast5Results"));

		Commands.Run("click ButtonReturnToMenu");

		Assert.Equal("MissionSuccess", TestHost.Player("LastCheckpoint"));
		Assert.Equal("SUCCESS:FAILURE:SUCCESS", TestHost.Player("Last5Results"));
		// The mission's 40 shots go in front of the history seeded above.
		Assert.Equal("40:FAILURE:SUCCESS", TestHost.Player("Last5Shots"));
		Assert.Equal("12:FAILURE:SUCCESS", TestHost.Player("Last5Hits"));
		Assert.Equal("30.0%:FAILURE:SUCCESS", TestHost.Player("Last5Percent"));
		Assert.Equal("5:FAILURE:SUCCESS", TestHost.Player("Last5Kills"));
		Assert.Equal("2:FAILURE:SUCCESS", TestHost.Player("Last5HeadShots"));
		TestHost.RunTo("MainMenu");
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void FailureShowsTheFailureLabelInRedAndReturnSavesMissionFailure()
	{
		// Success in mixed case counts as a failure, and no history is saved yet.
		ToDebrief("Success", null);

		Assert.False(Engine.FindObject("LabelSuccess").activeSelf);
		Assert.True(Engine.FindObject("LabelFailure").activeSelf);
		foreach (string name in new[] { "LabelMissionType", "LabelTerrain", "LabelReputationGain", "LabelResistance", "LabelMissionDuration", "LabelReward",
			"LabelLastShots", "LabelLastHits", "LabelLastPercent", "LabelLastKills", "LabelLastHeadShots" })
			Assert.Equal(Color.red, Engine.FindObject(name).GetComponent<UILabel>().color);
		Assert.Equal(Color.white, Engine.FindObject("LabelCareerShots").GetComponent<UILabel>().color);
		Assert.False(Engine.FindObject("Last5").activeSelf);

		Commands.Run("click ButtonReturnToMenu");

		Assert.Equal("MissionFailure", TestHost.Player("LastCheckpoint"));
		// The first entry has no separator.
		Assert.Equal("Success", TestHost.Player("Last5Results"));
		Assert.Equal("40", TestHost.Player("Last5Shots"));
	}

	// Rated only past 500 career shots, in bands from the top; the ratio is saved as CareerPercent.
	[Theory]
	[InlineData(0, 0, MarksmanshipRating.Unrated, "0.0%")]
	[InlineData(500, 400, MarksmanshipRating.Unrated, "80.0%")]
	[InlineData(501, 201, MarksmanshipRating.Expert, "40.1%")]
	[InlineData(1000, 250, MarksmanshipRating.Sharpshooter, "25.0%")]
	[InlineData(1000, 150, MarksmanshipRating.Marksman, "15.0%")]
	[InlineData(1000, 149, MarksmanshipRating.Unqualified, "14.9%")]
	public void RatingBandsAndThreshold(int shots, int hits, MarksmanshipRating rating, string percent)
	{
		// Rows: 500 shots stay unrated even at 80%; 201 of 501 is 40.1%, Expert; 25.0% is
		// Sharpshooter; 15.0% is Marksman and 14.9% falls to Unqualified.
		ToDebrief("SUCCESS", null, shots, hits);

		// An unrated player gets an empty label, not the name Unrated.
		Assert.Equal(rating == MarksmanshipRating.Unrated ? "" : rating.ToString(), Text("LabelMarksmanship"));
		Assert.Equal(percent, Text("LabelCareerPercent"));
		Assert.Equal((int)rating, DBManager.GetPlayerData("MarksmanshipRating").AsInt);
		// With no shots the saved ratio is 0 rather than a division by zero.
		Assert.Equal(shots == 0 ? 0f : (float)hits / shots, DBManager.GetPlayerData("CareerPercent").AsFloat);
	}

	// Five kept: the oldest past five is dropped as the new one goes in front.
	[Theory]
	[InlineData("A:B:C:D", "SUCCESS:A:B:C:D")]
	[InlineData("A:B:C:D:E", "SUCCESS:A:B:C:D")]
	public void HistoryKeepsFive(string history, string expected)
	{
		// Four old entries grow to five with SUCCESS in front; five drop E, the oldest, to stay at
		// five.
		ToDebrief("SUCCESS", history);

		Commands.Run("click ButtonReturnToMenu");

		Assert.Equal(expected, TestHost.Player("Last5Results"));
		// The percent history gets the mission's 30.0% where the results history gets SUCCESS.
		Assert.Equal(expected.Replace("SUCCESS", "30.0%"), TestHost.Player("Last5Percent"));
	}
}
