/// <summary>
/// Where the level picker and shop came from, so Back knows where to go. NONE is 0, the state a
/// fresh screen starts in.
/// </summary>
public enum MenuHistoryState
{
	NONE,
	LEVELS,
	ACHIEVEMENTS,
	SHOP,
	INVENTORY
}
