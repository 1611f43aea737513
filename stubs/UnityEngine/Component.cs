// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: a part of a GameObject, and one that can be enabled.

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go != null ? go.transform : null; } }

		public override string name
		{
			get { return go != null ? go.name : base.name; }
			set
			{
				if (go != null)
					go.name = value;
				else
					base.name = value;
			}
		}

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public bool CompareTag(string tag) { return go.tag == tag; }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		public Rigidbody rigidbody { get { return go.rigidbody; } }

		// After Instantiate copied the fields: lets a component stop sharing its own collections with the original.
		internal virtual void AfterClone()
		{
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		// Switching a script calls its OnEnable/OnDisable when its object is active and awake.
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
					return;
				enabledValue = value;
				if (this is MonoBehaviour mb)
					Engine.RefreshBehaviour(mb);
			}
		}
	}
}
