using UnityEngine;

public class LevelManager : MonoBehaviour
{
	public static LevelManager Instance { get; private set; }
	public int CurrentLevel;
	public Transform TargetPanel;

	private void Awake()
	{
		Instance = this;
	}

	public void _FinishLevel()
	{
		GameManager.Instance.StartEntranceCoroutine("Out");
	}
}
