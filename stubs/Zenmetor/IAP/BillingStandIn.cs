// Not the maker's API: the billing stand-in's switch. Purchases end unpaid unless a test sets Paid.
namespace Zenmetor.Plugins.AInAppPurchase
{
	public static class BillingStandIn
	{
		public static bool Paid;
	}
}
