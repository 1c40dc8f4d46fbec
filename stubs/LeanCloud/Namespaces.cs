// Stand-in for namespaces of LeanCloud's SDK that src imports without using a type from them.
namespace LeanCloud.Core
{
	/// <summary>Keeps the namespace in existence.</summary>
	internal static class NamespaceMarker { }
}

namespace LeanCloud.Core.Internal
{
	/// <summary>Keeps the namespace in existence.</summary>
	internal static class NamespaceMarker { }
}
