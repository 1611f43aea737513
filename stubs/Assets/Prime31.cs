// Empty stand-in for the Prime31 namespace (imported by src, no type used).
namespace Prime31
{
	internal class Prime31Placeholder
	{
	}
}
