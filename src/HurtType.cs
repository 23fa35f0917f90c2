/// <summary>
/// Kind of hit the player took.
/// </summary>
public enum HurtType
{
	HIT
}
