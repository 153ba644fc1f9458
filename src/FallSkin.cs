/*
 * Shows a hurdle sprite on this object's SpriteRenderer. It either copies the sprite of a scene
 * object chosen by type, or loads a set of frame sprites and cycles them in a coroutine until
 * StopAction clears isActive.
 */
using UnityEngine;
using System.Collections;

public class FallSkin : MonoBehaviour
{
	public int mType;
	SpriteRenderer sprt;
	bool isActive;
	Sprite[] sprts;
	int sprtSize;
	float interval;
	
	// Use this for initialization
	void Awake ()
	{
		sprt = GetComponent<SpriteRenderer>();
	}
	
	/// <summary>
	/// Types 1 to 4 copy the sprite of HURDLE_0 to HURDLE_3, and any other value, including 0 or a
	/// negative, uses HURDLE_4. Awake must have run first so that sprt is set.
	/// </summary>
	void GoAction(int type)
	{
		isActive = true;
		mType = type;
		switch(mType) {
		case 1:
			sprt.sprite = GameObject.Find ("HURDLE_0").GetComponent<SpriteRenderer>().sprite;
			break;
		case 2:
			sprt.sprite = GameObject.Find ("HURDLE_1").GetComponent<SpriteRenderer>().sprite;
			break;
		case 3:
			sprt.sprite = GameObject.Find ("HURDLE_2").GetComponent<SpriteRenderer>().sprite;
			break;
		case 4:
			sprt.sprite = GameObject.Find ("HURDLE_3").GetComponent<SpriteRenderer>().sprite;
			break;
		default:
			sprt.sprite = GameObject.Find ("HURDLE_4").GetComponent<SpriteRenderer>().sprite;
			break;
		}
	}
	void GoActionOld(int type)
	{
		isActive = true;
		mType = type;
		string prefix;
		switch(mType) {
		// Every case sets the same 16 frames, prefix and 0.015 s interval, so type only changes
		// mType.
		case 1:		sprtSize = 16;	prefix = "FALL48_";	interval = 0.015f;	break;
		case 2:		sprtSize = 16;	prefix = "FALL48_";	interval = 0.015f;	break;
		case 3:		sprtSize = 16;	prefix = "FALL48_";	interval = 0.015f;	break;
		case 4:		sprtSize = 16;	prefix = "FALL48_";	interval = 0.015f;	break;
		default:	sprtSize = 16;	prefix = "FALL48_";	interval = 0.015f;	break;
		}
		sprts = new Sprite[sprtSize];	// 16 frames for "spray"
		for(int i = 0; i < sprtSize; i++) {
			// Each frame is taken from a scene object named by the prefix plus the index 0 to 15.
			sprts[i] = GameObject.Find (prefix+i).GetComponent<SpriteRenderer>().sprite;
		}

		StartCoroutine("FallSkinRoutine");
	}
	
	void StopAction()
	{
		isActive = false;
	}
	IEnumerator FallSkinRoutine()
	{
		// isActive is checked only after a full pass, so after StopAction the current cycle of
		// frames still finishes before the routine ends.
		while(isActive) {
			for(int i = 0; i < sprtSize; i++) {
				sprt.sprite = sprts[i];
				yield return new WaitForSeconds(interval);
			}
		}
		yield return null;		
	}
}
