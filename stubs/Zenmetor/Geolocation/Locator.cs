// Stands in for the maker's geolocation library: keeps its service URL; with no network it finds no location.
namespace Zenmetor.Geolocation
{
	public class Locator
	{
		public string Url;
		public bool Started;

		public Locator(string url)
		{
			Url = url;
		}

		public void Start()
		{
			Started = true;
		}
	}
}
