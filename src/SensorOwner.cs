/// <summary>
/// Whom a sensor serves: a round objective (0, the default of round data) or an achievement.
/// </summary>
public enum SensorOwner
{
	MISSION,
	ACHIEVEMENT
}
