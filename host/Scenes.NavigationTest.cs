// The navigation test scene: the shortest scene the code's own test components need. The grid, FakePlayer
// on the object tagged Player, PlayerLocatorTest, and one unit whose ManualPathfinderTest feeds its FSMs
// the next point toward the player's last valid cell, with AIPathfinder and TeltaVexEnemy beside it. The unit and
// the FakePlayer each steer for a path, replanned when its destination is blocked.
using UnityEngine;
using Apex.Debugging;
using Apex.Steering.Components;
using Apex.Units;
using Apex.WorldGeometry;

public static partial class Scenes
{
	static void NavigationTest()
	{
		GridComponent grid = Add<GridComponent>(Obj("Grid"));
		grid.origin = new Vector3(-10, 0, -10);
		grid.sizeX = 20;
		grid.sizeZ = 20;
		GameObject player = Obj("FakePlayer", null, "Player");
		Add<FakePlayer>(player).transform.position = new Vector3(4, 0, 4);
		Add<SteerForPathComponent>(player);
		Add<SteerForPathPlayerWhenBlocked>(player);
		Add<PlayerLocatorTest>(Obj("PlayerLocatorTest")).gridComponent = grid;

		GameObject unit = Obj("Unit");
		unit.transform.position = new Vector3(-4.5f, 0, -4.5f);
		Add<UnitComponent>(unit);
		ManualPathfinderTest pathfinder = Add<ManualPathfinderTest>(unit);
		pathfinder.enemyFSM = Add<PlayMakerFSM>(unit);
		pathfinder.walkCompassFSM = Add<PlayMakerFSM>(Obj("WalkCompass", unit));
		pathfinder.manualPathVisualizer = Add<ManualPathVisualizer>(unit);
		Add<AIPathfinder>(unit);
		Add<CharacterController>(unit);
		Add<TeltaVexEnemy>(unit);
		Add<SteerForPathComponent>(unit);
		Add<SteerForPathReplanWhenBlockedTeltaVex>(unit);
	}
}
