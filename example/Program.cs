// The host's part: loads the first scene, then plays the phone's touches, tilt and keys from
// commands typed one a line, until the input ends.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// Invariant culture on every thread, so numbers typed in commands and the vectors Show
		// prints use a dot for decimals whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Start();
		string line;
		// ReadLine gives null at the end of input, which ends the run; each line read is one
		// command.
		while ((line = Console.ReadLine()) != null)
		{
			// A failing command, such as an unknown object name or a missing word
			// (IndexOutOfRangeException), prints its message, and the loop goes on to the next
			// line.
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
	}

	/// <summary>Registers the scenes and prefabs, loads the first scene and runs its first frame.</summary>
	public static void Start()
	{
		Scenes.Register();
		Engine.LoadScene(Scenes.First);
		Engine.Frame();
	}

	public static void Run(string line)
	{
		// Repeated spaces give no empty words, so "drag  saber 5 0" still splits into four words.
		string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0])
		{
			// Each Touch call runs one frame, so a tap takes two frames: Began, then Ended at the
			// same point.
			case "tap":
				Vector3 point = ScreenPoint(words[1]);
				Touch(point, TouchPhase.Began);
				Touch(point, TouchPhase.Ended);
				break;
			case "click":
				// The button is held for one frame and released on the next, because Input clears
				// its Down and Up flags at the end of every frame.
				Input.mousePosition = ScreenPoint(words[1]);
				Input.SetMouseButton(0, true);
				Engine.Frame();
				Input.SetMouseButton(0, false);
				Engine.Frame();
				break;
			case "drag":
				Vector3 from = ScreenPoint(words[1]);
				// The offset is in screen pixels, so "drag X 100 -50" ends 100 pixels right of and
				// 50 below X's screen point. The drag runs over three frames.
				Vector3 to = from + new Vector3(Number(words[2]), Number(words[3]), 0);
				Touch(from, TouchPhase.Began);
				Touch(to, TouchPhase.Moved);
				Touch(to, TouchPhase.Ended);
				break;
			case "key":
				// Key names match case-insensitively, so "key space" gives KeyCode.Space. An
				// unknown name throws, and Main prints the error.
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
				Input.SetKey(key, true);
				Engine.Frame();
				Input.SetKey(key, false);
				Engine.Frame();
				break;
			case "tilt":
				// No frame runs here; the tilt stays for every later frame until the next tilt
				// command.
				Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
				break;
			case "wait":
				Engine.Frames(int.Parse(words[1]));
				break;
			case "select":
				// Substring(7) drops "select" and the space after it, keeping the inner spaces
				// that words would have split. For example, "select  red saber" gives "red saber".
				GameObject.Find("Background Camera").SendMessage("didChangeSelectedObject", line.Trim().Substring(7).Trim());
				Engine.Frame();
				break;
			case "store":
				GameObject.Find("Background Camera").SendMessage("ShowStore", "");
				Engine.Frames(2);
				break;
			case "show":
				Show(Find(words[1]), "");
				break;
			default:
				Console.WriteLine("commands: tap NAME, click NAME, drag NAME DX DY, key K, tilt X Y Z, wait N, select TEXT, store, show NAME");
				break;
		}
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static void Touch(Vector3 position, TouchPhase phase)
	{
		// SetTouches holds the touch for one frame only: the Frame call right after reads it, then
		// EndFrame clears it.
		Input.SetTouches(new Touch { position = position, phase = phase });
		Engine.Frame();
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		// GameObject.Find gives null for missing or inactive objects. Throwing here lets Main
		// print the name instead of failing later with a NullReferenceException.
		if (go == null) throw new ArgumentException("no active object named " + name);
		return go;
	}

	/// <summary>Where the nearest collider on the object or up its parents, else the object, is on the screen.</summary>
	static Vector3 ScreenPoint(string name)
	{
		GameObject go = Find(name);
		Vector3 point = go.transform.position;
		// Climbs from the object through its parents and stops at the first collider. A tap on a
		// child therefore lands on the collider of the nearest ancestor that has one.
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			Collider collider = t.GetComponent<Collider>();
			if (collider != null) { point = collider.bounds.center; break; }
		}
		return Camera.main.WorldToScreenPoint(point);
	}

	static void Show(GameObject go, string indent)
	{
		Console.WriteLine(indent + go.name + (go.activeSelf ? "" : " (inactive)") + " position " + go.transform.position
			+ " rotation " + go.transform.eulerAngles + " scale " + go.transform.localScale);
		foreach (Component c in go.GetComponents<Component>())
		{
			// The transform is already printed on the heading line.
			if (c is Transform) continue;
			string text = indent + "  [" + c.GetType().Name + "]";
			// Lists public instance fields by reflection, leaving out those declared on
			// UnityEngine.Object itself.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.DeclaringType != typeof(UnityEngine.Object))
					text += " " + f.Name + "=" + Describe(f.GetValue(c));
			if (c is Renderer) text += " color=" + ((Renderer)c).material.color;
			if (c is ParticleSystem) text += " playing=" + ((ParticleSystem)c).isPlaying;
			if (c is Animator) text += " state=" + ((Animator)c).currentState;
			if (c is Behaviour) text += " enabled=" + ((Behaviour)c).enabled;
			Console.WriteLine(text);
		}
		// Children follow their parent, indented two more spaces per level.
		foreach (Transform child in go.transform) Show(child.gameObject, indent + "  ");
	}

	static string Describe(object value)
	{
		// Uses Equals(null) rather than ==, because value is typed object here and == would only
		// compare references.
		if (value is UnityEngine.Object) return value.Equals(null) ? "null" : ((UnityEngine.Object)value).name;
		// Lists and arrays print as a count, such as "3 items", not as their contents.
		if (value is System.Collections.ICollection) return ((System.Collections.ICollection)value).Count + " items";
		return value == null ? "null" : value.ToString();
	}
}
