/*
 * Gives a fourfold speed boost to the first character that comes within 2.5 units and is not
 * already boosted. The cell indices are fixed once in Start. On pick-up, Update multiplies the
 * character's speed and attaches a speedup_effect loaded from Resources at the character's origin.
 * In the same frame it clears the cell's item, plays the sound and destroys itself.
 */
using UnityEngine;

public class item_speedup : MonoBehaviour {
	
	public const int floor_index_width = 9;
	public const int floor_index_height = 18;
	public AudioClip windsound;
	GameObject box_controller;
	GameObject character_one;
	GameObject character_two;
	/// <summary>
	/// Bytes are enough because the indices stay below 9 and 18.
	/// </summary>
	byte index_x;
	byte index_y;
	int owner;
	
	// Use this for initialization
	void Start () {
		box_controller = GameObject.Find("box_controller"); 
		character_one = GameObject.Find("character_one");
		character_two = GameObject.Find("chracter_two");
		findSpeedUpPos();		// find prpoper item generation position
	}
		
	void findSpeedUpPos(){	
		float disMin = 9999;
		for(int i = 0 ; i < floor_index_width ; i++)		{
			for(int j = 0 ; j < floor_index_height ; j++)		{
				
				if( disMin > Vector3.Distance (transform.position, box_controller.GetComponent<BoxManager>().m_floor.floor[i][j].floorGameObject.transform.position)){
					disMin = Vector3.Distance (transform.position, box_controller.GetComponent<BoxManager>().m_floor.floor[i][j].floorGameObject.transform.position);
					index_x =(byte)i;
					index_y =(byte)j;
				}
			}
		}
	}
		
	// Update is called once per frame
	void Update ()	{
		
		detectOwner();
		if (owner == 0)
			return;
		
		switch(owner)
		{
		case 0:
			break;
		case 1:
			this.character_one.GetComponent<character_one>().speed *= 4;
			
			GameObject effectobj = (GameObject)Instantiate(Resources.Load("item/speedup_effect"));
			effectobj.transform.parent = this.character_one.transform;
			effectobj.transform.localPosition = new Vector3(0,0,0);
			effectobj.GetComponent<Item_speedup_effect>().setOwner(1);
			break;
		case 2:
			this.character_two.GetComponent<character_two>().speed *= 4;
			effectobj = (GameObject)Instantiate(Resources.Load("item/speedup_effect"));
			effectobj.transform.parent = this.character_two.transform;
			effectobj.transform.localPosition = new Vector3(0,0,0);
			// Only the effect attached to character two gets this extra rotation.
			effectobj.transform.rotation = new Quaternion(0,0,3.14f,1);
			effectobj.GetComponent<Item_speedup_effect>().setOwner(2);
			break;
		}
		if(owner >0)
		{
			box_controller.GetComponent<BoxManager>().m_floor.floor[index_x][index_y].item = 0;
			box_controller.GetComponent<BoxManager>().itemAmount--;
			AudioSource.PlayClipAtPoint(this.windsound, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -9));
			Destroy(this.gameObject);
		}
	}
	
	void detectOwner()
	{
		// character_two is checked first; setting its flag keeps the same character from taking
		// another speed item.
		if(this.character_two != null && Vector3.Distance (transform.position, this.character_two.transform.position) < 2.5f && !this.character_two.GetComponent<character_two>().getBSpeedUp() )
		{
				owner = 2;
				this.character_two.GetComponent<character_two>().setBSpeedUp(true);
				return;
		}
		if(this.character_one != null && Vector3.Distance (transform.position, this.character_one.transform.position) < 2.5f && !this.character_one.GetComponent<character_one>().getBSpeedUp() )
		{
				owner = 1;
				this.character_one.GetComponent<character_one>().setBSpeedUp(true);
				return;
		}
	}
}
