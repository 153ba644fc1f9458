// Stand-in for the Unity engine: plain box physics, the orthographic camera, the screen and input.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Abs(transform.lossyScale)); } }

		internal static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return new Bounds(transform.position, Abs(Vector3.Scale(size, transform.lossyScale))); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		internal HashSet<Collider> touching = new HashSet<Collider>();

		// Mass 1 and one step's worth of force.
		public void AddForce(Vector3 force)
		{
			velocity += force * Time.deltaTime;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		internal static IEnumerable<Collider> Colliders()
		{
			return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
		{
			RaycastHit hit;
			return Cast(new Ray(origin, direction), maxDistance, out hit);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Cast(ray, float.PositiveInfinity, out hitInfo);
		}

		// The nearest box the ray enters within maxDistance; a box holding the origin is not hit.
		static bool Cast(Ray ray, float maxDistance, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in Colliders()) {
				Bounds b = c.bounds;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3 && near <= far; i++) {
					if (ray.direction[i] == 0) {
						if (ray.origin[i] < b.min[i] || ray.origin[i] > b.max[i])
							near = float.PositiveInfinity;
						continue;
					}
					float t1 = (b.min[i] - ray.origin[i]) / ray.direction[i], t2 = (b.max[i] - ray.origin[i]) / ray.direction[i];
					near = System.Math.Max(near, System.Math.Min(t1, t2));
					far = System.Math.Min(far, System.Math.Max(t1, t2));
				}
				if (near <= far && near >= 0 && near <= maxDistance && near < hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, distance = near };
			}
			return hitInfo.collider != null;
		}

		// Moves each rigidbody by its velocity, axis by axis, stopping it flush against solid boxes,
		// then tells both sides of every trigger overlap that starts or ends.
		internal static void Simulate()
		{
			// No gravity, drag or OnCollisionEnter messages come from this simulation. A default
			// Unity rigidbody falls under gravity and reports collisions with solid colliders.
			List<Collider> all = Colliders().ToList();
			foreach (Rigidbody rb in all.Select(c => c.GetComponent<Rigidbody>()).Where(r => r != null).Distinct().ToList()) {
				Collider own = rb.GetComponent<Collider>();
				Vector3 p = rb.transform.position, v = rb.velocity * Time.deltaTime;
				for (int i = 0; i < 3; i++) {
					p[i] += v[i];
					Bounds b = new Bounds(p, own.bounds.size);
					foreach (Collider c in all.Where(c => c != own && !c.isTrigger && !own.isTrigger && c.bounds.Intersects(b))) {
						p[i] = v[i] > 0 ? c.bounds.min[i] - b.size[i] / 2 : c.bounds.max[i] + b.size[i] / 2;
						Vector3 vel = rb.velocity;
						vel[i] = 0;
						rb.velocity = vel;
						b.center = p;
					}
				}
				rb.transform.position = p;
				HashSet<Collider> now = new HashSet<Collider>(all.Where(c => c != own && (c.isTrigger || own.isTrigger) && c.bounds.Intersects(own.bounds)));
				foreach (Collider c in now.Where(c => !rb.touching.Contains(c)).ToList()) {
					Host.Send(rb.gameObject, "OnTriggerEnter", c, true, false);
					Host.Send(c.gameObject, "OnTriggerEnter", own, true, false);
				}
				foreach (Collider c in rb.touching.Where(c => !now.Contains(c)).ToList()) {
					Host.Send(rb.gameObject, "OnTriggerExit", c, true, false);
					Host.Send(c.gameObject, "OnTriggerExit", own, true, false);
				}
				rb.touching = now;
			}
		}
	}

	public class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera main {
			// This takes the camera of the first active object that has one. In Unity, Camera.main
			// is the first enabled camera tagged MainCamera.
			get { return Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x / Screen.width * 2 - 1) * w, c.y + (position.y / Screen.height * 2 - 1) * h, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(((position.x - c.x) / w + 1) / 2 * Screen.width, ((position.y - c.y) / h + 1) / 2 * Screen.height, position.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed sizes that can be assigned. In Unity, Screen.width and Screen.height are
		/// read-only and follow the display.
		/// </summary>
		public static int width = 550;
		public static int height = 900;
	}

	public enum KeyCode
	{
		Escape = 27,
		Menu = 319,
	}

	// The host sets these for one step; acceleration stays until it is set again.
	public static class Input
	{
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		internal static bool mouseDown, mouseUp;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		/// <summary>
		/// Only button 0 ever reports a press. Unity also reports the right and middle buttons, as
		/// 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
	}
}
