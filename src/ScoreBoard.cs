using UnityEngine;

public class ScoreBoard : MonoBehaviour
{
	public static ScoreBoard Instance { get; private set; }
	public UpgradeButton[] BoostsArray;

	private void Awake()
	{
		Instance = this;
	}

	public void UpdateScoreAndBoosts(int index, int amount)
	{
		BoostsArray[index].Stock = amount;
	}

	public void ResetBoosts()
	{
		foreach (UpgradeButton boost in BoostsArray)
		{
			boost.Stock = 0;
		}
	}

	public void UpdateBoostsAvaiability()
	{
		foreach (UpgradeButton boost in BoostsArray)
		{
			boost.UpdateState();
		}
	}
}
