using UnityEngine;

public class WaveAction : FlowAction {

	protected override void PushBack(){
		gm.PushWave(gameObject);
	}

	// The waves show the fall's tide: LEFT and RIGHT mirror each other.
	void GoAction(TDSTAT tide){
		isActive = true;
		transform.localScale = new Vector3(tide == TDSTAT.RIGHT ? -1 : 1, 1, 1);
	}
}
