using UnityEngine;

public class TwistAction : FlowAction {

	protected override void PushBack(){
		gm.PushVortex(gameObject);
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
