/*
 * Derives device orientation from a small object hierarchy. This object holds a reference
 * rotation, which Reset sets. A child, Value, follows the live device rotation, so its local
 * angles give the tilt away from the reference. A grandchild, Angle, is set each frame to Value's
 * previous rotation, so its local angles give the rotation made during that frame. Update turns
 * these into normalized inputs or per-frame angles and pushes them to the active IAxisRotation
 * user, where a temporary user takes precedence. It can also roll an optional target.
 */
using UnityEngine;
using System.Collections;

public class SensorValue : MonoBehaviour {

	private static SensorValue _singleton;

	public enum UseSensorType{
		Value,
		Angle
	}

	public UseSensorType useSensorType;

	private Quaternion before;

	public static SensorValue singleton{
		get{ 
			// The implicit bool treats destroyed instances as missing, so a new one is created.
			if (!_singleton) {
				GameObject singletonObject = new GameObject ("sensorValue");
				_singleton = singletonObject.AddComponent<SensorValue>();
			}
			return _singleton;
		}
	}

	private GameObject childValue;

	private GameObject childAngle;

	//==========================

	public float pitchValue{
		get{ return GetValue (value.x, pitchRange); }
	}
	public float rollValue{
		get{ return GetValue (value.z, rollRange); }
	}
	public float yawValue{
		get{ return GetValue (value.y, yawRange); }
	}

	public float pitchAngle{
		get{ return value.x; }
	}
	public float rollAngle{
		get{ return value.z; }
	}
	public float yawAngle{
		get{ return value.y; }
	}

	public float pitchUpdateAngle{
		get{ return GetAngle (angle.x, value.x, pitchARStartValue); }
	}
	public float rollUpdateAngle{
		get{ return GetAngle (angle.z, value.z, rollARStartValue); }
	}
	public float yawUpdateAngle{
		get{ return GetAngle (angle.y, value.y, yawARStartValue); }
	}

	public float pitchRate{
		get{ 
			if (useSensorType == UseSensorType.Value) {
				return pitchValue;
			} else {
				// Angle mode normalizes by the auto-rotate start angle, so the rate reaches ±1 at
				// about that tilt.
				return GetValue (value.x, pitchARStartValue);
			}
		}
	}
	public float rollRate{
		get{ 
			if (useSensorType == UseSensorType.Value) {
				return rollValue;
			} else {
				return GetValue (value.z, rollARStartValue);
			}
		}
	}
	public float yawRate{
		get{ 
			if (useSensorType == UseSensorType.Value) {
				return yawValue;
			} else {
				return GetValue (value.y, yawARStartValue);
			}
		}
	}

	//=============================

	public Vector3 value;
	public Vector3 angle;

	public float pitchRange = 30;
	public float rollRange = 30;
	public float yawRange = 30;

	public float playAngle = 1;

	public float autoRotatePerSec = 40f;
	public float pitchARStartValue = 45;
	public float rollARStartValue = 45;
	public float yawARStartValue = 45;

	private float GetValue(float value, float range){
		// Tilts within playAngle give 0; beyond it, the tilt is measured from the dead-zone edge.
		// Example: 16 degrees with range 30 gives (16-1)/30, which is 0.5; 40 degrees gives 1.3,
		// which is clamped to 1.
		return Mathf.Clamp(Mathf.Abs (value) < playAngle ? 0 : (value - Mathf.Sign (value) * playAngle) / range, -1, 1);
	}

	private float GetAngle(float angle, float value, float arStartValue){
		if (isAutoRotate && Mathf.Abs(value) > arStartValue) {
			// Past the threshold, the turn speed grows with the tilt. Example: 90 degrees over a
			// start of 45, times 40, times a deltaTime of 0.02, gives 1.6 degrees this frame.
			return value / arStartValue * autoRotatePerSec * Time.deltaTime;
		} else {
			return angle;
		}
	}

	void Start () {
		SensorHelper.ActivateRotation ();
		Input.gyro.enabled = true;

		transform.rotation = GetRotation ();

		if (!childValue) {
			childValue = new GameObject ("Value");
			childValue.transform.parent = transform;
			childValue.transform.localPosition = Vector3.zero;
			childValue.transform.localRotation = Quaternion.identity;
		}

		if (!childAngle) {
			childAngle = new GameObject("Angle");
			// Angle is parented under Value, not under the root, so its local rotation is measured
			// against Value's current rotation.
			childAngle.transform.parent = childValue.transform;
			childAngle.transform.localPosition = Vector3.zero;
			childAngle.transform.localRotation = Quaternion.identity;
		}





		// Re-captures the reference after one second, which gives the sensors time to settle after
		// activation.
		StartCoroutine (DelayReset (1));
	}

	public IEnumerator DelayReset(float delay){
		yield return new WaitForSeconds (delay);
		Reset ();
	}

	Quaternion GetRotation(){
		Vector3 euler = SensorHelper.rotation.eulerAngles;
		euler.x = -euler.x;
		euler.y = -euler.y;
		return Quaternion.Euler (euler);
	}
	
	// Update is called once per frame
	void Update () {

		if (isReset) {
			Reset ();
		}


		// The previous frame's rotation must be saved before Value is moved, because Angle is set
		// to it below.
		Quaternion beforeR = childValue.transform.rotation;
		childValue.transform.rotation = GetRotation ();

		value = to180 (childValue.transform.localEulerAngles);

		childAngle.transform.rotation = beforeR;
		// The negation makes the delta run from the previous rotation to the current one.
		angle = to180 (-childAngle.transform.localEulerAngles);


		if (target) {
			target.transform.Rotate(0f, 0f, rollUpdateAngle);
			
			// Keeps only the z rotation, so the target rolls without drifting in pitch or yaw.
			target.transform.eulerAngles = new Vector3 (0f, 0f, target.transform.eulerAngles.z);
		}

		if (currentUser != null) {

			if (useSensorType == UseSensorType.Value) {
				currentUser.input_Pitch = pitchValue;
				currentUser.input_Roll = rollValue;
				currentUser.input_Yaw = yawValue;

			} else if (useSensorType == UseSensorType.Angle) {
				currentUser.input_Pitch = pitchUpdateAngle;
				currentUser.input_Roll = rollUpdateAngle;
				currentUser.input_Yaw = yawUpdateAngle;
			}
		}

	}

	public void Reset(){
		transform.rotation = GetRotation ();
		isReset = false;
	}

	private IAxisRotation _currentUser;
	private IAxisRotation _temporaryUser;

	private IAxisRotation currentUser{
		get{ 
			// The cast uses Unity's equality, so a destroyed temporary user, or one that is not a
			// UnityEngine.Object, falls back to the permanent user.
			if (_temporaryUser != null && _temporaryUser as UnityEngine.Object != null) {
				return _temporaryUser;
			} else {
				return _currentUser;
			}
		}
	}

	public void SetUser(IAxisRotation iAR, UseSensorType sensorType, bool isTemporary = false){
		// Zeroes the outgoing user's inputs so it does not keep moving on the last values it
		// received.
		if (currentUser != null) {
			currentUser.input_Pitch = 0;
			currentUser.input_Roll = 0;
			currentUser.input_Yaw = 0;
		}

		useSensorType = sensorType;

		if (isTemporary) {
			_temporaryUser = iAR;
		} else {
			_currentUser = iAR;
			// Setting a permanent user also drops any temporary one.
			_temporaryUser = null;
		}

		// The new user's reference is the pose the device holds at the moment of switching.
		Reset ();
	}

	public bool isReset;

	public GameObject target;



	private Vector3 to180(Vector3 vec){
		// Wraps each angle into -180 to 180, so 350 becomes -10; x and y are negated and z is not.
		return new Vector3 (to180 (-vec.x), to180 (-vec.y), to180 (vec.z));
	}

	private float to180(float val){
		return Mathf.DeltaAngle (0, val);

	}

	public bool isAutoRotate;
}
