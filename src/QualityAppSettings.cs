/// <summary>
/// POOR to HIGH are declared lowest to highest (0 to 3); NONE comes last.
/// </summary>
public enum QualityAppSettings
{
	POOR,
	FAST,
	AVERAGE,
	HIGH,
	NONE
}
