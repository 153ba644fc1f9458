using UnityEngine;
using System.Collections;

public class SplashAction : MonoBehaviour {

	private GameManager gm;
	private ParticleSystem ps;

	void Awake () {
		GameObject obj = GameObject.Find("GameDirector");
		gm = obj.GetComponent<GameManager>();
		ps = GetComponent<ParticleSystem>();
	}

	void Splash(){
		ps.Play();
		StartCoroutine("SplashRoutine");
	}

	// After half a second the drops park and go back to the pool.
	IEnumerator SplashRoutine(){
		yield return new WaitForSeconds(0.5f);
		ps.Stop();
		transform.position = GameManager.readyPosBurst;
		gm.PushSplashAnim(gameObject);
	}
}
