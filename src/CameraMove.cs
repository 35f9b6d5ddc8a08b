/*
 * While a press is held, eases the main camera's local position from where it started toward ToP's
 * local position, and eases it back when the press ends. OnPress resets the shared progress value
 * so each change restarts the SmoothStep curve from zero.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
	public GameObject ToP;
	Vector3 fromP;

	// Use this for initialization
	void Start ()
	{
		fromP = Camera.main.transform.localPosition;
	}
	
	bool isPress;
	float time;
	
	// Update is called once per frame
	void Update ()
	{
		// With the default smoothRate of 10, time reaches 1 after 0.1 s, so each transition lasts
		// a tenth of a second.
		time += Time.deltaTime * smoothRate;
		time = Mathf.Clamp (time, 0, 1);
		if (isPress) {
			Camera.main.transform.localPosition = Smooth (fromP, ToP.transform.localPosition, time);
		} else {
			Camera.main.transform.localPosition = Smooth (ToP.transform.localPosition, fromP, time);
		}
	}
	
	public float smoothRate = 10;
	
	void OnPress (bool press)
	{
		isPress = press;
		time = 0;
	}
	
	Vector3 Smooth (Vector3 from, Vector3 to, float t)
	{
		float x = Mathf.SmoothStep (from.x, to.x, t);
		float y = Mathf.SmoothStep (from.y, to.y, t);
		float z = Mathf.SmoothStep (from.z, to.z, t);
		return new Vector3 (x, y, z);
	}
}
