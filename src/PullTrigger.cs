using UnityEngine;

public class PullTrigger : MonoBehaviour {

	public Rifle rifle;

	/// <summary>
	/// Fires on release, when press is false, not on touch-down.
	/// </summary>
	void OnPress(bool press){
		if (press)
			return;
		rifle.Fire ();
	}
}
