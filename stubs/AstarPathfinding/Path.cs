// Stand-in for the A* Pathfinding Project's Path and ABPath: a searched path's points, error flag and claims.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);

	public abstract class Path
	{
		/// <summary>The points from start to end; empty when the search failed.</summary>
		public List<Vector3> vectorPath = new List<Vector3>();
		public bool error;

		private readonly List<object> _claimers = new List<object>();

		/// <summary>Marks the path failed, so whoever receives it ignores it.</summary>
		public void Error()
		{
			error = true;
		}

		/// <summary>The holder keeps the path until it calls Release.</summary>
		public void Claim(object holder)
		{
			_claimers.Add(holder);
		}

		/// <summary>Drops the holder's claim; with no claims left the path is recycled (its points cleared).</summary>
		public void Release(object holder)
		{
			if (!_claimers.Remove(holder))
			{
				Debug.LogError("Path released by an object that had not claimed it: " + holder);
				return;
			}
			if (_claimers.Count == 0)
			{
				vectorPath.Clear();
			}
		}
	}

	/// <summary>A path from one point to another.</summary>
	public class ABPath : Path
	{
		public Vector3 startPoint;
		public Vector3 endPoint;

		public ABPath(Vector3 start, Vector3 end)
		{
			startPoint = start;
			endPoint = end;
		}
	}
}
