// Stand-in for Unity's services: Time, Input (touches, keys, mouse and gyro, fed by the host),
// Application, Debug, PlayerPrefs (kept in a file), Social, Gizmos (printed), Event, the
// attributes, and the namespaces UnityEngine.UI and UnityEngine.SocialPlatforms.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape = 27 }

	public enum TouchPhase { Began }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public class Gyroscope
	{
		public bool enabled;
		/// <summary>The device's attitude, as the host sets it.</summary>
		public Quaternion attitude = Quaternion.identity;
		/// <summary>The turn since the last frame, in radians per second.</summary>
		public Vector3 rotationRate;
		Quaternion last = Quaternion.identity;

		/// <summary>Gravity in the device's frame, in g; upright at identity.</summary>
		public Vector3 gravity { get { return Quaternion.Inverse (attitude) * new Vector3 (0, -1, 0); } }

		internal void Tick ()
		{
			Vector3 a = last.eulerAngles, b = attitude.eulerAngles;
			rotationRate = new Vector3 (Mathf.DeltaAngle (a.x, b.x), Mathf.DeltaAngle (a.y, b.y), Mathf.DeltaAngle (a.z, b.z)) * (Mathf.Deg2Rad / Engine.frameTime);
			last = attitude;
		}
	}

	/// <summary>Input of the current frame; the host sets it and each frame clears it.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static KeyCode? keyDown;
		public static int mouseButtonDown = -1;
		public static Gyroscope gyro = new Gyroscope ();

		public static bool GetKeyDown (KeyCode key) { return keyDown == key; }
		public static bool GetMouseButtonDown (int button) { return mouseButtonDown == button; }
	}

	public static class Application
	{
		/// <summary>Set by Quit; the host stops then.</summary>
		public static bool quit;

		public static string dataPath { get { return Path.GetFullPath ("Assets"); } }

		public static void Quit ()
		{
			Console.WriteLine ("quit");
			quit = true;
		}

		/// <summary>Writes a blank placeholder image: nothing is rendered here.</summary>
		public static void CaptureScreenshot (string filename)
		{
			Directory.CreateDirectory (Path.GetDirectoryName (Path.GetFullPath (filename)));
			File.WriteAllBytes (filename, Convert.FromBase64String ("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGP4//8/AwAI/AL+p5qgoAAAAABJRU5ErkJggg=="));
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("error: " + message); }
	}

	/// <summary>Keys and values kept in PlayerPrefs.txt in the working folder, so they outlive a run.</summary>
	public static class PlayerPrefs
	{
		static string file { get { return Path.GetFullPath ("PlayerPrefs.txt"); } }

		static Dictionary<string, string> Load ()
		{
			return File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('\t')).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
		}

		public static bool HasKey (string key) { return Load ().ContainsKey (key); }

		public static string GetString (string key)
		{
			string value;
			return Load ().TryGetValue (key, out value) ? value : "";
		}

		public static void SetString (string key, string value)
		{
			var all = Load ();
			all [key] = value;
			File.WriteAllLines (file, all.Select (p => p.Key + "\t" + p.Value));
		}
	}

	public static class Social
	{
		/// <summary>The platform behind Social; a plug-in makes itself the active one.</summary>
		public static ISocialPlatform Active;

		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ShowLeaderboardUI () { Active.ShowLeaderboardUI (); }
		public static void ShowAchievementsUI () { Active.ShowAchievementsUI (); }
		public static void ReportScore (long score, string board, Action<bool> callback) { Active.ReportScore (score, board, callback); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine (Vector3 from, Vector3 to) { Console.WriteLine ("gizmo line " + from + " to " + to + " " + color); }
		public static void DrawSphere (Vector3 center, float radius) { Console.WriteLine ("gizmo sphere " + center + " radius " + radius + " " + color); }
	}

	public class Event
	{
		/// <summary>The editor's current GUI event; the host sets shift.</summary>
		public static Event current = new Event ();
		public bool shift;
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class ExecuteInEditMode : Attribute { }
	public class HideInInspector : Attribute { }

	public class RangeAttribute : Attribute
	{
		public RangeAttribute (float min, float max) { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate (Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ShowLeaderboardUI ();
		void ShowAchievementsUI ();
		void ReportScore (long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine.UI
{
	// The scripts name this namespace without using any of its types.
	static class Namespace { }
}
