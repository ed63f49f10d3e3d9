/*
 * Turns presses and drags on the tile grid into moves. Press starts a new selection, DragOver adds
 * unselected tiles next to the last one, and Release grows the selection into its same-type
 * neighbours and hands it to the ResolveMove coroutine. ResolveMove keeps SelectionIsBlocked set
 * until the tiles have new cards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A move is a press, or a drag across adjacent tiles, released; the pressed tiles and the tiles
// of the same type joined to them leave and come back with new cards.
public class SelectionManager : MonoBehaviour
{
	private const float RefillDelay = 0.3f;

	public static SelectionManager Instance { get; private set; }
	public bool SelectionIsBlocked { get; private set; }
	private readonly List<Tile> selection = new List<Tile>();

	private void Awake()
	{
		Instance = this;
	}

	public void Press(Tile tile)
	{
		// Clearing comes before the blocked check, so a press during a move leaves the selection
		// empty, and DragOver and Release then do nothing until the next press.
		selection.Clear();
		if (SelectionIsBlocked)
		{
			return;
		}
		// A power-up in use is spent only on a special card.
		UpgradeButton powerUp = Array.Find(ScoreBoard.Instance.BoostsArray, boost => boost.PowerUpState == UpgradeButton.PowerUpStages.InUse);
		if (powerUp != null && tile.Card.SuperPower > 0)
		{
			powerUp.Spend();
		}
		selection.Add(tile);
	}

	public void DragOver(Tile tile)
	{
		if (selection.Count > 0 && !selection.Contains(tile) && Adjacent(selection[selection.Count - 1], tile))
		{
			selection.Add(tile);
		}
	}

	public void Release()
	{
		if (selection.Count > 0)
		{
			StartCoroutine(ResolveMove(Connection()));
			selection.Clear();
		}
	}

	private List<Tile> Connection()
	{
		var connection = new List<Tile>(selection);
		// Count is read on each pass, so tiles added here are scanned too, and the connection
		// spreads through every chain of same-type neighbours.
		for (int n = 0; n < connection.Count; n++)
		{
			foreach (Tile tile in GameManager.Instance.allTiles)
			{
				if (tile.Card.Type == connection[n].Card.Type && Adjacent(connection[n], tile) && !connection.Contains(tile))
				{
					connection.Add(tile);
				}
			}
		}
		return connection;
	}

	private static bool Adjacent(Tile a, Tile b)
	{
		int i = GameManager.Instance.allTiles.IndexOf(a);
		int j = GameManager.Instance.allTiles.IndexOf(b);
		int columns = GameManager.Columns;
		// Indices are row-major with Columns per row. With 5 columns, tiles 7 and 12 differ by one
		// row, so they are adjacent. Tiles 4 and 5 give 4 + 1 = 5, so the end of one row does not
		// touch the start of the next.
		return Math.Abs(i % columns - j % columns) + Math.Abs(i / columns - j / columns) == 1;
	}

	private IEnumerator ResolveMove(List<Tile> connection)
	{
		SelectionIsBlocked = true;
		foreach (Tile tile in connection)
		{
			tile.Activated = false;
		}
		yield return new WaitForSeconds(RefillDelay);
		foreach (Tile tile in connection)
		{
			tile.Card.SwitchCard(GameManager.Random.Next(Card.TypeCount));
			tile.Activated = true;
		}
		if (connection.Count >= 4)
		{
			// Connection copies the selection first, so index 0 is the pressed tile.
			connection[0].Card.SetSuperPower(1);
			connection[0].Card.SetMultiplier(2);
		}
		SelectionIsBlocked = false;
	}
}
