// Stand-in for Apex's GridComponent (and its GridManager lookup): the grid a scene lays over its ground.
using System.Collections.Generic;
using UnityEngine;

namespace Apex.WorldGeometry
{
	public class GridComponent : MonoBehaviour
	{
		private static readonly List<GridComponent> _components = new List<GridComponent>();

		/// <summary>The corner of cell (0, 0) with the lowest x and z.</summary>
		public Vector3 origin;
		public int sizeX = 10;
		public int sizeZ = 10;
		public float cellSize = 1f;

		private Grid _grid;

		/// <summary>Built from the fields on first use (Awake, or an earlier Awake that reads it).</summary>
		public IGrid grid
		{
			get
			{
				if (_grid == null)
				{
					_grid = new Grid(origin, sizeX, sizeZ, cellSize);
				}
				return _grid;
			}
		}

		private void Awake()
		{
			var built = grid;
			// Components destroyed without OnDestroy (an engine reset) are dropped here.
			_components.RemoveAll(component => component == null);
			if (!_components.Contains(this))
			{
				_components.Add(this);
			}
		}

		/// <summary>For the host: blocks every cell from the one under (x1, z1) to the one under (x2, z2), a wall or a building.</summary>
		public void Block(float x1, float z1, float x2, float z2)
		{
			var from = grid.GetCell(new Vector3(Mathf.Min(x1, x2), 0f, Mathf.Min(z1, z2)));
			var to = grid.GetCell(new Vector3(Mathf.Max(x1, x2), 0f, Mathf.Max(z1, z2)));
			for (int x = from.x; x <= to.x; x++)
			{
				for (int z = from.z; z <= to.z; z++)
				{
					_grid.Block(x, z);
				}
			}
		}

		private void OnDestroy()
		{
			_components.Remove(this);
		}

		/// <summary>The grid of a live GridComponent that holds the position, or null.</summary>
		public static IGrid GetGrid(Vector3 position)
		{
			foreach (var component in _components)
			{
				if (component != null && component.grid.GetCell(position) != null)
				{
					return component.grid;
				}
			}
			return null;
		}

		/// <summary>The grid of the first live GridComponent, or null (AstarPath scans it).</summary>
		internal static Grid FirstGrid()
		{
			foreach (var component in _components)
			{
				if (component != null)
				{
					return (Grid)component.grid;
				}
			}
			return null;
		}
	}
}
