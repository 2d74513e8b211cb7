/*
 * Controls the first player's digger, driven either by touches or by a built-in AI selected
 * through PlayerPrefs. Start scales walk speed and dig speed by BoxManager's levels, applies dig
 * speed as the Rigidbody2D gravity scale, and gives the AI extra of both. Update waits on
 * BoxManager's b_Reciprocal and teaching-scene flags. Then, on each AI tick or each lower-half
 * touch, it tries to dig with animationDig and to retarget with computeDest, before animationMove
 * and animationDisappear run. In teaching mode, digging and moving set BoxManager's
 * teachingStepOne flags.
 */
using UnityEngine;
using System.Collections.Generic ;

public class character_one : MonoBehaviour {

	public const int floor_index_width = 9 ;
	public const int floor_index_height = 18 ;
	
	public AudioClip digSound;
	public AudioClip gooutSound;
	
	protected Animator animator;
	public float speed;
	public float digspeed;
	public bool b_speedup;
	public bool b_digspeedup;
	private GameObject box_controller ;
	private float dest_x;
	private bool b_disappear ;
	public bool isAI;
	/// <summary>
	/// Per-column penalty that grows by 0.1 each time aiGetDestination picks that column, which
	/// pushes the AI toward other columns over time.
	/// </summary>
	private float[] timeCountFloor;

	private bool b_disappearEnd = true;
	private bool b_dig = true;
	
    private float timeCountAI;
    /// <summary>
    /// Seconds between AI decisions; the fields below weight the AI's column score.
    /// </summary>
    public float aiRate = 0.03f;
    /// <summary>
    /// timeConstraint scales both the per-column penalty and the threshold. disFloorConstraint is
    /// added to the column distance, and numFloorConstraint is added to the vacant count.
    /// </summary>
    public float timeConstraint = 15f;
    public float disFloorConstraint = 1f;
    public float numFloorConstraint = 0.2f;
    // Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		box_controller=GameObject.Find("box_controller");

		speed *= box_controller.GetComponent<BoxManager> ().speedlevel;
		digspeed *= box_controller.GetComponent<BoxManager> ().digspeedlevel;

		// Any odd stored value turns the AI on; an even value leaves isAI as set in the Inspector.
		int mode = PlayerPrefs.GetInt ("isAI");
		if (mode % 2 == 1) {
			isAI = true;
		}
		if (isAI) {
			speed *= 1.3f;
			// The AI's gravity scale is 1.5 times digspeed, while a human player gets digspeed
			// itself.
			this.gameObject.transform.rigidbody2D.gravityScale = digspeed * 1.5f;
		} else {
			this.gameObject.transform.rigidbody2D.gravityScale = digspeed;
		}

		timeCountFloor = new float[floor_index_width];

		for (int i = 0; i < floor_index_width; i++) {
			timeCountFloor[i] = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {

		// Nothing runs until m_reciprocal.b_Reciprocal is true, and in teaching mode only while
		// changeTeachingScene is set.
		if (!box_controller.GetComponent<BoxManager> ().m_reciprocal.b_Reciprocal)
			return;

		if (box_controller.GetComponent<BoxManager> ().teachingMode && !box_controller.GetComponent<BoxManager> ().changeTeachingScene)
			return;

		bool b_ai_move = false ;
		Vector2 gestureInScenePos = new Vector2 (0, 0);
			
		if (isAI) {
				timeCountAI += Time.deltaTime ;
				
			// With the default aiRate of 0.03 s, the AI decides about 33 times a second; leftover
			// time carries over to the next tick.
			if (timeCountAI > aiRate) {
					timeCountAI -= aiRate;
					b_ai_move = true;
					gestureInScenePos = aiGetDestination();
			} else {
					b_ai_move = false;
				}
		}
			
		if (box_controller.GetComponent<BoxManager>().getBwinCheck ())
			return ;
			
		if (animator) {
			AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
				
			if (isAI) {
				if (b_ai_move && b_dig) {
					if (this.transform.rigidbody2D.velocity.magnitude < 0.01f) {
					if (Mathf.Abs (gestureInScenePos.x - this.transform.position.x) < (box_controller.GetComponent<BoxManager> ().floor_size_x / 2)) {
							animationDig ();
						}
					}
				}
					
				if (b_ai_move && !(stateInfo.nameHash == Animator.StringToHash ("Base Layer.character1_dig"))) {
					computeDest (gestureInScenePos);
				}
				
				b_ai_move = false;
					
			} else {
					
				// Each touch is handled separately, and only touches in the lower half of the
				// screen count, since Unity screen y starts at the bottom. Each qualifying touch
				// can dig and retarget, so with several touches the last one sets dest_x.
				for(int i =0;i<Input.touchCount;++i) {  
					if(Input.GetTouch(i).position.y < (Screen.height/2)){
						b_ai_move = true;
							
						// A z of 8 is the distance from the camera at which the touch is projected
						// into the world.
						Vector3 gestureInScreenPos = new Vector3 (Input.GetTouch (i).position.x, Input.GetTouch (i).position.y, 8);
						Vector3 gestureInScene = Camera.main.ScreenToWorldPoint (gestureInScreenPos);
						gestureInScenePos = new Vector2 (gestureInScene.x, gestureInScene.y);
					}
						
					if (b_ai_move && b_dig) {
						if (this.transform.rigidbody2D.velocity.magnitude < 0.01f) {
							if (Mathf.Abs (gestureInScenePos.x - this.transform.position.x) < (box_controller.GetComponent<BoxManager> ().floor_size_x / 2)) {
								animationDig ();
							}
						}
					}
						
					if (b_ai_move && !(stateInfo.nameHash == Animator.StringToHash ("Base Layer.character1_dig"))) {
						computeDest (gestureInScenePos);
					}
					
					b_ai_move = false;
				}
					
			}
				
			animationMove (stateInfo);
			animationDisappear (stateInfo);
		}	
	}

	Vector2 aiGetDestination() {
		Vector2 result = new Vector2(0,0) ;
		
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
		
		// Score per column is (column distance + disFloorConstraint) × (vacant +
		// numFloorConstraint) + penalty × timeConstraint, and the lowest wins. With the defaults
		// 1, 0.2 and 15 and no penalties, the nearest column with 10 vacant cells scores 10.2,
		// while a column two away with 3 vacant cells scores 3 × 3.2 = 9.6 and wins. The threshold
		// grows with Time.time.
		float minValue = 2000 + Time.time * timeConstraint;
		int label = 0;
		for (int i=0;i<floor_index_width;i++) {
            if (minValue > (Mathf.Abs(i - minFloor.x) + disFloorConstraint) * (vacantNum[i]+numFloorConstraint)+timeCountFloor[i]*timeConstraint )
            {
				result = box_controller.GetComponent<BoxManager> ().m_floor.floor[i][0].floorGameObject.transform.position;
                minValue = (Mathf.Abs(i - minFloor.x) + disFloorConstraint) * (vacantNum[i] + numFloorConstraint)+timeCountFloor[i]*timeConstraint;
                label = i;
			}
		}
        // label stays 0 when no column scores under the threshold. In that case column 0 takes the
        // penalty and the result is (0,0).
        timeCountFloor[label] += 0.1f;
		return result;
		
    } 
	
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
        
		int index_i = 0,index_j = 0 ;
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
		// Plays at the character's x and y with z set to -9.
		AudioSource.PlayClipAtPoint(digSound, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y,-9));
        box_controller.GetComponent<BoxManager>().changeFloorOwner(index_i, index_j-1, 1);

		//teaching mode follow
		if (box_controller.GetComponent<BoxManager> ().teachingMode && box_controller.GetComponent<BoxManager> ().teachingStep == 1) {
			box_controller.GetComponent<BoxManager> ().teachingStepOne[0] = true;
		}
    }

    void animationMove(AnimatorStateInfo stateInfo)
    {

        // Movement is frozen while the dig animation plays.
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

			//teaching mode follow
			if (box_controller.GetComponent<BoxManager> ().teachingMode && box_controller.GetComponent<BoxManager> ().teachingStep == 1) {
				box_controller.GetComponent<BoxManager> ().teachingStepOne[1] = true;
			}

        }
        else
        {

            this.transform.position = new Vector3(-1 * speed * Time.deltaTime + this.transform.position.x, this.transform.position.y, this.transform.position.z);

            animator.SetBool("left_key", true);
            animator.SetBool("right_key", false);

			//teaching mode follow
			if (box_controller.GetComponent<BoxManager> ().teachingMode && box_controller.GetComponent<BoxManager> ().teachingStep == 1) {
				box_controller.GetComponent<BoxManager> ().teachingStepOne[2] = true;
			}
        }

    }

	void animationDisappear(AnimatorStateInfo stateInfo){
		
		if (stateInfo.nameHash == Animator.StringToHash("Base Layer.character1_disappear")){
			b_disappearEnd = true;
		}

		if (b_disappear && b_disappearEnd &&
			stateInfo.nameHash == Animator.StringToHash("Base Layer.character1_idle"))
		{
			// Plays gooutSound, then respawns at y = 23 once disappear has played and idle is
			// reached again.
			AudioSource.PlayClipAtPoint(gooutSound, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y,-9));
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
	/// Any contact other than lowerbound re-enables digging each physics step. Staying on
	/// lowerbound blocks digging and keeps triggering disappear_key.
	/// </summary>
	void OnCollisionStay2D(Collision2D other){
	    
		b_dig = true;
		if(other.gameObject.name == "lowerbound" ) 
		{
			
			animator.SetTrigger("disappear_key");
			b_dig = false;
			
		}
	}
	
	
	/// <summary>
	/// Leaving any contact turns digging off until the next stay callback.
	/// </summary>
	void OnCollisionExit2D(Collision2D other){
        
		b_dig = false;
		
	}
	
	public bool getBSpeedUp() {
        return b_speedup ;
    }
    public void setBSpeedUp(bool setting) {
        b_speedup = setting ;
    }
	public bool getBDigSpeedUp() {
		return b_digspeedup ;
	}
	public void setBDigSpeedUp(bool setting) {
		b_digspeedup = setting ;
	}
	
}
