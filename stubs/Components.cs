// Stand-in for Unity's built-in components and physics: cameras, lights, sound (printed as
// "sound NAME"), animation with blank placeholder clips, raycasts against box colliders,
// CharacterController.SimpleMove, Rigidbody flight with trigger enter, renderer bounds,
// NavMeshAgent, and the layer names of ProjectSettings/TagManager.asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public const int pixelWidth = 800, pixelHeight = 480;
		public int cullingMask = -1;
		public float fieldOfView = 60;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				return Engine.objects.Where (o => o.tag == "MainCamera" && o.activeInHierarchy)
					.Select (o => o.GetComponent<Camera> ()).FirstOrDefault (c => c && c.enabled);
			}
		}

		public Ray ScreenPointToRay (Vector3 position)
		{
			float h = (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 d = new Vector3 ((position.x / pixelWidth * 2 - 1) * h * pixelWidth / pixelHeight, (position.y / pixelHeight * 2 - 1) * h, 1);
			return new Ray (transform.position, transform.rotation * d);
		}
	}

	public class Light : Behaviour
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play () { NGUITools.PlaySound (clip); }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationState
	{
		public string name;
		public float length;
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		/// <summary>The clip playing now.</summary>
		public string playing;
		List<AnimationState> states = new List<AnimationState> ();

		/// <summary>Adds a blank placeholder clip of the given length.</summary>
		public void AddClip (string name, float length) { states.Add (new AnimationState { name = name, length = length }); }
		public AnimationState this [string name] { get { return states.FirstOrDefault (s => s.name == name); } }
		public bool Play (string name) { return Start (name); }
		public void CrossFade (string name, float fadeLength) { Start (name); }

		bool Start (string name)
		{
			if (this [name] == null)
				return false;
			playing = name;
			return true;
		}
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Distance along the ray to where it enters the box; a ray that starts inside misses, unless
		/// inside counts (then at distance 0).
		/// </summary>
		internal bool Cast (Vector3 origin, Vector3 direction, float maxDistance, out float distance, bool insideCounts = false)
		{
			distance = 0;
			Vector3 o = transform.InverseTransformPoint (origin) - center;
			Vector3 d = transform.InverseTransformPoint (origin + direction) - center - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			bool inside = true;
			for (int i = 0; i < 3; i++) {
				float half = size [i] / 2;
				inside &= Math.Abs (o [i]) <= half;
				if (Math.Abs (d [i]) < 1e-7f) {
					if (Math.Abs (o [i]) > half)
						return false;
					continue;
				}
				float a = (-half - o [i]) / d [i], b = (half - o [i]) / d [i];
				near = Math.Max (near, Math.Min (a, b));
				far = Math.Min (far, Math.Max (a, b));
			}
			distance = inside ? 0 : near;
			return inside ? insideCounts : near <= far && near >= 0 && near <= maxDistance;
		}
	}

	public class CharacterController : Collider
	{
		float fallSpeed;

		/// <summary>Moves at speed per second across the ground; gravity pulls it down onto a box below.</summary>
		public bool SimpleMove (Vector3 speed)
		{
			Vector3 p = transform.position + new Vector3 (speed.x, 0, speed.z) * Time.deltaTime;
			fallSpeed += 9.81f * Time.deltaTime;
			float drop = fallSpeed * Time.deltaTime;
			RaycastHit hit;
			// Characters stand on the ground, not on each other.
			bool grounded = Physics.Cast (p + Vector3.up * 0.5f, -Vector3.up, out hit, 0.5f + drop, c => !c.transform.root.GetComponent<CharacterController> ());
			if (grounded) {
				p.y = hit.point.y;
				fallSpeed = 0;
			} else
				p.y -= drop;
			transform.position = p;
			return grounded;
		}
	}

	public class Rigidbody : MonoBehaviour
	{
		public Vector3 velocity;
		List<Collider> touching = new List<Collider> ();

		/// <summary>Flies at velocity; a box it passes into, or that moves over it, gets OnTriggerEnter sent to this object.</summary>
		void Update ()
		{
			Vector3 from = transform.position, step = velocity * Time.deltaTime;
			transform.position = from + step;
			if (step.magnitude <= 0)
				return;
			foreach (BoxCollider c in Physics.Colliders ()) {
				float d;
				if (c.transform.root != transform.root && !touching.Contains (c) && c.Cast (from, step.normalized, step.magnitude, out d, true)) {
					touching.Add (c);
					SendMessage ("OnTriggerEnter", c);
				}
			}
		}
	}

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Renderer : Component
	{
		/// <summary>The world box around the mesh of this object.</summary>
		public Bounds bounds {
			get {
				MeshFilter mf = GetComponent<MeshFilter> ();
				if (mf == null)
					return new Bounds (transform.position, Vector3.zero);
				Bounds b = mf.sharedMesh.bounds;
				Vector3 s = Vector3.Scale (transform.lossyScale, b.size), size = Vector3.zero;
				for (int i = 0; i < 3; i++) {
					Vector3 axis = Vector3.zero;
					axis [i] = s [i];
					axis = transform.rotation * axis;
					size += new Vector3 (Math.Abs (axis.x), Math.Abs (axis.y), Math.Abs (axis.z));
				}
				return new Bounds (transform.TransformPoint (b.center), size);
			}
		}
	}

	public class NavMeshAgent : MonoBehaviour
	{
		const float speed = 3.5f;
		Vector3? destination;

		public bool SetDestination (Vector3 target)
		{
			destination = target;
			return true;
		}

		void Update ()
		{
			if (destination == null)
				return;
			Vector3 way = destination.Value - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = way.magnitude <= step ? destination.Value : transform.position + way.normalized * step;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		internal static IEnumerable<BoxCollider> Colliders ()
		{
			return Engine.objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<BoxCollider> ()).ToArray ();
		}

		/// <summary>The nearest box collider hit, skipping those that accept rejects.</summary>
		internal static bool Cast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, Func<BoxCollider, bool> accept = null)
		{
			hit = new RaycastHit { distance = float.PositiveInfinity };
			direction = direction.normalized;
			foreach (BoxCollider c in Colliders ()) {
				float d;
				if ((accept == null || accept (c)) && c.Cast (origin, direction, maxDistance, out d) && d < hit.distance)
					hit = new RaycastHit { distance = d, collider = c, point = origin + direction * d };
			}
			return hit.collider != null;
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float distance) { return Cast (ray.origin, ray.direction, out hitInfo, distance); }
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity) { return Cast (origin, direction, out hitInfo, distance); }
	}

	public static class LayerMask
	{
		static string[] names;

		/// <summary>Layer names as the project's ProjectSettings/TagManager.asset lists them, in order.</summary>
		static string[] Names {
			get {
				if (names == null) {
					string[] lines = File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"));
					names = lines.SkipWhile (l => l.Trim () != "layers:").Skip (1).TakeWhile (l => l.TrimStart ().StartsWith ("-"))
						.Select (l => l.Trim ().Substring (1).Trim ()).ToArray ();
				}
				return names;
			}
		}

		public static int NameToLayer (string layerName) { return Array.IndexOf (Names, layerName); }
		public static string LayerToName (int layer) { return layer < Names.Length ? Names [layer] : ""; }
	}
}
