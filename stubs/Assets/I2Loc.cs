// Empty stand-in for I2 Localization's I2.Loc namespace (imported by src, no type used).
namespace I2.Loc
{
	internal class I2LocPlaceholder
	{
	}
}
