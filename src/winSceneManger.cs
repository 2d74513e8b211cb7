/*
 * Sets up the result screen once at start. The saved whoWin value chooses the winner icon and
 * decides which of AWord and BWord gets the winner sprite and which gets the loser sprite.
 * backMenu returns to the start scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class winSceneManger : MonoBehaviour {
	public Sprite winerIcon_one;
	public Sprite winerIcon_two;

	public Sprite winerWord;
	public Sprite loserWord;

	public int theHeight = 50;
	public int theWidth = 50;
	// Use this for initialization
	void Start () {
		int whoWin = PlayerPrefs.GetInt ("whoWin");
		GameObject winner = GameObject.Find ("Winner");
		GameObject aWord = GameObject.Find ("AWord");
		GameObject bWord = GameObject.Find ("BWord");
		// Any whoWin other than 1 or 2, including the unsaved default of 0, leaves all three
		// images unchanged.
		if (whoWin == 1) {
			winner.gameObject.transform.GetComponent<Image>().sprite = winerIcon_one;
			aWord.gameObject.transform.GetComponent<Image>().sprite = winerWord;
			bWord.gameObject.transform.GetComponent<Image>().sprite = loserWord;
		} else if (whoWin == 2) {
			winner.transform.GetComponent<Image>().sprite = winerIcon_two;
			// Player two's icon is also rotated 180 degrees around the z axis.
			winner.transform.Rotate(new Vector3(0, 0, 180));
			aWord.gameObject.transform.GetComponent<Image>().sprite = loserWord;
			bWord.gameObject.transform.GetComponent<Image>().sprite = winerWord;
		}

	}
	
	// Update is called once per frame
	void Update () {
	}

	public void backMenu(){
		Application.LoadLevel ("start");
	}
}
