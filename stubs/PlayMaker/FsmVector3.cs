// Stand-in for PlayMaker's FsmVector3: a Vector3 variable of an FSM.
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class FsmVector3
	{
		public Vector3 Value;
	}
}
