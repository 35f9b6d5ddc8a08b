/// <summary>
/// Receives the pitch, roll and yaw inputs that SensorValue pushes each frame to its user.
/// </summary>
public interface IAxisRotation
{
	float input_Pitch { get; set; }
	float input_Roll { get; set; }
	float input_Yaw { get; set; }
}
