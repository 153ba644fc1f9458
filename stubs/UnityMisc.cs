// Stand-in for the Unity engine: logging, time, saved settings, the application, resources, scenes,
// and the plain components (sprites, text, audio, particles) with no rendering or sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class Logger
	{
		public bool logEnabled = true;
	}

	public static class Debug
	{
		public static Logger logger = new Logger();

		public static void Log(object message)
		{
			if (logger.logEnabled)
				Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			if (logger.logEnabled)
				Console.Error.WriteLine(message);
		}
	}

	public static class Time
	{
		/// <summary>
		/// This is fixed at 0.02 seconds per host step. In Unity, deltaTime is the measured length
		/// of the last frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return Host.steps * deltaTime; } }
	}

	// Kept in memory; Save writes them to the file that PLAYERPREFS_FILE names, read at start.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> prefs;

		static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"); } }

		static Dictionary<string, int> Prefs {
			get {
				if (prefs == null)
					prefs = FilePath != null && File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
				return prefs;
			}
		}

		internal static void Reload() { prefs = null; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Prefs.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { Prefs[key] = value; }

		public static void Save()
		{
			if (FilePath != null)
				File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }

		public static void Quit()
		{
			PlayerPrefs.Save();
			Host.quit = true;
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("[vibrate]"); }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			GameObject prefab;
			return Host.prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture };
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop is called. In Unity it turns false once a clip that does
		/// not loop has finished.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		float emissionRate;

		public struct MinMaxCurve
		{
			public float constant;

			public MinMaxCurve(float constant) { this.constant = constant; }
		}

		// A view on its particle system: setting rate sets the system's.
		public struct EmissionModule
		{
			internal ParticleSystem system;

			public MinMaxCurve rate {
				get { return new MinMaxCurve(system.emissionRate); }
				set { system.emissionRate = value.constant; }
			}
		}

		public EmissionModule emission { get { return new EmissionModule { system = this }; } }

		// No particles are drawn.
		public void Play() { }
		public void Stop() { }
	}

	// Never opens a network connection: https://host/path?query is read from the file
	// host/path in the folder that WWW_FOLDER names, as a PNG texture. Else error is set.
	public class WWW
	{
		static readonly byte[] pngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		public string error;
		public Texture2D texture;

		/// <summary>
		/// All the work is done in the constructor, and only the width and height come from the
		/// file. Unity's WWW downloads in the background instead.
		/// </summary>
		public WWW(string url)
		{
			string folder = Environment.GetEnvironmentVariable("WWW_FOLDER");
			Uri uri;
			string path = folder != null && Uri.TryCreate(url, UriKind.Absolute, out uri) ? Path.Combine(folder, uri.Host, uri.AbsolutePath.TrimStart('/')) : null;
			byte[] data = path != null && File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
			if (data.Length < 24 || !data.Take(8).SequenceEqual(pngSignature)) {
				error = "cannot serve " + url;
				return;
			}
			texture = new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
		}

		static int BigEndian(byte[] data, int at)
		{
			return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public bool isLoaded;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Host.sceneName, isLoaded = Host.loaded }; }
		/// <summary>
		/// Any index gives the active scene. Unity returns the loaded scene at that index.
		/// </summary>
		public static Scene GetSceneAt(int index) { return GetActiveScene(); }
		public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
	}
}
