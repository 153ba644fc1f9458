// The host side of the engine stand-in, not part of Unity's API: the example and the tests load a
// scene through it, step time and inject taps, keys and tilt. One step is one 0.02 s frame: Start
// where due, FixedUpdate, physics, Update, coroutines, then timed calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator it;
			public float at;
			public int step;
			public bool done;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Component> pending = new List<Component>();
		static readonly List<(float at, Action action)> timed = new List<(float, Action)>();
		static readonly Dictionary<(Type, string, Type, bool), MethodInfo> methods = new Dictionary<(Type, string, Type, bool), MethodInfo>();
		static Action builder;
		static bool building;
		internal static int steps;
		internal static bool loaded;
		internal static string sceneName, pendingScene;

		public static readonly List<Exception> errors = new List<Exception>();
		public static bool quit { get; internal set; }
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o.activeInHierarchy).ToList(); } }

		// A fresh start: the settings are read again and build makes the scene; every Awake runs
		// once all its objects exist.
		public static void Start(Action build, string scene = "Main")
		{
			objects.Clear();
			prefabs.Clear();
			routines.Clear();
			timed.Clear();
			errors.Clear();
			steps = 0;
			quit = false;
			pendingScene = null;
			Input.acceleration = Vector3.zero;
			Debug.logger.logEnabled = true;
			PlayerPrefs.Reload();
			AdManager.Reset();
			FB.Reset();
			builder = build;
			sceneName = scene;
			Build();
		}

		// Takes an object made while building out of the scene, for Resources.Load.
		public static void AddPrefab(GameObject prefab)
		{
			foreach (Transform t in prefab.transform.Tree())
				objects.Remove(t.gameObject);
			prefabs[prefab.name] = prefab;
		}

		public static void Step(int count = 1)
		{
			for (int i = 0; i < count && !quit; i++)
				StepOnce();
		}

		public static void Wait(float seconds)
		{
			Step((int)Math.Round(seconds / Time.deltaTime));
		}

		// The mouse button goes down on the named object's screen point in one step and up in the next;
		// false if nothing of that name is on screen.
		public static bool Tap(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null || !OnScreen(go))
				return false;
			Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
			Input.mouseDown = true;
			Step();
			Input.mouseUp = true;
			Step();
			return true;
		}

		public static bool OnScreen(GameObject go)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
			return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
		}

		// Calls the action in the first step at least that many seconds from now, as an SDK answers.
		internal static void Later(float seconds, Action action)
		{
			timed.Add((Time.time + seconds, action));
		}

		public static void Key(KeyCode key)
		{
			Input.keys.Add(key);
			Step();
		}

		public static void Tilt(float x)
		{
			Input.acceleration = new Vector3(x, 0, 0);
		}

		static void Build()
		{
			loaded = false;
			building = true;
			try {
				builder();
			} finally {
				building = false;
			}
			foreach (Component c in pending.ToList())
				if (c is MonoBehaviour mb && objects.Contains(c.gameObject))
					Call(mb, "Awake");
			pending.Clear();
			loaded = true;
		}

		static void StepOnce()
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started) {
					mb.started = true;
					Call(mb, "Start");
				}
			steps++;
			foreach (MonoBehaviour mb in Behaviours())
				Call(mb, "FixedUpdate");
			Physics.Simulate();
			foreach (MonoBehaviour mb in Behaviours())
				Call(mb, "Update");
			foreach (Routine r in routines.ToList())
				if (!r.done && !r.owner.gameObject.destroyed && r.step < steps && Time.time >= r.at - 1e-4f)
					Resume(r);
			routines.RemoveAll(r => r.done || r.owner.gameObject.destroyed);
			foreach (var t in timed.Where(t => Time.time >= t.at - 1e-4f).ToList()) {
				timed.Remove(t);
				t.action();
			}
			Input.mouseDown = Input.mouseUp = false;
			Input.keys.Clear();
			objects.RemoveAll(o => o.destroyed);
			if (pendingScene != null)
				LoadScene();
		}

		// Everything not kept by DontDestroyOnLoad goes, and the scene is built again.
		static void LoadScene()
		{
			sceneName = pendingScene;
			pendingScene = null;
			foreach (GameObject o in objects)
				o.destroyed |= !o.kept;
			objects.RemoveAll(o => o.destroyed);
			Build();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Added(Component c)
		{
			if (building)
				pending.Add(c);
			else if (c is MonoBehaviour mb && objects.Contains(c.gameObject))
				Call(mb, "Awake");
		}

		internal static void AwakeTree(Transform root)
		{
			foreach (Transform t in root.Tree())
				foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
					Call(mb, "Awake");
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Method(mb.GetType(), name, null, false);
			if (m != null && m.GetParameters().Length == 0 && mb.gameObject.activeInHierarchy)
				Invoke(mb, m, null, false);
		}

		// Every script on the object with a method of that name gets it, public or not.
		internal static void Send(GameObject go, string name, object value, bool hasValue, bool requireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) {
				MethodInfo m = Method(mb.GetType(), name, value, hasValue);
				if (m != null) {
					received = true;
					Invoke(mb, m, value, hasValue);
				}
			}
			if (!received && requireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// A method of no or one parameter; with no value the parameter gets its default.
		static MethodInfo Method(Type type, string name, object value, bool hasValue)
		{
			var key = (type, name, value == null ? null : value.GetType(), hasValue);
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			List<MethodInfo> all = new List<MethodInfo>();
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1));
			MethodInfo none = all.FirstOrDefault(m => m.GetParameters().Length == 0);
			MethodInfo one = all.FirstOrDefault(m => m.GetParameters().Length == 1 && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
			found = hasValue ? one ?? none : none ?? one;
			methods[key] = found;
			return found;
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object value, bool hasValue)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
				args = new[] { hasValue ? value : ps[0].HasDefaultValue ? ps[0].DefaultValue : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null };
			try {
				return m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				Fail(e.InnerException);
				return null;
			}
		}

		// An exception in a script is logged and the frame goes on.
		static void Fail(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e);
		}

		internal static void StartCoroutine(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo m = Method(mb.GetType(), name, value, hasValue);
			IEnumerator it = m == null ? null : Invoke(mb, m, value, hasValue) as IEnumerator;
			if (it == null) {
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return;
			}
			Routine r = new Routine { owner = mb, name = name, it = it };
			routines.Add(r);
			Resume(r);
		}

		internal static void StopCoroutine(MonoBehaviour mb, string name)
		{
			foreach (Routine r in routines)
				if (r.owner == mb && r.name == name)
					r.done = true;
		}

		// Runs to the next yield: null and WWW wait a step, WaitForSeconds its time.
		static void Resume(Routine r)
		{
			try {
				r.done = !r.it.MoveNext();
			} catch (Exception e) {
				Fail(e);
				r.done = true;
			}
			WaitForSeconds w = r.done ? null : r.it.Current as WaitForSeconds;
			r.at = Time.time + (w == null ? 0 : w.seconds);
			r.step = steps;
		}
	}
}
