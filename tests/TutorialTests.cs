/*
 * Checks the tutorial, the tutorial button and the board. It plays the tutorial to its end, then
 * tests tiles that leave and refill, a special card made from four or more tiles, and when a
 * power-up in use is spent. Board builds a level with chosen tiles set to one type, and the board
 * tests start from it.
 */
using System;
using UnityEngine;
using Xunit;
using static Core.Utils;

public class TutorialTests
{
	[Fact]
	public void TutorialRunsToItsEnd()
	{
		GameObject tutorial = Scenes.Tutorial("random");

		Scenes.PlayTutorial(tutorial);

		Assert.False(tutorial.activeInHierarchy);
		// Precision 0 rounds both values to whole numbers before comparing them.
		Assert.Equal(-550.0f, FindObject(tutorial, "SpeechBubble").transform.localPosition.y, 0);
		Assert.Equal(1, GameHub.Instance.UserProfile.TimesPlayed);
		// After the tutorial every tile takes touches again, and every boost is enabled but empty
		// and unavailable.
		Assert.All(GameManager.Instance.allTiles, tile => Assert.True(tile.Card.MainCollider.enabled));
		Assert.All(ScoreBoard.Instance.BoostsArray, boost =>
		{
			Assert.True(boost.GetComponent<BoxCollider>().enabled);
			Assert.Equal(0, boost.Stock);
			Assert.Equal(UpgradeButton.PowerUpStages.Unavailable, boost.PowerUpState);
		});
	}

	[Fact]
	public void TutorialButtonHidesOnPressAndClearsWhenShownAgain()
	{
		Scenes.MainScene();
		GameObject button = Scenes.Make("Button");
		button.AddComponent<BoxCollider>();
		TutorialButton tutorialButton = button.AddComponent<TutorialButton>();

		Host.Touch(button);
		Assert.True(tutorialButton.clicked);
		Assert.False(button.activeSelf);

		// Showing the button again resets clicked to false.
		button.SetActive(true);
		Assert.False(tutorialButton.clicked);
	}

	// A board with no two neighbours alike, then the given tiles set to type 2.
	private static Tile[] Board(params int[] sameType)
	{
		Scenes.Level();
		var tiles = GameManager.Instance.allTiles;
		for (int i = 0; i < tiles.Count; i++)
		{
			// This assumes rows of six: tile 7 gives (1 + 1) % 2 = 0 and tile 8 gives (2 + 1) % 2
			// = 1, so tiles side by side or one above the other always differ.
			tiles[i].Card.SwitchCard(Array.IndexOf(sameType, i) >= 0 ? 2 : (i % 6 + i / 6) % 2);
		}
		return tiles.ToArray();
	}

	[Fact]
	public void ConnectionLeavesAndRefills()
	{
		// Tiles 0 to 2 form a row of three type-2 tiles; touching the middle one clears all three,
		// while their neighbours 3 and 6 stay.
		Tile[] tiles = Board(0, 1, 2);

		Host.Touch(tiles[1].gameObject);

		Assert.False(tiles[0].Activated || tiles[1].Activated || tiles[2].Activated);
		Assert.True(tiles[3].Activated && tiles[6].Activated);
		Assert.True(SelectionManager.Instance.SelectionIsBlocked);
		// Selection is blocked until the refill ends; after it, every tile is back with no super
		// power.
		Host.Run(20);
		Assert.All(tiles, tile => Assert.True(tile.Activated));
		Assert.All(tiles, tile => Assert.Equal(0, tile.Card.SuperPower));
		Assert.False(SelectionManager.Instance.SelectionIsBlocked);
	}

	[Fact]
	public void FourOrMoreLeaveASpecialCardOnTheFirstPressedTile()
	{
		Tile[] tiles = Board(12, 13, 14, 15);

		// The drag starts on tile 14 inside the four-tile row; that tile gets the x2 card, while
		// tile 12 at the row's end does not.
		Host.Drag(tiles[14].transform.position, tiles[20].transform.position);
		Host.Run(20);

		Assert.Equal(1, tiles[14].Card.SuperPower);
		Assert.Equal("x2", tiles[14].Card.Label.text);
		Assert.Equal(0, tiles[12].Card.SuperPower);
	}

	[Fact]
	public void PowerUpInUseIsSpentOnlyOnASpecialCard()
	{
		Tile[] tiles = Board();
		UpgradeButton boost = ScoreBoard.Instance.BoostsArray[1];
		ScoreBoard.Instance.UpdateScoreAndBoosts(1, 2);
		Host.Touch(boost.gameObject);
		Assert.Equal(UpgradeButton.PowerUpStages.InUse, boost.PowerUpState);

		// An ordinary tile does not use up a boost that is in use.
		Host.Touch(tiles[7].gameObject);
		Host.Run(20);
		Assert.Equal(UpgradeButton.PowerUpStages.InUse, boost.PowerUpState);

		tiles[9].Card.SetSuperPower(1);
		// A special tile spends the boost: the boost becomes Available with one left in stock, and
		// the tile is cleared.
		Host.Touch(tiles[9].gameObject);
		Assert.Equal(UpgradeButton.PowerUpStages.Available, boost.PowerUpState);
		Assert.Equal(1, boost.Stock);
		Assert.False(tiles[9].Activated);
	}
}
