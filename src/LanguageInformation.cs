/*
 * Describes one selectable language: its id, identifier, flag images and text.
 */
using UnityEngine;

[System.Serializable]
public class LanguageInformation {
	public int id;
	public string identifier;
	public Texture2D flagTexture;
	public Texture2D flagTextureSelected;
	public string text;
}
