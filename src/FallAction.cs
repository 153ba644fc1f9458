/*
 * Moves a pooled falling object down each physics step once GoAction activates it, and hands it
 * back to the GameManager through PushFall after it drops below y = -3. GoAction, called by
 * message with a type from 1 to 6, sizes the child collider, sets the level trigger scale and
 * places the two skin children symmetrically before passing the type on to them. Movement runs
 * only while isActive is true, and StopAction clears it.
 */
using UnityEngine;

public class FallAction : MonoBehaviour {

	private GameManager gm;

	private GameObject skinObj;
	private GameObject skinObj2;
	private GameObject colliderObj;
	private GameObject lvlObj;
	public Vector3 defaultV;

	/// <summary>
	/// Half the horizontal gap between the skins: Skin sits at -skinDiff and Skin2 at +skinDiff.
	/// </summary>
	public float skinDiff = 6.1f;
	private float[] skinPositionX = { 6.1f, 5.9f,
		5.7f, 5.5f, 5.3f, 0 };
	private bool isActive;

	private static Vector3 scale1 = new Vector3(1,0.6f,1);
	private static Vector3 scale2 = new Vector3(1,0.75f,1);
	private static Vector3 scale3 = new Vector3(1,0.9f,1);
	private static Vector3 scale4 = new Vector3(1,1.05f,1);
	private static Vector3 scale5 = new Vector3(1,1.2f,1);
	private static Vector3 lscale = new Vector3(1,0.2f,2);
	// Use this for initialization
	void Awake () {
		GameObject obj = GameObject.Find("GameDirector");
		gm = obj.GetComponent<GameManager>();
		skinObj = UT.GetChild(gameObject,"Skin");
		skinObj2 = UT.GetChild(gameObject,"Skin2");
		colliderObj = UT.GetChild(gameObject,"Coll");
		lvlObj = UT.GetChild(gameObject,"LevelTrigger");
		// Distance dropped per physics step during normal play.
		defaultV = Vector3.down * 0.03f;
		skinObj.transform.localPosition = new Vector3(-skinDiff,0,0);
		skinObj2.transform.localPosition = new Vector3(skinDiff,0,0);
	}

	void FixedUpdate () {
		if(isActive){
			UpdateV();
		}
	}

	void UpdateV(){
		// After the game ends, objects keep sinking but at the slower rate of 0.005 per step.
		if(GameManager.bEnd){
			transform.position += Vector3.down * 0.005f;
		}else{
			transform.position += defaultV;
		}
		if(transform.position.y < -3){
			StopAction();
		}
	}

	void StopAction(){
		isActive = false;
		gm.PushFall(gameObject);
		skinObj.SendMessage("StopAction");
	}

	/// <summary>
	/// Type 6 disables the collider, parks both skins at (-100,-100) and returns before any skin is
	/// positioned or messaged.
	/// </summary>
	void GoAction(int type){
		isActive = true;
		colliderObj.SetActive(true);
		switch(type){
		case 1:
			colliderObj.transform.localScale = scale1;
			lvlObj.transform.localScale = lscale;
			break;
		case 2:
			colliderObj.transform.localScale = scale2;
			lvlObj.transform.localScale = lscale;
			break;
		case 3:
			colliderObj.transform.localScale
			= scale3;
			lvlObj.transform.localScale = lscale;
			break;
		case 4:
			colliderObj.transform.localScale
			= scale4;
			lvlObj.transform.localScale = lscale;
			break;
		case 5:
			colliderObj.transform.localScale = scale5;
			lvlObj.transform.localScale = lscale;
			break;
		case 6:
			colliderObj.SetActive(false);
			lvlObj.transform.localScale = lscale;
			skinObj.transform.position = new Vector3(-100,-100);
			skinObj2.transform.position = new Vector3(-100,-100);
			return;
		}
		// The integer Random.Range excludes its maximum, so type 2 picks index 0 or 1 (6.1 or
		// 5.9), and higher types allow a narrower gap.
		skinDiff = skinPositionX[Random.Range(0,type)];
		Debug.Log("Skin Diff = " + skinDiff);
		skinObj.transform.localPosition = new Vector3(-skinDiff,0,0);
		skinObj2.transform.localPosition = new Vector3(skinDiff,0,0);
		skinObj.SendMessage("GoAction",type);
		skinObj2.SendMessage("GoAction",type);
	}
}
