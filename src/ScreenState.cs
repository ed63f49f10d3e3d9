using UnityEngine;

public class ScreenState : MonoBehaviour
{
	public enum CurrentScreen
	{
		Main,
		Store
	}

	public static ScreenState Instance { get; private set; }
	public CurrentScreen CurrentScreenState;

	private void Awake()
	{
		Instance = this;
	}
}
