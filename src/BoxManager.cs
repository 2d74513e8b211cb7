/*
 * Keeps the match field of 9 by 18 blocks, each held by owner 1 or 0, and runs from it the start
 * countdown, random items, tutorial steps and the win. Awake reads the level from PlayerPrefs and
 * builds the blocks from the "floor" prefab, which needs a SpriteRenderer. Each Update advances
 * the countdown, then either places items or drives the tutorial, then counts owners. Digs come in
 * through changeFloorOwner; a win stores whoWin in PlayerPrefs and loads winScene after
 * winWaitTime.
 */
using UnityEngine;
using System.Collections;

public class BoxManager : MonoBehaviour {

	public const int floor_index_width = 9 ;
	public const int floor_index_height = 18 ;

	public class FloorUnit {
		public int owner;	//1 player one's, 0 player two's
		public int item;	//0 none, 1 speedup, 2 digspeedup, 3 autodig, 4 waterdown, 5 bomb
		public GameObject floorGameObject;
		public GameObject itemGameObject;
	}
	public class Floor {
		public FloorUnit[][] floor;
	}
	public class Reciprocal {
		public bool b_Reciprocal;	//true once the countdown has run out
	}

	public Floor m_floor;
	public Reciprocal m_reciprocal = new Reciprocal();

	public float floor_size_x = 1f;
	public float floor_size_y = 1f;
	public Sprite floorSprite_zero;
	public Sprite floorSprite_one;
	public int floorLayer_zero = 8;
	public int floorLayer_one = 9;

	public float speedlevel = 1f;
	public float digspeedlevel = 1f;
	public float reciprocalTime = 3f;
	private float timeCountReciprocal;

	/// <summary>
	/// 162 × 0.55 = 89.1, so a side wins once it holds 90 blocks.
	/// </summary>
	public float winFloorPerecent = 0.55f;
	public float winWaitTime = 2f;
	public bool b_winCheck;

	public float itemTime = 5f;
	public int itemMax = 3;
	public int itemAmount;
	private float timeCountItem;
	private string[] itemName = { "item/speedup", "item/digspeedup", "item/autodig", "item/waterdown", "item/bomb" };

	public bool teachingMode;
	public int teachingStep;
	public bool[] teachingStepOne = new bool[3];
	public bool changeTeachingScene;
	private bool b_teachingItem;
	private int[] teachingItem = { 5, 1, 3, 4, 2 };	//steps 2-6: bomb, feather, auto-digger, water drop, pickaxe

	// Awake: the characters read the level and the field in their Start
	void Awake () {
		int level = PlayerPrefs.GetInt ("levelnum");
		// No saved levelnum reads as 0, giving 1; level 2 gives 1 + 0.5 × 2 = 2.
		speedlevel = 1f + 0.5f * level;
		digspeedlevel = 1f + 0.5f * level;

		m_floor = new Floor ();
		m_floor.floor = new FloorUnit[floor_index_width][];
		for (int i = 0; i < floor_index_width; i++) {
			m_floor.floor[i] = new FloorUnit[floor_index_height];
			for (int j = 0; j < floor_index_height; j++) {
				FloorUnit unit = new FloorUnit ();
				// Rows 0 to 8 start as owner 0 and rows 9 to 17 as owner 1, 81 blocks each.
				unit.owner = (j < floor_index_height / 2) ? 0 : 1;
				unit.floorGameObject = (GameObject)Instantiate (Resources.Load ("floor"));
				// With the controller at (-4, -8.5) and size 1, block (2, 3) lands at (-2, -5.5).
				unit.floorGameObject.transform.position = new Vector3 (transform.position.x + i * floor_size_x, transform.position.y + j * floor_size_y, transform.position.z);
				showOwner (unit);
				m_floor.floor[i][j] = unit;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (!m_reciprocal.b_Reciprocal) {
			timeCountReciprocal += Time.deltaTime;
			// Once true the flag stays set and the timer stops; the win check below does not wait
			// for it.
			m_reciprocal.b_Reciprocal = timeCountReciprocal >= reciprocalTime;
		}

		if (teachingMode)
			teachingUpdate ();
		else
			itemUpdate ();

		winCheck ();
	}

	void showOwner (FloorUnit unit) {
		unit.floorGameObject.GetComponent<SpriteRenderer> ().sprite = (unit.owner == 0) ? floorSprite_zero : floorSprite_one;
		unit.floorGameObject.layer = (unit.owner == 0) ? floorLayer_zero : floorLayer_one;
	}

	public void changeFloorOwner (int x, int y, int who) {
		// A dig outside the field does nothing, not even the effect.
		if (x < 0 || x >= floor_index_width || y < 0 || y >= floor_index_height)
			return;

		// who 1 gives owner 1; 2, or any other value, gives owner 0.
		int owner = (who == 1) ? 1 : 0;
		FloorUnit unit = m_floor.floor[x][y];
		unit.owner = owner;
		showOwner (unit);
		GameObject effect = (GameObject)Instantiate (Resources.Load ("digEffect"));
		effect.transform.position = unit.floorGameObject.transform.position;

		//a bomb turns the whole row to the digger
		if (unit.item == 5) {
			unit.item = 0;
			itemAmount--;
			Destroy (unit.itemGameObject);
			for (int i = 0; i < floor_index_width; i++) {
				m_floor.floor[i][y].owner = owner;
				showOwner (m_floor.floor[i][y]);
			}
			if (teachingMode && teachingStep == 2)
				teachingStepOne[0] = true;
		}
	}

	public bool getBwinCheck () {
		return b_winCheck;
	}

	void winCheck () {
		if (b_winCheck)
			return;

		int countOne = 0;
		for (int i = 0; i < floor_index_width; i++)
			for (int j = 0; j < floor_index_height; j++)
				if (m_floor.floor[i][j].owner == 1)
					countOne++;
		float winCount = floor_index_width * floor_index_height * winFloorPerecent;

		if (teachingMode) {
			if (teachingStep == 7 && changeTeachingScene && countOne >= winCount)
				teachingStepOne[0] = true;
		} else if (countOne >= winCount) {
			win (1);
		} else if (floor_index_width * floor_index_height - countOne >= winCount) {
			win (2);
		}
	}

	void win (int who) {
		b_winCheck = true;
		PlayerPrefs.SetInt ("whoWin", who);
		StartCoroutine (ToWinScene ());
	}

	IEnumerator ToWinScene () {
		yield return new WaitForSeconds (winWaitTime);
		Application.LoadLevel ("winScene");
	}

	void itemUpdate () {
		if (!m_reciprocal.b_Reciprocal || b_winCheck)
			return;

		timeCountItem += Time.deltaTime;
		if (timeCountItem < itemTime)
			return;
		// Subtracting keeps the overshoot; the interval is used up even at itemMax, so a freed
		// slot fills only at the next full interval.
		timeCountItem -= itemTime;
		if (itemAmount >= itemMax)
			return;

		int i, j;
		// Int Range excludes the maximum: i is 0 to 8, j 0 to 17; blocks holding an item are drawn
		// again.
		do {
			i = Random.Range (0, floor_index_width);
			j = Random.Range (0, floor_index_height);
		} while (m_floor.floor[i][j].item != 0);
		putItem (Random.Range (1, itemName.Length + 1), i, j);
	}

	void putItem (int item, int i, int j) {
		FloorUnit unit = m_floor.floor[i][j];
		unit.item = item;
		unit.itemGameObject = (GameObject)Instantiate (Resources.Load (itemName[item - 1]));
		unit.itemGameObject.transform.position = unit.floorGameObject.transform.position;
		itemAmount++;
	}

	//the block nearest to the position, of any owner or only of owner 0
	Vector2 nearFloor (Vector3 position, bool vacantOnly) {
		Vector2 result = new Vector2 (0, 0);
		// Strict > keeps the first of equally near blocks; with vacantOnly and no owner 0 block,
		// (0, 0) is returned.
		float minDistance = 9999;
		for (int i = 0; i < floor_index_width; i++) {
			for (int j = 0; j < floor_index_height; j++) {
				float distance = Vector3.Distance (position, m_floor.floor[i][j].floorGameObject.transform.position);
				if ((!vacantOnly || m_floor.floor[i][j].owner == 0) && minDistance > distance) {
					minDistance = distance;
					result = new Vector2 (i, j);
				}
			}
		}
		return result;
	}

	void teachingUpdate () {
		TextFileRead textFileRead = GameObject.Find ("TextFileRead").GetComponent<TextFileRead> ();

		bool stepEnd = teachingStepOne[0];
		if (teachingStep == 1)
			stepEnd = teachingStepOne[0] && teachingStepOne[1] && teachingStepOne[2];

		//first frame, or a step done: show the next lessons
		if (teachingStep == 0 || stepEnd) {
			// teachingStep starts at 0, so the first frame moves to step 1; the flags and the item
			// latch reset and textRenew asks TextFileRead for the next lessons.
			teachingStep++;
			for (int k = 0; k < teachingStepOne.Length; k++)
				teachingStepOne[k] = false;
			textFileRead.textRenew = true;
			b_teachingItem = false;
		}

		//the lessons have stopped: the step is played
		changeTeachingScene = !textFileRead.textRenew;

		// Steps 2 to 6 each place one item once the lessons stop; b_teachingItem blocks a second
		// one.
		if (changeTeachingScene && !b_teachingItem && teachingStep >= 2 && teachingStep <= 6) {
			b_teachingItem = true;
			Vector3 position = GameObject.Find ("character_one").transform.position;
			if (teachingStep == 2) {
				//the bomb goes where character_one's next dig takes
				Vector2 index = nearFloor (position, true);
				putItem (teachingItem[0], (int)index.x, (int)index.y - 1);
			} else {
				Vector2 index = nearFloor (position, false);
				// Step 3 places teachingItem[1], item 1 (speedup), which matches
				// Item_speedup_effect's check for step 3.
				putItem (teachingItem[teachingStep - 2], (int)index.x, (int)index.y);
			}
		}
	}
}
