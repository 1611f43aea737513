// Stand-in for Apex's PathingStatus: how a path request ended.
namespace Apex.PathFinding
{
	public enum PathingStatus
	{
		Complete,
		StartOutsideGrid,
		EndOutsideGrid,
		DestinationBlocked,
		NoRouteExists
	}
}
