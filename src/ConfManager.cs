using UnityEngine;

// Settings and records, kept in PlayerPrefs.
public static class ConfManager {
	// 2: music and effects, 1: effects only, 0: mute
	public static int GetSound() {
		return PlayerPrefs.GetInt("Sound", 2);
	}

	public static void SetSound(int sound) {
		PlayerPrefs.SetInt("Sound", sound);
	}

	public static int GetTopScore() {
		return PlayerPrefs.GetInt("TopScore", 0);
	}

	// Keeps the highest score only.
	public static void SetTopScore(int score) {
		if(score > GetTopScore()) {
			PlayerPrefs.SetInt("TopScore", score);
		}
	}

	public static int GetEndingCount() {
		return PlayerPrefs.GetInt("EndingCount", 0);
	}

	public static void AddEndingCount() {
		PlayerPrefs.SetInt("EndingCount", GetEndingCount() + 1);
	}
}
