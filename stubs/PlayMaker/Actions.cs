// Empty stand-in for PlayMaker's HutongGames.PlayMaker.Actions namespace (imported by src, no type used).
namespace HutongGames.PlayMaker.Actions
{
	internal class ActionsPlaceholder
	{
	}
}
