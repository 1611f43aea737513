// Stand-in for Apex's Visualizer: a debug drawing that the editor runs from OnDrawGizmos.
using UnityEngine;

namespace Apex.Debugging
{
	public abstract class Visualizer : MonoBehaviour
	{
		/// <summary>Nothing to prepare in the base; subclasses may.</summary>
		protected virtual void Start()
		{
		}

		protected abstract void DrawVisualization();

		// The editor calls this each time it redraws the scene view; the host may send it.
		private void OnDrawGizmos()
		{
			DrawVisualization();
		}
	}
}
