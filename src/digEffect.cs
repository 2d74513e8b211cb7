using UnityEngine;

public class digEffect : MonoBehaviour {
	
	public float effectTimeMax;		//delay time
	float effectTime;
	
	// Use this for initialization
	void Start () {
		effectTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// The object removes itself effectTimeMax seconds after it starts.
		if(effectTime < effectTimeMax) {
			effectTime += Time.deltaTime;
		}
		else {
			Destroy(this.gameObject);
		}
	}
	
}
