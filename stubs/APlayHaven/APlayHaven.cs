// Stands in for the APlayHaven library: the game imports it and uses nothing from it, so it only has to exist.
namespace APlayHaven
{
	static class NamespaceMarker
	{
	}
}
