/*
 * Disabled until Initialize is called; then, every frame, tilts the object to the device's pitch,
 * with yaw and roll zeroed.
 */
using UnityEngine;

public class Pitch : MonoBehaviour {

	private float startValue;
	private float offset;

	void Awake(){
		enabled = false;
	}

	void Start () {
	}

	public void Initialize(){
		enabled = true;

	}

	// Update is called once per frame
	void Update () {
		Vector3 axis = Vector3.right * SensorHelper.rotation.eulerAngles.x;

		transform.localEulerAngles = axis;
	}
}
