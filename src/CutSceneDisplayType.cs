/// <summary>
/// How a cut scene picture moves: panned sideways, panned down, or shown full screen.
/// </summary>
public enum CutSceneDisplayType
{
	HORIZONTAL,
	VERTICAL,
	APPEARS
}
