// Stand-in for the Unity engine: time, the application, scenes' resources, saved preferences and the log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 and read only; in Unity this defaults to 0.02 but can be set.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static int frameCount { get; internal set; }
		internal static void Reset() { deltaTime = 1f / 60f; time = 0; timeSinceLevelLoad = 0; frameCount = 0; }
	}

	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>
		/// Always true; Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		/// <summary>At the end of the frame every scene object is destroyed and the named scene is built.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		/// <summary>A registered prefab, else Resources/path.txt beside the assemblies, else a blank placeholder of the type asked for.</summary>
		public static Object Load(string path, Type type)
		{
			GameObject prefab;
			if (Engine.prefabs.TryGetValue(path, out prefab) && type.IsAssignableFrom(typeof(GameObject))) return prefab;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file))
				return new TextAsset { name = path, text = File.ReadAllText(file) };
			if (type == typeof(Object) || type == typeof(GameObject)) return new GameObject(path, false);
			Object placeholder = (Object)Activator.CreateInstance(type, true);
			placeholder.name = path;
			return placeholder;
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void SetInt(string key, int value) { values[key] = value; }
		/// <summary>
		/// Does nothing: values live only in memory and are gone when the process ends, while Unity
		/// writes them to storage.
		/// </summary>
		public static void Save() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message); }
		public static void LogWarning(object message) { Write(message); }
		public static void LogError(object message) { Write(message); }
		static void Write(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			Engine.Log.Add(line);
			Console.WriteLine(line);
		}
	}

	/// <summary>The Android activity: a call prints one line and is kept in Engine.ActivityCalls. It never calls back.</summary>
	public class AndroidJavaObject : IDisposable
	{
		internal string className;
		internal AndroidJavaObject() { }

		public void Call(string methodName, params object[] args)
		{
			string line = className.Substring(className.LastIndexOf('.') + 1) + "." + methodName + "(" + string.Join(", ", args) + ")";
			Engine.ActivityCalls.Add(line);
			Console.WriteLine(line);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { this.className = className; }
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
		{
			AndroidJavaObject o = new AndroidJavaObject();
			o.className = className;
			return (T)o;
		}
	}
}
