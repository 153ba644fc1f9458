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
