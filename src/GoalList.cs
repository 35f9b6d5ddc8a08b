using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GoalList : MonoBehaviour
{

	/// <summary>
	/// Static, so every GoalList instance adds its children to one shared pool; goals destroyed
	/// with an earlier scene leave it when a GoalList wakes.
	/// </summary>
	static List<Transform> list = new List<Transform> ();

	void Awake ()
	{
		list.RemoveAll (t => t == null);
		list.AddRange (transform.OfType<Transform> ());
	}

	public static Vector3 GetRandomGoal ()
	{
		// Throws if no GoalList has awoken and the list is empty.
		return list [Random.Range (0, list.Count)].position;
	}
}
