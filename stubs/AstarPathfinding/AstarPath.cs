// Stand-in for the A* Pathfinding Project's AstarPath: the scene's grid graph, scanned on demand, that Seekers search.
using System.Collections.Generic;
using Apex.WorldGeometry;
using StandIn.Pathing;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;

	// The scanned graph: a snapshot of the scene's Apex grid.
	private Vector3 _origin;
	private int _sizeX;
	private int _sizeZ;
	private float _cellSize;
	private bool[,] _walkable;

	private void Awake()
	{
		active = this;
	}

	/// <summary>Builds the graph from the scene's Apex grid, its blocked cells too.</summary>
	public void Scan()
	{
		var grid = GridComponent.FirstGrid();
		_origin = grid.origin;
		_sizeX = grid.sizeX;
		_sizeZ = grid.sizeZ;
		_cellSize = grid.cellSize;

		_walkable = new bool[_sizeX, _sizeZ];
		for (int x = 0; x < _sizeX; x++)
		{
			for (int z = 0; z < _sizeZ; z++)
			{
				_walkable[x, z] = grid.GetCell(x, z).walkable;
			}
		}
		Debug.Log("AstarPath: scanned " + (_sizeX * _sizeZ) + " nodes");
	}

	/// <summary>The walkable node nearest the position (off the graph: from the edge node under it); false if none or not scanned.</summary>
	internal bool GetNearest(Vector3 position, out int nodeX, out int nodeZ)
	{
		nodeX = -1;
		nodeZ = -1;
		if (_walkable == null)
		{
			return false;
		}

		int cx = Mathf.Clamp(Mathf.FloorToInt((position.x - _origin.x) / _cellSize), 0, _sizeX - 1);
		int cz = Mathf.Clamp(Mathf.FloorToInt((position.z - _origin.z) / _cellSize), 0, _sizeZ - 1);
		int maxRing = Mathf.Max(_sizeX, _sizeZ);
		for (int ring = 0; ring <= maxRing; ring++)
		{
			// The nearest walkable node of the first ring around (cx, cz) that has one.
			float best = float.MaxValue;
			for (int x = cx - ring; x <= cx + ring; x++)
			{
				for (int z = cz - ring; z <= cz + ring; z++)
				{
					if (Mathf.Max(Mathf.Abs(x - cx), Mathf.Abs(z - cz)) != ring || x < 0 || z < 0 || x >= _sizeX || z >= _sizeZ || !_walkable[x, z])
					{
						continue;
					}
					float distance = (NodePosition(x, z) - position).sqrMagnitude;
					if (distance < best)
					{
						best = distance;
						nodeX = x;
						nodeZ = z;
					}
				}
			}
			if (nodeX >= 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>The node centres from the node nearest start to the node nearest end, or null when there is no route.</summary>
	internal List<Vector3> FindPath(Vector3 start, Vector3 end)
	{
		if (!GetNearest(start, out int startX, out int startZ) || !GetNearest(end, out int endX, out int endZ))
		{
			return null;
		}
		var nodes = AStar.FindPath(_sizeX, _sizeZ, (x, z) => _walkable[x, z], startX, startZ, endX, endZ);
		if (nodes == null)
		{
			return null;
		}
		var points = new List<Vector3>(nodes.Count);
		foreach (var node in nodes)
		{
			points.Add(NodePosition(node.x, node.z));
		}
		return points;
	}

	private Vector3 NodePosition(int x, int z)
	{
		return new Vector3(_origin.x + (x + 0.5f) * _cellSize, _origin.y, _origin.z + (z + 0.5f) * _cellSize);
	}
}
