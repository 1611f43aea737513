// Stand-in for Apex's IGrid: the cell lookups the game makes on a grid.
using System.Collections.Generic;
using UnityEngine;

namespace Apex.WorldGeometry
{
	public interface IGrid
	{
		/// <summary>The cell under the position (height ignored), or null off the grid.</summary>
		Cell GetCell(Vector3 position);

		/// <summary>The cells exactly cellDistance cells away from cell (a square ring), those on the grid.</summary>
		IEnumerable<Cell> GetConcentricNeighbours(Cell cell, int cellDistance);
	}
}
