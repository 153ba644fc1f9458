using UnityEngine;

public class WaveAction : MonoBehaviour {

	private GameManager gm;
	private bool isActive;

	void Awake () {
		GameObject obj = GameObject.Find("GameDirector");
		gm = obj.GetComponent<GameManager>();
	}

	void FixedUpdate () {
		if(isActive){
			UT.FlowDown(transform);
			if(transform.position.y < -3){
				isActive = false;
				gm.PushWave(gameObject);
			}
		}
	}

	// The waves show the fall's tide: LEFT and RIGHT mirror each other.
	void GoAction(TDSTAT tide){
		isActive = true;
		transform.localScale = new Vector3(tide == TDSTAT.RIGHT ? -1 : 1, 1, 1);
	}
}
