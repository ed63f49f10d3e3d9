using System;
using System.Reflection;
using static Core.Utils;
using UnityEngine;

// The host's part: builds what the scene and prefabs would hold, runs frames and touches.
public static class Scenes
{
	// The tutorial's fixed board, 6 by 6 from the top row: 0 is gold, 1 diamond. Tile 34 joins golds
	// 28 and 35, tile 31 diamonds 30 and 32, and the swipe over 26 and 25 joins 24 and 19 too.
	private static readonly int[] TutorialBoard =
	{
		2, 4, 2, 4, 2, 4,
		4, 2, 4, 2, 4, 2,
		2, 4, 2, 4, 2, 4,
		4, 3, 4, 2, 4, 2,
		3, 3, 3, 4, 0, 2,
		1, 1, 1, 2, 0, 0,
	};

	public static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		var gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		gameObject.SetActive(active);
		return gameObject;
	}

	// Sets a serialized field, as Unity's loader does.
	public static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	private static GameObject Field(Component owner, string name, Transform parent, bool active = true)
	{
		GameObject child = Make(name, parent, active);
		Set(owner, name, child);
		return child;
	}

	private static T Touchable<T>(GameObject gameObject) where T : Component
	{
		gameObject.AddComponent<BoxCollider>();
		return gameObject.AddComponent<T>();
	}

	public static GameObject MainScene()
	{
		Host.NewScene();
		GameObject hub = Make("GameHub");
		hub.AddComponent<GameHub>();
		hub.AddComponent<ScreenState>();
		GameObject sound = Make("SoundManager", null, false);
		SoundManager manager = sound.AddComponent<SoundManager>();
		Set(manager, "ClipList", new[] { new AudioClip { name = "ButtonNormal" } });
		Set(manager, "SourceList", new[] { sound.AddComponent<AudioSource>(), sound.AddComponent<AudioSource>() });
		sound.SetActive(true);
		GameObject main = Make("MainScreen");
		main.AddComponent<MainScreen>();
		// Blank placeholder for the characters screen's art.
		Host.Register("Prefabs/Popups/CharactersScreen", Make("CharactersScreen"));
		return main;
	}

	public static GameObject SoundButton(ToggleSoundButton.SoundType type)
	{
		GameObject button = Make("SoundButton", MainScene().transform, false);
		Make("On", button.transform);
		Make("Off", button.transform);
		Touchable<ToggleSoundButton>(button).buttonType = type;
		button.SetActive(true);
		return button;
	}

	// Registers the store and confirmation popups and opens the store as the main screen would.
	public static GameObject StorePopup(int multiplier)
	{
		GameObject main = MainScene();
		GameHub.Instance.UserProfile.GoldMultiplier = multiplier;
		GameObject prefab = Make("StorePopup");
		Host.Register("Prefabs/Popups/StorePopup", prefab);
		StorePopup popup = prefab.AddComponent<StorePopup>();
		Transform node = Field(popup, "AnimatorNode", prefab.transform).transform;
		Field(popup, "Labels2x", node, false);
		Field(popup, "Labels4x", node, false);
		Field(popup, "Blackout", prefab.transform).AddComponent<UISprite>().alpha = 0.0f;
		Transform buttons = Make("Buttons", node).transform;
		UIButton buy = Touchable<UIButton>(Make("Buy", buttons));
		Set(popup, "BuyButton", buy);
		Set(popup, "BackButton", Touchable<UIButton>(Make("Back", buttons)));
		Set(popup, "PriceLabel", new[] { Make("Price", buy.transform).AddComponent<UILabel>() });

		GameObject confirmation = Make("ConfirmationPopup");
		Host.Register("Prefabs/Popups/ConfirmationPopup", confirmation);
		ConfirmationPopup confirm = confirmation.AddComponent<ConfirmationPopup>();
		Field(confirm, "Labels2x", confirmation.transform);
		Field(confirm, "Labels4x", confirmation.transform);
		return PopupHelper.LoadPopupPrefabAndReturnIt("StorePopup", main.transform);
	}

	public static GameObject Level()
	{
		GameObject main = MainScene();
		GameObject level = Make("Level", null, false);
		level.AddComponent<LevelManager>().TargetPanel = Make("TargetPanel", level.transform).transform;
		level.AddComponent<GameManager>();
		level.AddComponent<SelectionManager>();
		UpgradeButton[] boosts = level.AddComponent<ScoreBoard>().BoostsArray = new UpgradeButton[3];
		for (int i = 0; i < boosts.Length; i++)
		{
			boosts[i] = Touchable<UpgradeButton>(Make("Boost " + i, level.transform));
			boosts[i].transform.localPosition = new Vector3(i, 2.0f, 0.0f);
		}
		level.SetActive(true);
		return main;
	}

	public static GameObject Tutorial(string character)
	{
		GameObject main = Level();
		GameHub.Instance.UserProfile.Character = character;
		GameObject hero = Make("Hero");
		// Blank placeholder for the hero's art, under the character data's prefab and fallback.
		Host.Register("Prefabs/CACs/CAC_001_GroomBoy", hero);
		hero.AddComponent<Character>();
		foreach (string part in new[] { "EyeBrows", "MouthOpen", "EyesOpen", "LeftArmWave", "RightArmWave" })
		{
			Make(part, hero.transform);
		}

		GameObject root = Make("TutorialScreen", main.transform, false);
		TutorialScreen tutorial = root.AddComponent<TutorialScreen>();
		Set(tutorial, "FixedBoardTiles", TutorialBoard);
		Transform node = Field(tutorial, "AnimatorNode", root.transform).transform;
		Field(tutorial, "CacNest", node);
		Transform bubble = Field(tutorial, "SpeechBubble", node).transform;
		Set(tutorial, "TutorialLabel", Make("TutorialLabel", bubble).AddComponent<UILabel>());
		Field(tutorial, "Arrow", root.transform, false);
		Field(tutorial, "ArrowSwipe", root.transform, false);
		Field(tutorial, "GradientBG", root.transform);
		Set(tutorial, "ClickCollider", Touchable<TutorialButton>(Make("ClickCollider", root.transform, false)));
		Set(tutorial, "MovesPosition", Make("MovesPosition", root.transform).transform);
		Set(tutorial, "Highlighter", Make("Highlighter", root.transform).AddComponent<UISprite>());
		root.SetActive(true);
		return root;
	}

	// Every half second touches where the arrow points, drags from the swipe arrow to the other
	// enabled tile, or taps; prints each touch and each bubble once it is fully shown.
	public static void PlayTutorial(GameObject tutorial)
	{
		GameObject arrow = FindObject(tutorial, "Arrow");
		GameObject swipe = FindObject(tutorial, "ArrowSwipe");
		UILabel label = FindObject(tutorial, "TutorialLabel").GetComponent<UILabel>();
		string lastText = string.Empty, printed = string.Empty;
		for (int frame = 1; tutorial.activeInHierarchy && frame < 10000; frame++)
		{
			if (frame % 25 != 0)
			{
				Host.Run(1);
			}
			else if (arrow.activeSelf)
			{
				GameObject target = Host.Hit(arrow.transform.position);
				Console.WriteLine("  touch " + (target == null ? "nothing" : target.name));
				Host.Touch(target);
			}
			else if (swipe.activeSelf)
			{
				GameObject from = Host.Hit(swipe.transform.position);
				Tile to = GameManager.Instance.allTiles.Find(tile => tile.Card.MainCollider.enabled && tile.gameObject != from);
				Console.WriteLine("  drag " + from.name + " to " + to.gameObject.name);
				Host.Drag(swipe.transform.position, to.transform.position);
			}
			else
			{
				Console.WriteLine("  tap");
				Host.Touch(null);
			}
			// A text that stays for a frame is no longer being typed.
			if (label.text == lastText && label.text != string.Empty && label.text != printed)
			{
				printed = label.text;
				Console.WriteLine(printed.Replace("\n", " "));
			}
			lastText = label.text;
		}
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length == 3 && args[0] == "sound")
		{
			GameObject button = Scenes.SoundButton(args[1] == "music" ? ToggleSoundButton.SoundType.Music : ToggleSoundButton.SoundType.SFX);
			for (int i = 1; i <= int.Parse(args[2]); i++)
			{
				Console.WriteLine($"touch {i}");
				Host.Touch(button);
				Console.WriteLine(FindObject(button, "On").activeSelf ? "  On shows" : "  Off shows");
			}
		}
		else if (args.Length == 3 && args[0] == "store")
		{
			GameObject popup = Scenes.StorePopup(int.Parse(args[1]));
			Host.Run(25);
			Console.WriteLine($"2x labels shown: {FindObject(popup, "Labels2x").activeSelf}, 4x: {FindObject(popup, "Labels4x").activeSelf}");
			Console.WriteLine($"price: {FindObject(popup, "Price").GetComponent<UILabel>().text}, screen: {ScreenState.Instance.CurrentScreenState}");
			string button = args[2] == "buy" ? "Buy" : "Back";
			Console.WriteLine("touch " + button);
			Host.Touch(FindObject(popup, button));
			Host.Run(50);
			GameObject main = MainScreen.Instance.gameObject;
			Console.WriteLine($"blackout alpha: {FindObject(popup, "Blackout").GetComponent<UISprite>().alpha:0.00}, store popup open: {popup.activeInHierarchy}, confirmation popup: {FindObject(main, "ConfirmationPopup") != null}");
			Console.WriteLine($"characters screen: {FindObject(main, "CharactersScreen") != null}, screen: {ScreenState.Instance.CurrentScreenState}, multiplier: {GameHub.Instance.UserProfile.GoldMultiplier}");
		}
		else if (args.Length == 2 && args[0] == "tutorial")
		{
			GameObject tutorial = Scenes.Tutorial(args[1]);
			Scenes.PlayTutorial(tutorial);
			Console.WriteLine($"tutorial gone: {!tutorial.activeInHierarchy}, TimesPlayed: {GameHub.Instance.UserProfile.TimesPlayed}, CurrentLevel: {LevelManager.Instance.CurrentLevel}");
			foreach (UpgradeButton boost in ScoreBoard.Instance.BoostsArray)
			{
				Console.WriteLine($"{boost.gameObject.name}: stock {boost.Stock}, {boost.PowerUpState}, input {boost.GetComponent<BoxCollider>().enabled}");
			}
			Console.WriteLine($"tiles taking input: {GameManager.Instance.allTiles.FindAll(tile => tile.Card.MainCollider.enabled).Count} of 36");
		}
		else
		{
			Console.WriteLine("usage: sound music|sfx N | store M buy|back | tutorial ID|random");
			return 1;
		}
		return 0;
	}
}
