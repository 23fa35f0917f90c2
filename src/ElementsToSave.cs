/// <summary>
/// The settings DataManager can save one at a time.
/// </summary>
public enum ElementsToSave
{
	OPTIONS,
	MUTE,
	LANGUAGE,
	QUALITY,
	PAD
}
