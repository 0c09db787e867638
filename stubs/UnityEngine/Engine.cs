// Stand-in for the Unity engine: the frame loop, the scene, messages, and what the host calls to
// register scenes and prefabs, run frames and read the activity's calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool buildingTemplate;
		internal static string pendingLevel;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static float fixedTimeDue;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>The activity's calls, as printed, for a test to read.</summary>
		public static readonly List<string> ActivityCalls = new List<string>();
		/// <summary>The exceptions that scripts threw, each also logged.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Every Debug line, as printed.</summary>
		public static readonly List<string> Log = new List<string>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Builds a template outside the scene: Find does not see it and its scripts do not run.</summary>
		public static void RegisterPrefab(string name, Func<GameObject> build)
		{
			buildingTemplate = true;
			try { prefabs[name] = build(); }
			finally { buildingTemplate = false; }
		}

		/// <summary>Destroys every scene object and builds the named scene at once.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in roots.ToArray()) DestroyNow(go);
			roots.Clear();
			coroutines.Clear();
			touching.Clear();
			Time.timeSinceLevelLoad = 0;
			scenes[name]();
		}

		/// <summary>One frame: fixed steps and physics, Start, Update, coroutines, OnGUI, OnRenderObject, destroys, a pending load.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.deltaTime = 1f / 60f;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			fixedTimeDue += Time.deltaTime;
			while (fixedTimeDue >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedTimeDue -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (Behaviour b in Live<Behaviour>()) if (b.started) Message(b, "FixedUpdate");
				Physics.Step();
				Time.deltaTime = 1f / 60f;
			}
			foreach (Behaviour b in Live<Behaviour>())
				if (!b.started) { b.started = true; Message(b, "Start"); }
			foreach (Behaviour b in Live<Behaviour>()) if (b.started) Message(b, "Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
				if (Time.frameCount >= c.resumeFrame && Time.time >= c.resumeAt) c.Step();
			}
			foreach (Behaviour b in Live<Behaviour>()) Message(b, "OnGUI");
			foreach (Camera cam in Live<Camera>())
			{
				Camera.current = cam;
				foreach (Behaviour b in Live<Behaviour>()) Message(b, "OnRenderObject");
				Camera.current = null;
			}
			foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
			Input.EndFrame();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

		/// <summary>Clears every piece of engine state, so that no test sees another's.</summary>
		public static void Reset()
		{
			roots.Clear(); pendingDestroy.Clear(); coroutines.Clear(); touching.Clear();
			scenes.Clear(); prefabs.Clear(); ActivityCalls.Clear(); Log.Clear(); Exceptions.Clear();
			pendingLevel = null; fixedTimeDue = 0;
			Time.Reset(); Input.Reset(); PlayerPrefs.values.Clear(); Graphics.drawn.Clear();
			Screen.width = 1080; Screen.height = 1920;
			RenderSettings.skybox = new Material();
			GUILayout.slider = null;
			Random.generator = new System.Random(0);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots.ToArray()) AddTree(root, all);
			return all;
		}
		static void AddTree(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.children) AddTree(child.gameObject, all);
		}

		/// <summary>The components of type T on active scene objects, leaving out disabled behaviours.</summary>
		internal static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) list.Add((T)c);
			return list;
		}

		internal static MethodInfo FindMethod(Type type, string name, Type[] args)
		{
			string key = type.FullName + "." + name + "(" + string.Join<Type>(",", args) + ")";
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
			return methods[key] = m;
		}

		/// <summary>Calls a Unity message by name; a behaviour that has none is skipped.</summary>
		internal static void Message(Behaviour b, string name, object arg = null)
		{
			MethodInfo m = null;
			if (arg != null) m = FindMethod(b.GetType(), name, new Type[] { arg is Collider ? typeof(Collider) : arg.GetType() });
			if (m == null) m = FindMethod(b.GetType(), name, Type.EmptyTypes);
			if (m == null) return;
			// As in Unity, a script's exception is logged and the frame goes on.
			try { m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { arg } : null); }
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + b.GetType().Name + "." + name);
			}
		}

		/// <summary>Awake (once) and OnEnable for a behaviour that has come alive in the scene.</summary>
		internal static void Wake(Behaviour b)
		{
			if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Message(b, "OnEnable");
		}

		internal static void Activated(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>()) Wake(b);
		}

		internal static void Deactivating(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>())
				if (b.enabled && b.awoken) Message(b, "OnDisable");
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			Deactivating(go);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			roots.Remove(go);
			foreach (Component c in go.GetComponentsInChildren<Component>(true)) c.destroyed = true;
			MarkDestroyed(go);
		}
		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
		}

		/// <summary>Trigger events after a fixed step: Enter when a pair begins to overlap, Stay after, Exit when it parts.</summary>
		internal static void Triggers(List<Collider> colliders)
		{
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
					if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) continue;
					if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
				}
			foreach ((Collider, Collider) pair in now)
				Notify(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach ((Collider, Collider) pair in touching)
				if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null) Notify(pair, "OnTriggerExit");
			touching = now;
		}

		static void Notify((Collider, Collider) pair, string message)
		{
			Send(pair.Item1, pair.Item2, message);
			Send(pair.Item2, pair.Item1, message);
		}

		static void Send(Collider self, Collider other, string message)
		{
			if (self.destroyed || other.destroyed) return;
			foreach (MonoBehaviour b in self.gameObject.GetComponents<MonoBehaviour>())
				if (b.enabled && self.gameObject.activeInHierarchy) Message(b, message, other);
		}
	}
}
