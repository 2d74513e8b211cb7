/*
 * Drives a computer-controlled digger that moves sideways over the board held by the BoxManager on
 * box_controller and claims cells. Every 0.1 s, Update asks aiGetDestination for a target column.
 * It digs through animationDig if the character is touching something, standing still and already
 * within half a cell of that column. Otherwise computeDest snaps the target to a column centre.
 * animationMove walks toward dest_x each frame. The collision callbacks and animationDisappear
 * send the character back to the top after it touches lowerbound.
 */
using UnityEngine;
using System.Collections.Generic ;

public class character_AI_one : MonoBehaviour {

	/// <summary>
	/// Board size in cells; every loop here assumes BoxManager's grid has at least 9 columns of 18
	/// rows.
	/// </summary>
	public const int floor_index_width = 9 ;
	public const int floor_index_height = 18 ;
	
	protected Animator animator;
	public bool b_speedup;
	private GameObject box_controller;
    private float dest_x;
	private bool b_disappear;
	private bool b_disappearEnd = true;
	/// <summary>
	/// Set by the collision callbacks: true while touching something other than lowerbound.
	/// Required before digging.
	/// </summary>
	private bool b_dig = true;
	
	private float timeCountAI;
	public float speed = 3f;
	
	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
        box_controller=GameObject.Find("box_controller");
    }
	
	// Update is called once per frame
	void Update () {
		
		
		timeCountAI += Time.deltaTime ;
        
        bool b_ai_move = false ;
        Vector2 gestureInScenePos = new Vector2(0,0) ;
        // Subtracting rather than zeroing keeps the 0.1 s rhythm when a frame overshoots; for
        // example, 0.13 leaves 0.03 toward the next tick.
        if (timeCountAI > 0.1f)
        {
            timeCountAI -= 0.1f;
            b_ai_move = true ;
            gestureInScenePos = aiGetDestination();
        }
        else
        {
            b_ai_move =  false ;
        }
		
		// Checked after the timer, so the clock keeps counting, but nothing moves or digs once
		// BoxManager reports a win.
		if (box_controller.GetComponent<BoxManager>().getBwinCheck ())
			return ;
        if (animator)
        {
			
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);

			
			if (b_ai_move && b_dig) {
                if (this.transform.rigidbody2D.velocity.magnitude < 0.01f) {
                    if (Mathf.Abs(gestureInScenePos.x - this.transform.position.x)  < (box_controller.GetComponent<BoxManager>().floor_size_x/2)) {
                        animationDig();
                    }
                }
            }
			
			// The target is not changed while the dig animation plays, so the character stays over
			// the cell it is digging.
			if (b_ai_move && !(stateInfo.nameHash == Animator.StringToHash("Base Layer.character1_dig"))) {
                computeDest(gestureInScenePos);
			}

            b_ai_move = false;
			animationMove(stateInfo);
			animationDisappear(stateInfo);
        }
		
	}
	
	Vector2 aiGetDestination() {
        Vector2 result = new Vector2(0,0) ;
		
		// vacantNum[i] counts the cells in column i whose owner is 0. minFloor holds the grid
		// index of the cell nearest the character.
		Dictionary<int,int> vacantNum = new Dictionary<int, int>();
		Vector2 minFloor = new Vector2(0f,0f);
		
		float minDistance = 9999;
		for (int i=0;i<floor_index_width;i++) {
			vacantNum[i] = 0 ;
			for (int j = 0 ; j<floor_index_height; j++) {
				
				if (box_controller.GetComponent<BoxManager> ().m_floor.floor[i][j].owner == 0) {
					vacantNum[i]++;
				}
				Vector3 floorpos = box_controller.GetComponent<BoxManager> ().m_floor.floor[i][j].floorGameObject.transform.position;
				if (minDistance > Vector3.Distance(this.transform.position, floorpos)) {
					minDistance = Vector3.Distance(this.transform.position, floorpos);
					minFloor = new Vector2(i,j);
				}
			}
		}
		
		// Score is (distance in columns + 4) × vacant cells, and the lowest score under 180 wins;
		// ties go to the lower column index. Example: standing in column 3 with 10 vacant cells
		// scores 40, while column 5 with 2 vacant cells scores 12 and is chosen. A column with no
		// vacant cells scores 0. If nothing scores under 180, the result stays (0,0).
		float minValue = 180f;
		for (int i=0;i<floor_index_width;i++) {
			if (minValue > (Mathf.Abs(i-minFloor.x)+4)*vacantNum[i]) {
				// Callers only compare x positions, so row 0's cell stands for the whole column.
				result = box_controller.GetComponent<BoxManager> ().m_floor.floor[i][0].floorGameObject.transform.position;
				minValue = (Mathf.Abs(i-minFloor.x)+4)*vacantNum[i];
				Debug.Log(minValue);
			}
		}
		
		return result;
		
    } 
	
	/// <summary>
	/// Snaps the requested x to the column whose row-0 cell has the closest x; on a tie, the first
	/// such column wins.
	/// </summary>
	void computeDest(Vector2 gestureInScenePos) {
        float minDistance = 9999;
        for (int i=0;i<floor_index_width;i++) {
            if(Mathf.Abs(gestureInScenePos.x - box_controller.GetComponent<BoxManager>().m_floor.floor[i][0].floorGameObject.transform.position.x) < minDistance) {
                dest_x = box_controller.GetComponent<BoxManager>().m_floor.floor[i][0].floorGameObject.transform.position.x;
                minDistance = Mathf.Abs(gestureInScenePos.x - box_controller.GetComponent<BoxManager>().m_floor.floor[i][0].floorGameObject.transform.position.x);
            }
        }
    }
	
    void animationDig()
    {
		animator.SetTrigger("dig_key");
        
		// These stay at 0,0 if no cell has owner 0.
		int index_i=0,index_j=0 ;
        float minDistance = 9999;
		for (int i=0;i<floor_index_width;i++) {
			for (int j=0 ; j<floor_index_height; j++) {
				if (box_controller.GetComponent<BoxManager> ().m_floor.floor[i][j].owner == 0 && //0 represent vacant
				    minDistance > Vector3.Distance(this.transform.position,box_controller.GetComponent<BoxManager> ().m_floor.floor[i][j].floorGameObject.transform.position)) {
					minDistance = Vector3.Distance(this.transform.position,box_controller.GetComponent<BoxManager> ().m_floor.floor[i][j].floorGameObject.transform.position);
					index_i = i;
					index_j = j;
				}
			}
		}
        // Hands BoxManager the column of the nearest vacant cell, the row one index before it, and
        // owner 1.
        box_controller.GetComponent<BoxManager>().changeFloorOwner(index_i, index_j-1, 1);

    }

    void animationMove(AnimatorStateInfo stateInfo)
    {

        if (stateInfo.nameHash == Animator.StringToHash("Base Layer.character1_dig"))
        {
            //do nothing so far
        }
        else if (Mathf.Abs(dest_x - this.transform.position.x) < (box_controller.GetComponent<BoxManager>().floor_size_x/8))
        {
            animator.SetBool("left_key", false);
            animator.SetBool("right_key", false);
        }
        else if (dest_x - this.transform.position.x > 0)
        {

            this.transform.position = new Vector3(speed * Time.deltaTime + this.transform.position.x, this.transform.position.y, this.transform.position.z);

            animator.SetBool("right_key", true);
            animator.SetBool("left_key", false);
        }
        else
        {

            this.transform.position = new Vector3(-1 * speed * Time.deltaTime + this.transform.position.x, this.transform.position.y, this.transform.position.z);

            animator.SetBool("left_key", true);
            animator.SetBool("right_key", false);
        }

    }

	void animationDisappear(AnimatorStateInfo stateInfo){
		
		if (stateInfo.nameHash == Animator.StringToHash("Base Layer.character1_disappear")){
			b_disappearEnd = true;
		}

		// Respawn waits until the disappear state has been seen and the animator is back in idle.
		// It then lifts the character to y = 23 and clears its velocity.
		if (b_disappear && b_disappearEnd &&
			stateInfo.nameHash == Animator.StringToHash("Base Layer.character1_idle"))
		{
			this.transform.position = new Vector3(this.transform.position.x, 
			                                      23f, 
			                                      0);
			this.transform.rigidbody2D.velocity = new Vector3(0f,0f,0f);
			b_disappear = false;
		}
	}
	
	void OnCollisionEnter2D(Collision2D other){
        
		if(other.gameObject.name == "lowerbound" ) 
		{
			animator.SetTrigger("disappear_key");
		    b_disappear = true;
			b_disappearEnd = false;
		}
	}
	
	/// <summary>
	/// Runs every physics step for each contact, so any contact other than lowerbound re-enables
	/// digging. Staying on lowerbound keeps firing disappear_key and blocks digging.
	/// </summary>
	void OnCollisionStay2D(Collision2D other){
	    
		b_dig = true;
		if(other.gameObject.name == "lowerbound" ) 
		{
			animator.SetTrigger("disappear_key");
			b_dig = false;
		}
	}
	
	void OnCollisionExit2D(Collision2D other){
        
		b_dig = false;
		
	}
	
	public bool getBSpeedUp() {
        return b_speedup ;
    }
    public void setBSpeedUp(bool setting) {
        b_speedup = setting ;
    }
	
	
}
