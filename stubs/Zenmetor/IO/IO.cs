// Stands in for the maker's Zenmetor.IO library: the game imports it and uses nothing from it, so it only has to exist.
namespace Zenmetor.IO
{
	static class NamespaceMarker
	{
	}
}
