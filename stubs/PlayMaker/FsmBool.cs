// Stand-in for PlayMaker's FsmBool: a bool variable of an FSM.
namespace HutongGames.PlayMaker
{
	public class FsmBool
	{
		public bool Value;
	}
}
