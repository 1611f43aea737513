// Stand-in for Apex's AttributeMask: the bit mask of attributes a unit has (walkability checks take it).
namespace Apex.Common
{
	public struct AttributeMask
	{
		public static readonly AttributeMask All = new AttributeMask(-1);

		public int value;

		public AttributeMask(int value)
		{
			this.value = value;
		}
	}
}
