/*
 * Drives the second player's character, either from touches in the upper half of the screen or
 * from a built-in AI, moving it sideways toward a column and turning floor cells of owner 1 into
 * owner 2 by digging. Start scales speed and gravity from the shared BoxManager and the stored AI
 * mode. Each frame Update picks a target point and may dig. It then snaps the target to a column x
 * in dest_x, and animationMove walks toward it. Collision callbacks set b_dig and start the
 * disappear sequence, which animationDisappear finishes by sending the character to y -26. Item
 * scripts read and set the boost flags through the getters and setters.
 */
using UnityEngine;
using System.Collections.Generic;

public class character_two : MonoBehaviour {
	
	/// <summary>
	/// Grid size shared with the BoxManager floor: 9 columns by 18 rows, indexed as
	/// floor[column][row] in the loops below.
	/// </summary>
	public const int floor_index_width = 9;
	public const int floor_index_height = 18;
	public AudioClip digSound;
	public AudioClip gooutSound;
	protected Animator animator;
	
	/// <summary>
	/// Sideways movement in world units per second. Start multiplies it by the BoxManager speed
	/// level, the AI adds a 1.3 factor, and item_speedup multiplies it by 4.
	/// </summary>
	public float speed = 15;
	/// <summary>
	/// Scaled by the dig speed level in Start, then used as the rigidbody's gravityScale, with a
	/// further factor of 1.5 for the AI.
	/// </summary>
	public float digspeed;
	
	/// <summary>
	/// Seconds between AI decisions; with 0.03 the AI picks a new target roughly 33 times a second.
	/// </summary>
	public float aiRate = 0.03f;
	public bool b_speedup;
	public bool b_digspeedup;
	
	/// <summary>
	/// Weights of the AI column score in aiGetDestination. timeConstraint scales each column's pick
	/// penalty. disFloorConstraint is added to the column distance and numFloorConstraint to the
	/// owner-1 cell count, so a near, empty column still scores above zero.
	/// </summary>
	public float timeConstraint = 15f;
	public float disFloorConstraint = 1f;
	public float numFloorConstraint = 0.2f;
	
	/// <summary>
	/// Set false when the disappear trigger fires and true once the disappear animation state is
	/// reached, so the teleport waits for that animation.
	/// </summary>
	bool b_disappearEnd = true;
	
	/// <summary>
	/// Digging is allowed only while resting against something other than upperbound; the collision
	/// callbacks keep this up to date.
	/// </summary>
	bool b_dig = true;
	GameObject box_controller;
	/// <summary>
	/// Target x of the snapped column, written by computeDest and followed by animationMove.
	/// </summary>
	float dest_x;
	bool b_disappear;
	
	public bool isAI;
	/// <summary>
	/// Per-column penalty that grows by 0.1 each time the AI picks that column, so repeated picks
	/// cost more; it is never reduced.
	/// </summary>
	float[] timeCountFloor;
	float timeCountAI;
	
	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		box_controller = GameObject.Find("box_controller"); 
		
		// An object named box_controller carrying a BoxManager must exist when Start runs; its
		// level multipliers scale the inspector values once.
		speed *= box_controller.GetComponent<BoxManager>().speedlevel;
		digspeed *= box_controller.GetComponent<BoxManager>().digspeedlevel;
		
		// Integer division: stored values 2 and 3 turn the AI on, while 0 and 1 leave isAI as set
		// in the inspector.
		int mode = PlayerPrefs.GetInt("isAI");
		if(mode/2 == 1)
			{
				isAI = true;
			}
		
		if (isAI)
		{
			speed *= 1.3f;
			transform.gameObject.rigidbody2D.gravityScale = digspeed*1.5f;
		}
		else
		{
			transform.gameObject.rigidbody2D.gravityScale = digspeed;
		}
		
		
		timeCountFloor = new float [character_two.floor_index_width];
		for(int i = 0 ; i<character_two.floor_index_width ; i++)
		{
			timeCountFloor[i] = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// Nothing happens until the BoxManager reciprocal flag is true.
		if(!(box_controller.GetComponent<BoxManager>().m_reciprocal.b_Reciprocal))
		{
			return;
		}
		
		
		bool b_dig_able = false;
		Vector2 gestureInScenePos = new Vector2(0,0);
			//is AI
		if (isAI)
		{
			timeCountAI += Time.deltaTime;
			if (timeCountAI > aiRate)
			{
				// Subtracting instead of zeroing keeps the leftover time. With aiRate 0.03 and
				// 0.02 s frames, the second frame reaches 0.04, makes a decision and keeps 0.01.
				timeCountAI -= aiRate;
				b_dig_able=true;
				gestureInScenePos = aiGetDestination();
			}
			else
			{
				b_dig_able = false;
			}
		}
		
		// The AI timer and its column penalty have already advanced by the time this win check
		// returns.
		if(box_controller.GetComponent<BoxManager>().getBwinCheck())
		{
			return;
		}
		
		if(animator)
		{
			
			// Layer 0 state is read once per frame, and all dig-state checks below use this
			// snapshot.
			AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
			
			if(isAI)
			{
			
				if(b_dig_able && b_dig )
				{	
					// A dig needs the character nearly still (speed under 0.01) and the target
					// within half a cell width of it horizontally.
					if(transform.rigidbody2D.velocity.magnitude < 0.01f)
					{
						if(Mathf.Abs(gestureInScenePos.x - transform.position.x) < (box_controller.GetComponent<BoxManager>().floor_size_x/2))
						{
							animationDig();
						}
					}
				}
			
			
				// No new destination while the dig animation plays, so the character stays on the
				// column it is digging.
				if(b_dig_able & !(stateInfo.nameHash == Animator.StringToHash("Base Layer.character2_dig")) )
				{
					computeDest(gestureInScenePos);
				}
				b_dig_able = false;
				}
			
			else
			{
				// Each touch is handled on its own and b_dig_able is reset after each one, so
				// several touches can start several digs in one frame.
				for(int i = 0; i<Input.touchCount; i++)
				{
					// Screen y grows upward, so only touches in the upper half steer this
					// character.
					if(Input.GetTouch(i).position.y > (Screen.height/2))
					{
						b_dig_able = true;
						// The z of 8 is the distance from the camera that ScreenToWorldPoint
						// projects to.
						Vector3 gestureInScreenPos = new Vector3(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y,8);
				
						Vector3 gestureInScene = Camera.main.ScreenToWorldPoint(gestureInScreenPos);
						gestureInScenePos = new Vector2(gestureInScene.x, gestureInScene.y);
					}
					
					if(b_dig_able && b_dig )
					{	
						if(transform.rigidbody2D.velocity.magnitude < 0.01f)
						{
							if(Mathf.Abs(gestureInScenePos.x - transform.position.x) < (box_controller.GetComponent<BoxManager>().floor_size_x/2))
							{
								animationDig();
							}
						}
					}
			
			
					if(b_dig_able & !(stateInfo.nameHash == Animator.StringToHash("Base Layer.character2_dig")) )
					{
						computeDest(gestureInScenePos);
					}
					b_dig_able = false;
				}	
			}
			
			animationMove(stateInfo);
			animationDisappear(stateInfo);
			
			
		}//if(animator)
		
	}//(Update)
	
	
	
	
	/// <summary>
	/// Scores every column as (|column - nearest column| + disFloorConstraint) * (owner-1 cells +
	/// numFloorConstraint) + penalty * timeConstraint. The nearest column is the column of the cell
	/// closest to the character. The method returns the row-0 cell position of the lowest-scoring
	/// column. With the default weights, a column two away holding 3 such cells with penalty 0.1
	/// scores 3 * 3.2 + 1.5 = 11.1, while the near column with none scores 0.2.
	/// </summary>
	private Vector2 aiGetDestination()
	{
		Vector2 dest = new Vector2(0,0);
		
		Dictionary<int, int> countFloorOfOwnerTwo = new Dictionary<int, int>();
		Vector2 floorMostNearCharacter = new Vector2(0,0);
		float charactersDistance = 9999;
		
		for(int i = 0 ; i<character_two.floor_index_width ; i++)
		{
			countFloorOfOwnerTwo[i] = 0;
			for(int j = 0 ; j<character_two.floor_index_height ; j++)
			{
				if(box_controller.GetComponent<BoxManager>().m_floor.floor[i][j].owner == 1)
				{
					countFloorOfOwnerTwo[i]++;	
				}
				
				Vector3 floorpos = box_controller.GetComponent<BoxManager>().m_floor.floor[i][j].floorGameObject.transform.position;
                if(charactersDistance > Vector3.Distance (transform.position, floorpos))
                {
                    charactersDistance = Vector3.Distance (transform.position, floorpos);
                    floorMostNearCharacter = new Vector2(i, j);
                }
			}//for j
		}//for i
		
		// Starting cap for the minimum search; it rises by timeConstraint for each second of play.
		float minValue = 2000 + Time.time * timeConstraint ;
		int minIndex = 0;
		
		for(int i = 0 ; i<character_two.floor_index_width ; i++)
		{
			if(minValue > ( (Mathf.Abs (i - floorMostNearCharacter.x)+disFloorConstraint) * (countFloorOfOwnerTwo[i]+numFloorConstraint) + (timeCountFloor[i])*timeConstraint ))
			{
				dest = box_controller.GetComponent<BoxManager>().m_floor.floor[i][0].floorGameObject.transform.position;
				minValue = ( (Mathf.Abs (i - floorMostNearCharacter.x)+disFloorConstraint) * (countFloorOfOwnerTwo[i]+numFloorConstraint) + (timeCountFloor[i])*timeConstraint );
				minIndex = i;
			}
		}
		timeCountFloor[minIndex] +=0.1f;
		
		return dest;
	}//aiGetDestination()
	
	/// <summary>
	/// Snaps the target to the column whose row-0 cell x is nearest; only dest_x changes and the
	/// target's y is ignored.
	/// </summary>
	void computeDest(Vector2 gestureInScenePos)
	{
		float minDistance = 9999;
		for(int i = 0 ; i<floor_index_width ; i++)
		{
			if(Mathf.Abs(gestureInScenePos.x - box_controller.GetComponent<BoxManager>().m_floor.floor[i][0].floorGameObject.transform.position.x) < minDistance)
			{
				dest_x = box_controller.GetComponent<BoxManager>().m_floor.floor[i][0].floorGameObject.transform.position.x;
				minDistance = Mathf.Abs(gestureInScenePos.x - box_controller.GetComponent<BoxManager>().m_floor.floor[i][0].floorGameObject.transform.position.x);
			}
		}
	}
	
    void animationDig()
    {
        // The dig animation is triggered first; its state then blocks movement and retargeting in
        // Update.
        animator.SetTrigger("dig_key");

        int delete_x = 0;
        int delete_y = 0;

        float dis_min = 9999;
        for(int i = 0 ; i < floor_index_width ; i++)
        {
            for(int j = 0 ; j < floor_index_height ; j++)
            {
                // Only owner-1 cells are candidates, and the one nearest the character wins.
                if(box_controller.GetComponent<BoxManager>().m_floor.floor[i][j].owner == 1)
                {
			        Vector3 floorpos = box_controller.GetComponent<BoxManager>().m_floor.floor[i][j].floorGameObject.transform.position;
			
			        if(dis_min > Vector3.Distance (transform.position, floorpos))
			        {
				        dis_min = Vector3.Distance (transform.position, floorpos);
				        delete_x = i;
				        delete_y = j;
			        }
                }
            }
        }

	    // Passes the nearest owner-1 cell's row index plus one, with owner 2; item_autodig uses
	    // the same +1 offset for owner 2 and -1 for owner 1.
	    box_controller.GetComponent<BoxManager>().changeFloorOwner(delete_x, delete_y+1, 2);
		AudioSource.PlayClipAtPoint(this.digSound, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -9));
    }

	
	/// <summary>
	/// Moves the transform directly along x by speed * deltaTime each frame, bypassing the
	/// rigidbody. It does nothing while digging. Within an eighth of a cell width of dest_x it
	/// stops and clears both direction flags, so a small offset does not keep it walking.
	/// </summary>
	void animationMove(AnimatorStateInfo stateInfo)
	{
		if(stateInfo.nameHash == Animator.StringToHash("Base Layer.character2_dig"))
		{}
		else if(Mathf.Abs(dest_x-transform.position.x) < (box_controller.GetComponent<BoxManager>().floor_size_x/8))
		{
			animator.SetBool("left_key", false);
			animator.SetBool("right_key", false);
		}
		else if(dest_x-transform.position.x > 0)
		{
			transform.position = new Vector3(speed*Time.deltaTime + transform.position.x, transform.position.y, transform.position.z);
			animator.SetBool("right_key", true);
			animator.SetBool("left_key", false);
		}
		else
		{
			transform.position = new Vector3(-1*speed*Time.deltaTime + transform.position.x, transform.position.y, transform.position.z);
			animator.SetBool("left_key", true);
			animator.SetBool("right_key", false);			
		}
	}
	
	void animationDisappear(AnimatorStateInfo stateInfo)
	{
		if(stateInfo.nameHash == Animator.StringToHash("Base Layer.character2_disappear"))
		{
			b_disappearEnd = true;
		}
		
		// Teleports only after the disappear state has been seen and the animator is back in idle,
		// then clears the velocity and drops b_disappear so this runs once.
		if(	b_disappear && 
			b_disappearEnd && 
			stateInfo.nameHash == Animator.StringToHash("Base Layer.character2_idle"))
			{
				AudioSource.PlayClipAtPoint(this.gooutSound, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, -9));
				transform.position = new Vector3(transform.position.x, -26, 0);
				transform.rigidbody2D.velocity = new Vector3(0,0,0);
				b_disappear = false;
			}
		
	}
	
	/// <summary>
	/// Touching upperbound starts the disappear sequence; clearing b_disappearEnd makes
	/// animationDisappear wait for the disappear state first.
	/// </summary>
	void OnCollisionEnter2D(Collision2D other)
	{
		if(other.gameObject.name == "upperbound")
		{
			animator.SetTrigger("disappear_key");
			b_disappear = true;
			b_disappearEnd = false;
		}
	}
	
	/// <summary>
	/// Runs for each touching collider and the last call decides b_dig; any contact with upperbound
	/// blocks digging.
	/// </summary>
	void OnCollisionStay2D(Collision2D other)
	{
		b_dig = true;
		if(other.gameObject.name == "upperbound")
		{
			b_dig = false;
		}
	}
	
	/// <summary>
	/// Leaving any collider turns digging off until the next stay callback sets it again.
	/// </summary>
	void OnCollisionExit2D(Collision2D other)
	{
		b_dig = false;
	}
	
	/// <summary>
	/// The item scripts check these flags so a boosted character is not given a second boost of the
	/// same kind; item_digspeedup clears its flag when its effect ends.
	/// </summary>
	public bool getBSpeedUp()
	{
		return b_speedup;
	}
	public void setBSpeedUp(bool setting)
	{
		b_speedup = setting;
	}
	
	public bool getBDigSpeedUp()
	{
		return b_digspeedup;
	}
	public void setBDigSpeedUp(bool setting)
	{
		b_digspeedup = setting;
	}
}
