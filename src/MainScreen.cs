using UnityEngine;

public class MainScreen : MonoBehaviour
{
	public static MainScreen Instance { get; private set; }
	public string _heroID;

	private void Awake()
	{
		Instance = this;
		var characters = GameHub.Instance.CharacterDB.Characters;
		_heroID = characters[new System.Random().Next(characters.Count)].ID;
	}

	public void LoadCharactersScreen(bool animated)
	{
		// The characters screen has no entrance of its own yet, so animated changes nothing.
		PopupHelper.LoadPopupPrefabAndReturnIt("CharactersScreen", transform);
	}
}
