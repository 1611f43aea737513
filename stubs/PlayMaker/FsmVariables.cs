// Stand-in for PlayMaker's FsmVariables: an FSM's named variables, made on first ask so the graph's variables always hold values.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	public class FsmVariables
	{
		readonly Dictionary<string, FsmFloat> floats = new Dictionary<string, FsmFloat>();
		readonly Dictionary<string, FsmVector3> vector3s = new Dictionary<string, FsmVector3>();

		public FsmFloat GetFsmFloat(string name) { return Get(floats, name); }
		public FsmVector3 GetFsmVector3(string name) { return Get(vector3s, name); }

		static T Get<T>(Dictionary<string, T> variables, string name) where T : new()
		{
			T variable;
			if (!variables.TryGetValue(name, out variable))
			{
				variable = new T();
				variables[name] = variable;
			}
			return variable;
		}
	}
}
