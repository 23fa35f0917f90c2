/// <summary>
/// Four states valued 0 to 3, with RUN first and FRIGHTENED_STOP last.
/// </summary>
public enum NurseState
{
	RUN,
	FRIGHTENED_START,
	FRIGHTENED,
	FRIGHTENED_STOP
}
