/// <summary>
/// Lists six mob kinds, from ZOMBIE at 0 to BIKER at 5.
/// </summary>
public enum MobType
{
	ZOMBIE,
	ZOMBIE_SOLDIER,
	NURSE,
	BOSS,
	MECANO,
	BIKER
}
