using UnityEngine;

public class Card : MonoBehaviour
{
	public const int TypeCount = 5;
	public BoxCollider MainCollider;
	public UILabel Label;
	public GameObject SuperParticles;
	public int Type { get; private set; }
	public int SuperPower { get; private set; }

	public void SwitchCard(int type)
	{
		Type = type;
		SetSuperPower(0);
		SetMultiplier(1);
	}

	public void SetSuperPower(int power)
	{
		SuperPower = power;
		SuperParticles.SetActive(power > 0);
	}

	public void SetMultiplier(int multiplier)
	{
		Label.text = multiplier > 1 ? "x" + multiplier : string.Empty;
	}

	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			SelectionManager.Instance.Press(GetComponent<Tile>());
		}
		else
		{
			SelectionManager.Instance.Release();
		}
	}

	private void OnDragOver(GameObject dragged)
	{
		SelectionManager.Instance.DragOver(GetComponent<Tile>());
	}
}
