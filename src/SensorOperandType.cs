/// <summary>
/// Three comparison operands: SUPERIOR is 0, INFERIOR is 1 and EQUALS is 2.
/// </summary>
public enum SensorOperandType
{
	SUPERIOR,
	INFERIOR,
	EQUALS
}
