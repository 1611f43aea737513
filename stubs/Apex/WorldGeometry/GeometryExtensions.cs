// Stand-in for Apex's GeometryExtensions: the nearest walkable cell around a position.
using Apex.Common;
using UnityEngine;

namespace Apex.WorldGeometry
{
	public static class GeometryExtensions
	{
		/// <summary>
		/// The cell under position if walkable, else the walkable cell nearest to reference in the first ring
		/// (up to maxCellDistance) that has any; null off the grid or when none is found. The game's
		/// GeometryExtensionsTeltaVex.GetNearestWalkableCellLOS is its copy of this search, so this calls it.
		/// </summary>
		public static Cell GetNearestWalkableCell(this IGrid grid, Vector3 position, Vector3 reference, bool requireWalkableFromPosition, int maxCellDistance, AttributeMask requesterAttributes)
		{
			return GeometryExtensionsTeltaVex.GetNearestWalkableCellLOS(grid, position, reference, requireWalkableFromPosition, maxCellDistance, requesterAttributes);
		}
	}
}
