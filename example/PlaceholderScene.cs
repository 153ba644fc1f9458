// The engine's part of the example: the placeholder scene with the names the game's scripts look
// up, blank art, colliders where taps and triggers need them, the water under the salmon, and the
// prefabs for Resources.Load. The camera shows x 0 to 11 and y -3 to 15.
using UnityEngine;

public static class PlaceholderScene
{
	/// <summary>
	/// Runs as Host.Start's builder, so the Awake of each script added here waits until all of
	/// these objects exist, and scripts that look others up by name in Awake find them whatever the
	/// order below.
	/// </summary>
	public static void Build()
	{
		Make("Main Camera", 5.5f, 6, -10).AddComponent<Camera>().orthographicSize = 9;
		// InputAction sends OnHwEscape and OnHwMenu to its own object, and SendMessage logs an
		// error when nothing there receives them, so GameManager shares this object with it.
		GameObject gd = Make("GameDirector", 0, 0);
		gd.AddComponent<GameManager>();
		gd.AddComponent<FbManager>();
		gd.AddComponent<InputAction>();

		Make("Water", 5.5f, 6, 0.6f, 40, 60, 1).AddComponent<BoxCollider>();
		GameObject salmon = Make("Salmon", 5.5f, 5.5f, 0, 0.6f, 1, 0.2f);
		salmon.AddComponent<Rigidbody>();
		salmon.AddComponent<BoxCollider>();
		salmon.AddComponent<PlayerVAction>();
		GameObject skin = Make("SalmonSkin", 0, 0, 0, 1, 1, 1, salmon);
		skin.AddComponent<SpriteRenderer>();
		skin.AddComponent<SalmonSkin>();
		// Children are placed through the salmon's scale: local (0, -0.5, 0) scaled by (0.6, 1,
		// 0.2) puts the bubbles at (5.5, 5, 0), half a unit under the salmon's centre.
		Make("Bubbles", 0, -0.5f, 0, 1, 1, 1, salmon).AddComponent<ParticleSystem>();
		// Sits just above the bottom of the view at y -2; its trigger ends a run only once
		// GoAction has made it active.
		GameObject chaser = Make("Chaser", 5.5f, -2, 0);
		chaser.AddComponent<BoxCollider>().isTrigger = true;
		chaser.AddComponent<SpriteRenderer>();
		chaser.AddComponent<ChaserAction>();

		// panels: GameManager parks the menu, the results and the credits
		GameObject title = Make("TitleObject", 5.5f, 9, -1.5f);
		title.AddComponent<SpriteRenderer>();
		// Placed relative to TitleObject: (5.5, 9, -1.5) plus (0, -5, 0) gives (5.5, 4, -1.5).
		Button("UIPlayBtn", 0, -5, 0, title);
		Button("UIMenuCancel", 5.5f, 3, -3, Make("MenuObject", 0, 0));
		GameObject result = Make("ResultObject", 0, 0);
		Text("RecordVluScore", 0, 1.5f, 0, result);
		Text("RecordVluBest", 0, 0.5f, 0, result);
		Button("UIReplayBtn", 0, -2, -0.5f, result);
		Button("CreditObject", 0, 0, 0).transform.localScale = new Vector3(8, 8, 1);
		// Parked at x -20, left of the view, until EndingSkin.PlayEnd moves it to
		// GameManager.uiCenter.
		GameObject ending = Make("EndingSkin", -20, 0, -1.8f);
		ending.AddComponent<SpriteRenderer>();
		ending.AddComponent<EndingSkin>();

		Button("UIBtnSound", 1, 14, -1);
		Button("UIBtnFBIO", 2.5f, 14, -1);
		Button("UIBtnCredit", 4, 14, -1);
		Button("UIBtnMenu", 10, 14, -1);
		Button("UIBtnBoost", 1.5f, -2, -1);
		Button("UIBtnJump", 9.5f, -2, -1);
		Make("JumpMeter", 5.5f, -2.5f, -1);
		for (int i = 0; i < 4; i++)
			Make("JStep" + i, 1.5f, -0.8f, -1);
		Text("UIValueScore", 5.5f, 13, -1);
		Text("UIValueScoreBK", 5.55f, 12.95f, -0.9f);
		for (int i = 1; i <= 3; i++) {
			// Friend rows step down 1.5 each: the photos at y 11, 9.5 and 8, and each score half a
			// unit lower at 10.5, 9 and 7.5.
			Make("Photo" + i, 10, 12.5f - 1.5f * i, -1).AddComponent<SpriteRenderer>();
			Text("Point" + i, 10, 12 - 1.5f * i, -1).text = "0";
		}
		foreach (string name in new[] { "AudioTouch", "AudioBGM", "AudioStart", "AudioFail", "AudioBoost", "AudioJump", "AudioJumpLong" })
			Make(name, 0, 0).AddComponent<AudioSource>();

		// sprite holders, off screen
		foreach (string name in new[] { "FB_IN", "FB_OUT", "BTNS_SOUND", "BTNS_FX", "BTNS_MUTE", "PERSON", "END_0", "END_1" })
			Holder(name);
		for (int i = 0; i < 5; i++) {
			Holder("HURDLE_" + i);
			Holder("CLOUD_" + i);
		}
		for (int i = 0; i < 17; i++)
			Holder("SIDLE_" + i);

		Prefabs();
	}

	static void Prefabs()
	{
		GameObject fall = Make("WaterFall", 0, 0);
		fall.AddComponent<FallAction>();
		foreach (string name in new[] { "Skin", "Skin2" }) {
			GameObject skin = Make(name, 0, 0, 0, 1, 1, 1, fall);
			skin.AddComponent<SpriteRenderer>();
			skin.AddComponent<FallSkin>();
		}
		GameObject coll = Make("Coll", 0, 0, 0, 1, 1, 1, fall);
		// The fall's two triggers are 30 wide, far wider than the 11 units shown, and 1 high; Coll
		// is 0.4 deep, LevelTrigger 1.
		Trigger(coll).size = new Vector3(30, 1, 0.4f);
		coll.AddComponent<FallColl>();
		GameObject lvl = Make("LevelTrigger", 0, 0, 0, 1, 1, 1, fall);
		Trigger(lvl).size = new Vector3(30, 1, 1);
		lvl.AddComponent<LevelTriggerAction>();
		// AddPrefab drops the fall and its children from the scene list, so Build's Awake pass
		// skips them; copies made by Instantiate get their own Awake instead.
		Host.AddPrefab(fall);

		GameObject point = Text("PointAnim", 0, 0, 0).gameObject;
		point.AddComponent<PointAction>();
		Text("PointAnimBack", 0.05f, -0.05f, 0.1f, point);
		Host.AddPrefab(point);

		GameObject splash = Make("SplashDrops", 0, 0);
		splash.AddComponent<ParticleSystem>();
		splash.AddComponent<SplashAction>();
		Host.AddPrefab(splash);

		GameObject twist = Make("Twist", 0, 0, 0, 1.5f, 1.5f, 1);
		Trigger(twist);
		twist.AddComponent<SpriteRenderer>();
		twist.AddComponent<TwistAction>();
		Host.AddPrefab(twist);

		GameObject bear = Make("Bear", 0, 0);
		Trigger(bear);
		bear.AddComponent<SpriteRenderer>();
		bear.AddComponent<BearAction>();
		Host.AddPrefab(bear);

		GameObject cloud = Make("Cloud", 0, 0, -1.2f);
		cloud.AddComponent<SpriteRenderer>();
		cloud.AddComponent<CloudAction>();
		Host.AddPrefab(cloud);

		GameObject wave = Make("Wave", 0, 0);
		wave.AddComponent<SpriteRenderer>();
		wave.AddComponent<WaveAction>();
		Host.AddPrefab(wave);
	}

	/// <summary>
	/// Sets the parent before the position, so x, y and z are local to the parent when one is given
	/// and world values otherwise.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z = 0, float sx = 1, float sy = 1, float sz = 1, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent == null ? null : parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = new Vector3(sx, sy, sz);
		return go;
	}

	/// <summary>
	/// A tappable object: the BoxCollider lets InputAction's raycast hit it, and NormalBtnAction
	/// receives the OnClicked that InputAction sends.
	/// </summary>
	static GameObject Button(string name, float x, float y, float z, GameObject parent = null)
	{
		GameObject go = Make(name, x, y, z, 1, 1, 1, parent);
		go.AddComponent<BoxCollider>();
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<NormalBtnAction>();
		return go;
	}

	static TextMesh Text(string name, float x, float y, float z, GameObject parent = null)
	{
		return Make(name, x, y, z, 1, 1, 1, parent).AddComponent<TextMesh>();
	}

	static BoxCollider Trigger(GameObject go)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		return box;
	}

	// A sprite holder: a blank sprite named like the object.
	static void Holder(string name)
	{
		// A 1 by 1 texture with a centred pivot at 100 pixels per unit; naming the sprite after
		// the holder is what lets Program's Show report it.
		Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100);
		sprite.name = name;
		// At (-50, -50) the holder is off screen yet active, which GameObject.Find needs in order
		// to return it.
		Make(name, -50, -50).AddComponent<SpriteRenderer>().sprite = sprite;
	}
}
