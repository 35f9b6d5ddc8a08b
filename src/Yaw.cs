/*
 * Disabled until Initialize; then it follows the device yaw, offset so the heading it had at Awake
 * lines up with the device heading at that moment.
 */
using UnityEngine;

public class Yaw : MonoBehaviour {

	private float startValue;
	private float offset;

	void Awake(){
		startValue = transform.eulerAngles.y;
		enabled = false;
	}

	void Start () {

	}

	public void Initialize(){
		// Example: a start of 90 and a device reading of 30 give an offset of -60, so a later
		// reading of 40 shows as 100.
		offset = SensorHelper.rotation.eulerAngles.y - startValue;
		enabled = true;


	}

	// Update is called once per frame
	void Update () {
		Vector3 axis = Vector3.up * (SensorHelper.rotation.eulerAngles.y - offset);
		transform.localEulerAngles = axis;
	}
}
