// Stands in for the maker's Zenmetor.UIComponents library: the game imports it and uses nothing from it, so it only has to exist.
namespace Zenmetor.UIComponents
{
	static class NamespaceMarker
	{
	}
}
