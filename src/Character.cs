using UnityEngine;

public class Character : MonoBehaviour
{
	public void SwitchEyeBrows(bool raised)
	{
		ShowPart("EyeBrows", raised);
	}

	public void OpenMouth(bool open)
	{
		ShowPart("MouthOpen", open);
	}

	public void OpenEyes(bool open)
	{
		ShowPart("EyesOpen", open);
	}

	public void WaveLeftArm(bool wave)
	{
		ShowPart("LeftArmWave", wave);
	}

	public void StopArms()
	{
		ShowPart("LeftArmWave", false);
		ShowPart("RightArmWave", false);
	}

	public void ResetToPosition()
	{
		transform.localPosition = Vector3.zero;
	}

	private void ShowPart(string part, bool state)
	{
		Core.Utils.FindObject(gameObject, part).SetActive(state);
	}
}
