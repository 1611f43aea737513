// Stand-in for PlayMaker's FsmInt: an int variable of an FSM.
namespace HutongGames.PlayMaker
{
	public class FsmInt
	{
		public int Value;
	}
}
