using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public enum Clips
	{
		ButtonNormal
	}

	public enum Sources
	{
		Music,
		SFX
	}

	public static SoundManager Instance { get; private set; }
	public bool IsMusicAvailable { get; private set; }
	public bool IsSfxAvailable { get; private set; }

	// Indexed by Clips and by Sources.
	[SerializeField]
	private AudioClip[] ClipList;
	[SerializeField]
	private AudioSource[] SourceList;

	private void Awake()
	{
		Instance = this;
		IsMusicAvailable = true;
		IsSfxAvailable = true;
	}

	public void PlaySfx(Clips clip, bool loop = false, Sources source = Sources.SFX)
	{
		if (IsSfxAvailable)
		{
			AudioSource speaker = SourceList[(int)source];
			speaker.clip = ClipList[(int)clip];
			speaker.loop = loop;
			speaker.Play();
		}
	}

	public void SetMusicAvailability(bool available)
	{
		IsMusicAvailable = available;
		SourceList[(int)Sources.Music].mute = !available;
	}

	public void SetSfxAvailability(bool available)
	{
		IsSfxAvailable = available;
	}
}
