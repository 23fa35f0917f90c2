/// <summary>
/// NONE is 0, so an unset WeaponType field reads as NONE.
/// </summary>
public enum WeaponType
{
	NONE,
	SHOTGUN,
	UZI,
	GRENADE,
	MINIGUN
}
