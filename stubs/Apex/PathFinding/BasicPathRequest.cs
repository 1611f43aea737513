// Stand-in for Apex's BasicPathRequest: the plain path request the game fills in.
using Apex.WorldGeometry;
using UnityEngine;

namespace Apex.PathFinding
{
	public class BasicPathRequest : IPathRequest
	{
		public Vector3 from { get; set; }

		public Vector3 to { get; set; }

		public INeedPath requester { get; set; }

		public RequestType type { get; set; }

		public IGrid fromGrid { get; set; }

		public IGrid toGrid { get; set; }

		public bool preventOffGridNavigation { get; set; }
	}
}
