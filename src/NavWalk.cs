using UnityEngine;

public class NavWalk : MonoBehaviour {
	/// <summary>
	/// This is read only once, in Start. Later changes do not move the agent.
	/// </summary>
	public Vector3 nextPoint;
	private NavMeshAgent nma;
	// Use this for initialization
	void Start () {

		//初期化
		nma = GetComponent<NavMeshAgent> ();

		//nextPointへnavMESHが歩く
		nma.SetDestination(nextPoint);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
