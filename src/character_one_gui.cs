/*
 * Draws a two-part territory bar from BoxManager's grid. Until b_winCheck is set, each frame
 * counts cells with owner 0 for the lower bar and every other cell for the upper bar. It rescales
 * both bars so their heights add up to total_height, then moves the check marker to the boundary
 * between them.
 */
using UnityEngine;

public class character_one_gui : MonoBehaviour {

	public const int floor_index_width = 9 ;
	public const int floor_index_height = 18 ;

    public GameObject c_barone_gui;
    public GameObject c_bartwo_gui;
	public GameObject c_bar_check;
    private GameObject box_controller;
    
	public float t_x_one;
    public float t_y_one;
    public float t_w_one;
    public float t_h_one;

    public float t_x_two;
    public float t_y_two;
    public float t_w_two;
    public float t_h_two;
    
	private float total_height;
    
	private float multipleW;
    private float multipleH;

	public float winFloorPerecent ;

    // Use this for initialization
    void Start () {
        total_height = t_h_one + t_h_two;
		
        box_controller = GameObject.Find("box_controller");
		winFloorPerecent = box_controller.GetComponent<BoxManager>().winFloorPerecent;
    }
	
	// Update is called once per frame
	void Update () {

		if (box_controller.GetComponent<BoxManager>().b_winCheck) 
			return;

		float countOne = 0;
		float countTwo = 0;
		for (int i = 0; i < floor_index_width; i++) {
			for(int j = 0 ; j < floor_index_height ; j++) {
				if(box_controller.GetComponent<BoxManager>().m_floor.floor[i][j].owner == 0)
					countTwo++;
				else
					countOne++;
			}
		}
		// Subtracting 162×(1−p) from each count makes the two counts sum to baseHeight, so a side
		// holding a share p of the cells fills the whole bar. Example, p = 0.75: baseHeight is 81.
		// A side with 108 cells gives 67.5 of 81, and the other side's 54 cells give 13.5.
		float baseHeight = 162*(2*winFloorPerecent-1) ; //162 =18*9
		countOne -= 162*(1-winFloorPerecent);
		countTwo -= 162*(1-winFloorPerecent);

		//ajust Position & Size
		
		c_bartwo_gui.transform.position = new Vector3(t_x_two,t_y_two,c_barone_gui.transform.position.z);
		c_bartwo_gui.transform.localScale = new Vector3(t_w_two,(countTwo/baseHeight)*total_height, c_barone_gui.transform.localScale.z);

        // Bar one starts where bar two ends, at t_y_two plus bar two's scaled height.
        c_barone_gui.transform.position = new Vector3(t_x_one,t_y_two+(countTwo / baseHeight) * total_height, c_barone_gui.transform.position.z);
        c_barone_gui.transform.localScale = new Vector3(t_w_one, (countOne / baseHeight) * total_height, c_barone_gui.transform.localScale.z);

		c_bar_check.transform.position = new Vector3(t_x_one, t_y_two+(countTwo / baseHeight) * total_height, c_bar_check.transform.position.z);
		
	}
}
