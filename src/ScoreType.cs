/// <summary>
/// Ten score kinds valued 0 to 9, from ZOMBIE_KILLED to MECANO_KILLED.
/// </summary>
public enum ScoreType
{
	ZOMBIE_KILLED,
	ZOMBIE_DISMEMBERED,
	ZOMBIE_HEADSHOT,
	ZOMBIE_SOLDIER_KILLED,
	ZOMBIE_SOLDIER_DISMEMBER,
	CRATE_LOOT,
	ZOMBIE_THROWER_INTERUPTED,
	NURSE_KILLED,
	BIKER_KILLED,
	MECANO_KILLED
}
