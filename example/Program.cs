/*
 * Drives the engine from a text script: after the scene is built, each line read from standard
 * input becomes input state, a message to a named object, a wait or a printout. Input commands set
 * state in Input, the gyro or a component, then Run advances frames so scripts react. Frame clears
 * the per-frame input at its end. Look and Inspect only print, with Format rendering values
 * recursively. A failing command prints its error and the loop reads on.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. Builds the scene (or with "perf" the performance scene),
/// then runs frames while it reads commands from standard input, until Application.Quit or the
/// end of the input. README.md lists the commands.
/// </summary>
public static class Host
{
	public static void Main (string[] args)
	{
		if (args.Contains ("perf"))
			Scene.BuildPerf ();
		else
			Scene.Build ();
		string line;
		while (!Application.quit && (line = Console.ReadLine ()) != null)
			Run (line);
	}

	/// <summary>
	/// Uses the invariant culture so "0.5" parses the same on every locale; bad text throws, and
	/// Run reports it.
	/// </summary>
	static float F (string s) { return float.Parse (s, CultureInfo.InvariantCulture); }

	/// <summary>Runs frames for the given seconds of game time, at least one.</summary>
	static void Frames (float seconds)
	{
		// Seconds become rounded whole frames: at 0.02 s, "wait 1" runs 50 frames and "wait 0.001"
		// still runs one. A quit stops the loop early.
		for (int i = 0; i < Math.Max (1, (int)Math.Round (seconds / Engine.frameTime)) && !Application.quit; i++)
			Engine.Frame ();
	}

	static GameObject Find (string name)
	{
		// An active object of that name is preferred, but an inactive one can still be reached.
		GameObject go = Engine.Objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy)
			?? Engine.Objects.FirstOrDefault (o => o.name == name);
		if (go == null)
			throw new ArgumentException ("no object " + name);
		return go;
	}

	/// <summary>Carries out one command; an input command then runs 0.1 s of frames, its input in the first.</summary>
	public static void Run (string line)
	{
		// Splitting drops repeated spaces, so a blank line does nothing.
		string[] w = line.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		try {
			switch (w [0]) {
			case "wait":
				Frames (F (w [1]));
				return;
			case "touch":
				// Replaces the whole touch array, so only this one touch is seen.
				Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2 (F (w [1]), F (w [2])) } };
				break;
			case "tilt":
				Input.gyro.attitude = Quaternion.Euler (F (w [1]), F (w [2]), F (w [3]));
				break;
			case "press":
			case "release":
				// The same message carries true for press and false for release.
				Find (w [1]).SendMessage ("OnPress", w [0] == "press");
				break;
			case "send":
				Find (w [1]).SendMessage (w [2]);
				break;
			case "key":
				Input.keyDown = (KeyCode)Enum.Parse (typeof(KeyCode), w [1]);
				break;
			case "mouse":
				Input.mouseButtonDown = int.Parse (w [1]);
				break;
			case "shift":
				// Shift isn't cleared by Frame, so it stays until "shift off"; no frames run.
				Event.current.shift = w [1] == "on";
				return;
			case "insert":
				Find ("EzPointer").GetComponent<EzPointer> ().Insert (new Vector3 (F (w [1]), F (w [2]), F (w [3])), Camera.main.transform.position);
				break;
			case "look":
				Look ();
				return;
			case "inspect":
				Inspect (Find (w [1]));
				return;
			default:
				Console.WriteLine ("commands: wait S, touch X Y, tilt PITCH YAW ROLL, press NAME, release NAME, send NAME METHOD, key NAME, mouse N, shift on|off, insert X Y Z, look, inspect NAME");
				return;
			}
		} catch (Exception e) {
			// An exception thrown inside a reflected call arrives wrapped in
			// TargetInvocationException, so its inner message is shown. A failed command runs no
			// frames.
			Console.WriteLine ("error: " + (e is TargetInvocationException ? e.InnerException.Message : e.Message));
			return;
		}
		// Input commands end here: 0.1 s is 5 frames, and only the first sees the input before
		// Frame clears it.
		Frames (0.1f);
	}

	/// <summary>Active labels with their text, zombies with tag and clip, the cameras' masks.</summary>
	static void Look ()
	{
		foreach (GameObject go in Engine.Objects.Where (o => o.activeInHierarchy)) {
			UILabel label = go.GetComponent<UILabel> ();
			Zombie zombie = go.GetComponent<Zombie> ();
			Camera camera = go.GetComponent<Camera> ();
			if (label != null && label.text != "")
				Console.WriteLine ("label " + go.name + ": " + label.text);
			if (zombie != null)
				Console.WriteLine ("zombie " + go.tag + " " + go.GetComponent<Animation> ().playing + " at " + go.transform.position);
			if (camera != null)
				Console.WriteLine ("camera " + go.name + " at " + go.transform.position + " sees " +
					string.Join (", ", Enumerable.Range (0, 32).Where (i => (camera.cullingMask & 1 << i) != 0).Select (LayerMask.LayerToName).Where (n => n != "")));
		}
	}

	/// <summary>The public fields and properties of each component, as the Inspector shows them.</summary>
	static void Inspect (GameObject go)
	{
		// The walk up the base types stops at these engine types, so their own members aren't
		// listed.
		Type[] bases = { typeof(UnityEngine.Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
		foreach (Component c in go.GetComponents<Component> ()) {
			Console.WriteLine (go.name + " [" + c.GetType ().Name + "]");
			for (Type t = c.GetType (); !bases.Contains (t); t = t.BaseType) {
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
				foreach (FieldInfo f in t.GetFields (flags))
					Console.WriteLine ("  " + f.Name + " = " + Format (f.GetValue (c)));
				// Indexers are skipped, since they can't be read without arguments.
				foreach (PropertyInfo p in t.GetProperties (flags).Where (p => p.CanRead && p.GetIndexParameters ().Length == 0))
					Console.WriteLine ("  " + p.Name + " = " + Format (p.GetValue (c)));
			}
		}
	}

	static string Format (object v)
	{
		// A destroyed engine object tests false through its bool conversion, so it prints as null.
		if (v == null || v is UnityEngine.Object && !(UnityEngine.Object)v)
			return "null";
		if (v is UnityEngine.Object || v is string)
			return v.ToString ();
		if (v is float)
			return ((float)v).ToString ("0.###");
		// Strings were handled above, so they aren't split into characters here.
		if (v is IEnumerable)
			return "[" + string.Join (", ", ((IEnumerable)v).Cast<object> ().Select (Format)) + "]";
		Type t = v.GetType ();
		// A type that overrides ToString uses it; any other prints its public fields, so a struct
		// with a = 1 and b = 2.5 shows as "{a 1, b 2.5}".
		if (t.IsPrimitive || t.IsEnum || t.GetMethod ("ToString", Type.EmptyTypes).DeclaringType == t)
			return v.ToString ();
		return "{" + string.Join (", ", t.GetFields ().Select (f => f.Name + " " + Format (f.GetValue (v)))) + "}";
	}
}
