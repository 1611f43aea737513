// Stand-in for Apex's path service: answers each queued request on the next frame, by A* over the grid cells.
using System.Collections.Generic;
using Apex.Common;
using Apex.PathFinding;
using Apex.WorldGeometry;
using UnityEngine;

namespace Apex.Services
{
	public class PathService : IPathService
	{
		private PathServiceRunner _runner;

		/// <summary>The result goes to request.requester.ConsumePathResult in the next frame's Update.</summary>
		public void QueueRequest(IPathRequest request)
		{
			if (_runner == null)
			{
				var runnerObject = new GameObject("Apex PathService");
				Object.DontDestroyOnLoad(runnerObject);
				_runner = runnerObject.AddComponent<PathServiceRunner>();
			}
			_runner.Queue(request);
		}

		internal static PathResult Process(IPathRequest request)
		{
			var fromGrid = GridComponent.GetGrid(request.from) as Grid;
			var toGrid = GridComponent.GetGrid(request.to) as Grid;
			request.fromGrid = fromGrid;
			request.toGrid = toGrid;

			if (fromGrid == null || toGrid == null)
			{
				if (request.preventOffGridNavigation)
				{
					return new PathResult(fromGrid == null ? PathingStatus.StartOutsideGrid : PathingStatus.EndOutsideGrid, new Path(), request);
				}
				// Off-grid navigation allowed: a straight move from start to end.
				return new PathResult(PathingStatus.Complete, new Path(new IPositioned[] { new Waypoint(request.from), new Waypoint(request.to) }), request);
			}

			if (fromGrid != toGrid)
			{
				// Grids are not linked by portals in this stand-in.
				return new PathResult(PathingStatus.NoRouteExists, new Path(), request);
			}

			var goal = toGrid.GetCell(request.to);
			if (!goal.isWalkable(request.requester.attributes))
			{
				return new PathResult(PathingStatus.DestinationBlocked, new Path(), request);
			}

			var cells = fromGrid.FindCellPath(fromGrid.GetCell(request.from), goal);
			if (cells == null)
			{
				return new PathResult(PathingStatus.NoRouteExists, new Path(), request);
			}
			return new PathResult(PathingStatus.Complete, new Path(cells), request);
		}
	}

	/// <summary>Hidden object that gives the path service its frames.</summary>
	internal class PathServiceRunner : MonoBehaviour
	{
		private readonly List<IPathRequest> _requests = new List<IPathRequest>();
		private readonly List<int> _frames = new List<int>();

		internal void Queue(IPathRequest request)
		{
			_requests.Add(request);
			_frames.Add(Time.frameCount);
		}

		private void Update()
		{
			// Only requests from earlier frames; those queued while handing out results wait for the next frame.
			var due = new List<IPathRequest>();
			for (int i = 0; i < _requests.Count; i++)
			{
				if (_frames[i] < Time.frameCount)
				{
					due.Add(_requests[i]);
					_requests.RemoveAt(i);
					_frames.RemoveAt(i);
					i--;
				}
			}

			foreach (var request in due)
			{
				var requester = request.requester;
				// Nobody to answer, or a requester whose object has been destroyed.
				if (requester == null || (requester is Object unityObject && unityObject == null))
				{
					continue;
				}
				requester.ConsumePathResult(PathService.Process(request));
			}
		}
	}
}
