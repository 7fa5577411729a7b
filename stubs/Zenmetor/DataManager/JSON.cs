// Stands in for the maker's JSON encoder (placed in Zenmetor.DataManager, the only maker namespace its one caller imports that fits); hands on to System.Text.Json.
namespace Zenmetor.DataManager
{
	public static class JSON
	{
		public static string Encode(object obj)
		{
			return System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType());
		}
	}
}
