/*
 * Triples the gravity scale of the character that picks it up, the value character_two uses as its
 * dig speed, for timeDig seconds. owner goes from 0 (unowned, tracking its nearest cell) to 1 or 2
 * for the pick-up frame, then to 3 or 4 while the boost lasts. On pick-up the cell's item is
 * cleared and only the sprite is destroyed, so the object stays alive to run the timer. When the
 * timer drops below zero, the gravity is divided by 3, the character's flag is cleared and the
 * object is destroyed.
 */
using UnityEngine;

public class item_digspeedup : MonoBehaviour {
	
	public const int floor_index_width = 9;
	public const int floor_index_height = 18;
	public AudioClip digspeedupSound;
	GameObject box_controller;
	GameObject character_one;
	GameObject character_two;
	int index_x;
	int index_y;
	int owner;
	/// <summary>
	/// Starts at 0, which is not below zero, so an unowned item is never removed.
	/// </summary>
	float timeDigSpeed;
	
	public float timeDig;
	// Use this for initialization
	void Start () {
		box_controller = GameObject.Find("box_controller"); 
		character_one = GameObject.Find("character_one");
		character_two = GameObject.Find("chracter_two");
	}
	
	// Update is called once per frame
	void Update () {
		if(owner == 0)
		{
			findDigSpeedUpPos();
			detectOwner();
		}
		switch(owner)
		{
		case 0:
			
			break;
		case 1:
			this.character_one.GetComponent<Rigidbody2D>().gravityScale *= 3;
			timeDigSpeed = timeDig;
			owner = 3;
			box_controller.GetComponent<BoxManager>().m_floor.floor[index_x][index_y].item = 0;
			box_controller.GetComponent<BoxManager>().itemAmount--;
			Destroy(gameObject.GetComponent<SpriteRenderer>());
			AudioSource.PlayClipAtPoint(this.digspeedupSound, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -9));
			break;
		case 2:
			this.character_two.GetComponent<Rigidbody2D>().gravityScale *= 3;
			timeDigSpeed = timeDig;
			owner = 4;
			box_controller.GetComponent<BoxManager>().m_floor.floor[index_x][index_y].item = 0;
			box_controller.GetComponent<BoxManager>().itemAmount--;
			Destroy(gameObject.GetComponent<SpriteRenderer>());
			AudioSource.PlayClipAtPoint(this.digspeedupSound, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -9));
			break;
		case 3:
		case 4:
			timeDigSpeed -= Time.deltaTime;
			break;
		}
		
		
		if(timeDigSpeed < 0)
        {
			switch(owner)
			{
			case 3:
			// Dividing by 3 undoes only the factor; a sign flip from item_waterdown in between is
			// kept, since both changes are multiplications.
			this.character_one.GetComponent<Rigidbody2D>().gravityScale /= 3;
			//setting gui status speed back
			this.character_one.GetComponent<character_one>().setBDigSpeedUp(false);
				break;
			case 4:
			this.character_two.GetComponent<Rigidbody2D>().gravityScale /= 3;
			this.character_two.GetComponent<character_two>().setBDigSpeedUp(false);
			break;
			}
			
			// remove digspeedup
			if(box_controller.GetComponent<BoxManager>().teachingMode && box_controller.GetComponent<BoxManager>().teachingStep == 6)
            {
                box_controller.GetComponent<BoxManager>().teachingStepOne[0] = true;
            }
			Destroy(this.gameObject);
        }
	}
		
	void findDigSpeedUpPos(){	
		float disMin = 9999;
		for(int i = 0 ; i < floor_index_width ; i++)
		{
			for(int j = 0 ; j < floor_index_height ; j++)
			{
				
				if( disMin > Vector3.Distance (transform.position, box_controller.GetComponent<BoxManager>().m_floor.floor[i][j].floorGameObject.transform.position))
				{
					disMin = Vector3.Distance (transform.position, box_controller.GetComponent<BoxManager>().m_floor.floor[i][j].floorGameObject.transform.position);
					index_x =i;
					index_y =j;
				}
			}
		}
	}
	
	void detectOwner()
	{
		// character_two is checked first and wins when both are in range. A character whose flag
		// is set is skipped, and setting the flag here blocks other dig speed items until this one
		// ends.
		if(this.character_two != null && Vector3.Distance (transform.position, this.character_two.transform.position) < 2.5f && !this.character_two.GetComponent<character_two>().getBDigSpeedUp() )
		{
				owner = 2;
				this.character_two.GetComponent<character_two>().setBDigSpeedUp(true);
				return;
		}
		if(this.character_one != null && Vector3.Distance (transform.position, this.character_one.transform.position) < 2.5f && !this.character_one.GetComponent<character_one>().getBDigSpeedUp() )
		{
				owner = 1;
				this.character_one.GetComponent<character_one>().setBDigSpeedUp(true);
				return;
		}
	}
}
