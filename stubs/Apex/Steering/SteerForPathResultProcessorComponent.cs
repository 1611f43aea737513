// Stand-in for Apex's SteerForPathResultProcessorComponent: a handler a SteerForPathComponent offers each path result to.
using Apex.PathFinding;
using UnityEngine;

namespace Apex.Steering.Components
{
	public abstract class SteerForPathResultProcessorComponent : MonoBehaviour
	{
		/// <summary>True when this processor dealt with the result, so later processors and the steerer skip it.</summary>
		public abstract bool HandleResult(PathResult result, SteerForPathComponent steerer);
	}
}
