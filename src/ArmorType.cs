/// <summary>
/// 0 is "no armour", read under three names; the shop armours are numbered from 1, so shop entry
/// i holds type i + 1 (see DataManager.loadEquipmentStatus).
/// </summary>
public enum ArmorType
{
	NONE = 0,
	None = 0,
	NO_ARMOR = 0,
	SAND = 1,
	WOOD,
	STEEL,
	WASHING_MACHINE
}
