// Stand-in for Apex's SteerForPathComponent: takes move orders and requests paths for its unit and runs the results through its processors.
using Apex.Common;
using Apex.PathFinding;
using Apex.Services;
using Apex.Units;
using UnityEngine;

namespace Apex.Steering.Components
{
	public class SteerForPathComponent : MonoBehaviour, INeedPath
	{
		/// <summary>The path of the last result that no processor handled.</summary>
		public Path currentPath { get; private set; }

		public AttributeMask attributes
		{
			get
			{
				var unit = GetComponent<UnitComponent>();
				return unit != null ? unit.attributes : AttributeMask.All;
			}
		}

		/// <summary>An order to move: a path from the unit's position to that point.</summary>
		public void MoveTo(Vector3 position)
		{
			RequestPath(new BasicPathRequest { from = transform.position, to = position });
		}

		/// <summary>Queues the request with this component as the one that gets the result.</summary>
		public void RequestPath(IPathRequest request)
		{
			request.requester = this;
			GameServices.pathService.QueueRequest(request);
		}

		/// <summary>Each enabled processor on the object, in order, may take the result; if none does, its path is kept.</summary>
		public void ConsumePathResult(PathResult result)
		{
			foreach (var processor in GetComponents<SteerForPathResultProcessorComponent>())
			{
				if (processor.enabled && processor.HandleResult(result, this))
				{
					return;
				}
			}
			currentPath = result.path;
		}
	}
}
