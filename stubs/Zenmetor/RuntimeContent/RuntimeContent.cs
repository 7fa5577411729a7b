// Stands in for the maker's Zenmetor.RuntimeContent library: the game imports it and uses nothing from it, so it only has to exist.
namespace Zenmetor.RuntimeContent
{
	static class NamespaceMarker
	{
	}
}
