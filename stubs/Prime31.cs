// Plain stand-in for the store plugin (billing): there is no app store here. It knows no prices
// and answers every purchase as not paid, through the events a real answer raises; only a test's
// own call may set Pays or Prices.
using System;
using System.Collections.Generic;

namespace Prime31;

public static class Store
{
	internal static bool Pays;
	internal static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();

	public static event Action<string> PurchaseSucceeded;
	public static event Action<string, string> PurchaseFailed;

	public static string[] GetPrices(string[] productIds)
	{
		return Prices.Count == 0 ? null : Array.ConvertAll(productIds, id => Prices[id]);
	}

	public static void Purchase(string productId, int quantity)
	{
		if (Pays)
		{
			PurchaseSucceeded(productId);
		}
		else
		{
			PurchaseFailed(productId, "not paid");
		}
	}
}
