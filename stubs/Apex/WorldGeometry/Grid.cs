// Stand-in for Apex's grid: square cells on the XZ plane, each walkable until the host blocks it.
using System.Collections.Generic;
using Apex.Common;
using StandIn.Pathing;
using UnityEngine;

namespace Apex.WorldGeometry
{
	public class Grid : IGrid
	{
		private readonly Cell[,] _cells;

		/// <summary>origin is the corner of cell (0, 0) with the lowest x and z; cells run along +x and +z.</summary>
		public Grid(Vector3 origin, int sizeX, int sizeZ, float cellSize)
		{
			this.origin = origin;
			this.sizeX = sizeX;
			this.sizeZ = sizeZ;
			this.cellSize = cellSize;
			_cells = new Cell[sizeX, sizeZ];
			for (int x = 0; x < sizeX; x++)
			{
				for (int z = 0; z < sizeZ; z++)
				{
					var centre = new Vector3(origin.x + (x + 0.5f) * cellSize, origin.y, origin.z + (z + 0.5f) * cellSize);
					_cells[x, z] = new Cell(this, x, z, centre);
				}
			}
		}

		public Vector3 origin { get; private set; }

		public int sizeX { get; private set; }

		public int sizeZ { get; private set; }

		public float cellSize { get; private set; }

		/// <summary>Marks cell (x, z) as not walkable (the host does, through GridComponent.Block).</summary>
		public void Block(int x, int z)
		{
			_cells[x, z].walkable = false;
		}

		public Cell GetCell(Vector3 position)
		{
			int x = Mathf.FloorToInt((position.x - origin.x) / cellSize);
			int z = Mathf.FloorToInt((position.z - origin.z) / cellSize);
			return GetCell(x, z);
		}

		internal Cell GetCell(int x, int z)
		{
			if (x < 0 || z < 0 || x >= sizeX || z >= sizeZ)
			{
				return null;
			}
			return _cells[x, z];
		}

		public IEnumerable<Cell> GetConcentricNeighbours(Cell cell, int cellDistance)
		{
			var ring = new List<Cell>();
			for (int dz = -cellDistance; dz <= cellDistance; dz++)
			{
				for (int dx = -cellDistance; dx <= cellDistance; dx++)
				{
					if (Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dz)) != cellDistance)
					{
						continue;
					}
					var neighbour = GetCell(cell.x + dx, cell.z + dz);
					if (neighbour != null)
					{
						ring.Add(neighbour);
					}
				}
			}
			return ring;
		}

		/// <summary>The cells from one cell to another over walkable cells (shared A*), or null when there is no route.</summary>
		internal List<IPositioned> FindCellPath(Cell from, Cell to)
		{
			var steps = AStar.FindPath(sizeX, sizeZ, (x, z) => _cells[x, z].walkable, from.x, from.z, to.x, to.z);
			if (steps == null)
			{
				return null;
			}
			var cells = new List<IPositioned>(steps.Count);
			foreach (var step in steps)
			{
				cells.Add(_cells[step.x, step.z]);
			}
			return cells;
		}
	}
}
