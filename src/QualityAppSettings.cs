/// <summary>
/// Declared lowest to highest; implicit values 0 to 3 follow this order.
/// </summary>
public enum QualityAppSettings
{
	POOR,
	FAST,
	AVERAGE,
	HIGH,
	NONE
}
