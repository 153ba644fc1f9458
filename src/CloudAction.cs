using UnityEngine;

public class CloudAction : FlowAction {

	private SpriteRenderer sprt;

	protected override void Awake () {
		base.Awake();
		sprt = GetComponent<SpriteRenderer>();
	}

	protected override bool IsBelow(){
		return transform.position.y < GameManager.camLeftDown.y - 1.0f;
	}

	protected override void PushBack(){
		gm.PushCloud(gameObject);
	}

	// Starts just above the view at a random x, with the stage's cloud skin (0 to 4).
	void GoAction(int cloudType){
		isActive = true;
		sprt.sprite = GameObject.Find("CLOUD_" + cloudType).GetComponent<SpriteRenderer>().sprite;
		transform.position = new Vector3(Random.Range(GameManager.camLeftDown.x, GameManager.camRightUp.x), GameManager.camRightUp.y + 1.0f, GameManager.layerFx);
	}
}
