// Stands in for the maker's Zenmetor.UI library: the game imports it and uses nothing from it, so it only has to exist.
namespace Zenmetor.UI
{
	static class NamespaceMarker
	{
	}
}
