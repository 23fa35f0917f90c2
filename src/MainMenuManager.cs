/*
 * Drives the main menu: Awake counts shop items the player can afford but has not bought and shows
 * that number on a badge, Start asks the content requester for content, and button messages open
 * scenes through the splash screen. Tween completion callbacks keep the background and the two
 * light signs animating.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour {

    // Scene launched when pressing play
    public string sceneToLaunchOnPlay="LevelsPicker";
	
	// settings
	public GameObject settingsGUIIOS;
	public GameObject settingsGUIAndroid;
	
	// find spash screen
	private SplashScreen splashScreen;
	private DataManager dataManager;
	private LocalizationManager localizationManager;
	
	// animation
	public TweenColor backgroundTweenColor;
	public TweenScale backgroundTweenScale;
	public TweenColor motelTweenColor;
	public TweenColor shopTweenColor;
	
	public UILabel newStuffToBuy;
	public TweenScale newStuffScale;
	
	// PlayHaven content
	public PlayHavenContentRequester contentRequester;
	
	/// <summary>
	/// Set on the first Play press so repeated taps start only one splash.
	/// </summary>
	private bool clickedOnPlay=false;
	
	private bool fwdMotel=true;
	private bool fwdShop=true;
	
	void Awake(){
		splashScreen=FindObjectOfType(typeof(SplashScreen)) as SplashScreen;
		dataManager=DataManager.GetInstance();
		localizationManager=dataManager.getLocalizationManager();
		
		// NEW STUFF
		//
		WeaponShopInfo[] weaponShopInfo=dataManager.getConfigManager().weaponShopStaticInfo;
		ArmorShopInfo[] armorShopInfo=dataManager.getConfigManager().barrierShopStaticInfo;
		
		int gold=dataManager.getPlayerDataManager().playerData.currentGold;
		int newItemAvailableToBuy=0;
		for(int i=0;i<weaponShopInfo.Length;i++)
		{
			// check if enough money
			if(weaponShopInfo[i].price<=gold)
			{
				if(!dataManager.getWeaponStatus(weaponShopInfo[i].weaponType).bought)
				{
					newItemAvailableToBuy++;
				}
			}
		}
		for(int i=0;i<armorShopInfo.Length;i++)
		{
			// check if enough money
			if(armorShopInfo[i].price<=gold)
			{
				if(!dataManager.getArmorStatus(armorShopInfo[i].armorType).bought)
				{
					newItemAvailableToBuy++;
				}
			}
		}
		newStuffToBuy.enabled=true;
		newStuffToBuy.text=""+newItemAvailableToBuy;
		if(newItemAvailableToBuy>0)
		{
			newStuffScale.enabled=true;
		}
		else
		{
			newStuffScale.enabled=false;
		}
	}
	
	// Use this for initialization
	void Start () {
		// Query PlayHaven content
		if(contentRequester!=null)
		{
			contentRequester.Request();
		}
	}
	
	void displaySettings(){
		settingsGUIIOS.SetActiveRecursively(true);
		settingsGUIIOS.GetComponent<SettingsManager>().Enables();
	}
	
	// Press Play button
	void playAppTag(){
		if(!clickedOnPlay)
		{
			clickedOnPlay=true;
			splashScreen.StartSplash(sceneToLaunchOnPlay);
		}
	}
	
	// Go to the shop
	void goToShop(){
		splashScreen.StartSplash("Inventory");
	}
	
	/// <summary>
	/// Replaces the finished TweenScale with a new one that settles the background from scale 1.25
	/// to 1 over 0.35 s; the new component is kept in backgroundTweenScale.
	/// </summary>
	void LogoScaleComplete(){
		// remove
		GameObject tweenScaleGO=this.backgroundTweenScale.gameObject;
		Destroy(this.backgroundTweenScale);
		
		backgroundTweenScale=tweenScaleGO.AddComponent<TweenScale>();
		backgroundTweenScale.from=new Vector3(1.25f,1.25f,1.25f);
		backgroundTweenScale.to=new Vector3(1.0f,1.0f,1.0f);
		backgroundTweenScale.delay=0.0f;
		backgroundTweenScale.duration=0.35f;
		backgroundTweenScale.enabled=true;
		backgroundTweenScale.Play(true);
	}
	/// <summary>
	/// Each completion flips the direction, so the color ping-pongs. Random.value above 0.65, about
	/// 35 % of runs, picks a long flicker; Random.Range(0,5) takes int arguments, so that lasts a
	/// whole 0 to 4 seconds, while a short one lasts 0.05 to 0.25 s.
	/// </summary>
	void OnMotelTweenComplete(){
		fwdMotel=!fwdMotel;
		// jitter lights (hardcoded..)
		bool longFlicker=Random.value>0.65f;
		motelTweenColor.duration=longFlicker?Random.Range(0,5):Random.Range(0.05f,0.25f);
		motelTweenColor.Play(fwdMotel);
	}
	/// <summary>
	/// Same flicker rule for the shop sign, with its own direction flag.
	/// </summary>
	void OnShopTweenComplete(){
		fwdShop=!fwdShop;
		// jitter lights (hardcoded..)
		bool longFlicker=Random.value>0.65f;
		shopTweenColor.duration=longFlicker?Random.Range(0,5):Random.Range(0.05f,0.25f);
		shopTweenColor.Play(fwdShop);
	}
}
