/// <summary>
/// Two values: ANCHOR is 0 and the default, and STRETCH is 1.
/// </summary>
public enum NGUITweenAnimationType
{
	ANCHOR,
	STRETCH
}
