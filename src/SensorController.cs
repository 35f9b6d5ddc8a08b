/*
 * Turns gravity and gyroscope readings into tilt inputs for pitch, roll and yaw. Each frame,
 * Update refreshes the raw values first and then the frame-to-frame rotation deltas. Reset
 * captures the current pose as neutral on the axes that enable it. The public properties scale the
 * raw values by sensitivity and clamp them to -1 to 1. The angle properties return either the gyro
 * rotation rate or, with auto-rotate on, a steady turn while the tilt passes a threshold.
 */
using UnityEngine;
using UnityEngine.UI;

public class SensorController : MonoBehaviour {

	private static SensorController _singleton;

	/// <summary>
	/// Created on first access if no instance exists yet; Reset also claims the slot when it is
	/// still empty.
	/// </summary>
	public static SensorController singleton{
		get{ 
			if (_singleton == null) {
				GameObject singletonObject = new GameObject ("SensorController_Singleton");
				_singleton = singletonObject.AddComponent<SensorController>();
			}
			return _singleton;
		}
	}

	public bool isAutoRotate;

	[HideInInspector]
	public float pitchDefault;
	[HideInInspector]
	public float rollDefault;
	[HideInInspector]
	public float yawDefault;

	public bool enablePitchSetDefault;
	public bool enableRollSetDefault;
	public bool enableYawSetDefault;

	private float _pitchValue;

	public float pitchValue{
		get{
			// Example: a raw 0.29 times a sensitivity of 4 gives 1.16, which is clamped to 1.
			return ToLimitedValue(_pitchValue * pitchSensitivity);
		}
	}

	private float _rollValue;

	/// <summary>
	/// 横軸の回転に使う値
	/// </summary>
	/// <returns>The value.</returns>
	public float rollValue{
		get{
			return ToLimitedValue (_rollValue * rollSensitivity);
		}
	}

	private float _yawValue;

	public float yawValue{
		get{
			return ToLimitedValue (_yawValue * yawSensitivity);
		}
	}

	public float autoRotateSensitivity = 10f;
	public float autoRotateLimited = 20f;

	public float pitchAutoRotStartValue = 0.3f;
	public float rollAutoRotStartValue = 0.3f;
	public float yawAutoRotStartValue = 0.3f;

	public float pitchAngle{
		get{ return GetAngle (pitchAutoRotStartValue, -Input.gyro.rotationRate.x * 2, _pitchValue); }
	}
	public float rollAngle{
		get{ return GetAngle (rollAutoRotStartValue, Input.gyro.rotationRate.z, _rollValue); }
	}
	public float yawAngle{
		get{ return -GetAngle (yawAutoRotStartValue, Input.gyro.rotationRate.y * 2, _yawValue); }
	}



	public float play = 0.01f;

	public float pitchSensitivity = 4f;
	public float rollSensitivity = 4f;
	public float yawSensitivity = 4f;

	[HideInInspector]
	public float pitchRotateDefault;
	[HideInInspector]
	public float rollRotateDefault;
	[HideInInspector]
	public float yawRotateDefault;

	void UpdateValue(){
		_pitchValue = GetSensorValue(enablePitchSetDefault ? pitchDefault : 0f, -Input.gyro.gravity.z);
		_rollValue = GetSensorValue(enableRollSetDefault ? rollDefault : 0f, Input.gyro.gravity.x);
		_yawValue = GetSensorValue(enableYawSetDefault ? yawDefault : 0f, -Input.gyro.attitude.w);
	}

	private Vector3 euler;
	private Vector3 pre;

	private Vector3 current;

	void UpdateAngle(){

		current = SensorHelper.rotation.eulerAngles;
						
		// DeltaAngle gives the shortest signed change, so going from 350 to 10 gives 20, not -340.
		euler.x = Mathf.DeltaAngle (pre.x, current.x);
		
		euler.z = Mathf.DeltaAngle (pre.z, current.z);
						
		euler.y = Mathf.DeltaAngle (pre.y, current.y);
						
		pre = current;
	}




	/// <summary>
	/// Without auto-rotate, or while the tilt stays inside plus or minus the start value, the gyro
	/// rate passes through. Example: with start 0.3, tilt 0.5 and sensitivity 10, the result is 2
	/// times deltaTime, about 0.033 at 60 frames per second.
	/// </summary>
	float GetAngle(float autoRotateStartValue, float eulerAngle, float sensorValue){
		float a = eulerAngle;

		if (isAutoRotate) {
			if (autoRotateStartValue < sensorValue) {
				a = (sensorValue - autoRotateStartValue) * autoRotateSensitivity;
				a *= Time.deltaTime;
			} else if (-autoRotateStartValue > sensorValue) {
				a = (sensorValue + autoRotateStartValue) * autoRotateSensitivity;
				a *= Time.deltaTime;
			}
		}
	
		return a;
	}

	public void Reset(){

		SensorHelper.ActivateRotation ();

		Sensor.Activate (Sensor.Type.Gravity, Sensor.Delay.Game);
		Input.gyro.enabled = true;


		// Captures the neutral pose only after the sensors are enabled, so it reads live values.
		SetDefault ();

		SetDefaultAngle ();

		if (_singleton == null)
			_singleton = this;
	}

	void Start () {
		Reset ();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateValue ();
		UpdateAngle ();
	}

	/// <summary>
	/// Example with play 0.01, reference 0 and reading 0.5: val becomes -0.5, then -0.49 after the
	/// play adjustment, and 0.49 is returned. A reading of 0.015 ends inside the dead band and
	/// gives 0.
	/// </summary>
	float GetSensorValue(float refValue, float sensorValue)	{

		//端末の前から後ろに倒した値を返す
		float val = refValue - sensorValue;
		
		//基準値を遊びの値に応じて調整する
		if (val < 0)
			val += play;
		if (val > 0)
			val -= play;
		
		//返す値に遊びの値で制限をかける
		if (val < play && val > -play)
			val = 0;
		
		//値の修正.便宜の問題
		//端末を前に倒すとvalueがマイナスの値になり、
		//端末を後ろに倒すとvalueがプラスの値になるので、
		//符号を逆転する
		return -val;
	}

	float ToLimitedValue(float val){
		return Mathf.Clamp(val, -1, 1);

	}

	public void SetDefault(){


		// Defaults pass through the same play adjustment as live values, so holding the same pose
		// later gives about zero. Example: a default of 0.49 minus a reading of 0.5 is -0.01,
		// which the play adjustment brings to 0.
		if (enablePitchSetDefault)
			pitchDefault = GetSensorValue (0, -Input.gyro.gravity.z);

		if (enableRollSetDefault)
			rollDefault = GetSensorValue (0, Input.gyro.gravity.x);

		if (enableYawSetDefault)
			yawDefault = GetSensorValue (0, -Input.gyro.attitude.w);
	}


	public void SetDefaultAngle(){

	}


}
