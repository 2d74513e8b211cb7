/*
 * Ends a speed boost timeSpeed seconds after it starts: the first frame the count falls below 0,
 * it divides its owner's speed by 4, clears that character's boost flag, marks tutorial step 3
 * done when that step is running, and destroys itself.
 */
using UnityEngine;

public class Item_speedup_effect : MonoBehaviour {

	GameObject box_controller;
	GameObject character_one;
	GameObject character_two;
	int owner;
	float timeSpeedCount;

	public float timeSpeed;

	// Use this for initialization
	void Start () {
		box_controller = GameObject.Find("box_controller");
		character_one = GameObject.Find("character_one");
		character_two = GameObject.Find("chracter_two");
		timeSpeedCount = timeSpeed;
	}

	// Update is called once per frame
	void Update () {
		timeSpeedCount -= Time.deltaTime;
		if(timeSpeedCount >= 0)
			return;

		// owner stays 0 unless setOwner was called, and then no speed changes; in the tests, 12
		// goes back to 3.
		switch(owner)
		{
		case 1:
			this.character_one.GetComponent<character_one>().speed /= 4;
			this.character_one.GetComponent<character_one>().setBSpeedUp(false);
			break;
		case 2:
			this.character_two.GetComponent<character_two>().speed /= 4;
			this.character_two.GetComponent<character_two>().setBSpeedUp(false);
			break;
		}

		if(box_controller.GetComponent<BoxManager>().teachingMode && box_controller.GetComponent<BoxManager>().teachingStep == 3)
		{
			box_controller.GetComponent<BoxManager>().teachingStepOne[0] = true;
		}
		Destroy(this.gameObject);
	}

	public void setOwner(int who) {
		owner = who;
	}
}
