// Stand-in for Apex's GameServices: the game-wide services, here the path service.
namespace Apex.Services
{
	public static class GameServices
	{
		public static IPathService pathService { get; } = new PathService();
	}
}
