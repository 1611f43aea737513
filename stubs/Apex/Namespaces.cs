// Stand-in for the Apex namespaces that PlayerLocator imports but takes nothing from.
namespace Apex.Analysis
{
	internal static class AnalysisPlaceholder
	{
	}
}

namespace Apex.Diagnostics
{
	internal static class DiagnosticsPlaceholder
	{
	}
}

namespace Apex.Utilities
{
	internal static class UtilitiesPlaceholder
	{
	}
}
