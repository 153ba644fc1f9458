// The example start: builds the placeholder scene, then reads commands from standard input and
// turns them into taps, keys, tilt and time, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

// Five frames let every script's Start run before the first command is read.
Host.Start(PlaceholderScene.Build);
Host.Step(5);
Console.WriteLine("commands: tap NAME, key escape, key menu, tilt X, wait SECONDS, show");
string line;
// Stops at the end of input, or as soon as a step has set Host.quit.
while (!Host.quit && (line = Console.ReadLine()) != null) {
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	string arg = words.Length > 1 ? words[1] : "";
	switch (words.Length == 0 ? "" : words[0]) {
	case "":
		break;
	case "tap":
		if (!Host.Tap(arg))
			Console.WriteLine("nothing named " + arg + " on screen to tap");
		break;
	case "key":
		// Any word but menu, a missing one included, sends the Escape key.
		Host.Key(arg == "menu" ? KeyCode.Menu : KeyCode.Escape);
		break;
	case "tilt":
		// Invariant culture, so 0.5 parses the same in any locale.
		Host.Tilt(float.Parse(arg, CultureInfo.InvariantCulture));
		break;
	case "wait":
		// Host.Wait rounds the seconds to whole 0.02 s frames, so wait 1 runs 50 steps.
		Host.Wait(float.Parse(arg, CultureInfo.InvariantCulture));
		break;
	case "show":
		Console.Write(Show());
		break;
	default:
		Console.WriteLine("unknown command: " + line);
		break;
	}
}
if (Host.quit)
	Console.WriteLine("the game quit");

// What a player would see now.
static string Show()
{
	StringBuilder sb = new StringBuilder();
	sb.AppendLine("score " + Text("UIValueScore") + ", results: score " + Text("RecordVluScore") + " best " + Text("RecordVluBest"));
	string[] panels = { "TitleObject", "MenuObject", "CreditObject", "ResultObject" };
	// A panel is listed only while it is active and its position projects inside the screen, so
	// panels parked off screen drop out.
	sb.AppendLine("on screen: " + string.Join(" ", panels.Where(Visible)));
	sb.AppendLine("sound button " + SpriteName("UIBtnSound") + ", facebook button " + SpriteName("UIBtnFBIO"));
	sb.AppendLine("friends: " + string.Join(", ", Enumerable.Range(1, 3).Select(i => SpriteName("Photo" + i) + " " + Text("Point" + i))));
	PlayerVAction salmon = GameObject.Find("Salmon").GetComponent<PlayerVAction>();
	sb.AppendLine("salmon at " + salmon.transform.position + ", " + salmon.stat + ((bool)Field(salmon, "lostControl") ? ", control lost" : ", in control"));
	sb.AppendLine("fall level " + Field(GameObject.Find("GameDirector").GetComponent<GameManager>(), "fallIdx") + ", chaser at " + GameObject.Find("Chaser").transform.position);
	// Copies made by Instantiate carry the (Clone) suffix, and Host.Objects lists only the active
	// ones.
	foreach (GameObject fall in Host.Objects.Where(o => o.name == "WaterFall(Clone)" && Host.OnScreen(o)))
		sb.AppendLine("fall at " + fall.transform.position + ", gap " + fall.GetComponent<FallAction>().skinDiff);
	foreach (GameObject point in Host.Objects.Where(o => o.name == "PointAnim(Clone)" && Host.OnScreen(o)))
		sb.AppendLine("text " + point.GetComponent<TextMesh>().text + " at " + point.transform.position);
	sb.AppendLine("banner " + (AdManager.shown ? "shown" : "hidden"));
	return sb.ToString();
}

static object Field(object script, string name)
{
	// Reads a non-public instance field by reflection; a public or missing field makes GetField
	// give null, and the call then throws.
	return script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(script);
}

static string Text(string name)
{
	GameObject go = GameObject.Find(name);
	// Find skips inactive objects, so a hidden or missing text shows as -.
	return go == null ? "-" : go.GetComponent<TextMesh>().text;
}

static string SpriteName(string name)
{
	Sprite sprite = GameObject.Find(name).GetComponent<SpriteRenderer>().sprite;
	// A sprite with a null name shows as photo; holder sprites show their own names.
	return sprite == null ? "none" : sprite.name ?? "photo";
}

static bool Visible(string name)
{
	GameObject go = GameObject.Find(name);
	return go != null && Host.OnScreen(go);
}
