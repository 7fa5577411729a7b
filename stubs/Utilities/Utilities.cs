// Stands in for the Utilities library: the game imports it and uses nothing from it, so it only has to exist.
namespace Utilities
{
	static class NamespaceMarker
	{
	}
}
