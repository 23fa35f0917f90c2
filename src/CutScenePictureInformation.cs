/*
 * Serializable settings for one cutscene picture; texts and textsDuration are read as parallel
 * arrays, one duration per caption.
 */
using System;
using UnityEngine;

[Serializable()]
public class CutScenePictureInformation
{
	public Texture picture;
	public float displayDuration;
	public string[] texts;
	public float[] textsDuration;
	public CutSceneDisplayType displayType;
	public float pictureRatio = 1f;
}
