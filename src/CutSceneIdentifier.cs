/// <summary>
/// One cut scene per level: the level id is cast to this enum, so value i is level i (0 hospital,
/// 1 street, 2 metro, as the level scenes are numbered).
/// </summary>
public enum CutSceneIdentifier
{
	HOSPITAL,
	STREET,
	METRO
}
