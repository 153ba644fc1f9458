/*
 * Static helpers shared by the game's scripts: fixed colours, a lookup of one direct child by
 * name, and a wrapper around Application.Quit.
 */
using UnityEngine;

public static class UT {
	// point colours
	public static Color clOrb1 = new Color(1.0f, 0.25f, 0.25f);
	public static Color clOrb2 = new Color(1.0f, 0.6f, 0.2f);
	public static Color clOrb3 = new Color(1.0f, 0.9f, 0.2f);
	public static Color clOrb4 = new Color(0.3f, 0.9f, 0.3f);
	public static Color clOrb5 = new Color(0.3f, 0.5f, 1.0f);
	public static Color clOrb6 = new Color(0.7f, 0.35f, 1.0f);
	public static Color clGold = new Color(1.0f, 0.84f, 0.0f);
	/// <summary>
	/// With alpha 0.5 this is the only translucent colour here; every other one uses the
	/// three-argument constructor and so is opaque.
	/// </summary>
	public static Color clShadow = new Color(0.0f, 0.0f, 0.0f, 0.5f);

	// jump ratings
	public static Color clPoor = new Color(0.6f, 0.6f, 0.6f);
	public static Color clFair = new Color(0.4f, 0.9f, 0.4f);
	public static Color clGood = new Color(0.3f, 0.7f, 1.0f);
	public static Color clGreat = new Color(1.0f, 0.75f, 0.1f);
	public static Color clOops = new Color(1.0f, 0.3f, 0.3f);

	public static Color clWater = new Color(0.8f, 0.9f, 1.0f);
	public static Color clWhite = new Color(1.0f, 1.0f, 1.0f);
	public static Color clLgtBlue = new Color(0.6f, 0.85f, 1.0f);
	public static Color clBlue = new Color(0.2f, 0.4f, 1.0f);

	// The child of that name right under the object, or null.
	public static GameObject GetChild(GameObject parent, string name) {
		Transform child = parent.transform.Find(name);
		return child == null ? null : child.gameObject;
	}

	public static void ApplicationExit() {
		Application.Quit();
	}
}
