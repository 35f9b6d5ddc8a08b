// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform). Not the engine: just enough for the game's scripts to run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool Alive (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }

		// A destroyed object equals null, as in Unity.
		public static implicit operator bool (Object o) { return Alive (o); }
		public static bool operator == (Object a, Object b)
		{
			return ReferenceEquals (a, b) || (ReferenceEquals (b, null) && !Alive (a)) || (ReferenceEquals (a, null) && !Alive (b));
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o == null ? !Alive (this) : ReferenceEquals (this, o); }
		public override int GetHashCode () { return base.GetHashCode (); }
		/// <summary>
		/// Gives only the name, unlike Unity, which appends the type in parentheses.
		/// </summary>
		public override string ToString () { return name; }

		public static void Destroy (Object obj, float t = 0) { Engine.Destroy (obj, t); }
		/// <summary>
		/// Does nothing here, unlike Unity, which keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) { }

		/// <summary>
		/// Both overloads cast to GameObject, so passing a component throws InvalidCastException,
		/// unlike Unity, which clones the component's object and returns the copied component.
		/// </summary>
		public static Object Instantiate (Object original) { return Engine.Clone ((GameObject)original); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Engine.Clone ((GameObject)original, false);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake (copy);
			return copy;
		}

		internal Object Copy () { return (Object)MemberwiseClone (); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool active = true, prefab;
		internal List<Component> components = new List<Component> ();
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.active || t.gameObject.prefab)
						return false;
				return true;
			}
		}

		public void SetActive (bool value)
		{
			active = value;
			Engine.Wake (this);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour)
				Engine.behaviours.Add (c as MonoBehaviour);
			Engine.Wake (this);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public Component GetComponent (Type type) { return components.FirstOrDefault (type.IsInstanceOfType); }
		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }

		public T GetComponentInChildren<T> ()
		{
			// Inactive children are searched too, unlike Unity, whose default skips inactive
			// objects.
			T c = GetComponent<T> ();
			if (c != null)
				return c;
			foreach (Transform child in transform) {
				c = child.gameObject.GetComponentInChildren<T> ();
				if (c != null)
					return c;
			}
			return default (T);
		}

		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T> ();
				if (c != null)
					return c;
			}
			return default (T);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

		/// <summary>Calls the named method, private ones too, on every component of this object.</summary>
		public void SendMessage (string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray ()) {
				MethodInfo m = Engine.FindMethod (c.GetType (), methodName);
				if (m == null || !c)
					continue;
				received = true;
				m.Invoke (c, m.GetParameters ().Length == 1 ? new[] { value } : null);
			}
			if (!received)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		static Dictionary<PrimitiveType, Mesh> meshes = new Dictionary<PrimitiveType, Mesh> ();

		public static GameObject CreatePrimitive (PrimitiveType type)
		{
			Mesh mesh;
			if (!meshes.TryGetValue (type, out mesh)) {
				Vector3 size = type == PrimitiveType.Plane ? new Vector3 (10, 0, 10) : type == PrimitiveType.Quad ? new Vector3 (1, 1, 0)
					: type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder ? new Vector3 (1, 2, 1) : Vector3.one;
				meshes [type] = mesh = new Mesh { name = type.ToString (), bounds = new Bounds (Vector3.zero, size) };
			}
			GameObject go = new GameObject (type.ToString ());
			go.AddComponent<MeshFilter> ().sharedMesh = mesh;
			go.AddComponent<Renderer> ();
			// Every primitive gets a BoxCollider here, unlike Unity, which gives spheres a
			// SphereCollider, capsules a CapsuleCollider, and planes and quads a MeshCollider.
			go.AddComponent<BoxCollider> ().size = mesh.bounds.size;
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public Component GetComponent (Type type) { return gameObject.GetComponent (type); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
		public T GetComponentInParent<T> () { return gameObject.GetComponentInParent<T> (); }
		public void SendMessage (string methodName, object value = null) { gameObject.SendMessage (methodName, value); }

		public Animation animation { get { return GetComponent<Animation> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Light light { get { return GetComponent<Light> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>
		/// Returns nothing here, unlike Unity, which returns a Coroutine handle.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) { Engine.StartRoutine (this, routine); }
		public void StartCoroutine (string methodName) { Engine.StartRoutine (this, (IEnumerator)Engine.FindMethod (GetType (), methodName).Invoke (this, null), methodName); }
		public void StopCoroutine (string methodName) { Engine.StopRoutines (this, methodName); }
		public void Invoke (string methodName, float time) { Engine.invokes.Add (Tuple.Create (this, methodName, Time.time + time)); }
		public static void print (object message) { Debug.Log (message); }
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Quaternion _localRotation = Quaternion.identity;
		Transform _parent;
		internal List<Transform> children = new List<Transform> ();

		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value.Normalized (); } }

		public Transform parent {
			get { return _parent; }
			set {
				// The world pose stays, as in Unity.
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (_parent != null)
					_parent.children.Remove (this);
				_parent = value;
				if (value != null)
					value.children.Add (this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3 (s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		internal Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale (_parent.lossyScale, localScale); } }

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.TransformPoint (localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		internal Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }

		internal Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (v.x / s.x, v.y / s.y, v.z / s.z);
		}

		public void Rotate (float x, float y, float z) { localRotation = _localRotation * Quaternion.Euler (x, y, z); }
		public void LookAt (Vector3 worldPosition) { rotation = Quaternion.LookRotation (worldPosition - position); }

		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }
	}
}
