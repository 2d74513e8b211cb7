/*
 * Handles button clicks in the menus. f_buttonUse maps v_buttonUse to a scene load and, for some
 * buttons, first saves the isAI mode. level_buttonUse copies this button's number, child image and
 * info strings into shared objects that it finds by name. ToGame saves a mode and a level before
 * it loads scene "1".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class test_GUIButton : MonoBehaviour {
	public int v_buttonUse;
	public string Fidldname = string.Empty;
	public string SpeedInfo = string.Empty;
	public string LevelInfo = string.Empty;

	//讓遊戲繼續進行 
	IEnumerator ToGame(float duration, int mode, int level){ 
		yield return new WaitForSeconds (0);
		// The scene loaded next reads these two saved keys.
		PlayerPrefs.SetInt ("isAI", mode);
		PlayerPrefs.SetInt ("levelnum", level);
		Application.LoadLevel ("1");
	} 

	public void level_buttonUse(){
		GameObject outPutField = GameObject.Find ("OutPutField");
		if (outPutField != null) {
			// Setting alpha to 1 shows the output panel; if the panel is missing, the method only
			// logs a message.
			outPutField.GetComponent<CanvasGroup>().alpha = 1;
		}else{
			Debug.Log("Lala");
		}

		GameObject inLevelButton = GameObject.Find ("InLevelButton");//用來保存level info
		if (inLevelButton != null) {
			// The button's number becomes the chosen level number.
			inLevelButton.GetComponent<levelchangeButton>().levelnum = v_buttonUse;
		}

		// === 用來備存 Image ===
		Sprite PicUse = this.gameObject.transform.FindChild ("Image").GetComponent<Image> ().sprite;
		GameObject picView = GameObject.Find ("PicView");
		if (picView != null) {
			picView.GetComponent<Image>().sprite = PicUse;
		}
		// =====================

		GameObject infoview = GameObject.Find ("Infoview");//用來備存 Number info
		if (infoview != null) {
			// For example, Fidldname "A", SpeedInfo "2" and LevelInfo "3" give "Field : ", "A",
			// "Speed : 2", "Level : 3" on separate lines.
			infoview.GetComponent<Text> ().text = "Field : \n" + Fidldname + "\nSpeed : " + SpeedInfo + "\nLevel : " + LevelInfo + "\n";
		}

	}

	public void f_buttonUse(){
		// Values 2, 3 and 4 save isAI as 0, 1 and 2 and then open levelchoose. Values 5 and 7 and
		// every other unlisted value do nothing.
		switch(v_buttonUse){
		case(0):{
			Application.LoadLevel("teachingmode");

			break;}
		case(1):{//double choose
			Application.LoadLevel("chooseAI");
			break;}
		case(2):{//BvP
			PlayerPrefs.SetInt("isAI", 0);
			Application.LoadLevel("levelchoose");
			break;}
		case(3):{
			PlayerPrefs.SetInt("isAI", 1);
			Application.LoadLevel("levelchoose");
			break;}
		case(4):{
			PlayerPrefs.SetInt("isAI", 2);
			Application.LoadLevel("levelchoose");
			break; 
		}
		case (6):{//main
			Application.LoadLevel("start");
			break;}
		case(7):{
			break;
		}
		default:{
			break;}
		}
	}

}
