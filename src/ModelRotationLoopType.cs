/// <summary>
/// Names the three axes X, Y and Z, valued 0 to 2.
/// </summary>
public enum ModelRotationLoopType
{
	X,
	Y,
	Z
}
