// Stand-in for Apex's IPathRequest: a request to the path service, reusable by result processors.
using Apex.WorldGeometry;
using UnityEngine;

namespace Apex.PathFinding
{
	public interface IPathRequest
	{
		Vector3 from { get; set; }

		Vector3 to { get; set; }

		/// <summary>Who gets the result through ConsumePathResult.</summary>
		INeedPath requester { get; set; }

		RequestType type { get; set; }

		/// <summary>Set by the path service: the grid holding from (null off the grids).</summary>
		IGrid fromGrid { get; set; }

		/// <summary>Set by the path service: the grid holding to (null off the grids).</summary>
		IGrid toGrid { get; set; }

		/// <summary>When false, a start or end off the grids is reached in a straight line.</summary>
		bool preventOffGridNavigation { get; set; }
	}
}
