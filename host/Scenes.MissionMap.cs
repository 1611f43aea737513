// The mission map: MissionManager in GUI mode with its panel, and the missions tagged "Mission".
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the map: MissionManager in GUI mode on the root, its real and fake panels, five
	/// missions and the player rig.
	/// </summary>
	static void MissionMap()
	{
		GameObject root = Obj("MissionMap");
		MissionManager manager = Add<MissionManager>(root);
		manager.isGuiMode = true;
		manager.labelMarksmanship = Label("LabelMarksmanship", root);
		manager.labelPlayer = Label("LabelReputation", root);
		manager.labelCash = Label("LabelCash", root);

		GameObject panel = Obj("MissionPanel", root);
		manager.missionValues = Label("MissionValues", panel);
		manager.labelMessage = Label("LabelMessage", panel, "REPUTATION TOO LOW");
		manager.acceptButton = Button("ButtonAccept", manager.AcceptMission, panel);
		// The fake panel mirrors the real one, but its accept button has no handler.
		GameObject fakePanel = Obj("FakeMissionPanel", root);
		manager.fakeMissionValues = Label("FakeMissionValues", fakePanel);
		manager.fakeLabelMessage = Label("FakeLabelMessage", fakePanel, "REPUTATION TOO LOW");
		manager.fakeAcceptButton = Button("FakeButtonAccept", null, fakePanel);
		Button("ButtonCancel", manager.CancelToMenu, root);
		manager.selectionFXPrefab = Obj("SelectionFX", root);

		// Two newbie missions first, then one of each terrain.
		bool[] newbie = { true, true, false, false, false };
		// Index i pairs newbie[i] with terrain[i]: Mission1 is a newbie TrainingCamp mission,
		// Mission3 a regular Base one.
		TerrainType[] terrain = { TerrainType.TrainingCamp, TerrainType.Base, TerrainType.Base, TerrainType.Village, TerrainType.Island };
		for (int i = 0; i < newbie.Length; i++)
		{
			// Each mission is a button with no handler, tagged Mission and placed one unit further
			// along x than the last.
			GameObject mission = Button("Mission" + (i + 1), null, root).gameObject;
			mission.tag = "Mission";
			mission.transform.position = new Vector3(i, 0, 0);
			Mission m = Add<Mission>(mission);
			m.isNewbieMission = newbie[i];
			m.terrainType = terrain[i];
			Add<MissionSelector>(mission);
			Add<UISprite>(Obj("Mission" + (i + 1) + "Background", mission));
		}

		PlayerRig();
	}
}
