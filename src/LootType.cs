/// <summary>
/// What a loot crate holds: a weapon or armour.
/// </summary>
public enum LootType
{
	WEAPON,
	ARMOR
}
