/// <summary>
/// Weapons a crate can hold. LootManager casts the index of the drop weight straight to this enum,
/// so the weights follow this order; it is WeaponType's order without NONE (value + 1 is the
/// WeaponType).
/// </summary>
public enum LootableWeaponType
{
	SHOTGUN,
	UZI,
	GRENADE,
	MINIGUN
}
