// The start: the host's part that Unity's player does for this game, on the stand-in engine
// (stubs/UnityEngine). It builds each scene's objects as the scripts look them up, with their
// inspector settings, registers the prefabs, runs frames and takes typed commands on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes, prefabs and input on the UnityEngine classes, and turns typed lines
/// into button presses, touches, frames and a text dump. Start registers one builder per scene name
/// and the prefabs, resets saved prefs and the clock, and loads "start". Player.Load later runs a
/// builder, which first empties the button table and then creates the scene's objects with their
/// settings. Command drives the running scene from then on, so Start must run before it, and the
/// tests call Start again to begin afresh.
/// </summary>
public static class Host
{
	// The UI buttons of the running scene, by name, and the method the scene wires to each.
	static Dictionary<string, Action> buttons = new Dictionary<string, Action>();

	public static void Main()
	{
		Start();
		string line;
		// Reads until standard input ends; Command ends its own lines, so nothing is added here.
		while ((line = Console.ReadLine()) != null)
			Console.Write(Command(line));
	}

	public static void Start()
	{
		// With the match camera's orthographicSize of 10, one pixel is 2 * 10 / 800 = 0.025 world
		// units, so the screen spans x from -6 to 6 and y from -10 to 10.
		Screen.width = 480;
		Screen.height = 800;
		Scene("start", () => { Button("Button_Teaching", 0); Button("Button_Play", 1); });
		Scene("chooseAI", () => { Button("Button_TwoPlayers", 2); Button("Button_AIOne", 3); Button("Button_AITwo", 4); Button("Button_MainMenu", 6); });
		Scene("levelchoose", LevelChoose);
		Scene("1", () => Match(false));
		Scene("teachingmode", () => Match(true));
		Scene("winScene", WinScene);

		// Prefabs are kept out of the running scene, so they never get Awake or Update;
		// Instantiate copies them with the field values set here, naming each copy after the
		// path's last part plus "(Clone)", as in "speedup(Clone)".
		Prefab("floor").AddComponent<SpriteRenderer>();
		Prefab("digEffect").AddComponent<digEffect>().effectTimeMax = 0.5f;
		Prefab("item/speedup").AddComponent<item_speedup>();
		Prefab("item/digspeedup").AddComponent<item_digspeedup>().timeDig = 3;
		item_autodig autodig = Prefab("item/autodig").AddComponent<item_autodig>();
		autodig.stayTime = 0.5f;
		autodig.digCount = 3;
		Prefab("item/waterdown").AddComponent<item_waterdown>();
		Prefab("item/bomb");
		Prefab("item/speedup_effect").AddComponent<Item_speedup_effect>().timeSpeed = 3;

		// Clearing prefs and the clock lets a second Start begin like the first; scenes and
		// prefabs are overwritten under the same keys.
		PlayerPrefs.saved.Clear();
		Time.time = 0;
		Player.Load("start");
	}

	static void Scene(string name, Action build)
	{
		// Emptying the table first drops the buttons of the scene being left, so pressing one of
		// them then answers "?".
		Player.scenes[name] = () => { buttons.Clear(); build(); };
	}

	static GameObject Prefab(string path)
	{
		GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Resources.Add(path, prefab);
		return prefab;
	}

	static GameObject Make(string name, float x, float y)
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}

	static void Button(string name, int use)
	{
		test_GUIButton button = new GameObject(name).AddComponent<test_GUIButton>();
		button.v_buttonUse = use;
		buttons[name] = button.f_buttonUse;
	}

	static void LevelChoose()
	{
		string[] fields = { "Meadow", "Desert", "Glacier" };
		for (int level = 0; level < fields.Length; level++)
		{
			test_GUIButton button = new GameObject("Level_" + level).AddComponent<test_GUIButton>();
			button.v_buttonUse = level;
			button.Fidldname = fields[level];
			// Levels 0, 1 and 2 get speed texts "1", "1.5" and "2"; the invariant culture keeps a
			// decimal point whatever the machine's locale.
			button.SpeedInfo = (1 + 0.5f * level).ToString(CultureInfo.InvariantCulture);
			button.LevelInfo = (level + 1).ToString();
			GameObject image = new GameObject("Image");
			image.transform.parent = button.transform;
			image.AddComponent<Image>().sprite = new Sprite { name = "level_" + level };
			buttons[button.name] = button.level_buttonUse;
		}
		new GameObject("OutPutField").AddComponent<CanvasGroup>().alpha = 0;
		buttons["InLevelButton"] = new GameObject("InLevelButton").AddComponent<levelchangeButton>().f_buttonUse;
		new GameObject("PicView").AddComponent<Image>();
		new GameObject("Infoview").AddComponent<Text>();
		Button("Button_MainMenu", 6);
		new GameObject("levelchangeManager").AddComponent<levelchangeManager>();
	}

	// A match, or the tutorial: the field's middle line is at y = 0, where the characters stand once they have fallen.
	static void Match(bool teaching)
	{
		Camera camera = Make("Main Camera", 0, 0).AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		camera.orthographicSize = 10;
		// BoxManager puts block (i, j) at (-4 + i, -8.5 + j), so columns run from x = -4 to 4 and
		// rows from y = -8.5 to 8.5, split at y = 0 between rows 8 and 9.
		BoxManager box = Make("box_controller", -4, -8.5f).AddComponent<BoxManager>();
		box.floorSprite_zero = new Sprite { name = "floor_two" };
		box.floorSprite_one = new Sprite { name = "floor_one" };
		box.teachingMode = teaching;

		GameObject one = Make("character_one", 0, 0);
		one.AddComponent<Animator>();
		one.AddComponent<Rigidbody2D>();
		character_one playerOne = one.AddComponent<character_one>();
		playerOne.speed = 3;
		playerOne.digspeed = 1;
		Bars(new GameObject("character_one_gui").AddComponent<character_one_gui>(), "one", 5.5f);
		if (!teaching)
		{
			GameObject two = Make("chracter_two", 0, 0);
			two.AddComponent<Animator>();
			two.AddComponent<Rigidbody2D>();
			character_two playerTwo = two.AddComponent<character_two>();
			playerTwo.speed = 3;
			playerTwo.digspeed = -1;
			Bars(new GameObject("character_two_gui").AddComponent<character_two_gui>(), "two", -5.5f);
		}
		Make("lowerbound", 0, -12);
		Make("upperbound", 0, 12);
		if (teaching)
		{
			new GameObject("AText").AddComponent<Text>();
			// BoxManager looks TextFileRead up by name every tutorial frame, so the tutorial
			// cannot run without it.
			new GameObject("TextFileRead").AddComponent<TextFileRead>();
		}
	}

	// character_one_gui and character_two_gui have the same settings.
	static void Bars(dynamic gui, string player, float x)
	{
		// dynamic lets one method set the same fields on both gui classes; a misspelt field fails
		// only when this runs, with a runtime binder error.
		gui.c_barone_gui = new GameObject("bar_one_" + player);
		gui.c_bartwo_gui = new GameObject("bar_two_" + player);
		gui.c_bar_check = new GameObject("bar_check_" + player);
		gui.t_x_one = gui.t_x_two = x;
		gui.t_y_two = -5f;
		gui.t_w_one = gui.t_w_two = 0.5f;
		gui.t_h_one = gui.t_h_two = 5f;
	}

	static void WinScene()
	{
		winSceneManger manager = new GameObject("winSceneManger").AddComponent<winSceneManger>();
		manager.winerIcon_one = new Sprite { name = "winner_one" };
		manager.winerIcon_two = new Sprite { name = "winner_two" };
		manager.winerWord = new Sprite { name = "winner_word" };
		manager.loserWord = new Sprite { name = "loser_word" };
		foreach (string name in new[] { "Winner", "AWord", "BWord" })
			new GameObject(name).AddComponent<Image>();
		new GameObject("Button_Back");
		buttons["Button_Back"] = manager.backMenu;
	}

	// One typed command; returns what it prints.
	public static string Command(string line)
	{
		// A null separator splits on any whitespace and drops empty entries, so "wait   1" works
		// and a blank line prints nothing.
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		Action click;
		if (words.Length == 0)
			return "";
		// press runs the handler at once, and any scene it asks for through Application.LoadLevel
		// loads at the end of the next frame; touch and click last one frame, so a wait must
		// follow; wait x runs Math.Round(x / Time.deltaTime) frames, 5 for "wait 0.1". Anything
		// else, or a press of a name the current scene lacks, is echoed back after "? ".
		if (words[0] == "press" && words.Length == 2 && buttons.TryGetValue(words[1], out click))
			click();
		else if (words[0] == "touch" && words.Length == 3 && Number(words[1], out x) && Number(words[2], out y))
			Input.touches.Add(new Touch { position = new Vector2(x, y) });
		else if (words[0] == "click" && words.Length == 1)
			Input.mouseDown = true;
		else if (words[0] == "wait" && words.Length == 2 && Number(words[1], out x))
			for (int frame = (int)Math.Round(x / Time.deltaTime); frame > 0; frame--)
				Player.Frame();
		else if (words[0] == "show" && words.Length == 1)
			return Show();
		else
			return "? " + line + "\n";
		return "";
	}

	static bool Number(string word, out float value)
	{
		// Invariant culture, so "0.5" parses the same on every machine.
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	// What the screen holds, as text.
	static string Show()
	{
		StringBuilder s = new StringBuilder("scene " + Application.loadedLevelName + "\nprefs");
		foreach (KeyValuePair<string, int> pref in PlayerPrefs.saved)
			s.Append(" " + pref.Key + "=" + pref.Value);
		s.Append("\n");
		foreach (GameObject g in Player.objects)
		{
			// Destroyed objects stay in the list until the frame ends and the implicit bool skips
			// them; the 162 block copies are left to the grid below.
			if (!g || g.name == "floor(Clone)")
				continue;
			s.Append(g.name + " " + g.transform.position);
			if (!g.transform.rotation.Equals(new Quaternion(0, 0, 0, 1)))
				s.Append(" rotation " + g.transform.rotation);
			if (g.transform.localScale.x != 1 || g.transform.localScale.y != 1)
				s.Append(" scale " + g.transform.localScale);
			if (g.GetComponent<Text>())
				s.Append(" text \"" + (g.GetComponent<Text>().text ?? "").Replace("\n", " ") + "\"");
			if (g.GetComponent<Image>())
				s.Append(" sprite " + (g.GetComponent<Image>().sprite ? g.GetComponent<Image>().sprite.name : "none"));
			if (g.GetComponent<CanvasGroup>())
				s.Append(" alpha " + g.GetComponent<CanvasGroup>().alpha.ToString(CultureInfo.InvariantCulture));
			s.Append("\n");
		}
		GameObject box = GameObject.Find("box_controller");
		// m_floor is null until BoxManager's Awake has run, as right after a match loads.
		if (box && box.GetComponent<BoxManager>().m_floor != null)
		{
			// The field, top row first: the owner of each block, or the item on it.
			BoxManager.FloorUnit[][] floor = box.GetComponent<BoxManager>().m_floor.floor;
			for (int j = BoxManager.floor_index_height - 1; j >= 0; j--)
			{
				for (int i = 0; i < BoxManager.floor_index_width; i++)
					s.Append(floor[i][j].item > 0 ? "SDAWB"[floor[i][j].item - 1] : (char)('0' + floor[i][j].owner));
				s.Append("\n");
			}
		}
		return s.ToString();
	}
}
