/*
 * Checks navigation on the cell grid in three ways: the nearest-walkable-cell search called
 * directly, replanning of blocked destinations in the NavigationTest scene, and the pathfinders,
 * player locator and hostage in a generated mission. Grid tests build a 10 by 10 grid of 1-unit
 * cells from the origin, in which cell (5, 5) is centred at (5.5, 0, 5.5). Scene tests set
 * positions, block grid areas and run game time, then read FSM variables such as NextNavPoint and
 * SearchTimer.
 */
using System.Linq;
using Apex.Common;
using Apex.PathFinding;
using Apex.Steering.Components;
using Apex.Units;
using Apex.WorldGeometry;
using TeltaVex;
using UnityEngine;
using Xunit;

public class NavigationTests
{
	static void Block(Grid grid, params (int x, int z)[] cells)
	{
		foreach (var cell in cells)
			grid.Block(cell.x, cell.z);
	}

	/// <summary>
	/// Blocks the 3 by 3 square of cells x 4..6, z 4..6, including the centre cell (5, 5) itself,
	/// except the listed cells.
	/// </summary>
	static void BlockRing1Except(Grid grid, params (int x, int z)[] open)
	{
		for (int x = 4; x <= 6; x++)
			for (int z = 4; z <= 6; z++)
				if (!open.Contains((x, z)))
					grid.Block(x, z);
	}

	static Vector3 NextNavPoint(PlayMakerFSM fsm)
	{
		return fsm.FsmVariables.GetFsmVector3("NextNavPoint").Value;
	}

	static void MoveTo(Component body, float x, float z)
	{
		body.transform.position = new Vector3(x, 0f, z);
	}

	static void StartMission(MissionType type = MissionType.Elimination)
	{
		TestHost.StartTo(TestHost.NewProfile(), "MainMenu");
		TestHost.LoadMission(type, TerrainType.Base, Resistance.Light);
	}

	static void StartNavigationTest()
	{
		TestHost.StartTo(TestHost.NewProfile(), "MainMenu");
		Application.LoadLevel("NavigationTest");
		TestHost.RunTo("NavigationTest");
	}

	[Fact]
	public void NearestWalkableCellIsTheCellItselfElseTheNearestRingsCellNearestTheReference()
	{
		Grid grid = new Grid(Vector3.zero, 10, 10, 1f);
		Vector3 centre = new Vector3(5.5f, 0f, 5.5f);
		// x -0.5 lies in column -1, off the grid, so the search returns null.
		Assert.Null(grid.GetNearestWalkableCellLOS(new Vector3(-0.5f, 0f, 5f), centre, false, 3, AttributeMask.All));
		Assert.Equal(centre, grid.GetNearestWalkableCellLOS(centre, Vector3.zero, false, 3, AttributeMask.All).position);

		BlockRing1Except(grid);
		// The centre itself is blocked too, so searching one ring out finds nothing.
		Assert.Null(grid.GetNearestWalkableCellLOS(centre, Vector3.zero, false, 1, AttributeMask.All));
		// Ring 2 wins over the ring-3 cell (8, 2) that lies nearer the reference.
		Cell cell = grid.GetNearestWalkableCellLOS(centre, new Vector3(9.5f, 0f, 0.5f), false, 3, AttributeMask.All);
		// From (9.5, 0.5), ring-2 cell (7, 3), centred at (7.5, 3.5), is about 3.6 away. That is
		// nearer than (6, 3) at about 4.2 or (7, 4) at about 4.5.
		Assert.Equal((7, 3), (cell.x, cell.z));
	}

	[Theory]
	[InlineData(false, 6, 6)]
	[InlineData(true, 4, 5)]
	public void WithWalkableFromPositionACellWalledOffFromThePositionIsSkipped(bool requireWalkableFrom, int x, int z)
	{
		Grid grid = new Grid(Vector3.zero, 10, 10, 1f);
		// (6, 6) is walled in; only a diagonal step from (5, 5) would reach it, and its sides are blocked.
		BlockRing1Except(grid, (4, 5), (6, 6));
		Block(grid, (5, 7), (6, 7), (7, 7), (7, 6), (7, 5));
		// The reference (6.5, 6.5) lies in cell (6, 6), so that cell is taken unless it must be
		// walkable from the position. All eight of its neighbours are blocked, which leaves (4,
		// 5), the other open ring-1 cell.
		Cell cell = grid.GetNearestWalkableCellLOS(new Vector3(5.5f, 0f, 5.5f), new Vector3(6.5f, 0f, 6.5f), requireWalkableFrom, 3, AttributeMask.All);
		Assert.Equal((x, z), (cell.x, cell.z));
	}

	[Theory]
	[InlineData("Unit", 3, 4, -1.5f)]
	[InlineData("FakePlayer", 3, 3, 2.5f)]
	[InlineData("Unit", 1, 0, 0f)]
	public void ABlockedDestinationIsReplannedToTheNearestWalkableCellWithinReach(string name, int maxCells, int pathLength, float end)
	{
		StartNavigationTest();
		// The results expect the destination cell (0, 0) and the cells around it to be blocked.
		// The nearest walkable cells are then ring-2 cells such as (-2, -2) at (-1.5, -1.5) and
		// (2, 2) at (2.5, 2.5), so a reach of 3 finds one and a reach of 1 does not.
		Engine.FindObject("Grid").GetComponent<GridComponent>().Block(-0.5f, -0.5f, 1.5f, 1.5f);
		GameObject body = Engine.FindObject(name);
		SteerForPathComponent steerer = body.GetComponent<SteerForPathComponent>();
		SteerForPathResultProcessorComponent processor = body.GetComponent<SteerForPathResultProcessorComponent>();
		// The reach in cells is set through reflection on the processor's public field of that
		// name.
		processor.GetType().GetField("maxCellDistanceForNewDestination").SetValue(processor, maxCells);

		steerer.MoveTo(new Vector3(0.5f, 0f, 0.5f));
		Engine.Run(0.1f);

		// Within reach: a straight diagonal path to the ring-2 cell nearest the body (the Unit
		// stands at -4.5, the FakePlayer at 4);
		// out of reach the blocked result reaches the steerer with no path.
		Assert.Equal(pathLength, steerer.currentPath.count);
		if (pathLength > 0)
			Assert.Equal(new Vector3(end, 0f, end), steerer.currentPath.Last().position);
	}

	[Fact]
	public void ManualPathfinderAimsAtThePlayerThenFeedsTheNextWaypointOfAPathAroundAWall()
	{
		StartMission();
		Enemy enemy = EnemiesManager.instance.GetEnemiesList().First(e => e.gameObject.activeSelf && !e.IsBoss());
		ManualPathfinder pathfinder = enemy.GetCharacter().GetComponent<ManualPathfinder>();
		MoveTo(pathfinder, -7.5f, -9.5f);
		MoveTo(Player.instance.transform.parent, -8f, 6f);
		// A wall across the straight line, open to the west at x -16.
		Engine.FindObject("Grid").GetComponent<GridComponent>().Block(-16f, 0f, 1f, 0f);

		// The first next point is the player's own position. After another 0.85 s it is a cell
		// centre on the path, fed to both FSMs, with the search timer at 0.
		Engine.Run(2.05f);
		Assert.Equal(new Vector3(-8f, 0f, 6f), NextNavPoint(pathfinder.enemyFSM));
		Engine.Run(0.85f);
		Assert.Equal(new Vector3(-8.5f, 0f, -8.5f), NextNavPoint(pathfinder.enemyFSM));
		Assert.Equal(new Vector3(-8.5f, 0f, -8.5f), NextNavPoint(pathfinder.walkCompassFSM));
		Assert.Equal(0f, pathfinder.enemyFSM.FsmVariables.GetFsmFloat("SearchTimer").Value);

		// The player's last cell within a unit of the enemy: the enemy keeps searching there.
		MoveTo(Player.instance.transform.parent, -6.5f, -9.5f);
		Engine.Run(0.9f);
		Assert.Equal(1000f, pathfinder.enemyFSM.FsmVariables.GetFsmFloat("SearchTimer").Value);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void PlayerLocatorStartsAtTheNearestWalkableCellAndKeepsTheLastValidCellOffTheGrid()
	{
		StartMission();
		MoveTo(Player.instance.transform.parent, 10.2f, 3.7f);
		Engine.FindObject("Grid").GetComponent<GridComponent>().Block(10.2f, 3.7f, 10.2f, 3.7f);

		Engine.Run(1.05f);
		// The player's cell (10, 3) is blocked. The nearest walkable cell is (9, 3) at (9.5, 3.5),
		// about 0.73 away, against about 1.3 for (11, 3).
		Assert.Equal(new Vector3(9.5f, 0f, 3.5f), PlayerLocator.instance.GetLastValidPos());
		Assert.False(PlayerLocator.instance.GetIsStandingOnWalkableCell());

		MoveTo(Player.instance.transform.parent, 12.7f, 3.2f);
		Engine.Run(0.15f);
		// On a walkable cell, that cell's centre becomes the last valid position: (12.7, 3.2)
		// gives (12.5, 3.5).
		Assert.Equal(new Vector3(12.5f, 0f, 3.5f), PlayerLocator.instance.GetLastValidPos());
		Assert.True(PlayerLocator.instance.GetIsStandingOnWalkableCell());

		MoveTo(Player.instance.transform.parent, 80f, 3f);
		Engine.Run(0.15f);
		Assert.Equal(new Vector3(12.5f, 0f, 3.5f), PlayerLocator.instance.GetLastValidPos());
		Assert.False(PlayerLocator.instance.GetIsStandingOnWalkableCell());
	}

	[Theory]
	[InlineData(MissionType.Assassination, false)]
	[InlineData(MissionType.Defense, true)]
	public void TeltaVexAIFeedsTheNextNodeAndStopsOnDeathExceptInDefense(MissionType type, bool running)
	{
		StartMission(type);
		// Only an Assassination places the boss; here it stands in the Defense map too.
		Enemy boss = SceneManager.instance.boss.GetComponent<Enemy>();
		boss.gameObject.SetActive(true);
		TeltaVexAI ai = boss.GetCharacter().GetComponent<TeltaVexAI>();

		Engine.Run(1f);
		// The graph node next to the boss's own node, on both graphs.
		Vector3 body = boss.GetCharacter().transform.position;
		Vector3 node = new Vector3(Mathf.Floor(body.x) + 0.5f, 0f, Mathf.Floor(body.z) + 0.5f);
		float step = Vector3.Distance(NextNavPoint(ai.enemyFSM), node);
		// Neighbouring nodes lie 1 away straight or about 1.41 away diagonally, hence the 0.9 to
		// 1.5 window.
		Assert.True(step > 0.9f && step < 1.5f, "step " + step);
		Assert.Equal(NextNavPoint(ai.enemyFSM), NextNavPoint(ai.walkCompassFSM));

		// After the death event, the AI component is expected to stay enabled only in a Defense
		// mission.
		boss.enemyAIFSM.SendEvent("toDie");
		Assert.Equal(running, ai.enabled);
	}

	[Fact]
	public void TheHostageFollowsThePlayerAndStopsBehindTheirFacing()
	{
		StartMission(MissionType.HostageRescue);
		Transform hostage = SceneManager.instance.hostage.transform;
		Transform player = Player.instance.transform;
		MoveTo(player.parent, 10f, 10f);
		// A 90 degree turn about y makes the player's forward +x, so the goal lies 1.1 units
		// toward -x of the player.
		player.Rotate(0f, 90f, 0f);

		Engine.Run(12f);
		// The goal is 1.1 units behind the player; within 0.1 of it the hostage has arrived and stands.
		Vector3 goal = player.position - player.forward * 1.1f;
		Assert.True(Vector3.Distance(hostage.position, goal) <= 0.11f, "hostage at " + hostage.position);
		Vector3 stood = hostage.position;
		Engine.Run(1f);
		Assert.Equal(stood, hostage.position);
	}

	[Fact]
	public void TheTestScenesPathfinderFeedsNextNavPointTowardThePlayersLastValidCell()
	{
		StartNavigationTest();
		ManualPathfinderTest pathfinder = Engine.FindObject("Unit").GetComponent<ManualPathfinderTest>();
		Transform player = FakePlayer.instance.transform;
		MoveTo(player, -3.2f, -3.7f);
		Engine.Run(2.5f);
		// (-3.2, -3.7) is in cell (-4, -4), centred at (-3.5, -3.5), which becomes the next point
		// after 2.5 s.
		Assert.Equal(new Vector3(-3.5f, 0f, -3.5f), NextNavPoint(pathfinder.enemyFSM));

		// The player's cell beside the unit: the next point, and the unit searches there.
		MoveTo(player, -5.2f, -4.3f);
		Engine.Run(1.2f);
		// (-5.2, -4.3) is in cell (-6, -5), centred at (-5.5, -4.5).
		Assert.Equal(new Vector3(-5.5f, 0f, -4.5f), NextNavPoint(pathfinder.walkCompassFSM));
		Assert.Equal(1000f, pathfinder.enemyFSM.FsmVariables.GetFsmFloat("SearchTimer").Value);

		// Off the grid the last valid cell stays the goal.
		MoveTo(player, 40f, 0f);
		Engine.Run(1.2f);
		Assert.Equal(PlayerLocatorTest.instance.GetLastValidPos(), NextNavPoint(pathfinder.enemyFSM));
		Assert.Equal(new Vector3(-5.5f, 0f, -4.5f), NextNavPoint(pathfinder.enemyFSM));
	}
}
