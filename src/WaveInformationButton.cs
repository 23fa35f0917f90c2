/*
 * Sets up one wave's button on a level screen from the player's saved scores and stars. It decides
 * whether the wave is locked, whether it is marked new, and how many stars it shows.
 */
using UnityEngine;

public class WaveInformationButton : MonoBehaviour {
	public UISprite clearedSprite;
	public UISprite lockedSprite;
	public UISprite selectedSprite;
	public UISprite[] stars;
	
	public string unclearedSpriteName;
	
	private UILabel waveLabel;
	
	public UISprite newSprite;
	public int waveId;
	
	private LevelInformation levelInfo;
	private PlayerLevelInformation playerLevelInfo;
	
	public bool hasAccess;
	
	private UIButtonSound buttonSound;
	
	void Start()
	{
		waveLabel = GetComponentInChildren<UILabel>();
		if(waveLabel != null)
		{
			// Waves are shown counting from 1.
			waveLabel.text = "" + (waveId+1);
		}
	}
	
	/// <summary>
	/// Shows or hides the selection highlight; locked waves never show it.
	/// </summary>
	public void choose(bool b)
	{
		if(hasAccess)
		{
			selectedSprite.gameObject.SetActive(b);
		}
	}
	
	/// <summary>
	/// waveId must be a valid index into both levelRoundStars and levelRoundScores.
	/// </summary>
	public void fillWaveButtonInformation(int currentLevelId, PlayerLevelInformation currentLevelInfo, AudioClip goSound)
	{
		clearedSprite.gameObject.SetActive(false);
		
		buttonSound = GetComponent<UIButtonSound>();
		selectedSprite.gameObject.SetActive(false);
		
		hasAccess = false;
		
		bool waveAlreadyDone = false;
		int starsNumber = 0;
		
		starsNumber = currentLevelInfo.levelRoundStars[waveId];
		waveAlreadyDone = currentLevelInfo.levelRoundScores[waveId] > 0;
		
		// A wave counts as new when the previous wave has a score and this one does not yet.
		bool isNewlyUnlocked = (waveId > 0)
			&& currentLevelInfo.levelRoundScores[waveId-1] > 0
				&& (currentLevelInfo.levelRoundScores[waveId] == 0);
		
		newSprite.enabled = isNewlyUnlocked;
		
		if(waveId == 0)
		{
			hasAccess = true;
		}
		else
		{
			// A wave opens once the wave before it has a score above 0; wave 0 is always open.
			hasAccess = (currentLevelInfo.levelRoundScores[waveId-1] > 0);
		}
		
		if(!hasAccess)
		{
			clearedSprite.gameObject.SetActive(false);
			selectedSprite.gameObject.SetActive(false);
			
			lockedSprite.gameObject.SetActive(true);
			
			foreach(UISprite sprite in stars)
			{
				sprite.gameObject.SetActive(false);
			}
		}
		else
		{
			buttonSound.audioClip = goSound;
			
			lockedSprite.gameObject.SetActive(false);
			// A wave played with no stars shows every star as uncleared.
			if(waveAlreadyDone && starsNumber == 0)
			{
				foreach(UISprite sprite in stars)
				{
					sprite.gameObject.SetActive(true);
					sprite.spriteName = unclearedSpriteName;
				}
			}
			else if(waveAlreadyDone && starsNumber > 0)
			{
				foreach(UISprite sprite in stars)
				{
					sprite.gameObject.SetActive(true);
				}
				
				// Slots from starsNumber up to 2 use the uncleared sprite, so 1 star leaves
				// stars[1] and stars[2] uncleared; with 3 stars the cleared sprite shows instead.
				if(starsNumber < 3)
				{
					for(int w = starsNumber; w < 3; w++)
					{
						stars[w].gameObject.SetActive(true);
						stars[w].spriteName = unclearedSpriteName;
					}
				}
				else
				{
					clearedSprite.gameObject.SetActive(true);
				}
			}
			else
			{
				// A wave not yet played keeps its stars and cleared mark hidden.
				foreach(UISprite sprite in stars)
				{
					sprite.gameObject.SetActive(false);
				}
				
				clearedSprite.gameObject.SetActive(false);
			}
		}
	}
}
