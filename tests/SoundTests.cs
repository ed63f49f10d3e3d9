/*
 * Checks both sound toggle buttons by touching each one twice and comparing the click heard on the
 * console, the setting flipped, the other setting left on, and the On and Off children.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Core.Utils;

// The game's singletons and the engine stand-in are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SoundTests
{
	/// <summary>
	/// Points Console.Out at a fresh StringWriter for one touch, then puts the old writer back, so
	/// the returned text holds only what that touch printed.
	/// </summary>
	private static string TouchAndListen(GameObject button)
	{
		TextWriter console = Console.Out;
		var heard = new StringWriter();
		Console.SetOut(heard);
		Host.Touch(button);
		Console.SetOut(console);
		return heard.ToString();
	}

	[Theory]
	[InlineData(ToggleSoundButton.SoundType.Music)]
	[InlineData(ToggleSoundButton.SoundType.SFX)]
	public void ToggleFlipsItsSettingAndChildAndClicksUnlessEffectsGoOff(ToggleSoundButton.SoundType type)
	{
		GameObject button = Scenes.SoundButton(type);
		bool music = type == ToggleSoundButton.SoundType.Music;

		foreach (bool on in new[] { false, true })
		{
			// The first pass turns the setting off and the second turns it back on; Music clicks
			// both times, while SFX clicks only when it comes back on.
			Assert.Equal(music || on, TouchAndListen(button).Contains("heard: ButtonNormal"));
			Assert.Equal(on, music ? SoundManager.Instance.IsMusicAvailable : SoundManager.Instance.IsSfxAvailable);
			Assert.True(music ? SoundManager.Instance.IsSfxAvailable : SoundManager.Instance.IsMusicAvailable);
			Assert.Equal(on, FindObject(button, "On").activeSelf);
			Assert.Equal(!on, FindObject(button, "Off").activeSelf);
		}
	}
}
