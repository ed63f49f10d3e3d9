using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public const int Columns = 6;
	private const int Rows = 6;

	public static GameManager Instance { get; private set; }
	public static readonly System.Random Random = new System.Random();
	public List<Tile> allTiles = new List<Tile>();
	public bool SuggestionIsAvailable = true;
	public int BadLuckIntensifier;

	private void Awake()
	{
		Instance = this;
		for (int i = 0; i < Columns * Rows; i++)
		{
			var tileObject = new GameObject("Tile " + i);
			tileObject.transform.parent = transform;
			tileObject.transform.localPosition = new Vector3(i % Columns, -(i / Columns), 0.0f);
			Card card = tileObject.AddComponent<Card>();
			card.MainCollider = tileObject.AddComponent<BoxCollider>();
			card.Label = AddChild(tileObject, "Label").AddComponent<UILabel>();
			card.SuperParticles = AddChild(tileObject, "SuperParticles");
			card.SwitchCard(Random.Next(Card.TypeCount));
			Tile tile = tileObject.AddComponent<Tile>();
			tile.Card = card;
			allTiles.Add(tile);
		}
	}

	private static GameObject AddChild(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// "In" grows the board into view, any other name shrinks it away.
	public void StartEntranceCoroutine(string animationName)
	{
		StartCoroutine(EntranceCoroutine(animationName == "In"));
	}

	private IEnumerator EntranceCoroutine(bool entering)
	{
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / 0.3f)
		{
			transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, entering ? t : 1.0f - t);
			yield return null;
		}
		transform.localScale = entering ? Vector3.one : Vector3.zero;
	}

	public void HideCardLabelsAndSuperParticles(bool hide)
	{
		foreach (Tile tile in allTiles)
		{
			tile.Card.Label.gameObject.SetActive(!hide);
			if (tile.Card.SuperPower > 0)
			{
				tile.Card.SuperParticles.SetActive(!hide);
			}
		}
	}
}
