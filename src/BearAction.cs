using UnityEngine;

public class BearAction : FlowAction {

	protected override void PushBack(){
		gm.PushBear(gameObject);
	}

	// dir 1 faces right, 0 faces left.
	void GoAction(int dir){
		isActive = true;
		transform.localScale = new Vector3(dir == 1 ? 1 : -1, 1, 1);
	}

	// The salmon bumps the bear from below, from above or from the side.
	void OnTriggerEnter(Collider other){
		Bounds bounds = GetComponent<Collider>().bounds;
		if(other.transform.position.y < bounds.min.y){
			other.gameObject.SendMessage("CollideTop");
		}else if(other.transform.position.y > bounds.max.y){
			other.gameObject.SendMessage("CollideBtm");
		}else{
			other.gameObject.SendMessage("CollideSide");
		}
	}
}
