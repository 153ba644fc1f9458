using UnityEngine;

public class InputAction : MonoBehaviour {

	private GameObject downObj;

	// A tap, the mouse button going down and up on one collider, sends OnClicked to that object
	// with its name's hash. Back and Menu keys go to GameDirector, which holds this script.
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			gameObject.SendMessage("OnHwEscape");
		}
		if(Input.GetKeyDown(KeyCode.Menu)){
			gameObject.SendMessage("OnHwMenu");
		}
		if(Input.GetMouseButtonDown(0)){
			downObj = HitObject();
		}
		if(Input.GetMouseButtonUp(0)){
			GameObject upObj = HitObject();
			if(upObj != null && upObj == downObj){
				upObj.SendMessage("OnClicked", NameHash(upObj.name));
			}
			downObj = null;
		}
	}

	GameObject HitObject(){
		RaycastHit hit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)){
			return hit.collider.gameObject;
		}
		return null;
	}

	// The engine runtime's string hash (h = 31*h + c), which NormalBtnAction's cases hold.
	static int NameHash(string name){
		int h = 0;
		foreach(char c in name){
			h = unchecked(31 * h + c);
		}
		return h;
	}
}
