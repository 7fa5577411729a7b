// Stands in for the maker's Zenmetor.DebugDiag library: the game imports it and uses nothing from it, so it only has to exist.
namespace Zenmetor.DebugDiag
{
	static class NamespaceMarker
	{
	}
}
