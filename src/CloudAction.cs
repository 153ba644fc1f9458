using UnityEngine;

public class CloudAction : MonoBehaviour {

	private GameManager gm;
	private SpriteRenderer sprt;
	private bool isActive;

	void Awake () {
		GameObject obj = GameObject.Find("GameDirector");
		gm = obj.GetComponent<GameManager>();
		sprt = GetComponent<SpriteRenderer>();
	}

	void FixedUpdate () {
		if(isActive){
			UT.FlowDown(transform);
			if(transform.position.y < GameManager.camLeftDown.y - 1.0f){
				isActive = false;
				gm.PushCloud(gameObject);
			}
		}
	}

	// Starts just above the view at a random x, with the stage's cloud skin (0 to 4).
	void GoAction(int cloudType){
		isActive = true;
		sprt.sprite = GameObject.Find("CLOUD_" + cloudType).GetComponent<SpriteRenderer>().sprite;
		transform.position = new Vector3(Random.Range(GameManager.camLeftDown.x, GameManager.camRightUp.x), GameManager.camRightUp.y + 1.0f, GameManager.layerFx);
	}
}
