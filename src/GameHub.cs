using System.Collections.Generic;
using UnityEngine;

public class GameHub : MonoBehaviour
{
	public static GameHub Instance { get; private set; }
	public UserProfile UserProfile { get; private set; }
	public CharacterDB CharacterDB { get; private set; }

	private void Awake()
	{
		Instance = this;
		UserProfile = new UserProfile();
		CharacterDB = new CharacterDB(Resources.Load<TextAsset>("Characters").text);
	}
}

public class UserProfile
{
	public int GoldMultiplier = 1;
	public string Character = "random";
	public int TimesPlayed;
}

public class CharacterData
{
	public string ID;
	public string MainPrefab;
}

// The characters of Resources/Characters.txt, one a line: its id, then its prefab's name.
public class CharacterDB
{
	public readonly List<CharacterData> Characters = new List<CharacterData>();

	public CharacterDB(string data)
	{
		foreach (string line in data.Split('\n'))
		{
			string[] fields = line.Split(' ');
			if (fields.Length == 2)
			{
				Characters.Add(new CharacterData { ID = fields[0], MainPrefab = fields[1].Trim() });
			}
		}
	}

	public CharacterData GetCharacter(string id)
	{
		return Characters.Find(character => character.ID == id);
	}
}
