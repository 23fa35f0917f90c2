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
		// rawText must hold a '$' between title and subtitle, or array[1] throws.
		string[] array = rawText.Split(new char[]
		{
			'$'
		});
		// Done entries get the darker, strong colours; the [-] closes the NGUI colour tag.
		string text = (!done) ? "[9f8a84]" : "[771C00]";
		this.title.text = text + array[0] + "[-]";
		text = ((!done) ? "[868686]" : "[000000]");
		this.subTitle.text = text + array[1] + "[-]";
		if (done)
		{
			this.achIcon = base.GetComponentInChildren<UISprite>();
			this.achIcon.spriteName = "[TEX]-[GUI]-AchievementIcon";
		}
	}
}
