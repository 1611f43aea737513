// Stand-in for PlayMaker's Fsm: a state machine whose events run the actions the host attached from the scene's graph.
using System;
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		// The PlayMakerFSM this machine belongs to.
		public PlayMakerFSM Owner;
		public bool Finished;
		public string lastEvent;
		// Every event received, in order.
		public List<string> events = new List<string>();

		readonly FsmVariables variables = new FsmVariables();
		readonly Dictionary<string, Action> actions = new Dictionary<string, Action>();

		public FsmVariables Variables { get { return variables; } }

		// Attaches what the graph does when eventName arrives.
		public void On(string eventName, Action action)
		{
			Action current;
			actions.TryGetValue(eventName, out current);
			actions[eventName] = current + action;
		}

		// A finished machine takes no more events until it is started again.
		public void Event(string eventName)
		{
			if (Finished)
				return;
			lastEvent = eventName;
			events.Add(eventName);
			Action action;
			if (actions.TryGetValue(eventName, out action) && action != null)
				action();
			if (eventName == "Finished")
				Finished = true;
		}

		public void Finish()
		{
			Finished = true;
		}

		public void Start()
		{
			Finished = false;
		}
	}
}
