/*
 * Runs a scripted tutorial level as one long coroutine. It lays out a fixed board, places the
 * player's character beside a speech bubble, and steps through lines of text, arrows and
 * highlights. After starting AnimateSpeech, each step polls a condition before going on: the
 * shared animating flag, a mouse press, a tile's Activated flag or a boost stage. Only the tiles
 * the script points at get their colliders enabled, so the player can touch nothing else. At the
 * end it unlocks the board, finishes the level, counts a play and destroys itself.
 */
using UnityEngine;
using System.Collections;
using AssemblyCSharp;
using Core;

public class TutorialScreen : PopupHelper
{
	[SerializeField]
	private int[] FixedBoardTiles;
	[SerializeField]
	private GameObject AnimatorNode;
	[SerializeField]
	private GameObject CacNest;
	[SerializeField]
	private GameObject SpeechBubble;
	[SerializeField]
	private GameObject Arrow;
    [SerializeField]
    private GameObject ArrowSwipe;
	[SerializeField]
	private GameObject GradientBG;
	[SerializeField]
	private TutorialButton ClickCollider;
	[SerializeField]
	private Transform MovesPosition;
	[SerializeField]
	private UISprite Highlighter;
	[SerializeField]
	private UILabel TutorialLabel;
	private GameObject Hero;
	private Character HeroCac;
	/// <summary>
	/// True while the speech bubble moves in, types or moves out; every tutorial step polls it to
	/// wait.
	/// </summary>
	private bool animating;
	private Transform _t;
	/// <summary>
	/// Typewriter cursor into the current text, reset to 0 by ResetTypeWriter when each speech
	/// animation ends.
	/// </summary>
	private int currentIndex;
	[HideInInspector]
	public bool TutorialOnProgress = true;

	private Vector3 BubblePos = Vector3.zero;
	/// <summary>
	/// Hidden position below the screen; the bubble starts here and returns here whenever
	/// AnimateSpeech runs without text.
	/// </summary>
	private Vector3 BubbleOffscreen = new Vector3(0.0f, -550.0f, 0.0f);
	private string typewriterText = string.Empty;

	private IEnumerator StartTutorial()
	{
		// The level is set to -1, and the two yields let one frame pass before the first speech.
		LevelManager.Instance.CurrentLevel = -1;
		yield return null;
		yield return null;

		string theText = "嘿！ 你能帮助我\n逃脱困境吗？ ";
		AnimateSpeech(theText);
		yield return null;

		// Waits for the bubble to finish, then for a fresh click. A click during typing only skips
		// the typewriter, because animating is still true in that frame.
		while (animating || !Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false, SoundManager.Sources.SFX);
		// Called with no text, AnimateSpeech slides the bubble offscreen in 0.3 s.
		AnimateSpeech();
		HeroCac.StopArms();
		HeroCac.ResetToPosition();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		// Tile 34 is the first one the player must tap, and its collider is the only tile collider
		// enabled.
		Tile targetTile = GameManager.Instance.allTiles[34];
		GameManager.Instance.StartEntranceCoroutine("In");
		Arrow.transform.position = targetTile.Card.gameObject.transform.position;
		
		theText = "点击方块交换它们的颜色！ \n试着连接金币。";
		AnimateSpeech(theText);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		Arrow.SetActive(true);
		targetTile.Card.MainCollider.enabled = true;
		yield return null;

		// Moves on only when the tile's Activated flag turns false.
		while (targetTile.Activated)
		{
			yield return null;
		}
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false, SoundManager.Sources.SFX);
		targetTile.Card.MainCollider.enabled = false;
		Arrow.SetActive(false);
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		targetTile = GameManager.Instance.allTiles[31];
		Arrow.transform.position = targetTile.Card.gameObject.transform.position;
		theText = "非常好！ \n现在我们试着连接一些钻石。";
		AnimateSpeech(theText);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		Arrow.SetActive(true);
		targetTile.Card.MainCollider.enabled = true;
		yield return null;

		while (targetTile.Activated)
		{
			yield return null;
		}
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false, SoundManager.Sources.SFX);
		targetTile.Card.MainCollider.enabled = false;
		Arrow.SetActive(false);
		AnimateSpeech();

		yield return null;
		
		while (animating)
		{
			yield return null;
		}

		theText = "太棒了！ \n我看到自由的曙光了！ ";
		AnimateSpeech(theText);
		yield return null;
		
		while (animating || !Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false, SoundManager.Sources.SFX);
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
        
		Highlighter.transform.position = LevelManager.Instance.TargetPanel.gameObject.transform.position;
		GameManager.Instance.HideCardLabelsAndSuperParticles(false);
		TweenAlpha.Begin(Highlighter.gameObject, 0.4f, 1.0f);
		theText = "这是你的目标。\n我们需要连接此数量的方块\n完成此关卡。";
		AnimateSpeech(theText);
		yield return null;
		
		while (animating || !Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false, SoundManager.Sources.SFX);
		TweenAlpha.Begin(Highlighter.gameObject, 0.3f, 0.0f);
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		GameManager.Instance.HideCardLabelsAndSuperParticles(true);
		Highlighter.transform.position = MovesPosition.position;
		GameManager.Instance.HideCardLabelsAndSuperParticles(false);
		TweenAlpha.Begin(Highlighter.gameObject, 0.4f, 1.0f);
		theText = "这是我们的步数限制。\n归零后我们就要和自由\n说再见了！ ";
		AnimateSpeech(theText);
		yield return null;
		
		while (animating || !Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false, SoundManager.Sources.SFX);
		TweenAlpha.Begin(Highlighter.gameObject, 0.3f, 0.0f);
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		GameManager.Instance.HideCardLabelsAndSuperParticles(true);
		
		theText = "你也可以同时选择多个\n相邻的方块。";
		AnimateSpeech(theText);
		yield return null;
		
		while (animating || !Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false, SoundManager.Sources.SFX);
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		targetTile = GameManager.Instance.allTiles[26];
        ArrowSwipe.transform.position = targetTile.Card.gameObject.transform.position;
		
		theText = "拖拽十字可以同时翻动\n多个方块。";
		AnimateSpeech(theText);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
        ArrowSwipe.SetActive(true);
		targetTile.Card.MainCollider.enabled = true;
		// The swipe step enables tiles 26 and 25 together, so the drag can cover both.
		GameManager.Instance.allTiles[25].Card.MainCollider.enabled = true;
		yield return null;

		while (targetTile.Activated)
		{
			yield return null;
		}
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false, SoundManager.Sources.SFX);
		targetTile.Card.MainCollider.enabled = false;
		GameManager.Instance.allTiles[25].Card.MainCollider.enabled = false;
		ArrowSwipe.SetActive(false);
		AnimateSpeech();

		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		// Hints are switched off, and the script then waits for SelectionManager to unblock
		// selection before it looks for a special tile.
		GameManager.Instance.SuggestionIsAvailable = false;
		yield return null;
		
		while (SelectionManager.Instance.SelectionIsBlocked)
		{
			yield return null;
		}
		// GradientBG is halved vertically during the special tile and boost steps, and restored to
		// full size after them.
		GradientBG.transform.localScale = new Vector3(1.0f, 0.5f, 1.0f);

		// This same tile is the target later, when the boost is used.
		targetTile = FindOneSuper();
		Highlighter.transform.position = targetTile.Card.gameObject.transform.position;
		TweenAlpha.Begin(Highlighter.gameObject, 0.4f, 1.0f);
		theText = "不错！ 连接四块以上的方块\n可以生成一块特别的方块";
		AnimateSpeech(theText);
		yield return null;
		
		while (animating || !Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false, SoundManager.Sources.SFX);
		TweenAlpha.Begin(Highlighter.gameObject, 0.3f, 0.0f);
		AnimateSpeech();
		yield return null;

		while (animating)
		{
			yield return null;
		}
		
		Arrow.transform.position = ScoreBoard.Instance.BoostsArray[1].gameObject.transform.position;
		Arrow.SetActive(true);
		ScoreBoard.Instance.UpdateScoreAndBoosts(1, 20);
		// SetupFixedBoard disabled the boost buttons' own BoxColliders, so ClickCollider catches
		// the press over slot 1 instead. SelectPowerUp is then called directly.
		ClickCollider.transform.position = ScoreBoard.Instance.BoostsArray[1].transform.position;
		ClickCollider.gameObject.SetActive(true);
		
		theText = "嘿， 快看！ 我们现在获得了\n一个道具。我们快使用一下吧！ ";
		AnimateSpeech(theText);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		Arrow.SetActive(true);
		yield return null;
		
		while (!ClickCollider.clicked)
		{
			yield return null;
		}
		ClickCollider.gameObject.SetActive(false);
		Arrow.SetActive(false);
		ScoreBoard.Instance.BoostsArray[1].SelectPowerUp();
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false, SoundManager.Sources.SFX);
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		
		theText = "要注意你的道具只能用在\n特殊的方块上。";
		AnimateSpeech(theText);
		yield return null;
		
		while (animating || !Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false,SoundManager.Sources.SFX);
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		Arrow.transform.position = targetTile.Card.gameObject.transform.position;
		theText = "点击特殊方块激活道具";
		AnimateSpeech(theText);
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		Arrow.SetActive(true);
		targetTile.Card.MainCollider.enabled = true;
		yield return null;

		// Waits until boost slot 1 leaves the InUse stage.
		while (ScoreBoard.Instance.BoostsArray[1].PowerUpState == UpgradeButton.PowerUpStages.InUse)
		{
			yield return null;
		}
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false, SoundManager.Sources.SFX);
		targetTile.Card.MainCollider.enabled = false;
		Arrow.SetActive(false);
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}
		yield return null;
		
		while (SelectionManager.Instance.SelectionIsBlocked)
		{
			yield return null;
		}
		GradientBG.transform.localScale = Vector3.one;
		theText = "棒极了！ 不过要小心。\n使用道具也会消耗\n步数。";
		AnimateSpeech(theText);
		yield return null;
		
		while (animating || !Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false, SoundManager.Sources.SFX);
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}

		theText = "好了， 看起来你已经做好准备了！ \n我们快离开这里吧！ ！ ！ ";
		AnimateSpeech(theText);
		yield return null;

		while (animating || !Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal, false, SoundManager.Sources.SFX);
		AnimateSpeech();
		yield return null;
		
		while (animating)
		{
			yield return null;
		}

		// Passing true re-enables every tile and boost collider without changing any cards.
		SetupFixedBoard(true);
		TutorialOnProgress = false;
		LevelManager.Instance._FinishLevel();
		TweenPosition.Begin(AnimatorNode, 0.3f, BubbleOffscreen);
		ScoreBoard.Instance.ResetBoosts();
		ScoreBoard.Instance.UpdateBoostsAvaiability();
        GameHub.Instance.UserProfile.TimesPlayed++;
		// Matches the 0.3 s slide of AnimatorNode, so the screen is destroyed only after it is
		// offscreen.
		yield return new WaitForSeconds(0.3f);
		Destroy(gameObject);
	}

	public static TutorialScreen Instance { get; private set; }

	private void Start()
	{
		// Instance is set before either coroutine starts.
		Instance = this;
		Setup();
		StartCoroutine(AnimatePopUp(true, AnimatorNode, null));
		StartCoroutine(StartTutorial());
	}

	private void Setup()
	{
		SetupFixedBoard();
		GameManager.Instance.BadLuckIntensifier = 100;
		CreateTutorialCharacter();
		// Caches the bubble transform that AnimateSpeechCoroutine moves; the bubble starts hidden
		// offscreen.
		_t = SpeechBubble.transform;
		_t.localPosition = BubbleOffscreen;
	}

	private void CreateTutorialCharacter()
	{
		string id = GameHub.Instance.UserProfile.Character;
		// A saved character of "random" uses the hero id that MainScreen holds.
		if (id == "random")
		{
			id = MainScreen.Instance._heroID;
		}
		string prefab = GameHub.Instance.CharacterDB.GetCharacter(id).MainPrefab;
		GameObject theChar = Resources.Load<GameObject>("Prefabs/CACs/" + prefab);
		// Falls back to a fixed character prefab when the chosen one is not found under Resources.
		if (theChar == null)
		{
		    theChar = Resources.Load<GameObject>("Prefabs/CACs/CAC_001_GroomBoy");
		}
		Hero = (GameObject)Instantiate(theChar);
		Hero.transform.parent = CacNest.transform;
		Hero.transform.localScale = Vector3.one;
		Hero.transform.localPosition = Vector3.zero;
		HeroCac = Hero.GetComponent<Character>();
		HeroCac.SwitchEyeBrows(false);
		HeroCac.OpenMouth(true);
		HeroCac.OpenEyes(true);
		HeroCac.WaveLeftArm(false);
	}

	private void AnimateSpeech(string text = null)
	{
		StartCoroutine(AnimateSpeechCoroutine(text));
	}

	/// <summary>
	/// With text, slides the bubble from where it is to BubblePos over 0.6 s, then types the text
	/// one character per frame. Without text, it slides to BubbleOffscreen over 0.3 s. animating
	/// stays true throughout, including a 0.1 s pause after typing.
	/// </summary>
	private IEnumerator AnimateSpeechCoroutine(string text)
	{
		animating = true;

		if (text != null)
		{
			TutorialLabel.text = text;
		}

		SpeechBubble.SetActive(false);
		SpeechBubble.SetActive(true);
		// The label stays empty while the bubble moves; the typewriter fills it afterwards.
		TutorialLabel.text = string.Empty;

		Vector3 startPos = _t.localPosition;
		Vector3 endPos = text != null ? BubblePos : BubbleOffscreen;
		// Offset of half the travel, along it, passed to Berp, which only goes to 0.66667 of the
		// way, so the bubble lands on endPos with a bounce.
		Vector3 DeltaPos = (endPos - startPos) * 0.5f;
		float t = 0.0f;
		float seconds = text != null ? 0.6f : 0.3f;

		while (t <= 1.0f)
		{
			// t grows by the frame's share of the duration. For example, 0.015 s out of 0.6 s adds
			// 0.025, so the slide takes about 40 frames at that rate, and the last step can take t
			// past 1.
			t += Time.deltaTime / seconds;
			_t.localPosition = Vector3.Lerp(startPos, endPos + DeltaPos, Mathfx.Berp(0, 0.66667f, t));
			yield return null;
		}

		if (text != null)
		{
			// A mouse press stops the typing, and the full text is then shown at once.
			while (currentIndex < text.Length && !Input.GetMouseButtonDown(0))
			{
				typewriterText += text[currentIndex];
				TutorialLabel.text = typewriterText;
				currentIndex++;
				yield return null;
			}
			TutorialLabel.text = text;
		}
		
		if (text != null)
		{
			yield return new WaitForSeconds(0.1f);
		}
		animating = false;
		ResetTypeWriter();
	}

	/// <summary>
	/// With false, deals each tile its card from FixedBoardTiles and disables every tile and boost
	/// collider, so that only the script enables them. With true, leaves the cards as they are and
	/// enables all of those colliders again.
	/// </summary>
	private void SetupFixedBoard(bool state = false)
	{
		var list = GameManager.Instance.allTiles;

		for (int i = 0; i < list.Count; i++)
		{
			if (!state)
			{
				list[i].Card.SwitchCard(FixedBoardTiles[i]);
			}
			list[i].Card.MainCollider.enabled = state;
		}
        UpgradeButton[] items = ScoreBoard.Instance.BoostsArray;
        for (int i = 0; i < items.Length; i++)
        {
            items[i].GetComponent<BoxCollider>().enabled = state;
        }
	}

	private void ResetTypeWriter()
	{
		currentIndex = 0;
		typewriterText = string.Empty;
	}

	private Tile FindOneSuper()
	{
		var list = GameManager.Instance.allTiles;
		
		// The search starts at index 12, skipping the first twelve tiles.
		for (int i = 12; i < list.Count; i++)
		{
			if (list[i].Card.SuperPower > 0)
			{
				return list[i];
			}
		}
		
		// When no special tile is found, tile 26 is given super power 1 and multiplier 2, so the
		// boost step always has a target.
		list[26].Card.SetSuperPower(1);
		list[26].Card.SetMultiplier(2);
		return list[26];
	}
}
