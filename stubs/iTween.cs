// Stand-in for the iTween plug-in: MoveTo/RotateTo ease over time and then send the oncomplete
// message to the moved object; MoveUpdate/RotateUpdate approach the target a little each frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeInOutCubic, easeInBack }

	public static Hashtable Hash (params object[] args)
	{
		Hashtable h = new Hashtable ();
		// An odd trailing argument is dropped silently, unlike iTween, which logs an error and
		// returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
			h [args [i]] = args [i + 1];
		return h;
	}

	bool rotate;
	Vector3 from, to;
	float time, elapsed;
	EaseType ease;
	string oncomplete;

	public static void MoveTo (GameObject target, Hashtable args) { Begin (target, args, false, target.transform.position); }
	public static void RotateTo (GameObject target, Hashtable args) { Begin (target, args, true, target.transform.eulerAngles); }

	static void Begin (GameObject target, Hashtable args, bool rotate, Vector3 from)
	{
		iTween t = target.AddComponent<iTween> ();
		t.rotate = rotate;
		t.from = from;
		t.to = (Vector3)args [rotate ? "rotation" : "position"];
		t.time = Convert.ToSingle (args ["time"]);
		// Without easeType the ease is linear, unlike iTween, whose default is easeOutExpo.
		t.ease = args.ContainsKey ("easeType") ? (EaseType)Enum.Parse (typeof(EaseType), args ["easeType"].ToString ()) : EaseType.linear;
		t.oncomplete = args ["oncomplete"] as string;
	}

	public static void MoveUpdate (GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		t.position = Vector3.Lerp (t.position, (Vector3)args ["position"], Time.deltaTime / Convert.ToSingle (args ["time"]));
	}

	public static void RotateUpdate (GameObject target, Hashtable args)
	{
		Transform t = target.transform;
		t.eulerAngles = Turn (t.eulerAngles, (Vector3)args ["rotation"], Mathf.Clamp (Time.deltaTime / Convert.ToSingle (args ["time"]), 0, 1));
	}

	static Vector3 Turn (Vector3 a, Vector3 b, float e)
	{
		return new Vector3 (a.x + Mathf.DeltaAngle (a.x, b.x) * e, a.y + Mathf.DeltaAngle (a.y, b.y) * e, a.z + Mathf.DeltaAngle (a.z, b.z) * e);
	}

	float Eased (float p)
	{
		switch (ease) {
		case EaseType.easeOutQuad:
			return -p * (p - 2);
		case EaseType.easeInOutCubic:
			return p < 0.5f ? 4 * p * p * p : 1 + 4 * (p - 1) * (p - 1) * (p - 1);
		case EaseType.easeInBack:
			return p * p * (2.70158f * p - 1.70158f);
		}
		return p;
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		float p = Mathf.Clamp (elapsed / time, 0, 1), e = Eased (p);
		if (rotate)
			transform.eulerAngles = Turn (from, to, e);
		else
			transform.position = from + (to - from) * e;
		if (p >= 1) {
			Destroy (this);
			if (oncomplete != null)
				SendMessage (oncomplete);
		}
	}
}
