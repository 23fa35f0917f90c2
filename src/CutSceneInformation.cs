/*
 * Serializable description of a cutscene: its pictures in order, the scene loaded afterwards and
 * an identifier.
 */
using System;

[Serializable()]
public class CutSceneInformation
{
	public CutScenePictureInformation[] cutScenes;
	public string sceneToLoad;
	public CutSceneIdentifier identifier;
}
