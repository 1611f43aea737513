// Stand-in for Apex's Cell: one square cell of a grid, with its centre and whether units may stand on it.
using Apex.Common;
using UnityEngine;

namespace Apex.WorldGeometry
{
	public class Cell : IPositioned
	{
		private readonly Grid _grid;

		internal Cell(Grid grid, int x, int z, Vector3 position)
		{
			_grid = grid;
			this.x = x;
			this.z = z;
			this.position = position;
			walkable = true;
		}

		/// <summary>The centre of the cell.</summary>
		public Vector3 position { get; private set; }

		public int x { get; private set; }

		public int z { get; private set; }

		/// <summary>False once the host has blocked the cell (GridComponent.Block).</summary>
		public bool walkable { get; internal set; }

		/// <summary>Cells carry no attributes here, so only the blocked flag decides, whatever the mask.</summary>
		public bool isWalkable(AttributeMask requesterAttributes)
		{
			return walkable;
		}

		/// <summary>
		/// Walkable, and reachable from the other cell over walkable cells of the same grid (the other cell itself
		/// may be blocked: it is where the unit stands). The flat grid has no heights, so reachability is the rule.
		/// </summary>
		public bool isWalkableFrom(Cell neighbour, AttributeMask requesterAttributes)
		{
			return walkable && neighbour != null && neighbour._grid == _grid && _grid.FindCellPath(neighbour, this) != null;
		}
	}
}
