using UnityEngine;

public class Tile : MonoBehaviour
{
	public Card Card;
	public bool Activated = true;
}
