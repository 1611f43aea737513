// Stand-in for Apex's IPathService: where units queue their path requests.
using Apex.PathFinding;

namespace Apex.Services
{
	public interface IPathService
	{
		void QueueRequest(IPathRequest request);
	}
}
