/*
 * Shows the ending picture: PlayEnd copies the sprite of the END_0 or END_1 holder and moves this
 * object to GameManager.uiCenter.
 */
using UnityEngine;

public class EndingSkin : MonoBehaviour {

	private SpriteRenderer sprt;

	void Awake () {
		sprt = GetComponent<SpriteRenderer>();
	}

	// type 1: happy end, 0: dead
	void PlayEnd(int type){
		sprt.sprite = GameObject.Find("END_" + type).GetComponent<SpriteRenderer>().sprite;
		transform.position = GameManager.uiCenter;
	}
}
