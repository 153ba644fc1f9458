using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's placeholder scene as the example does, from a fresh launch.
static class Game
{
	public static void Start()
	{
		GameManager.bEnd = false;
		Host.Start(PlaceholderScene.Build);
		Host.Step(5);
	}

	public static GameManager Director { get { return Get<GameManager>("GameDirector"); } }
	public static GameObject Salmon { get { return GameObject.Find("Salmon"); } }

	// Taps play; a fall count set before starts the run further on.
	public static void Play(int fallCount = 0)
	{
		SetField(Director, "fallIdx", fallCount);
		Host.Tap("UIPlayBtn");
	}

	// Keeps the chaser out of reach, for runs that are not about it.
	public static void ParkChaser()
	{
		GameObject.Find("Chaser").transform.position += Vector3.down * 100;
	}

	// Steps until done, at most max steps; true if done.
	public static bool StepUntil(Func<bool> done, int max)
	{
		for (int i = 0; i < max && !done(); i++)
			Host.Step();
		return done();
	}

	// Swims as a player holding the salmon at y 5: boost whenever it is below.
	public static bool SwimUntil(Func<bool> done, int max)
	{
		for (int i = 0; i < max && !done(); i += 2) {
			if (Salmon.transform.position.y < 5)
				Host.Tap("UIBtnBoost");
			else
				Host.Step(2);
		}
		return done();
	}

	// The scores the Facebook stand-in holds, as the game reads them.
	public static string StoredScores()
	{
		string text = null;
		FB.API("/" + FB.AppId + "/scores?fields=score,user.limit(3)", Facebook.HttpMethod.GET, r => text = r.Text);
		return text;
	}

	public static T Get<T>(string name) where T : class
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static Vector3 Position(string name)
	{
		return GameObject.Find(name).transform.position;
	}

	public static string SpriteOf(string name)
	{
		return Get<SpriteRenderer>(name).sprite.name;
	}

	// A private field of a game script, read where no screen shows it.
	public static object Field(object script, string name)
	{
		return script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(script);
	}

	public static void SetField(object script, string name, object value)
	{
		script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
	}

	// What the stand-ins print while the action runs.
	public static string Printed(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try {
			action();
		} finally {
			Console.SetOut(old);
		}
		return sw.ToString();
	}
}
