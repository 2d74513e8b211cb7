/*
 * Button handler that saves levelnum under the levelnum key, then loads scene 1 after a
 * zero-second wait.
 */
using UnityEngine;
using System.Collections;

public class levelchangeButton : MonoBehaviour {
	
	public int levelnum;
	public int is_AI = 1;
	
	IEnumerator ToGame(float duration, int mode, int level)	{
		yield return new WaitForSeconds(0);
		PlayerPrefs.SetInt("levelnum", level);
		Application.LoadLevel("1");
	}
	
	
	public void f_buttonUse(){
		StartCoroutine(ToGame(1.0f, is_AI, levelnum));
	}
}
