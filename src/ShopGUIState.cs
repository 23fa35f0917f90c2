/// <summary>
/// NONE is 0 and the default, followed by GUNS, ARMORS and MONEY.
/// </summary>
public enum ShopGUIState
{
	NONE,
	GUNS,
	ARMORS,
	MONEY
}
