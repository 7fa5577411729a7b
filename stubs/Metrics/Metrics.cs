// Stands in for the Metrics library: the game imports it and uses nothing from it, so it only has to exist.
namespace Metrics
{
	static class NamespaceMarker
	{
	}
}
