/*
 * Draws two stacked bars that show how the 162 floor cells are split between the players, with a
 * marker at their boundary. Start caches the BoxManager and its win percentage. Until the win
 * check is set, Update recounts every cell each frame, counting owner 0 toward score two and every
 * other owner toward score one, and resizes the bars from those counts.
 */
using UnityEngine;

public class character_two_gui : MonoBehaviour {
	
	public const int floor_index_width = 9;
	public const int floor_index_height = 18;
	
	public GameObject c_barone_gui;
	public GameObject c_bartwo_gui;
	public GameObject c_bar_check;
	GameObject box_controller;
	
	// position and scale
	public float t_x_one;
	public float t_y_one;
	public float t_w_one;
	public float t_h_one;
	
	public float t_x_two;
	public float t_y_two;
	public float t_w_two;
	public float t_h_two;
	
	//used for new position computing
	float total_height;
	float multipleW;
	float multipleH;
	
	public float winFloorPerecent;
	
	
	// Use this for initialization
	void Start () {
		//for computing new position
		total_height = t_h_one+t_h_two;
		box_controller = GameObject.Find ("box_controller");
		winFloorPerecent = box_controller.GetComponent<BoxManager>().winFloorPerecent;
		}
	
	// Update is called once per frame
	void Update () {
		if(box_controller.GetComponent<BoxManager>().b_winCheck)
		{
			return;
		}
		
		float gui_score_one = 0;
		float gui_score_two = 0;
		
		// compute scores of two character
		for(int i = 0 ; i < floor_index_width ; i++)
		{
			for(int j = 0 ; j < floor_index_height ; j++)
			{
				if(box_controller.GetComponent<BoxManager>().m_floor.floor[i][j].owner == 0)
				{
					gui_score_two +=1;
				}
				else
				{
					gui_score_one +=1;
				}
				
			}
		}
		
		// 162 is the 9 by 18 cell count. With winFloorPerecent 0.7, winScore is 64.8 and each
		// score loses 48.6. The adjusted scores then add up to 162 - 97.2 = 64.8, so the two bars
		// fill total_height exactly. A value of 0.5 makes winScore zero.
		float winScore = 162 * (2*winFloorPerecent -1);
		
		gui_score_one -= 162 * (1-winFloorPerecent);
		gui_score_two -= 162 * (1-winFloorPerecent);
		
		//drawing positions
		c_bartwo_gui.transform.position = new Vector3( t_x_two, t_y_two, c_barone_gui.transform.position.z);
		c_bartwo_gui.transform.localScale = new Vector3( t_w_two, gui_score_two/winScore*total_height, c_barone_gui.transform.localScale.z);
		
		// Bar one is placed where bar two ends, so it stacks on top of it.
		c_barone_gui.transform.position = new Vector3(t_x_one, t_y_two+ gui_score_two/winScore*total_height, c_barone_gui.transform.position.z);
		c_barone_gui.transform.localScale = new Vector3(t_w_one, gui_score_one/winScore*total_height, c_barone_gui.transform.localScale.z);
		
		//drawing check pole
		c_bar_check.transform.position = new Vector3(t_x_two, t_y_two+ gui_score_two/winScore*total_height, c_bar_check.transform.position.z);
	}
}
