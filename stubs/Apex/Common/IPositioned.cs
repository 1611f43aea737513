// Stand-in for Apex's IPositioned: anything with a world position (path entries, cells).
using UnityEngine;

namespace Apex.Common
{
	public interface IPositioned
	{
		Vector3 position { get; }
	}
}
