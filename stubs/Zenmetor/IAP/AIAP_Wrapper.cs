// Stands in for the maker's in-app purchase plug-in wrapper: lists the products asked for; every purchase ends unpaid unless BillingStandIn.Paid.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Zenmetor.Plugins.AInAppPurchase;

public class AIAP_Wrapper
{
	public static AIAP_Wrapper Instance = new AIAP_Wrapper();

	Dictionary<string, ItemDescription> items = new Dictionary<string, ItemDescription>();
	static int orders;

	public void QueryStoreItems(List<string> productIds)
	{
		Zenmetor.IAP.validatedProducts = new List<Zenmetor.IAP.Product>();
		foreach (string id in productIds)
		{
			ItemDescription item = new ItemDescription();
			items[id] = item;
			Zenmetor.IAP.Product product = new Zenmetor.IAP.Product();
			product.productIdentifier = id;
			product.priceAsString = string.Empty;
			product.currencyCode = string.Empty;
			Zenmetor.IAP.validatedProducts.Add(product);
		}
	}

	public ItemDescription FindItem(string productId)
	{
		ItemDescription item;
		return items.TryGetValue(productId, out item) ? item : null;
	}

	/// <summary>
	/// The store answers the game's listeners: IAPTransactionCancelled, or, when a test set BillingStandIn.Paid,
	/// IAPTransactionCompleted(productId, orderId, receipt) with the receipt {"orderId":..., "productId":...}.
	/// </summary>
	public void RequestPurchase(string productId, ItemType type, object payload)
	{
		if (BillingStandIn.Paid)
		{
			string orderId = "order-" + (++orders);
			Dictionary<string, string> receipt = new Dictionary<string, string>();
			receipt["orderId"] = orderId;
			receipt["productId"] = productId;
			Notify("IAPTransactionCompleted", productId, orderId, System.Text.Json.JsonSerializer.Serialize(receipt));
		}
		else
		{
			Notify("IAPTransactionCancelled", productId);
		}
	}

	static void Notify(string method, params object[] args)
	{
		foreach (Object found in Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			MethodInfo m = found.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			if (m != null && m.GetParameters().Length == args.Length)
			{
				m.Invoke(m.IsStatic ? null : found, args);
			}
		}
	}

	/// <summary>Nothing is owned or left to confirm: purchases are not kept.</summary>
	public void QueryOwnedItems()
	{
	}

	public void ConfirmCurrentIapRecipt(string productId)
	{
	}

	public bool IsSupported(StoreCapability capability)
	{
		return false;
	}

	public void LauchGetMoreGames()
	{
	}

	public void LaunchRateGame()
	{
	}
}
