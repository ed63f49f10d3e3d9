using UnityEngine;

public class ConfirmationPopup : PopupHelper
{
	public enum ConfirmationTypes
	{
		Multiplier2x,
		Multiplier4x
	}

	[HideInInspector]
	public ConfirmationTypes ConfirmationType;

	[SerializeField]
	private GameObject Labels2x;

	[SerializeField]
	private GameObject Labels4x;

	private void Start()
	{
		Labels2x.SetActive(ConfirmationType == ConfirmationTypes.Multiplier2x);
		Labels4x.SetActive(ConfirmationType == ConfirmationTypes.Multiplier4x);
	}
}
