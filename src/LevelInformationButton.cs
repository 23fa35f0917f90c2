/*
 * Fills one button of the level picker from the level's settings and the player's progress,
 * showing the title and star score, a lock or a new badge; activate re-fills the button from the
 * values stored by the last fill.
 */
using UnityEngine;

public class LevelInformationButton : MonoBehaviour
{
	public UILabel levelTitle;
	public UISprite lockedSprite;
	public UISprite newSprite;
	public UISprite starSprite;
	public UILabel scoreLabel;
	
	public UISprite backgroundSprite;
	
	public UILabel soonLabel;
	
	private LevelInformation levelInfo;
	private DataManager dataManager;
	private LocalizationManager localizationManager;
	private PlayerLevelInformation playerLevelInfo;
	private bool hasAccess;
	
	private void Awake() {
		dataManager = DataManager.GetInstance();
		localizationManager = dataManager.getLocalizationManager();
		if(soonLabel != null) {
			soonLabel.text = localizationManager.GetText(soonLabel.text);
		}
	}
	
	private void Start() {
		localizationManager = dataManager.getLocalizationManager();
	}
	
	/// <summary>
	/// The localization manager is fetched here as well, because this method can run before Awake
	/// has set it.
	/// </summary>
	public void fillLevelButtonInfo(LevelInformation info, PlayerLevelInformation playerData, bool hasAccessToLevel)
	{
		if(localizationManager == null) {
			dataManager = DataManager.GetInstance();
			localizationManager = dataManager.getLocalizationManager();
		}

		this.hasAccess = hasAccessToLevel;
		
		
		// isNew uses the access value passed in, before level 0 is forced open below. Level 0
		// passed in without access is therefore open but not marked new.
		bool isNew = this.hasAccess && playerData.levelRoundScores.Length > 0 && playerData.levelRoundScores[0] == 0;
		playerLevelInfo = playerData;
		levelInfo = info;
		
		// first level always accessible
		if(info.levelId == 0) {
			hasAccess = true;
		}
		
		newSprite.gameObject.active = isNew;
		
		if(isNew && soonLabel != null) {
			soonLabel.enabled = false;
		}
		
		if(levelInfo.levelUnlockedTextureName != string.Empty) {
			if(isNew || hasAccess)
			{
				backgroundSprite.spriteName = levelInfo.levelUnlockedTextureName;
			}
		}
		
		if(hasAccess)
		{
			starSprite.gameObject.active = true;
			lockedSprite.gameObject.active = false;
			levelTitle.text = localizationManager.GetText(info.levelName);
			scoreLabel.text = playerData.computeNbStars() + "/60";
		
		}
		else {
			starSprite.gameObject.active = false;
			// Disabled levels show no lock.
			lockedSprite.gameObject.active = !info.isDisabled;
			levelTitle.text = string.Empty;
			scoreLabel.text = string.Empty;
		}
	}
	
	public void activate()
	{
		gameObject.SetActiveRecursively(true);
		// The stored hasAccess already includes the level-0 override.
		fillLevelButtonInfo(levelInfo, playerLevelInfo, hasAccess);
	}
}
