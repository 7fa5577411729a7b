// Stands in for the maker's Zenmetor.CustomAndroid library: the game imports it and uses nothing from it, so it only has to exist.
namespace Zenmetor.CustomAndroid
{
	static class NamespaceMarker
	{
	}
}
