using UnityEngine;
using Xunit;
using static Core.Utils;

public class StoreTests
{
	// The store stand-in starts unpaid each time.
	private static GameObject Open(int multiplier)
	{
		Prime31.Store.Pays = false;
		GameObject popup = Scenes.StorePopup(multiplier);
		// Lets the popup finish opening before anything is read or touched.
		Host.Run(25);
		return popup;
	}

	/// <summary>
	/// At 1 the popup offers 2x and at 2 it offers 4x; at 4 nothing is left to buy, so the popup
	/// closes and the screen stays Main.
	/// </summary>
	[Theory]
	[InlineData(1, true, false, true)]
	[InlineData(2, false, true, true)]
	[InlineData(4, false, false, false)]
	public void OffersTheNextMultiplierOrClosesAtTheTop(int multiplier, bool labels2x, bool labels4x, bool open)
	{
		GameObject popup = Open(multiplier);

		Assert.Equal(labels2x, FindObject(popup, "Labels2x").activeSelf);
		Assert.Equal(labels4x, FindObject(popup, "Labels4x").activeSelf);
		// No store prices are set here, so the label keeps its fixed text.
		Assert.Equal("购买", FindObject(popup, "Price").GetComponent<UILabel>().text);
		Assert.Equal(open, popup.activeInHierarchy);
		Assert.Equal(open ? ScreenState.CurrentScreen.Store : ScreenState.CurrentScreen.Main, ScreenState.Instance.CurrentScreenState);
	}

	[Theory]
	[InlineData(1, 2, "Labels2x")]
	[InlineData(2, 4, "Labels4x")]
	public void RefusedBuyFadesAndPaidBuyRaisesTheMultiplier(int multiplier, int bought, string confirmationLabels)
	{
		GameObject popup = Open(multiplier);
		GameObject buy = FindObject(popup, "Buy");
		// With Pays still false, this buy is refused and starts the fade.
		Host.Touch(buy);
		Prime31.Store.Pays = true;
		// A tap during the fade is ignored.
		Host.Touch(buy);
		Host.Run(20);
		// Twenty steps after the refusal, the multiplier is unchanged and the blackout is clear
		// again.
		Assert.Equal(multiplier, GameHub.Instance.UserProfile.GoldMultiplier);
		Assert.Equal(0.0f, FindObject(popup, "Blackout").GetComponent<UISprite>().alpha);

		// This third touch is paid, so the multiplier rises at once; the confirmation with the
		// matching labels appears only after the following steps.
		Host.Touch(buy);
		Assert.Equal(bought, GameHub.Instance.UserProfile.GoldMultiplier);
		Host.Run(30);
		GameObject confirmation = FindObject(MainScreen.Instance.gameObject, "ConfirmationPopup");
		Assert.True(FindObject(confirmation, confirmationLabels).activeSelf);
		Assert.False(popup.activeInHierarchy);
		Assert.Equal(ScreenState.CurrentScreen.Main, ScreenState.Instance.CurrentScreenState);
	}

	[Fact]
	public void BackOpensTheCharactersScreenAndCloses()
	{
		GameObject popup = Open(2);

		Host.Touch(FindObject(popup, "Back"));
		Host.Run(20);

		Assert.NotNull(FindObject(MainScreen.Instance.gameObject, "CharactersScreen"));
		Assert.False(popup.activeInHierarchy);
		Assert.Equal(ScreenState.CurrentScreen.Main, ScreenState.Instance.CurrentScreenState);
	}

	[Fact]
	public void StorePricesReplaceTheFixedText()
	{
		// Only the first two product IDs get a price; at multiplier 2 the popup reads the second
		// one.
		string[] products = Prime31Manager.Instance.GoldMultiplierItemIDS;
		Prime31.Store.Prices[products[0]] = "$0.99";
		Prime31.Store.Prices[products[1]] = "$1.99";
		GameObject popup = Open(2);
		// Cleared right after opening, so later tests again see the fixed text.
		Prime31.Store.Prices.Clear();

		Assert.Equal("$1.99", FindObject(popup, "Price").GetComponent<UILabel>().text);
	}
}
