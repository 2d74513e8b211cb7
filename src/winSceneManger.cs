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
		GameObject g2 = GameObject.Find ("Winner");
		GameObject g3 = GameObject.Find ("AWord");
		GameObject g4 = GameObject.Find ("BWord");
		if (whoWin == 1) {
			g2.gameObject.transform.GetComponent<Image>().sprite = winerIcon_one;
			g3.gameObject.transform.GetComponent<Image>().sprite = winerWord;
			g4.gameObject.transform.GetComponent<Image>().sprite = loserWord;
		} else if (whoWin == 2) {
			g2.transform.GetComponent<Image>().sprite = winerIcon_two;
			g2.transform.Rotate(new Vector3(0, 0, 180));
			g3.gameObject.transform.GetComponent<Image>().sprite = loserWord;
			g4.gameObject.transform.GetComponent<Image>().sprite = winerWord;
		}

	}
	
	// Update is called once per frame
	void Update () {
	}

	public void backMenu(){
		Application.LoadLevel ("start");
	}
}
