/// <summary>
/// Five tutorial kinds valued 0 to 4, from THROWER to BIKER.
/// </summary>
public enum TutoType
{
	THROWER,
	SOLDIER,
	NURSE,
	CLEANER,
	BIKER
}
