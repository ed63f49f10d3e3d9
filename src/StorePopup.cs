/*
 * Sells the next gold multiplier step: the 2x item when the profile multiplier is 1, the 4x item
 * when it is 2, and at 4 it closes at once. Start wires the buttons, fills the price labels from
 * Prime31Manager and animates the popup in. A purchase darkens Blackout, then waits for a
 * callback. TransactionFailed fades Blackout back and re-arms the buttons. TransactionSuccessfull
 * opens a confirmation popup and destroys this one.
 */
using UnityEngine;
using System.Collections;
using Core;

public class StorePopup : PopupHelper
{
    private StoreScreenState currentState;
    private enum StoreScreenState
    {
        Unknown,
        DoubleCoinsAvailable,
        QuadrupleCoinsAvailable,
        NoPurchaseAvailable
    }

    public static StorePopup Instance { get; private set; }
    /// <summary>
    /// Blocks a second Back or Buy press; only TransactionFailedCoroutine clears it, and only after
    /// Blackout has faded.
    /// </summary>
    private bool clicked = false;

    [SerializeField]
    private GameObject	AnimatorNode;

    [SerializeField]
    private GameObject Labels2x;

    [SerializeField]
    private GameObject Labels4x;

    [SerializeField]
    private GameObject Blackout;

    [SerializeField]
	private UIButton 	BuyButton;

	[SerializeField]
	private UIButton 	BackButton;
	
	[SerializeField]
	private UILabel[] 	PriceLabel;

	private void Start()
	{
		Instance = this;
		Setup();		
		ScreenState.Instance.CurrentScreenState = ScreenState.CurrentScreen.Store;
	}

	private void OnDisable()
	{
		ScreenState.Instance.CurrentScreenState = ScreenState.CurrentScreen.Main;
	}

	protected void Setup ()
	{				
        SetScreenStage();
        
        EventDelegate.Set(BackButton.onClick, Quit);
		EventDelegate.Set(BuyButton.onClick, BuyMultiplier);
		
		UpdatePriceLabel();
		StartCoroutine(AnimatePopUp(true, AnimatorNode, BackButton.transform.parent.gameObject));
	}

    private void SetScreenStage()
    {
        // Multiplier 1 shows the 2x labels, 2 shows the 4x labels and 4 quits; any other value
        // leaves currentState at Unknown.
        int multiplierValue = GameHub.Instance.UserProfile.GoldMultiplier;
        if (multiplierValue == 1)
        {
            currentState = StoreScreenState.DoubleCoinsAvailable;
            Labels2x.SetActive(true);
            Labels4x.SetActive(false);
        }
        if (multiplierValue == 2)
        {
            currentState = StoreScreenState.QuadrupleCoinsAvailable;
            Labels4x.SetActive(true);
            Labels2x.SetActive(false);
        }
        if (multiplierValue == 4)
        {
            currentState = StoreScreenState.NoPurchaseAvailable;
            UnityEngine.Debug.LogWarning("QUADRUPLE");
            Quit();
        }
    }
	
	private void UpdatePriceLabel()
	{
		// Index 0 is the 2x item and index 1 the 4x item, the same order BuyMultiplier uses.
		string[] list = { Prime31Manager.Instance.GoldMultiplierItemIDS[0], Prime31Manager.Instance.GoldMultiplierItemIDS[1] };
		string[] prices = Prime31Manager.Instance.ProductPrices(list);

		string thePrice;

		// Without prices every label gets a fixed fallback string; with them, multiplier 1 shows
		// the first price and any other value shows the second.
		if (prices != null)
		{
		    if (GameHub.Instance.UserProfile.GoldMultiplier == 1)
		    {
		        thePrice = prices[0];
		    }
		    else
		    {
		        thePrice = prices[1];
		    }
		}
		else
		{
			thePrice = "购买";
		}

		for (int i = 0; i < PriceLabel.Length; i++)
		{
			PriceLabel[i].text = thePrice;
		}
	}

	public void Quit()
	{
		// Ignored once clicked is set, so Back and Buy cannot both run.
		if (!clicked)
		{
			SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal);
			clicked = true;
			MainScreen.Instance.LoadCharactersScreen(false);
			StartCoroutine(AnimatePopUp(false, AnimatorNode, BackButton.transform.parent.gameObject));
		}
	}

	private void BuyMultiplier()
	{
		if (!clicked)
		{
			clicked = true;
			SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal);
            TweenAlpha.Begin(Blackout, 0.3f, 0.95f);

			if (currentState == StoreScreenState.DoubleCoinsAvailable)
			{
				// The popup then waits; it reacts only when TransactionSuccessfull or
				// TransactionFailed is called.
				Prime31Manager.Instance.PurchaseItem(Prime31Manager.Instance.GoldMultiplierItemIDS[0], 1);
			}
			else if (currentState == StoreScreenState.QuadrupleCoinsAvailable)
			{
				Prime31Manager.Instance.PurchaseItem(Prime31Manager.Instance.GoldMultiplierItemIDS[1], 1);
			}
			else
			{
			    // On this path clicked stays true and Blackout stays dark.
			    Core.Debug.LogWarning("尝试购买，但无金币道具可用");
			}
		}
	}

	public void TransactionFailed(float waitfor = 0)
	{
		StartCoroutine(TransactionFailedCoroutine(waitfor));
	}
	
	private IEnumerator TransactionFailedCoroutine(float waitfor)
	{
		yield return new WaitForSeconds(waitfor);
        TweenAlpha.Begin(Blackout, 0.3f, 0.0f);
        // The buttons re-arm only after the 0.3 s fade has ended.
        yield return new WaitForSeconds(0.3f);
		clicked = false;
	}
	
	public void TransactionSuccessfull()
	{			
		// Swaps in the labels for the multiplier just bought and opens the matching confirmation.
		if (currentState == StoreScreenState.DoubleCoinsAvailable)
		{
			LoadConfirmationPopup(ConfirmationPopup.ConfirmationTypes.Multiplier2x);
			Labels4x.SetActive(false);
			Labels2x.SetActive(true);
		}
		else if (currentState == StoreScreenState.QuadrupleCoinsAvailable)
		{
			Labels4x.SetActive(true);
			Labels2x.SetActive(false);
			LoadConfirmationPopup(ConfirmationPopup.ConfirmationTypes.Multiplier4x);
		}
        else
        {
            UnityEngine.Debug.LogWarning("QUADRUPLE");
        }
		PlayerPrefsX.SetBool("storeCliked", false);
	}
	
	private void LoadConfirmationPopup(ConfirmationPopup.ConfirmationTypes confirmation, string cacID = "")
	{
		GameObject confirmPopUp = LoadPopupPrefabAndReturnIt("ConfirmationPopup", transform.parent);
		ConfirmationPopup thePopup = confirmPopUp.GetComponent<ConfirmationPopup>();
		thePopup.ConfirmationType = confirmation;
		// Invoke finds DestroyScreen by name, so renaming that method breaks this call without a
		// compile error.
		Invoke("DestroyScreen", 0.5f);
	}

	private void DestroyScreen()
	{
		Destroy(gameObject);
	}
}
