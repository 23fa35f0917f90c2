/// <summary>
/// NONE is 0 and is the default value, followed by SIMPLE, DOUBLE and TRIPLE.
/// </summary>
public enum MoneyType
{
	NONE,
	SIMPLE,
	DOUBLE,
	TRIPLE
}
