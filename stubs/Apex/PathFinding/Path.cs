// Stand-in for Apex's Path: the positions of a found path, read from the front (entry 0 is the start).
using System.Collections;
using System.Collections.Generic;
using Apex.Common;
using UnityEngine;

namespace Apex.PathFinding
{
	public class Path : IEnumerable<IPositioned>
	{
		private readonly List<IPositioned> _points;

		public Path()
		{
			_points = new List<IPositioned>();
		}

		public Path(IEnumerable<IPositioned> points)
		{
			_points = new List<IPositioned>(points);
		}

		public int count
		{
			get { return _points.Count; }
		}

		/// <summary>The front entry, not removed.</summary>
		public IPositioned Peek()
		{
			return _points[0];
		}

		/// <summary>The entry index places from the front (0 is the front), not removed.</summary>
		public IPositioned PeekFront(int index)
		{
			return _points[index];
		}

		public IEnumerator<IPositioned> GetEnumerator()
		{
			return _points.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>A path entry off any grid (a start or end outside the grids).</summary>
	internal class Waypoint : IPositioned
	{
		public Waypoint(Vector3 position)
		{
			this.position = position;
		}

		public Vector3 position { get; private set; }
	}
}
