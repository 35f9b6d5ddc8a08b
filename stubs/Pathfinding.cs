// Stand-in for the pathfinding plug-in's Pathfinding base class: no obstacles are known here, so a
// path runs straight to its end.
using System.Collections.Generic;
using UnityEngine;

public class Pathfinding : MonoBehaviour
{
	public List<Vector3> Path = new List<Vector3> ();

	protected void FindPath (Vector3 startPosition, Vector3 endPosition)
	{
		Path.Clear ();
		Path.Add (endPosition);
	}
}
