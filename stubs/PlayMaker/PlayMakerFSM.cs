// Stand-in for PlayMaker's PlayMakerFSM: the component holding an FSM, its variables and the events sent to it.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	// The enabled FSMs on active objects, the ones a broadcast reaches.
	static readonly List<PlayMakerFSM> live = new List<PlayMakerFSM>();

	Fsm fsm;

	public Fsm Fsm
	{
		get
		{
			// A copy made by Instantiate gets a machine of its own.
			if (fsm == null || fsm.Owner != this)
				fsm = new Fsm { Owner = this };
			return fsm;
		}
	}

	public FsmVariables FsmVariables { get { return Fsm.Variables; } }

	// For the host: what the graph does when eventName arrives.
	public void On(string eventName, Action action)
	{
		Fsm.On(eventName, action);
	}

	// For the host: the graph reached its end.
	public void Finish()
	{
		Fsm.Finish();
	}

	public void SendEvent(string eventName)
	{
		Fsm.Event(eventName);
	}

	public static void BroadcastEvent(string eventName)
	{
		foreach (PlayMakerFSM f in live.ToArray())
		{
			if (f != null && f.enabled && f.gameObject.activeInHierarchy)
				f.SendEvent(eventName);
		}
	}

	void OnEnable()
	{
		if (!live.Contains(this))
			live.Add(this);
	}

	void OnDisable()
	{
		live.Remove(this);
	}
}
