/// <summary>
/// PRIMARY is 0 and thus the default, so NONE sits last at 2.
/// </summary>
public enum WeaponLevel
{
	PRIMARY,
	SECONDARY,
	NONE
}
