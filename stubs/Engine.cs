// Stand-in for the Unity engine's player loop: the host (example/) builds a scene and runs frames.
// Each frame: Start for new scripts, Update, coroutines and Invoke (scaled time), LateUpdate,
// then the destroys that are due.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frameTime = 0.02f;
		/// <summary>While true (a scene being built), Awake waits for EndLoad, as in scene loading.</summary>
		public static bool loading;

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>> ();
		static List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>> ();
		static List<Routine> routines = new List<Routine> ();
		static int frameCount;
		// Game time is summed in double so that it doesn't drift; due times allow for the float.
		static double now;
		const float tolerance = 0.001f;
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo> ();

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public string name;
			public int frame;
			public float until;
		}

		/// <summary>The live objects of the scene, prefabs included.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray (); } }

		public static void Reset ()
		{
			objects.Clear ();
			behaviours.Clear ();
			invokes.Clear ();
			destroys.Clear ();
			routines.Clear ();
			Time.time = 0;
			now = 0;
			Time.timeScale = 1;
			Input.gyro = new Gyroscope ();
			Event.current = new Event ();
			Application.quit = false;
			loading = false;
		}

		/// <summary>Marks a built object as a prefab asset: it stays out of the scene and is only copied.</summary>
		public static void Prefab (GameObject go) { go.prefab = true; }

		public static void EndLoad ()
		{
			loading = false;
			foreach (GameObject go in objects.ToArray ())
				Wake (go);
		}

		internal static void Wake (GameObject go)
		{
			if (loading || !go.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour> ().ToArray ()) {
				if (!b.awoken) {
					b.awoken = true;
					Call (b, "Awake");
				}
			}
			foreach (Transform child in go.transform)
				Wake (child.gameObject);
		}

		internal static MethodInfo FindMethod (Type type, string name)
		{
			var key = Tuple.Create (type, name);
			MethodInfo m;
			if (!methods.TryGetValue (key, out m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length <= 1);
				methods [key] = m;
			}
			return m;
		}

		static void Call (MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod (b.GetType (), name);
			try {
				if (m != null && m.GetParameters ().Length == 0)
					m.Invoke (b, null);
			} catch (TargetInvocationException e) {
				// As in Unity, a script's exception is logged and the frame goes on.
				Debug.LogError (e.InnerException);
			}
		}

		static bool Runs (MonoBehaviour b)
		{
			return b && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		public static void Frame ()
		{
			frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;
			now += Time.deltaTime;
			Time.time = (float)now;
			Input.gyro.Tick ();
			behaviours.RemoveAll (b => !b);
			MonoBehaviour[] list = behaviours.ToArray ();
			foreach (MonoBehaviour b in list) {
				if (Runs (b) && !b.started) {
					b.started = true;
					Call (b, "Start");
				}
			}
			foreach (MonoBehaviour b in list)
				if (Runs (b) && b.started)
					Call (b, "Update");
			foreach (Routine r in routines.ToArray ()) {
				if (!r.owner)
					routines.Remove (r);
				else if (frameCount > r.frame && Time.time + tolerance >= r.until) {
					routines.Remove (r);
					Resume (r);
				}
			}
			foreach (var i in invokes.ToArray ()) {
				if (Time.time + tolerance >= i.Item3) {
					invokes.Remove (i);
					if (i.Item1)
						FindMethod (i.Item1.GetType (), i.Item2).Invoke (i.Item1, null);
				}
			}
			foreach (MonoBehaviour b in list)
				if (Runs (b) && b.started)
					Call (b, "LateUpdate");
			foreach (var d in destroys.ToArray ()) {
				if (Time.time + tolerance >= d.Item2) {
					destroys.Remove (d);
					Remove (d.Item1);
				}
			}
			Input.touches = new Touch[0];
			Input.keyDown = null;
			Input.mouseButtonDown = -1;
		}

		internal static void StartRoutine (MonoBehaviour owner, IEnumerator body, string name = null)
		{
			Resume (new Routine { owner = owner, body = body, name = name });
		}

		/// <summary>Stops the owner's coroutines that were started by the method's name.</summary>
		internal static void StopRoutines (MonoBehaviour owner, string name)
		{
			routines.RemoveAll (r => r.owner == owner && r.name == name);
		}

		static void Resume (Routine r)
		{
			if (!r.body.MoveNext ())
				return;
			WaitForSeconds w = r.body.Current as WaitForSeconds;
			r.frame = frameCount;
			r.until = Time.time + (w == null ? 0 : w.seconds);
			routines.Add (r);
		}

		internal static void Destroy (Object obj, float t)
		{
			if (obj)
				destroys.Add (Tuple.Create (obj, Time.time + t));
		}

		static void Remove (Object obj)
		{
			if (!obj)
				return;
			Component c = obj as Component;
			if (c != null) {
				c.destroyed = true;
				c.gameObject.components.Remove (c);
				return;
			}
			GameObject go = (GameObject)obj;
			go.transform.parent = null;
			MarkDestroyed (go);
		}

		static void MarkDestroyed (GameObject go)
		{
			go.destroyed = true;
			objects.Remove (go);
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform.children)
				MarkDestroyed (child.gameObject);
		}

		/// <summary>
		/// A live copy of original and its children. References inside the copied tree point at the
		/// copies, lists are copied, and every other reference is shared.
		/// </summary>
		internal static GameObject Clone (GameObject original, bool wake = true)
		{
			var map = new Dictionary<object, object> ();
			Collect (original, map);
			foreach (object copy in map.Values.ToArray ()) {
				for (Type t = copy.GetType (); t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue (copy), mapped;
						if (v != null && map.TryGetValue (v, out mapped))
							f.SetValue (copy, mapped);
						else if (v is IList && !(v is Array)) {
							IList list = (IList)Activator.CreateInstance (v.GetType ());
							foreach (object item in (IList)v)
								list.Add (item != null && map.TryGetValue (item, out mapped) ? mapped : item);
							f.SetValue (copy, list);
						}
					}
				}
			}
			GameObject root = (GameObject)map [original];
			root.name = original.name + "(Clone)";
			root.prefab = false;
			root.transform.parent = null;
			if (wake)
				Wake (root);
			return root;
		}

		static void Collect (GameObject go, Dictionary<object, object> map)
		{
			GameObject copy = (GameObject)go.Copy ();
			map [go] = copy;
			objects.Add (copy);
			foreach (Component c in go.components) {
				Component cc = (Component)c.Copy ();
				map [c] = cc;
				MonoBehaviour b = cc as MonoBehaviour;
				if (b != null) {
					b.awoken = b.started = false;
					behaviours.Add (b);
				}
			}
			foreach (Transform child in go.transform.children)
				Collect (child.gameObject, map);
		}
	}
}
