using UnityEngine;

public class UpgradeButton : MonoBehaviour
{
	public enum PowerUpStages
	{
		Unavailable,
		Available,
		InUse
	}

	public PowerUpStages PowerUpState { get; private set; }
	public int Stock;

	public void SelectPowerUp()
	{
		if (Stock > 0)
		{
			PowerUpState = PowerUpStages.InUse;
		}
	}

	public void UpdateState()
	{
		PowerUpState = Stock > 0 ? PowerUpStages.Available : PowerUpStages.Unavailable;
	}

	public void Spend()
	{
		Stock--;
		UpdateState();
	}

	private void OnClick()
	{
		SelectPowerUp();
	}
}
