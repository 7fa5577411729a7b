// Stands in for the maker's geolocation library: with no network it finds no location.
namespace Zenmetor.Geolocation
{
	public class Locator
	{
		public Locator(string url)
		{
		}

		public void Start()
		{
		}
	}
}
