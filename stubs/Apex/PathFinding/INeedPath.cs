// Stand-in for Apex's INeedPath: a unit that asks for paths and takes the results.
using Apex.Common;

namespace Apex.PathFinding
{
	public interface INeedPath
	{
		AttributeMask attributes { get; }

		void ConsumePathResult(PathResult result);
	}
}
