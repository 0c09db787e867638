// Stand-in for the Unity engine: plain rendering, animation and sound. Nothing is drawn or heard;
// each class keeps what the scripts set so that it can be read.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1 }

	public class Material : Object
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { name = source.name; properties = new Dictionary<string, object>(source.properties); }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string name, Color value) { properties[name] = value; }
		public Color GetColor(string name) { object v; return properties.TryGetValue(name, out v) ? (Color)v : Color.white; }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public float GetFloat(string name) { object v; return properties.TryGetValue(name, out v) ? (float)v : 0; }
		public void SetTextureOffset(string name, Vector2 value) { properties[name + "_Offset"] = value; }
		public Vector2 GetTextureOffset(string name) { object v; return properties.TryGetValue(name + "_Offset", out v) ? (Vector2)v : Vector2.zero; }
		public bool SetPass(int pass) { return true; }
	}

	public class Texture : Object { public FilterMode filterMode = FilterMode.Bilinear; }
	public class Texture2D : Texture { }

	public class Sprite : Object
	{
		public Texture2D texture = new Texture2D();
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class Mesh : Object
	{
		/// <summary>
		/// A plain field, so editing the returned array edits the mesh; Unity's vertices, uv and
		/// triangles getters and setters copy the arrays.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = vertices[0], max = vertices[0];
			foreach (Vector3 v in vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			bounds = new Bounds((min + max) / 2, max - min);
		}
	}

	public static class Graphics
	{
		/// <summary>What DrawMeshNow drew: the mesh's vertices at that moment, and the camera.</summary>
		public static readonly List<KeyValuePair<Camera, Vector3[]>> drawn = new List<KeyValuePair<Camera, Vector3[]>>();
		public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation, int materialIndex)
		{
			// Position, rotation and materialIndex are ignored, and only the current camera and a
			// copy of the vertices are kept.
			drawn.Add(new KeyValuePair<Camera, Vector3[]>(Camera.current, (Vector3[])mesh.vertices.Clone()));
		}
	}

	public static class RenderSettings
	{
		public static Material skybox = new Material();
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal Material ownMaterial;
		public Material material
		{
			get { return ownMaterial ?? (ownMaterial = new Material()); }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; }

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];
		public float startWidth = 1, endWidth = 1;
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Light : Behaviour
	{
		float m_Intensity = 1;
		// Kept within the engine's range of 0 to 8.
		public float intensity { get { return m_Intensity; } set { m_Intensity = Mathf.Clamp(value, 0, 8); } }
	}

	public struct GradientColorKey
	{
		public Color color; public float time;
		public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha; public float time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	public class Gradient
	{
		public GradientColorKey[] colorKeys = new GradientColorKey[0];
		public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startLifetime = 5;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		public MainModule main { get { return new MainModule(this); } }
		public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(); } }

		public struct MinMaxGradient
		{
			public Color color;
			public Gradient gradient;
			public MinMaxGradient(Color color) { this.color = color; gradient = null; }
			public MinMaxGradient(Gradient gradient) { color = Color.white; this.gradient = gradient; }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
			public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
		}

		public struct MainModule
		{
			ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }
			/// <summary>
			/// Keeps only the colour and drops a gradient passed in, where Unity keeps the whole
			/// MinMaxGradient.
			/// </summary>
			public MinMaxGradient startColor { set { system.startColor = value.color; } }
		}

		public struct ColorOverLifetimeModule
		{
			/// <summary>
			/// Both setters discard the value, where Unity applies it to the particle system.
			/// </summary>
			public bool enabled { set { } }
			public MinMaxGradient color { set { } }
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime;
		public bool IsName(string name) { return state == name; }
	}

	/// <summary>A played state lasts one second of animator time (times speed), then the animator is back in its empty entry state.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		/// <summary>The state playing, "" in the entry state; for the host to show.</summary>
		public string currentState { get { return state; } }
		string state = "";
		float stateTime;

		public void Play(string stateName) { Play(stateName, -1, 0); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			stateTime = normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state, normalizedTime = stateTime }; }

		void Update()
		{
			if (state == "") return;
			stateTime += Time.deltaTime * speed;
			if (stateTime >= 1) state = "";
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class GUILayoutOption { }

	/// <summary>Layout calls do nothing; HorizontalSlider returns the value, moved by the host's slider input.</summary>
	public static class GUILayout
	{
		/// <summary>Set by the host: where the user moved the slider to.</summary>
		public static float? slider;
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Label(string text) { }
		public static float HorizontalSlider(float value, float leftValue, float rightValue)
		{
			return Mathf.Clamp(slider ?? value, leftValue, rightValue);
		}
	}
}
