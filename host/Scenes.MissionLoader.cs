// The MissionLoader scene: the saved mission's values, briefing, last-5 history and a quote while
// the mission loads.
using UnityEngine;

public static partial class Scenes
{
	static void MissionLoader()
	{
		GameObject root = Obj("MissionLoader");
		MissionLoader loader = Add<MissionLoader>(root);
		loader.labelMissionType = Label("LabelMissionType", root);
		loader.labelTerrain = Label("LabelTerrain", root);
		loader.labelReputationGain = Label("LabelReputationGain", root);
		loader.labelResistance = Label("LabelResistance", root);
		loader.labelMissionDuration = Label("LabelMissionDuration", root);
		loader.labelReward = Label("LabelReward", root);
		loader.labelBriefing = Label("LabelBriefing", root);

		GameObject last5 = Obj("Last5", root);
		loader.last5GameObject = last5;
		loader.labelLast5Results = Label("LabelLast5Results", last5);
		loader.labelLast5Shots = Label("LabelLast5Shots", last5);
		loader.labelLast5Hits = Label("LabelLast5Hits", last5);
		loader.labelLast5Percent = Label("LabelLast5Percent", last5);
		loader.labelLast5Kills = Label("LabelLast5Kills", last5);
		loader.labelLast5HeadShots = Label("LabelLast5HeadShots", last5);

		loader.labelQuote = Label("LabelQuote", root);

		// Not in GUI mode: the loader only reads the saved mission through it.
		Add<MissionManager>(Obj("MissionManager"));
	}
}
