// The mission's targets as their objectives need them: the boss with its AssassinationObjective and the
// hostage with its own (it follows the player), each off until the generator places it as the mission's exit; and the graph a
// prefab's copies carry.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void MissionTargets(SceneManager scene)
	{
		Add<AssassinationObjective>(scene.boss);
		scene.boss.SetActive(false);
		// The hostage is kept alive and is the one extracted: its exfil objective is the primary one.
		Add<KeepAliveObjective>(scene.hostage);
		Add<ExfilObjective>(scene.hostage);
		Add<CapsuleCollider>(scene.hostage);
		// The hostage follows the player, staying behind them.
		Add<SteerToFollowComponent>(scene.hostage);
		scene.hostage.SetActive(false);
	}

	// A prefab's FSM graph: each copy attaches the graph's calls to its own FSM when it wakes.
	class FsmGraph : MonoBehaviour
	{
		public Action<GameObject> attach;

		void Awake()
		{
			attach(gameObject);
		}
	}
}
