// Stand-in for Apex's IPortalNode: a path entry that links two grids (this stand-in makes none).
using Apex.Common;

namespace Apex.WorldGeometry
{
	public interface IPortalNode : IPositioned
	{
	}
}
