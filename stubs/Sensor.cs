// Stand-in for the device-sensor plug-in (SensorHelper, Sensor): a device can't be had here, so
// the rotation is the attitude the host sets on Input.gyro.
using UnityEngine;

public static class SensorHelper
{
	public static void ActivateRotation () { }
	public static Quaternion rotation { get { return Input.gyro.attitude; } }
}

public static class Sensor
{
	public enum Type { Gravity }
	public enum Delay { Game }
	public static bool Activate (Type type, Delay delay) { return true; }
}
