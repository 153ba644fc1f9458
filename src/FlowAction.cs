using UnityEngine;

// Comes down the river as the falls do, and below y -3 stops and goes back to its pool.
public abstract class FlowAction : MonoBehaviour {

	protected GameManager gm;
	protected bool isActive;

	protected virtual void Awake () {
		GameObject obj = GameObject.Find("GameDirector");
		gm = obj.GetComponent<GameManager>();
	}

	void FixedUpdate () {
		if(isActive){
			// slower once the game has ended, as the falls
			if(GameManager.bEnd){
				transform.position += Vector3.down * 0.005f;
			}else{
				transform.position += Vector3.down * 0.03f;
			}
			if(IsBelow()){
				isActive = false;
				PushBack();
			}
		}
	}

	protected virtual bool IsBelow(){
		return transform.position.y < -3;
	}

	protected abstract void PushBack();
}
