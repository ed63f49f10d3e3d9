/*
 * Records a press and hides itself; enabling it again clears clicked.
 */
using UnityEngine;

public class TutorialButton : MonoBehaviour
{
	public bool clicked = false;

	private void OnEnable()
	{
		clicked = false;
	}

	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			clicked = true;
			gameObject.SetActive(false);
		}
	}
}
