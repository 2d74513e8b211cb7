/*
 * An item that a character claims by coming within 2.5 units, and which then digs on its own.
 * While unowned, it snaps its indices to the nearest floor cell each frame. Once claimed, it jumps
 * to row 15 (owner 1) or row 2 (owner 2) of that column, gains a collider and a rigidbody, and
 * clears the item from its cell. A timer then runs down while it rests. Each expiry changes the
 * cell next to its current one to its owner, until digCount drops below zero.
 */
using UnityEngine;

public class item_autodig : MonoBehaviour {
	
	public const int floor_index_width = 9;
	public const int floor_index_height = 18;
	public AudioClip digSound;
	GameObject box_controller;
	GameObject character_one;
	GameObject character_two;
	int index_x;
	int index_y;
	int owner;
	float timeCount;
	
	public float stayTime;
	/// <summary>
	/// The item digs once for each value down to zero: digCount 3 gives digs at 3, 2, 1 and 0, then
	/// removal at -1.
	/// </summary>
	public int digCount; //decreased by one each time the item digs
	// Use this for initialization
	
	void Start () {
		box_controller = GameObject.Find("box_controller"); 
		character_one = GameObject.Find("character_one");
		// Looked up by this exact name; if no object matches, the null check in detectOwner keeps
		// owner 2 from ever being claimed.
		character_two = GameObject.Find("chracter_two");
		timeCount = stayTime;

	}
	
	void findAutoDigPos(){	
		float disMin = 9999;
		for(int i = 0 ; i < floor_index_width ; i++)	{
			for(int j = 0 ; j < floor_index_height ; j++)	{
				
				if( disMin > Vector3.Distance (transform.position, box_controller.GetComponent<BoxManager>().m_floor.floor[i][j].floorGameObject.transform.position)){
					
					disMin = Vector3.Distance (transform.position, box_controller.GetComponent<BoxManager>().m_floor.floor[i][j].floorGameObject.transform.position);
					index_x =i;
					index_y =j;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		
		
		if(owner == 0)
		{
			findAutoDigPos();
			// The indices were found before detectOwner moved the item, so the cleared cell is the
			// one it lay on.
			detectOwner();
			if(owner != 0)
			{
				box_controller.GetComponent<BoxManager>().m_floor.floor[index_x][index_y].item = 0;
				box_controller.GetComponent<BoxManager>().itemAmount--;
			}
			return;
		}
		
		if(timeCount < 0)
        {
			// Re-reads the nearest cell at the item's new resting spot, then claims the cell one
			// row lower (owner 1) or higher (owner 2) for that owner.
			findAutoDigPos();
			switch(owner)
			{
				//change floor owner 
			case 1: 
				box_controller.GetComponent<BoxManager>().changeFloorOwner(index_x, index_y-1, 1);
				AudioSource.PlayClipAtPoint(this.digSound, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -9));
				timeCount = stayTime;
				break;
			case 2:
				box_controller.GetComponent<BoxManager>().changeFloorOwner(index_x, index_y+1, 2);
				AudioSource.PlayClipAtPoint(this.digSound, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -9));
				timeCount = stayTime;
				break;
			}
			timeCount = stayTime;
			digCount--;
		}
		else if(Mathf.Abs(transform.gameObject.GetComponent<Rigidbody2D>().velocity.y) < 0.05)
			{
				// Counts down only while nearly still vertically; OnCollisionStay2D also
				// subtracts, so resting on a collider runs the timer about twice as fast.
				timeCount-= Time.deltaTime;
			}
		
		// remove autodig
		if (digCount < 0)
		{
			// In teaching step 4, the removal marks the tutorial step as done.
			if(box_controller.GetComponent<BoxManager>().teachingMode && box_controller.GetComponent<BoxManager>().teachingStep == 4)
            {
                box_controller.GetComponent<BoxManager>().teachingStepOne[0] = true;
            }
			Destroy(this.gameObject);
		}
			
		
	}
	
	void detectOwner()
	{
		if(owner == 0) 
		{
			if(this.character_one != null && Vector3.Distance (transform.position, this.character_one.transform.position) < 2.5f )
			{
				owner = 1;
				Vector3 generatePos = box_controller.GetComponent<BoxManager>().m_floor.floor[index_x][15].floorGameObject.transform.position;
				transform.position = new Vector3(generatePos.x, generatePos.y, 0);
				transform.gameObject.AddComponent("BoxCollider2D");
				transform.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
				transform.gameObject.AddComponent("Rigidbody2D");
			}
			// This check runs even after the first claim, measuring from the item's new position.
			if(this.character_two != null && Vector3.Distance (transform.position, this.character_two.transform.position) < 2.5f)
			{
				owner = 2;
				Vector3 generatePos = box_controller.GetComponent<BoxManager>().m_floor.floor[index_x][2].floorGameObject.transform.position;
				transform.position = new Vector3(generatePos.x, generatePos.y, 0);
				transform.Rotate(new Vector3(180,0,0));
				transform.gameObject.AddComponent("BoxCollider2D");
				transform.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
				transform.gameObject.AddComponent("Rigidbody2D");
				// Negative gravity sends owner 2's item the opposite way, matching its 180 degree
				// rotation.
				transform.gameObject.GetComponent<Rigidbody2D>().gravityScale *= -1;
			}
		}
		
	}
	
	void OnCollisionStay2D(Collision2D other)
	{
		timeCount-= Time.deltaTime;
		// Touching either bound removes the item at once, whatever digs remain.
		if(other.gameObject.transform.name == "upperbound" || other.gameObject.transform.name == "lowerbound")
		{
			Destroy(this.gameObject);
		}
	}
}
