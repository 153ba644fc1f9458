// Stand-in for the iTween library: iTweenEvent tweens the object's position.y to Values["y"] over
// Values["time"] seconds, sending Values["onUpdate"] each step and Values["onComplete"] at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
	public enum EaseType
	{
		linear,
	}
}

public class iTweenEvent : MonoBehaviour
{
	float fromY, toY, duration, elapsed;
	bool playing;

	public Dictionary<string, object> Values { get; private set; } = new Dictionary<string, object>();

	public void Play()
	{
		fromY = transform.position.y;
		toY = Convert.ToSingle(Values["y"]);
		duration = Convert.ToSingle(Values["time"]);
		elapsed = 0;
		playing = true;
	}

	public void Stop()
	{
		playing = false;
	}

	void Update()
	{
		if (!playing)
			return;
		elapsed += Time.deltaTime;
		float t = Math.Min(elapsed / duration, 1);
		Vector3 p = transform.position;
		transform.position = new Vector3(p.x, fromY + (toY - fromY) * t, p.z);
		if (Values.ContainsKey("onUpdate"))
			gameObject.SendMessage((string)Values["onUpdate"]);
		if (t < 1)
			return;
		// onComplete may Play again at once.
		playing = false;
		if (Values.ContainsKey("onComplete"))
			gameObject.SendMessage((string)Values["onComplete"]);
	}
}
