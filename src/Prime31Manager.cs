using UnityEngine;

public class Prime31Manager
{
	public static readonly Prime31Manager Instance = new Prime31Manager();

	// Index 0 is the 2x product, index 1 the 4x product.
	public readonly string[] GoldMultiplierItemIDS = { "gold_multiplier_2x", "gold_multiplier_4x" };

	private Prime31Manager()
	{
		Prime31.Store.PurchaseSucceeded += PurchaseSucceeded;
		Prime31.Store.PurchaseFailed += PurchaseFailed;
	}

	public string[] ProductPrices(string[] productIds)
	{
		return Prime31.Store.GetPrices(productIds);
	}

	public void PurchaseItem(string productId, int quantity)
	{
		Prime31.Store.Purchase(productId, quantity);
	}

	private void PurchaseSucceeded(string productId)
	{
		GameHub.Instance.UserProfile.GoldMultiplier = productId == GoldMultiplierItemIDS[0] ? 2 : 4;
		StorePopup.Instance.TransactionSuccessfull();
	}

	private void PurchaseFailed(string productId, string error)
	{
		Debug.Log("store: " + productId + " refused (" + error + ")");
		StorePopup.Instance.TransactionFailed();
	}
}
