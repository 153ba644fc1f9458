using UnityEngine;

public class ChaserAction : MonoBehaviour {

	private GameManager gm;
	private GameObject salmon;
	private bool isActive;

	void Awake () {
		GameObject obj = GameObject.Find("GameDirector");
		gm = obj.GetComponent<GameManager>();
		salmon = GameObject.Find("Salmon");
	}

	// Keeps under the salmon.
	void FixedUpdate () {
		if(isActive){
			transform.position = new Vector3(salmon.transform.position.x, transform.position.y, transform.position.z);
		}
	}

	// Starts ofs units above the bottom of the view.
	void GoAction(int ofs){
		isActive = true;
		transform.position = new Vector3(salmon.transform.position.x, GameManager.camLeftDown.y + ofs, transform.position.z);
	}

	void Ending(){
		isActive = false;
	}

	// Catching the salmon ends the run, once.
	void OnTriggerEnter(Collider other){
		if(isActive){
			isActive = false;
			gm.KillSalmon();
		}
	}
}
