/// <summary>
/// Three options, RotationQuaternion, OrientationAndAcceleration and MagneticField, valued 0 to 2.
/// </summary>
public enum RotationFallbackType
{
	RotationQuaternion,
	OrientationAndAcceleration,
	MagneticField
}
