// The MissionDebrief scene: the last mission's results, career stats, rating and last-5 history,
// and the way back to the menu.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the scene the MissionDebrief component reads: one root holding the component, with
	/// every label it writes wired to a field, so `show` can list them by name.
	/// </summary>
	static void MissionDebrief()
	{
		GameObject root = Obj("MissionDebrief");
		MissionDebrief debrief = Add<MissionDebrief>(root);
		debrief.labelMissionType = Label("LabelMissionType", root);
		debrief.labelTerrain = Label("LabelTerrain", root);
		debrief.labelReputationGain = Label("LabelReputationGain", root);
		debrief.labelResistance = Label("LabelResistance", root);
		debrief.labelMissionDuration = Label("LabelMissionDuration", root);
		debrief.labelReward = Label("LabelReward", root);
		// Success and failure are the only labels here built with their text set; Show skips any
		// label whose text is empty.
		debrief.labelSuccess = Label("LabelSuccess", root, "MISSION SUCCESS");
		debrief.labelFailure = Label("LabelFailure", root, "MISSION FAILURE");

		// Figures for the last mission alone; the career block below has the same five stats plus
		// marksmanship.
		debrief.labelLastShots = Label("LabelLastShots", root);
		debrief.labelLastHits = Label("LabelLastHits", root);
		debrief.labelLastPercent = Label("LabelLastPercent", root);
		debrief.labelLastKills = Label("LabelLastKills", root);
		debrief.labelLastHeadShots = Label("LabelLastHeadShots", root);

		debrief.labelCareerShots = Label("LabelCareerShots", root);
		debrief.labelCareerHits = Label("LabelCareerHits", root);
		debrief.labelCareerPercent = Label("LabelCareerPercent", root);
		debrief.labelCareerKills = Label("LabelCareerKills", root);
		debrief.labelCareerHeadShots = Label("LabelCareerHeadShots", root);
		debrief.labelMarksmanship = Label("LabelMarksmanship", root);

		// Career mission totals and reputation, children of the root like the stat labels above.
		debrief.labelTotalCareerMission = Label("LabelTotalCareerMission", root);
		debrief.labelTotalCareerSuccess = Label("LabelTotalCareerSuccess", root);
		debrief.labelTotalCareerFailure = Label("LabelTotalCareerFailure", root);
		debrief.labelCurrentReputation = Label("LabelCurrentReputation", root);

		// The last-5 labels sit under one object held in last5GameObject, so deactivating it hides
		// the whole group, since Show skips objects not active in the hierarchy.
		GameObject last5 = Obj("Last5", root);
		debrief.last5GameObject = last5;
		debrief.labelLast5Results = Label("LabelLast5Results", last5);
		debrief.labelLast5Shots = Label("LabelLast5Shots", last5);
		debrief.labelLast5Hits = Label("LabelLast5Hits", last5);
		debrief.labelLast5Percent = Label("LabelLast5Percent", last5);
		debrief.labelLast5Kills = Label("LabelLast5Kills", last5);
		debrief.labelLast5HeadShots = Label("LabelLast5HeadShots", last5);

		// `click ButtonReturnToMenu` reaches ReturnToMenu through the button's onClick.
		Button("ButtonReturnToMenu", debrief.ReturnToMenu, root);

		// Not in GUI mode: the debrief only reads the saved mission through it.
		Add<MissionManager>(Obj("MissionManager"));
	}
}
