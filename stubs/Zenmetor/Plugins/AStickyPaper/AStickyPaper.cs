// Stands in for the maker's Zenmetor.Plugins.AStickyPaper library: the game imports it and uses nothing from it, so it only has to exist.
namespace Zenmetor.Plugins.AStickyPaper
{
	static class NamespaceMarker
	{
	}
}
