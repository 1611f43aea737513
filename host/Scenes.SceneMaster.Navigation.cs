// Enemy navigation in the mission scene: each enemy's body paths to the player over the Apex grid
// (ManualPathfinder; the boss walks the A* graph through TeltaVexAI) and feeds the next point to its
// graphs, which walk the body there once the enemy is alerted.
using UnityEngine;
using Apex.Debugging;
using Apex.Units;
using TeltaVex;

public static partial class Scenes
{
	static void EnemyNavigation(Enemy enemy)
	{
		GameObject body = enemy.character;
		PlayMakerFSM compass = Add<PlayMakerFSM>(Obj("WalkCompass", body));
		if (enemy.isBoss)
		{
			TeltaVexAI ai = Add<TeltaVexAI>(body);
			ai.enemyFSM = enemy.enemyAIFSM;
			ai.walkCompassFSM = compass;
			// The death state stops the AI.
			enemy.enemyAIFSM.On("toDie", ai.DisableAI);
		}
		else
		{
			Add<UnitComponent>(body);
			ManualPathfinder pathfinder = Add<ManualPathfinder>(body);
			pathfinder.enemyFSM = enemy.enemyAIFSM;
			pathfinder.walkCompassFSM = compass;
			pathfinder.manualPathVisualizer = Add<ManualPathVisualizer>(body);
		}
		WalkGraph walk = Add<WalkGraph>(body);
		walk.enemyFSM = enemy.enemyAIFSM;
		walk.walkCompassFSM = compass;
	}
}

// What the enemy's graphs do each frame once it has been alerted and until it dies: the compass turns
// to NextNavPoint (logged when it changes) and the body walks there.
public class WalkGraph : MonoBehaviour
{
	public PlayMakerFSM enemyFSM;
	public PlayMakerFSM walkCompassFSM;
	public float speed = 3f;

	Vector3 heading;

	void Update()
	{
		if (enemyFSM.Fsm.Finished || !enemyFSM.Fsm.events.Contains("Alert"))
			return;
		Vector3 point = walkCompassFSM.FsmVariables.GetFsmVector3("NextNavPoint").Value;
		if (point != heading)
		{
			heading = point;
			Debug.Log(transform.parent.name + " NextNavPoint " + point);
		}
		transform.position = Vector3.MoveTowards(transform.position, point, speed * Time.deltaTime);
	}
}
