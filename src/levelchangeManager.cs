/*
 * Reads the saved isAI mode once when the scene starts. While that value is 1, it sets the same
 * fixed rotation on the output field and the main-menu button every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelchangeManager : MonoBehaviour {
	int isAI;
	GameObject outPutField;
	GameObject button_MainMenu;

	// Use this for initialization
	void Start () {
		// PlayerPrefs.GetInt returns 0 for a key that was never saved, so no rotation is applied
		// in that case.
		isAI = PlayerPrefs.GetInt("isAI");
		outPutField = GameObject.Find ("OutPutField");
		button_MainMenu = GameObject.Find ("Button_MainMenu");
	}
	
	// Update is called once per frame
	void Update () {
		if (isAI == 1) {
			outPutField.gameObject.transform.rotation = new Quaternion(0, 0, 180, 1);
			button_MainMenu.gameObject.transform.rotation = new Quaternion(0, 0, 180, 1);
		}
	}
}
