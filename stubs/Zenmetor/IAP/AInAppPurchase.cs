// Stands in for the maker's in-app purchase plug-in types (Zenmetor.Plugins.AInAppPurchase).
namespace Zenmetor.Plugins.AInAppPurchase
{
	public enum ItemType { PRODUCT }

	public enum StoreCapability { CrossPromoMoreGames }

	public class ItemDescription
	{
		/// <summary>The store stand-in has no prices: empty.</summary>
		public string Price = string.Empty;
	}
}
