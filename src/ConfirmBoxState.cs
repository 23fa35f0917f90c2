/// <summary>
/// What the pause menu's confirm box does when confirmed.
/// </summary>
public enum ConfirmBoxState
{
	RETRY,
	BACK_TO_MENU
}
