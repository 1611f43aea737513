// Stand-in for PlayMaker's FsmFloat: a float variable of an FSM.
namespace HutongGames.PlayMaker
{
	public class FsmFloat
	{
		public float Value;
	}
}
