/*
 * Repeatedly flips the gravity of the character that picks it up. While unowned it tracks its
 * nearest cell. On pick-up it clears that cell's item, hides its sprite and moves to owner 3 or 4.
 * After that, every downtime seconds it zeroes the character's velocity and negates its
 * gravityScale, and it destroys itself after waterdownCount + 1 flips.
 */
using UnityEngine;

public class item_waterdown : MonoBehaviour {
	
	public const int floor_index_width = 9;
	public const int floor_index_height = 18;
	public AudioClip waterSound;
	GameObject box_controller;
	GameObject character_one;
	GameObject character_two;
	int index_x;
	int index_y;
	int owner;
	float downtimeCount;
	
	/// <summary>
	/// With the default 5 there are six flips 0.3 seconds apart, so gravity ends with its starting
	/// sign; an even count would leave it flipped.
	/// </summary>
	public int waterdownCount = 5;
	public float downtime = 0.3f;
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
			findWaterDownPos();
			detectOwner();
		}
		switch(owner)
		{
		case 0:
			break;
		case 1:
			// Zero is not below zero, so the first flip comes one frame later, after deltaTime has
			// been subtracted.
			downtimeCount = 0;
			owner = 3;
			box_controller.GetComponent<BoxManager>().m_floor.floor[index_x][index_y].item = 0;
			box_controller.GetComponent<BoxManager>().itemAmount--;
			Destroy(gameObject.GetComponent<SpriteRenderer>());
			AudioSource.PlayClipAtPoint(this.waterSound, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -9));
			break;
		case 2:
			downtimeCount = 0;
			findWaterDownPos();
			box_controller.GetComponent<BoxManager>().m_floor.floor[index_x][index_y].item = 0;
			box_controller.GetComponent<BoxManager>().itemAmount--;
			owner = 4;
			Destroy(gameObject.GetComponent<SpriteRenderer>());
			AudioSource.PlayClipAtPoint(this.waterSound, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -9));
			break;
		case 3:
		case 4:
			downtimeCount -= Time.deltaTime;
			break;
		}
		
		if(owner == 1 || owner == 2)
			{
				box_controller.GetComponent<BoxManager>().m_floor.floor[index_x][index_y].item = 0;
				box_controller.GetComponent<BoxManager>().itemAmount--;
				owner+=2;
			}
		
		//time out
		if(downtimeCount <0)
        {
			// Decremented before the flip, so the timeout that brings it to -1 still flips once
			// more before removal.
			waterdownCount--;
			switch(owner)
			{
			case 3:
				this.character_one.GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
				this.character_one.GetComponent<Rigidbody2D>().gravityScale *= -1;
				downtimeCount = downtime;
				break;
			case 4:
				this.character_two.GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
				this.character_two.GetComponent<Rigidbody2D>().gravityScale *= -1;
				downtimeCount = downtime;
				break;
			}
			
			//remove watedown
			if(waterdownCount < 0)
			{
				// In teaching step 5, the removal marks the tutorial step as done.
				if(box_controller.GetComponent<BoxManager>().teachingMode && box_controller.GetComponent<BoxManager>().teachingStep == 5)
                {
                    box_controller.GetComponent<BoxManager>().teachingStepOne[0] = true;
                }
				Destroy(this.gameObject);
			}
        }
	}
		
	void findWaterDownPos(){	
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
		// There is no flag check here, and character_two wins when both characters are in range.
		if(this.character_two != null && Vector3.Distance (transform.position, this.character_two.transform.position) < 2.5f)
		{
				owner = 2;
				return;
		}
		if(this.character_one != null && Vector3.Distance (transform.position, this.character_one.transform.position) < 2.5f)
		{
				owner = 1;
				return;
		}
	}
}
