// Stands in for the maker's IAP library (static class Zenmetor.IAP): the products the store listed, and the processing switch.
using System.Collections.Generic;

namespace Zenmetor
{
	public static class IAP
	{
		public class Product
		{
			public string productIdentifier { get; set; }
			public string priceAsString { get; set; }
			public string currencyCode { get; set; }
		}

		public static bool Processing;
		/// <summary>Filled by AIAP_Wrapper.QueryStoreItems with the products asked for (no prices).</summary>
		public static List<Product> validatedProducts { get; set; }

		public static void StartProcessing()
		{
			Processing = true;
		}

		public static void StopProcessing()
		{
			Processing = false;
		}
	}
}
