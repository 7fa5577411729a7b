// Stands in for the Prime31 library: the game imports it and uses nothing from it, so it only has to exist.
namespace Prime31
{
	static class NamespaceMarker
	{
	}
}
