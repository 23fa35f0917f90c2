/*
 * Populates the achievement screen once, in Awake. Each entry of the AchievementManager's static
 * data is paired with the element at the same index, which receives its localized text and done
 * flag. The share of completed achievements is then shown as a rounded percentage. achievementList
 * must be filled in the inspector with exactly one element per data entry.
 */
using System;
using UnityEngine;

public class AchievementManagerGUI : MonoBehaviour
{
	private AchievementManager achievementManager;
	public AchievementElement[] achievementList;
	private DataManager dataManager;
	private LocalizationManager localizationManager;
	private UIGrid grid;
	public UILabel achievementPercentageLabel;
	
	private void Awake()
	{
		this.dataManager = DataManager.GetInstance();
		this.localizationManager = this.dataManager.getLocalizationManager();
		this.achievementManager = (UnityEngine.Object.FindObjectOfType(typeof(AchievementManager)) as AchievementManager);
		// On a length mismatch no rows are filled, but the percentage below is still computed from
		// the data.
		if (this.achievementManager.achievementsStaticData.Length != this.achievementList.Length)
		{
			Debug.LogError("[ERROR] : achievementList length does not match with achievementsStaticData length");
		}
		else
		{
			for (int i = 0; i < this.achievementManager.achievementsStaticData.Length; i++)
			{
				this.achievementList[i].fillAchievement(this.localizationManager.GetText(this.achievementManager.achievementsStaticData[i].achievementName, string.Empty + this.achievementManager.achievementsStaticData[i].value), this.achievementManager.achievementsStaticData[i].achievementDone);
			}
		}
		float doneFraction = 0f;
		int doneCount = 0;
		for (int j = 0; j < this.achievementManager.achievementsStaticData.Length; j++)
		{
			if (this.achievementManager.achievementsStaticData[j].achievementDone)
			{
				doneCount++;
			}
		}
		// E.g. 7 done out of 20 gives 0.35, which RoundToInt turns into the label "35%".
		doneFraction = (float)doneCount / (float)this.achievementManager.achievementsStaticData.Length;
		this.achievementPercentageLabel.text = Mathf.RoundToInt(doneFraction * 100f) + "%";
	}

	private void Start()
	{
	}
}
