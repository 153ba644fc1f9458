using UnityEngine;

public class FallColl : MonoBehaviour
{
	GameManager gm;
	
	// Use this for initialization
	void Awake ()
	{
		GameObject gmObj = GameObject.Find("GameDirector");
		gm = gmObj.GetComponent<GameManager>();
	}

	protected void OnTriggerEnter(Collider other)
	{	// called when the player hit the world
		// A hit counts only when the horizontal offset exceeds skinDiff minus 5.3. For example,
		// skinDiff 8 gives a threshold of 2.7.
		float fDiff = transform.parent.GetComponent<FallAction>().skinDiff - 5.3f;
		Debug.Log("Fall Position X = "+transform.position.x); 
		Debug.Log("other Position X = "+ other.transform.position.x);
		if (Mathf.Abs(transform.position.x - other.transform.position.x) > fDiff)
	   		gm.SetCollideFall(gameObject.transform.parent.gameObject);
	}
	
	protected void OnTriggerExit(Collider other)
	{	// called when the player leaves the world
		// This resets on every exit, even when the enter offset was too small to set a collision.
		gm.ResetCollideFall();
	}

	void OnClicked(int hashcode)
	{
		// called when mouse down and up the collider
	}
}
