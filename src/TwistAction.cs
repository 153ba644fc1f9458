using UnityEngine;

public class TwistAction : MonoBehaviour {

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
				gm.PushVortex(gameObject);
			}
		}
	}

	void GoAction(){
		isActive = true;
	}

	// The salmon inside the vortex loses most of its boost.
	void OnTriggerEnter(Collider other){
		gm.SetCollideVortex();
	}

	void OnTriggerExit(Collider other){
		gm.ResetCollideVortex();
	}
}
