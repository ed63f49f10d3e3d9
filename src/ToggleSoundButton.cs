/*
 * Flips music or sound-effect availability in SoundManager on each press and shows its On or Off
 * child to match.
 */
using UnityEngine;

public class ToggleSoundButton : MonoBehaviour
{
	public enum SoundType 
	{
		Music,
		SFX
	}
	public SoundType 	buttonType;
	
	private GameObject 	IsOnContent;
	private GameObject 	IsOffContent;


	private void Awake()
	{
		Setup();
	}

	private void Setup()
	{
		// Children named On and Off are looked up once, in Awake.
		IsOnContent = Core.Utils.FindObject(gameObject, "On");
		IsOffContent = Core.Utils.FindObject(gameObject, "Off");
		UpdateContent();
	}

	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			ToggleSound();
			SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal);
		}
	}

	private void ToggleSound()
	{
		if (buttonType == SoundType.Music)
		{
			SoundManager.Instance.SetMusicAvailability(!SoundManager.Instance.IsMusicAvailable);
		}
		else
		{
			SoundManager.Instance.SetSfxAvailability(!SoundManager.Instance.IsSfxAvailable);
		}
		UpdateContent();
	}

	private void UpdateContent()
	{
		// Reads the setting back from SoundManager, so the display follows the stored state rather
		// than a local copy.
		bool state = buttonType == SoundType.Music ? SoundManager.Instance.IsMusicAvailable : SoundManager.Instance.IsSfxAvailable;
		IsOnContent.SetActive(state);
		IsOffContent.SetActive(!state);
	}
}
