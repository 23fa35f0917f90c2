/*
 * Fills one achievement row from a localized string split on '$' into title and subtitle. Each
 * part gets an NGUI colour tag that depends on whether the achievement is done, and the done icon
 * is set only on completion.
 */
using System;
using UnityEngine;

public class AchievementElement : MonoBehaviour
{
	public UILabel title;
	public UILabel subTitle;
	private UISprite achIcon;
	
	private void Awake()
	{
	}
	
	public void fillAchievement(string rawText, bool done)
	{
		// rawText must hold a '$' between title and subtitle, or parts[1] throws.
		string[] parts = rawText.Split(new char[]
		{
			'$'
		});
		string colourTag = (!done) ? "[9f8a84]" : "[771C00]";
		this.title.text = colourTag + parts[0] + "[-]";
		colourTag = ((!done) ? "[868686]" : "[000000]");
		this.subTitle.text = colourTag + parts[1] + "[-]";
		if (done)
		{
			// The icon is looked up only for done rows, so pending rows keep whatever sprite the
			// prefab already shows.
			this.achIcon = base.GetComponentInChildren<UISprite>();
			this.achIcon.spriteName = "[TEX]-[GUI]-AchievementIcon";
		}
	}
}
