// Stand-in for Apex's RequestType: the kind of path request (the game only sets Normal).
namespace Apex.PathFinding
{
	public enum RequestType
	{
		Normal
	}
}
