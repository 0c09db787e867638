// Stand-in for the Unity engine: plain physics. Colliders are axis-aligned boxes, rigidbodies move
// by their velocity, and overlapping triggers send their events. No gravity, no collision response.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		internal virtual Vector3 localSize { get { return Vector3.one; } }

		public Bounds bounds
		{
			get
			{
				// The box stays axis-aligned and ignores rotation, whereas Unity's bounds for a
				// rotated collider is the world box that encloses it. Raycast tests these same
				// boxes.
				Vector3 s = Vector3.Scale(localSize, transform.lossyScale);
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 localSize { get { return size; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collision { }

	public static class Physics
	{
		internal static void Step()
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null && go.activeInHierarchy) go.transform.position += body.velocity * Time.fixedDeltaTime;
			}
			Engine.Triggers(Engine.Live<Collider>());
		}

		/// <summary>The nearest collider of an active object that the ray enters.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (Collider c in Engine.Live<Collider>())
			{
				float enter;
				if (Enters(ray, c.bounds, out enter) && enter <= best)
				{
					best = enter;
					hitInfo.collider = c;
					hitInfo.distance = enter;
					hitInfo.point = ray.GetPoint(enter);
				}
			}
			return hitInfo.collider != null;
		}

		static bool Enters(Ray ray, Bounds b, out float enter)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			enter = 0;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], min = b.min[i], max = b.max[i];
				if (Mathf.Abs(d) < 1e-8f)
				{
					if (o < min || o > max) return false;
					continue;
				}
				float t1 = (min - o) / d, t2 = (max - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > near) near = t1;
				if (t2 < far) far = t2;
			}
			enter = near;
			return near <= far && near >= 0;
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public int cullingMask = -1;

		public static Camera current { get; internal set; }
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Live<Camera>()) if (c.tag == "MainCamera") return c;
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// Half the view's height at distance z along the camera's forward.
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = HalfHeight(p.z);
			float sx = (p.x / Screen.width - 0.5f) * 2 * h * aspect, sy = (p.y / Screen.height - 0.5f) * 2 * h;
			return transform.position + transform.right * sx + transform.up * sy + transform.forward * p.z;
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 d = world - transform.position;
			float z = Vector3.Dot(d, transform.forward), h = HalfHeight(z);
			float sx = Vector3.Dot(d, transform.right), sy = Vector3.Dot(d, transform.up);
			return new Vector3((sx / (2 * h * aspect) + 0.5f) * Screen.width, (sy / (2 * h) + 0.5f) * Screen.height, z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
	}
}
