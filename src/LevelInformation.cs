/*
 * Describes one level: its scene, unlock texture, disabled flag and design values for each round.
 */
using UnityEngine;

[System.Serializable]
public class LevelInformation {
	public int levelId;
	public string levelName;
	public GDValues[] roundValues;
	public bool isDisabled;
	public string sceneName;

	public string levelUnlockedTextureName;
}
