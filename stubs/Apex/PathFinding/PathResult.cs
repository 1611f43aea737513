// Stand-in for Apex's PathResult: what the path service hands a requester (status, path, the request).
namespace Apex.PathFinding
{
	public class PathResult
	{
		public PathResult(PathingStatus status, Path path, IPathRequest originalRequest)
		{
			this.status = status;
			this.path = path;
			this.originalRequest = originalRequest;
		}

		public PathingStatus status { get; private set; }

		/// <summary>Never null: empty unless status is Complete.</summary>
		public Path path { get; private set; }

		public IPathRequest originalRequest { get; private set; }
	}
}
