// Stand-in for the Unity engine: objects, components, messages and coroutines, only as far as the
// game's scripts call them. Host.cs runs the frames; UnityPhysics.cs and UnityMisc.cs hold the rest.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objName;
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		public static implicit operator bool(Object obj)
		{
			return obj is not null && !obj.destroyed;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only GameObjects can be copied here: any other original fails the cast, whereas
			// Unity also clones a component together with its object.
			GameObject copy = ((GameObject)original).Clone(null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.AwakeTree(copy.transform);
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// A component passed here is ignored, unlike Unity, which removes it; objects also
			// count as destroyed at once, where Unity waits for the end of the frame.
			if (obj is GameObject go)
				foreach (Transform t in go.transform.Tree())
					t.gameObject.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
			while (t.parent != null)
				t = t.parent;
			foreach (Transform k in t.Tree())
				k.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			Attach(new Transform());
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only; Unity also accepts a path with slashes.
			return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			Host.Added(c);
			return c;
		}

		public void SendMessage(string methodName)
		{
			Host.Send(this, methodName, null, false, true);
		}

		public void SendMessage(string methodName, object value)
		{
			Host.Send(this, methodName, value, true, true);
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		// A copy of this object, its components and its children, with no Awake run yet.
		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name);
			Transform t = copy.transform;
			t.parent = parent;
			t.localPosition = transform.localPosition;
			t.localScale = transform.localScale;
			t.rotation = transform.rotation;
			copy.activeSelf = activeSelf;
			foreach (Component c in components.Skip(1))
				copy.Attach(c.Copy());
			foreach (Transform child in transform.children)
				child.gameObject.Clone(t);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : class
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			return transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		internal Component Copy()
		{
			// A shallow copy: references to objects inside the original stay as they were, whereas
			// Unity points them at the matching copies.
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent {
			get { return parentT; }
			set {
				if (parentT != null)
					parentT.children.Remove(this);
				parentT = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Vector3 lossyScale {
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		// A parent moves and scales its children; rotation is only stored.
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set {
				if (parent == null) {
					localPosition = value;
					return;
				}
				Vector3 s = parent.lossyScale, d = value - parent.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}

		public Transform Find(string name)
		{
			return children.FirstOrDefault(c => c.name == name);
		}

		// This transform and all below it, parents first.
		internal IEnumerable<Transform> Tree()
		{
			yield return this;
			foreach (Transform c in children.ToList())
				foreach (Transform t in c.Tree())
					yield return t;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(string methodName)
		{
			Host.StartCoroutine(this, methodName, null, false);
		}

		public void StartCoroutine(string methodName, object value)
		{
			Host.StartCoroutine(this, methodName, value, true);
		}

		public void StopCoroutine(string methodName)
		{
			Host.StopCoroutine(this, methodName);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
