using UnityEngine;
using System.Collections;

public class SettingsManager : MonoBehaviour {
	public GameObject[] languageButtons;
	
	private SplashScreen splashScreen;
	private DataManager dataManager;
	private LocalizationManager localizationManager;

	/// <summary>
	/// the current joystick used in game
	/// </summary>
	public EasyJoystick currentJoystick;

	public UILabel settingsTitle;

	public UILabel settingTextEntry;

	public Color normalButtonTextColor = Color.white;

	public Color hoverButtonTextColor;

	//Buttons
	
	public GameObject modeButton;
	public GameObject qualityButton;
	public GameObject soundButton;
	public GameObject aboutButton;
	
	private GameObject currentSelectedButton;
	//default current option value is
	//non relevant
	private int currentSelectedOption= -1;
	private string currentTextEntry=string.Empty;
	
	private bool flagsAnimDisabled=false;
	private GameObject newLangButton;
	
	//be carefull with change quality method.
	//please be sure not to override preferences saved
	private bool canBeActivated=true;
	
	private bool alreadyChangedLang=false;
	
	// Use this for initialization
	void Awake () {
	
		splashScreen = (SplashScreen)FindObjectOfType(typeof(SplashScreen));
		dataManager = DataManager.GetInstance();
		localizationManager = dataManager.getLocalizationManager();
		
        if(dataManager.PremiumVersion && aboutButton != null && soundButton!= null)
        {
            aboutButton.SetActive(false);
        }
	}
	
	public void quitGame()
	{
		Application.Quit();
	}
	// Use this for initialization
	void Start()
	{
		loadlanguage(dataManager.getCurrentLang());
	}
	
	public void Enables()
	{
		//Don't change current order otherwise the change of
		//language will not work
		if(modeButton != null)
		{
			// The mode sprite is set before the StandAlone check below, which may hide the button.
			modeButton.GetComponentInChildren<UISprite>().spriteName = dataManager.isPadEnabled() ? "[TEX]-[GUI]-TouchMode" : "[TEX]-[GUI]-GyroscopeMode";
		}
		
        if(aboutButton!=null && dataManager.PremiumVersion)
    	{
    		aboutButton.SetActive(false);
    	}
		
		if(modeButton != null && dataManager.StandAloneVersion)
		{
			modeButton.SetActive(false);
		}
		
		if(settingsTitle!=null)
		{
			settingsTitle.text=localizationManager.GetText("[SETTINGS]");
		}
		if(modeButton!=null)
		{
			//Text only if not StandAlone version
			if(!dataManager.StandAloneVersion)
			{
				modeButton.GetComponentInChildren<UILabel>().text=localizationManager.GetText("[MODE]");
			}
		}
		if(soundButton!=null)
		{
			soundButton.GetComponentInChildren<UILabel>().text=localizationManager.GetText("[SOUND]");
		}
		if(qualityButton!=null)
		{
			qualityButton.GetComponentInChildren<UILabel>().text=localizationManager.GetText("[QUALITY]");
		}
		if(aboutButton!=null && !dataManager.PremiumVersion)
		{
			aboutButton.GetComponentInChildren<UILabel>().text=localizationManager.GetText("[ABOUT]");
		}
		
		
		
		if(qualityButton!=null)
		{
			QualityAppSettings currentQualitySettings=dataManager.getCurrentQualitySettings();
			if(currentQualitySettings==QualityAppSettings.FAST || currentQualitySettings==QualityAppSettings.NONE)
			{
				qualityButton.GetComponentInChildren<UISprite>().spriteName="[TEX]-[GUI]-GraphismSD";
			}
			else if(currentQualitySettings==QualityAppSettings.AVERAGE)
			{
				qualityButton.GetComponentInChildren<UISprite>().spriteName="[TEX]-[GUI]-GraphismMD";
			}
			else if(currentQualitySettings==QualityAppSettings.HIGH)
			{
				qualityButton.GetComponentInChildren<UISprite>().spriteName="[TEX]-[GUI]-GraphismHD";
			}
		}
		if(soundButton!=null)
		{
			soundButton.GetComponentInChildren<UISprite>().spriteName= dataManager.isSoundOn() ? "[TEX]-[GUI]-SoundOn" : "[TEX]-[GUI]-SoundOff";
		}
		
		// Re-reads the last help-text key so it follows a language change. Nothing is shown until
		// an option has been selected.
		if(!string.IsNullOrEmpty(currentTextEntry))
		{
			settingTextEntry.text=localizationManager.GetText(currentTextEntry);
		}
	}

	
	void SelectSettingsOption(GameObject sender)
	{
		ButtonMessageParameters parameters=sender.GetComponent<ButtonMessageParameters>();
		
		// Senders without ButtonMessageParameters are ignored.
		if(parameters!=null)
		{
			selectButton(sender,parameters);
		}
	}
	
	private void selectButton(GameObject sender,ButtonMessageParameters parameters)
	{	
		// While the two-second quality lock is running, a quality press returns here before the
		// highlight or help text changes, so the previously selected button keeps its
		// highlight.
		if(parameters.intParam==1 && !canBeActivated)
		{
			return;
		}
		
		if(currentSelectedButton!=null)
		{	
			//We re established the current color
			currentSelectedButton.GetComponentInChildren<UILabel>().color=normalButtonTextColor;
			
			//Reset new selected state to the button affected
			parameters.selected=false;
		}
				
		currentSelectedOption=parameters.intParam;
			
		currentSelectedButton=sender;
		
		string settingTextEntrySuffix=string.Empty;
		
		//Basic settigns
		switch(parameters.intParam)
		{
			case 0:
				enablePad();
				// Pad enabled maps to suffix "B" and disabled to "A". For sound, on is "A" and off
				// is "B".
				settingTextEntrySuffix= dataManager.isPadEnabled() ? "B":"A";
				modeButton.GetComponentInChildren<UISprite>().spriteName=dataManager.isPadEnabled() ? "[TEX]-[GUI]-TouchMode" : "[TEX]-[GUI]-GyroscopeMode";
				break;
			case 1:
				changeQuality();
				// NONE matches no branch here, so its sprite and suffix stay unchanged. In
				// Enables, NONE shows the SD sprite.
				QualityAppSettings currentQualitySettings=dataManager.getCurrentQualitySettings();

				if(currentQualitySettings==QualityAppSettings.FAST)
				{
					settingTextEntrySuffix="C";
					qualityButton.GetComponentInChildren<UISprite>().spriteName="[TEX]-[GUI]-GraphismSD";
				}
				else if(currentQualitySettings==QualityAppSettings.AVERAGE)
				{
					settingTextEntrySuffix="B";
					qualityButton.GetComponentInChildren<UISprite>().spriteName="[TEX]-[GUI]-GraphismMD";
				}
				else if(currentQualitySettings==QualityAppSettings.HIGH)
				{
					qualityButton.GetComponentInChildren<UISprite>().spriteName="[TEX]-[GUI]-GraphismHD";
					settingTextEntrySuffix="A";
				}
				break;
			case 2:
				enableSound();
				settingTextEntrySuffix= dataManager.isSoundOn() ? "A":"B";
				soundButton.GetComponentInChildren<UISprite>().spriteName=dataManager.isSoundOn() ? "[TEX]-[GUI]-SoundOn" : "[TEX]-[GUI]-SoundOff";
				break;
			case 3:	
				goToSelroVoSite();
			break;
			default:
			break;
		}

		// A negative intParam clears the help text instead of building a key.
		if(currentSelectedOption>=0)
		{
			// The help-text key is built from the option index and a letter suffix, for example
			// option 1 at HIGH quality gives "[SETTING_ENTRY_1_A]". Options that set no suffix,
			// such as 3, give a key ending in "_]".
			currentTextEntry="[SETTING_ENTRY_"+currentSelectedOption+"_"+settingTextEntrySuffix+"]";
			settingTextEntry.text=localizationManager.GetText(currentTextEntry);
		}
		else
		{
			settingTextEntry.text=string.Empty;
		}
		
		//Set new state to the button affected
		parameters.selected=true;
				
		//Change new current color according to the selected state
		currentSelectedButton.GetComponentInChildren<UILabel>().color=parameters.selected ? hoverButtonTextColor : normalButtonTextColor;
	}
	
/*LANGUAGE SETTINGS*/
	public void onChangeLanguage()
	{
		//We remove the moving effect if already changed
		if(alreadyChangedLang && !flagsAnimDisabled)
		{
			//Remove effect of opacity on all flags
			flagsAnimDisabled=true;
			foreach(GameObject language in languageButtons)
			{
				// Start already sets alreadyChangedLang, so the first call here removes the flag
				// tweens. Later calls skip this because flagsAnimDisabled is set.
				Destroy(language.GetComponent<NGUITweenAnimation>());
			}
		}
		
		LanguageInformation selectedLanguage=dataManager.OnChangeLanguage();
		loadlanguage(selectedLanguage);
	}

	private void loadlanguage(LanguageInformation lang)
	{
		
		foreach(GameObject language in languageButtons)
		{
			if(language.GetComponent<ButtonMessageParameters>()!=null)
			{
				if(lang.identifier==language.GetComponent<ButtonMessageParameters>().stringParam)
				{
					// newLangButton is never cleared. If no flag matches, the flag matched on an
					// earlier call is shown again.
					newLangButton=language;
				}
				else
				{
					language.SetActiveRecursively(false);
				}
			}
		}
		if(newLangButton!=null)
		{
			newLangButton.SetActiveRecursively(true);
		}
		
		//We display the Settings text with the new language
		if(settingsTitle!=null)
		{
			settingsTitle.text=localizationManager.GetText("[SETTINGS]");
		}
		
		//Flag that tell us the current language has been changed
		if(!alreadyChangedLang)
		{
			alreadyChangedLang=true;
		}
	}
	
	/// <summary>
	/// Triggered from flag change language tween component
	/// </summary>
	public void enableFlags()
	{
		loadlanguage(dataManager.getCurrentLang());
	}

/*END OF LANGUAGES SETTINGS*/
	
/*FUNCTIONAL SETTINGS*/
	private void changeQuality()
	{
		dataManager.changeQuality();
		// The coroutine is started by name, so it can be stopped with StopCoroutine("WaitAFew").
		StartCoroutine("WaitAFew");
	}
	
	IEnumerator WaitAFew()
	{
		// Blocks further quality presses for two seconds after each change.
		canBeActivated=false;
		yield return new WaitForSeconds(2);
		canBeActivated=true;
	}
	
	private void enablePad()
	{
		dataManager.enablePad();
		
		if(currentJoystick!=null)
		{
			// Keeps the in-game joystick's enabled state in step with the saved pad setting.
			currentJoystick.enable =dataManager.isPadEnabled();
		}
	}
	
	//credits are always display
	//at start of the application
	private void goToCredits()
	{
		// Clears the flag before the splash starts, so the credits run without the commercial.
		dataManager.displayCommercialWithCredits=false;
		Time.timeScale=1;
		splashScreen.StartSplash("Credits");
	}
	
	private void goToSelroVoSite()
	{
		Application.OpenURL("http://www.gamestudio.example");
	}
	
	private void enableSound()
	{
		dataManager.setSoundOn();
	}
	
	/// <summary>
	/// Closes the settings
	/// accessed from the Hide Settings button
	/// </summary>
	private void closeSettings()
	{
		gameObject.SetActiveRecursively(false);
		
		// Looked up after this screen is hidden. Its fakeButton is hidden only when a
		// MissionScreenGUI exists.
		MissionScreenGUI missionScreenGUI=(MissionScreenGUI)FindObjectOfType(typeof(MissionScreenGUI));

		//Hide Blocking MissionScreenGUI object is exists
		if(missionScreenGUI!=null)
		{	
			missionScreenGUI.fakeButton.SetActiveRecursively(false);	
		}
	}
/*END OF FUNCTIONAL SETTINGS*/
}
