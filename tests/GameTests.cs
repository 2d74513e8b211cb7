// What the game does, driven the way play/ drives it: through its scenes, prefabs and typed commands.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All state is static, so each test begins with Host.Start or Load, and the assembly attribute
/// keeps tests from running in parallel. Column's pixel x 80 + 40c becomes world x = (80 + 40c -
/// 240) × 0.025 = c - 4, the centre of field column c, and pixel y 100 or 700 becomes y = -7.5 or
/// 7.5.
/// </summary>
public class GameTests
{
	// Screen pixels (480 x 800) of column c; player one touches the lower half, player two the upper.
	static string Column(int c, bool lower) { return "touch " + (80 + 40 * c) + (lower ? " 100" : " 700"); }

	static void Run(params string[] lines)
	{
		// Every command must print nothing, so a mistyped or unknown one fails the test.
		foreach (string line in lines)
			Assert.Equal("", Host.Command(line));
	}

	static void Load(string scene, int isAI, int level)
	{
		// Start clears saved prefs, so isAI and levelnum are set after it and before the scene is
		// built, ready for its scripts when they wake.
		Host.Start();
		PlayerPrefs.SetInt("isAI", isAI);
		PlayerPrefs.SetInt("levelnum", level);
		Player.Load(scene);
	}

	static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	static BoxManager Box { get { return Find<BoxManager>("box_controller"); } }
	static BoxManager.FloorUnit Block(int i, int j) { return Box.m_floor.floor[i][j]; }

	static int Count(int owner, int fromRow, int toRow)
	{
		int count = 0;
		// Rows fromRow to toRow inclusive; at the start Count(1, 0, 17) is 81.
		for (int i = 0; i < 9; i++)
			for (int j = fromRow; j <= toRow; j++)
				if (Block(i, j).owner == owner) count++;
		return count;
	}

	/// <summary>
	/// Copies carry "(Clone)", as in "digEffect(Clone)".
	/// </summary>
	static int Named(string name) { return Player.objects.FindAll(g => g && g.name == name).Count; }

	[Fact]
	public void MenuButtonsOpenTheirScenes()
	{
		Host.Start();
		// Each press is followed by a wait, because a requested scene loads only at the end of a
		// frame.
		Run("press Button_Play", "wait 0.1");
		Assert.Equal("chooseAI", Application.loadedLevelName);
		Run("press Button_AITwo", "wait 0.1");
		Assert.Equal("levelchoose", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("isAI"));
		Run("press Button_MainMenu", "wait 0.1");
		Assert.Equal("start", Application.loadedLevelName);
		// A button with use 7, pressed directly, must leave the scene at start.
		test_GUIButton none = new GameObject("Button_None").AddComponent<test_GUIButton>();
		none.v_buttonUse = 7;
		none.f_buttonUse();
		Run("wait 0.1");
		Assert.Equal("start", Application.loadedLevelName);
		Run("press Button_Teaching", "wait 0.1");
		Assert.Equal("teachingmode", Application.loadedLevelName);
		// The tutorial has no Button_Teaching, so the press is echoed back.
		Assert.Equal("? press Button_Teaching\n", Host.Command("press Button_Teaching"));
	}

	[Fact]
	public void LevelButtonShowsItsPreview()
	{
		Load("levelchoose", 0, 0);
		Run("wait 0.1", "press Level_2");
		Assert.Equal(1, Find<CanvasGroup>("OutPutField").alpha);
		Assert.Equal(2, Find<levelchangeButton>("InLevelButton").levelnum);
		Assert.Equal("level_2", Find<Image>("PicView").sprite.name);
		Assert.Equal("Field : \nGlacier\nSpeed : 2\nLevel : 3\n", Find<Text>("Infoview").text);
	}

	[Fact]
	public void LevelStartOpensTheMatchAtThatLevel()
	{
		Load("levelchoose", 0, 0);
		Run("press Level_1", "press InLevelButton", "wait 0.1");
		Assert.Equal("1", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("levelnum"));
		Run("wait 0.1");
		Assert.Equal(1.5f, Box.speedlevel);
		// 3 from the host times 1.5 for level 1.
		Assert.Equal(4.5f, Find<character_one>("character_one").speed, 3);
	}

	[Fact]
	public void LevelScreenTurnsOnlyForAPlayerAtTheTop()
	{
		Load("levelchoose", 0, 0);
		Run("wait 0.1");
		Assert.Equal(new Quaternion(0, 0, 0, 1), Find<Transform>("OutPutField").rotation);
		Load("levelchoose", 1, 0);
		Run("wait 0.1");
		Assert.Equal(new Quaternion(0, 0, 180, 1), Find<Transform>("OutPutField").rotation);
		Assert.Equal(new Quaternion(0, 0, 180, 1), Find<Transform>("Button_MainMenu").rotation);
	}

	[Fact]
	public void NobodyActsUntilTheCountdownEnds()
	{
		Load("1", 0, 0);
		// 2 seconds in, short of the 3-second countdown: the touches must dig nothing and move
		// nobody.
		Run("wait 1", Column(4, true), Column(4, false), Column(6, true), "wait 1");
		Assert.False(Box.m_reciprocal.b_Reciprocal);
		Assert.Equal(81, Count(1, 0, 17));
		Assert.Equal(0, Find<Transform>("character_one").position.x);
		// 3.1 seconds in all; column 4 in the lower half digs block (4, 7) for side 1.
		Run("wait 1.1", Column(4, true), "wait 0.1");
		Assert.True(Box.m_reciprocal.b_Reciprocal);
		Assert.Equal(1, Block(4, 7).owner);
	}

	[Fact]
	public void PlayerOneDigsAndMovesByTouchOnTheLowerHalf()
	{
		Load("1", 0, 0);
		Run("wait 3.1", Column(4, true), "wait 0.1");
		Assert.Equal(1, Block(4, 7).owner);
		Assert.Equal(82, Count(1, 0, 17));
		Run(Column(6, true), "wait 1");
		// Column 6 is world x = 2.
		Assert.Equal(2, Find<Transform>("character_one").position.x, 0);
		Assert.Equal(0, Find<Transform>("chracter_two").position.x);
	}

	[Fact]
	public void PlayerTwoDigsAndMovesByTouchOnTheUpperHalf()
	{
		Load("1", 0, 0);
		Run("wait 3.1", Column(4, false), "wait 0.1");
		Assert.Equal(0, Block(4, 10).owner);
		// Player two's dig turns (4, 10) to owner 0: 81 - 1 = 80 for side 1.
		Assert.Equal(80, Count(1, 0, 17));
		Run(Column(1, false), "wait 1.5");
		// Column 1 is world x = -3.
		Assert.Equal(-3, Find<Transform>("chracter_two").position.x, 0);
		Assert.Equal(0, Find<Transform>("character_one").position.x);
	}

	[Fact]
	public void ComputerPlayersTakeBlocksWithTheirBonus()
	{
		Load("1", 3, 1);
		Run("wait 0.1");
		// The host's speed 3, times 1.5 for level 1, times the 1.3 expected for a computer player.
		Assert.Equal(3 * 1.5f * 1.3f, Find<character_one>("character_one").speed, 3);
		Assert.Equal(1.5f * 1.5f, Find<Rigidbody2D>("character_one").gravityScale, 3);
		Assert.Equal(-1.5f * 1.5f, Find<Rigidbody2D>("chracter_two").gravityScale, 3);
		Run("wait 6");
		// Each computer side must have taken blocks of the other's starting half within 6 seconds.
		Assert.True(Count(1, 0, 8) > 0);
		Assert.True(Count(0, 9, 17) > 0);
	}

	[Fact]
	public void OlderComputerPlayersTakeBlocksInACharactersPlace()
	{
		Load("1", 0, 0);
		GameObject one = GameObject.Find("character_one"), two = GameObject.Find("chracter_two");
		// Destroy removes a component at once, and no frame has run yet, so only the AI scripts
		// wake and update.
		Object.Destroy(one.GetComponent<character_one>());
		Object.Destroy(two.GetComponent<character_two>());
		one.AddComponent<character_AI_one>();
		two.AddComponent<character_AI_two>();
		Run("wait 2");
		Assert.True(Count(1, 0, 8) > 0);
		Assert.True(Count(0, 9, 17) > 0);
	}

	[Fact]
	public void FieldIsHalfEachSidesAndADigShowsAnEffect()
	{
		Load("1", 0, 0);
		Run("wait 0.1");
		Assert.Equal(162, Named("floor(Clone)"));
		Assert.Equal(81, Count(0, 0, 8));
		Assert.Equal(81, Count(1, 9, 17));
		// (-4 + 2, -8.5 + 3).
		Assert.Equal(new Vector3(-2, -5.5f, 0), Block(2, 3).floorGameObject.transform.position);
		Box.changeFloorOwner(2, 3, 1);
		Assert.Equal(1, Block(2, 3).owner);
		Assert.Equal("floor_one", Block(2, 3).floorGameObject.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(1, Named("digEffect(Clone)"));
		Run("wait 1");
		// The host gives the effect 0.5 s; after 1 s no copy remains.
		Assert.Equal(0, Named("digEffect(Clone)"));
		Box.changeFloorOwner(2, 3, 2);
		Assert.Equal(0, Block(2, 3).owner);
	}

	[Fact]
	public void DigsOutsideTheFieldChangeNothing()
	{
		Load("1", 0, 0);
		Run("wait 0.1");
		// Each call misses the field by one on one side, so no owner changes and no effect
		// appears.
		Box.changeFloorOwner(0, -1, 1);
		Box.changeFloorOwner(8, 18, 2);
		Box.changeFloorOwner(9, 0, 1);
		Assert.Equal(81, Count(1, 0, 17));
		Assert.Equal(0, Named("digEffect(Clone)"));
	}

	[Fact]
	public void BarsFollowTheBlocksEachSideHolds()
	{
		Load("1", 0, 0);
		Run("wait 0.1");
		Assert.Equal(5, Find<Transform>("bar_one_one").localScale.y, 3);
		Box.changeFloorOwner(0, 0, 1);
		Run("wait 0.1");
		foreach (string player in new[] { "one", "two" })
		{
			// 82 and 80 are the two sides' counts after one block changed hands; both players'
			// bars must match.
			Assert.Equal((82 - 72.9f) / 16.2f * 10, Find<Transform>("bar_one_" + player).localScale.y, 3);
			Assert.Equal((80 - 72.9f) / 16.2f * 10, Find<Transform>("bar_two_" + player).localScale.y, 3);
		}
	}

	[Fact]
	public void TheDigThatReachesTheWinningShareEndsTheMatch()
	{
		Load("1", 0, 0);
		Run("wait 3.1");
		// 81 + 8 = 89 blocks, below 89.1, so no win yet; the dig in column 4 brings side 1 to 90.
		for (int i = 0; i < 8; i++) Block(i, 0).owner = 1;
		Run("wait 0.1");
		Assert.False(Box.getBwinCheck());
		Run(Column(4, true), "wait 0.1");
		Assert.True(Box.getBwinCheck());
		Assert.Equal(1, PlayerPrefs.GetInt("whoWin"));
		Run(Column(6, true), "wait 1");
		Assert.Equal(0, Find<Transform>("character_one").position.x);
		// 0.1 + 1 + 1.1 = 2.2 s since the win, past winWaitTime of 2.
		Run("wait 1.1");
		Assert.Equal("winScene", Application.loadedLevelName);
		Run("wait 0.1");
		Assert.Equal("winner_one", Find<Image>("Winner").sprite.name);
		Assert.Equal("winner_word", Find<Image>("AWord").sprite.name);
		Assert.Equal("loser_word", Find<Image>("BWord").sprite.name);
		Run("press Button_Back", "wait 0.1");
		Assert.Equal("start", Application.loadedLevelName);
	}

	[Fact]
	public void PlayerTwoWinsHoldingTheShareOfOwnerZero()
	{
		Load("1", 0, 0);
		Run("wait 0.1");
		// Row 17 to owner 0 gives that side 90 blocks; the win check runs during the countdown
		// too, so player 2 wins on the next frame.
		for (int i = 0; i < 9; i++) Block(i, 17).owner = 0;
		Run("wait 2.1");
		Assert.Equal(2, PlayerPrefs.GetInt("whoWin"));
		Run("wait 0.1");
		Assert.Equal("winner_two", Find<Image>("Winner").sprite.name);
		Assert.Equal("winner_word", Find<Image>("BWord").sprite.name);
	}

	[Fact]
	public void ItemsArePlacedUpToTheirMaximum()
	{
		Load("1", 0, 0);
		// With itemTime 0.5, the 3 s after the countdown give about 6 chances, capped at itemMax
		// 3; the characters are moved off the field so they take no items.
		Box.itemTime = 0.5f;
		Find<Transform>("character_one").position = new Vector3(0, 50, 0);
		Find<Transform>("chracter_two").position = new Vector3(0, 50, 0);
		Run("wait 6");
		Assert.Equal(Box.itemMax, Box.itemAmount);
		int items = 0;
		for (int i = 0; i < 9; i++)
			for (int j = 0; j < 18; j++)
				if (Block(i, j).item != 0) items++;
		Assert.Equal(Box.itemMax, items);
	}

	[Fact]
	public void FeatherSpeedsUpItsTakerUntilTheEffectRunsOut()
	{
		Load("1", 0, 0);
		Run("wait 3.1");
		// A feather is placed by hand on block (4, 8), with itemAmount set to match.
		GameObject feather = (GameObject)Object.Instantiate(Resources.Load("item/speedup"));
		feather.transform.position = Block(4, 8).floorGameObject.transform.position;
		Block(4, 8).item = 1;
		Box.itemAmount = 1;
		Run("wait 0.1");
		character_two two = Find<character_two>("chracter_two");
		// 3 × 4 = 12 once player two takes it; the effect divides by 4 after its 3 s.
		Assert.Equal(12, two.speed);
		Assert.True(two.getBSpeedUp());
		Assert.Equal(0, Block(4, 8).item);
		Assert.Equal(0, Box.itemAmount);
		Assert.Equal(1, Named("speedup_effect(Clone)"));
		Run("wait 3");
		Assert.Equal(3, two.speed);
		Assert.False(two.getBSpeedUp());
		Assert.Equal(0, Named("speedup_effect(Clone)"));
	}

	[Fact]
	public void BombTurnsItsWholeRowToTheDigger()
	{
		Load("1", 0, 0);
		Run("wait 0.1");
		Block(3, 12).item = 5;
		Block(3, 12).itemGameObject = (GameObject)Object.Instantiate(Resources.Load("item/bomb"));
		Box.itemAmount = 1;
		// Player two digs the bomb, so all nine blocks of row 12 turn to owner 0.
		Box.changeFloorOwner(3, 12, 2);
		Assert.Equal(9, Count(0, 12, 12));
		Assert.Equal(0, Block(3, 12).item);
		Assert.Equal(0, Box.itemAmount);
		Run("wait 0.1");
		Assert.Equal(0, Named("bomb(Clone)"));
	}

	[Fact]
	public void CharactersThatFallOutComeBackAtTheirEdge()
	{
		Load("1", 0, 0);
		Run("wait 3.1");
		GameObject one = GameObject.Find("character_one"), two = GameObject.Find("chracter_two");
		one.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = GameObject.Find("lowerbound") });
		two.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = GameObject.Find("upperbound") });
		// Play sets the state that GetCurrentAnimatorStateInfo reports to the scripts.
		one.GetComponent<Animator>().Play("Base Layer.character1_disappear");
		two.GetComponent<Animator>().Play("Base Layer.character2_disappear");
		Run("wait 0.1");
		Assert.Equal(0, one.transform.position.y);
		one.GetComponent<Animator>().Play("Base Layer.character1_idle");
		two.GetComponent<Animator>().Play("Base Layer.character2_idle");
		Run("wait 0.1");
		Assert.Equal(23, one.transform.position.y);
		Assert.Equal(-26, two.transform.position.y);
	}

	[Fact]
	public void TutorialWalksThroughItsStepsToTheWinScene()
	{
		Host.Start();
		Run("press Button_Teaching", "wait 3.2");
		string[][] steps = {
			null,
			new[] { Column(5, true), "wait 1", Column(4, true), "wait 1", Column(4, true), "wait 0.1" },
			new[] { Column(4, true), "wait 0.1" },
		};
		string played = "";
		// Up to 300 rounds: while lessons show, clicks move them on; once a step is playable its
		// inputs run, steps 1 and 2 from the table and later steps only waiting.
		for (int k = 0; k < 300 && Application.loadedLevelName == "teachingmode"; k++)
		{
			if (!Box.changeTeachingScene)
			{
				Run("click", "wait 0.1", "click", "wait 0.5");
				continue;
			}
			// Each step number is recorded once, when it first becomes playable.
			if (!played.EndsWith(Box.teachingStep.ToString())) played += Box.teachingStep;
			Run(Box.teachingStep < steps.Length ? steps[Box.teachingStep] : new[] { "wait 1" });
		}
		Assert.Equal("winScene", Application.loadedLevelName);
		// Steps 1 to 6 were each played, in order, before the win scene.
		Assert.Equal("123456", played);
	}
}
