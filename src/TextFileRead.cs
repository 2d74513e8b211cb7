/*
 * Shows a scripted tutorial dialogue one line at a time in the UI Text named AText, typing each
 * line out letter by letter. Start stores the first line. While the public textRenew flag is set,
 * Update copies the text typed so far into the panel and handles clicks. The TypeText coroutine
 * grows printText and increments j when a line finishes. A left click either hurries the current
 * line, moves to the next one, or loads winScene after the last line.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextFileRead : MonoBehaviour
{
    private GameObject aPanelText;
	private string aText = string.Empty;

    private string[] Text = new string[]
    {
        "      ",
        "大家好",
        "現在來教大家操作!!!!",
		"現在來教大家如何移動",
        "首先點擊自己角色的左右排，就能讓角色移動到那一排",
        "而挖洞則是點擊自己所在的那一排，來試試看吧!!!!!!!",
		"      ",
        "接下來，來試試看炸彈吧",
        "他能讓敵人的橫排陣地一瞬間損失，變為自己所有",
		"試試看吧!!!",
		"      ",
		"接下來看看羽毛",
		"他能讓你移動變快，身輕如燕!!!",
		"      ",
		"自動挖動機，他會幫你挖敵人的地~~",
		"      ",
		"水滴，會讓人重力混亂，應該避開他，但你還是試試看吧",
		"      ",
		"水滴是不是很好玩呀!!",
		"最後一個，挖掘鋤頭",
		"他能加大你的重力，加速的你挖掘速度",
		"試試吧",
		"      ",
		"熟悉了環境，該是獲得勝利的時候了",
		"右手邊的長條，表示你和敵人的領地比例",
		"只要你推到底，就贏了，加油，快挖吧",
		"      ",
		"你已經獲得訣竅了",
		"快進入一般模式吧",
		
    };

    /// <summary>
    /// Read with the same index i as Text, so it must keep the same length as Text (29 entries
    /// each).
    /// </summary>
    private int[] who = //表示現在對話文字是誰說的
    {
        0,
        0,              //大家好
        0,              //現在來教大家操作
		0,              //現在來教大家如何移動
        0,              //首先點擊自己角色的左右排，就能讓角色移動到那一排
        0,              //而挖洞則是點擊自己所在的那一排
		1,
        1,              //接下來，來試試看炸彈吧
        1,              //他能讓敵人的橫排陣地一瞬間損失，變為自己所有
		1,              //試試看吧
		2,
		2,				//接下來看看羽毛
		2,				//他能讓你移動變快，身輕如燕!!!
		3,
		3,				//自動挖動機，他會幫你挖敵人的地~~
		4,
		4,				// 水滴，會讓人重力混亂，應該避開他，但你還是試試看吧
		5,
		5,				//水滴是不是很好玩呀!!
		5,				//最後一個，挖掘鋤頭
		5,				//他能加大你的重力，加速的你挖掘速度
		5,				//試試吧
		6,
		6,				//熟悉了環境，該是獲得勝利的時候了
		6,			     //右手邊的長條，表示你和敵人的領地比例
		6,				//只要你推到底，就贏了，加油，快挖吧
		7,
		7,				//你已經獲得訣竅了
		7,				//快進入一般模式吧

    };
    
    private string word; //暫放字串
    private string printText; //印在Panel上的文字
    private int i = 0; //現在是Text陣列的第幾個元素
    private int old_who;
    /// <summary>
    /// j stays one past the index of the last line that finished typing, so i == j means line i is
    /// still being typed.
    /// </summary>
    private int j = 1;
    public bool textRenew = false; //是否要刷新

    //文字間隔時間
    float letterPause = 0.3f;

	// Use this for initialization
	void Start ()
    {
        textChange();    
        aPanelText = GameObject.Find("AText");
    }
	
	// Update is called once per frame
	void Update ()
    {

        if (textRenew == true)
        {
            // When the who value changes between lines, textRenew is cleared. This frame still
            // refreshes the panel, but later frames skip everything until textRenew is set true
            // again from outside.
            if (old_who != who[i])
            {
                old_who = who[i];
                textRenew =false ;
            }

            //讓字母顯示清單等於打字出的字母清單
            aText = printText;
            //顯示於A Text
            aPanelText.GetComponent<Text>().text = aText;

            if (Input.GetMouseButtonDown(0))
            {
                if(i==j)
                {
                    letterPause = 0.0f;
                }
                else if (i < (Text.Length- 1))
                {
                    letterPause = 0.1f;
                    i++;
                    textChange();
                }
                else
                {
                    Application.LoadLevel( "winScene");
                }
            }
        }
        
        
	}

    void textChange()
    {
        word = string.Empty; //清除字串

        word = Text[i]; //把每次要印出的文字放進去，如果是第一次，放的是索引值是0的文字，應該要放在這邊

        printText = string.Empty;

        if (textRenew == true)
        {
            StartCoroutine(TypeText());
        }
    }

    //讓文字依照順序跑出來
    IEnumerator TypeText()
    {
        //為了達到字一個一個跑出來的效果，用for迴圈
        foreach (char letter in word.ToCharArray())
        {
            printText += letter;
            yield return new WaitForSeconds(letterPause);
        }

        // The marker shows the line is complete; incrementing j lets the next click advance
        // instead of hurrying.
        printText += " ▼";
        j++;
    }


}
