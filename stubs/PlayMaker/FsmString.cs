// Stand-in for PlayMaker's FsmString: a string variable of an FSM.
namespace HutongGames.PlayMaker
{
	public class FsmString
	{
		public string Value;
	}
}
