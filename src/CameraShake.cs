/*
 * In LateUpdate, while a countdown is positive, offsets the local position along direction and
 * jitters each quaternion component by a random amount scaled by the countdown. The countdown
 * drops by the elapsed seconds each frame, so the shake fades out. Shake snapshots the rotation
 * and starts the countdown at coef_shake_intensity, so the default shake lasts about 0.3 s.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	
	Vector3 originPosition;
	Quaternion originRotation;
	
	// Use this for initialization
	void Start ()
	{
		originPosition = transform.localPosition;
	}
	
	float shake_intensity;
	public float coef_shake_intensity = 0.3f;
	public Vector3 direction;
	public float x = 1;
	public float y = 1;
	public float z = 1;
	public float w = 1;
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if (shake_intensity > 0f) {
			transform.localPosition = originPosition + direction * shake_intensity;
			transform.localRotation = new Quaternion (
				originRotation.x + Random.Range (-x, x) * shake_intensity, 
				originRotation.y + Random.Range (-y, y) * shake_intensity,
				originRotation.z + Random.Range (-z, z) * shake_intensity,
				originRotation.w + Random.Range (-w, w) * shake_intensity
			);
			shake_intensity -= Time.deltaTime;
			// When the shake ends, the camera goes back to where it was.
			if (shake_intensity <= 0f) {
				transform.localPosition = originPosition;
				transform.localRotation = originRotation;
			}
		}
	}
	
	public void Shake ()
	{
		originRotation = transform.localRotation;
		// A second call mid-shake restarts the countdown and takes the already jittered rotation
		// as its new origin.
		shake_intensity = coef_shake_intensity;
	}
}
