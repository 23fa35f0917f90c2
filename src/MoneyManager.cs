/*
 * Manages the coin-pack window: Awake fills the title and one price label per pack from the
 * config's money shop info, each enable clears the info title, and enableLoadingUI and
 * DidSucceedBuying toggle the loading overlay and refresh or hide the window.
 */
using UnityEngine;

public class MoneyManager : MonoBehaviour {
	
	private DataManager dataManager;
	private LocalizationManager localizationManager;
	private GameDesignConfigManager configManager;
	
	public UILabel titleLabel;
	public UILabel infoTitleLabel;
	public UILabel[] pricesLabels;
	
	private MoneyShopInfo[] shopInfo;
	
	private InAppManager inAppManager;
	
	public InventoryGUIManager inventoryGUI;
	
	public GameObject loadingUI;
	
	// Use this for initialization
	void Awake () {
		dataManager=DataManager.GetInstance();
		configManager=dataManager.getConfigManager();
		inAppManager=dataManager.getInAppManager();
		localizationManager=dataManager.getLocalizationManager();
		
		shopInfo=configManager.getMoneyStaticInfo();
		
		titleLabel.text=localizationManager.GetText("[MONEY-MAKER]");
		
		// Label i shows pack i's goldValue followed by "$", so the config must list at least as
		// many packs as there are labels.
		for(int i=0;i<pricesLabels.Length;i++)
		{
			pricesLabels[i].text=""+shopInfo[i].goldValue+"$";
		}
	}
	
	void OnEnable () {
		infoTitleLabel.text="";
	}
	
	// hide window
	void HideWindow(){
		gameObject.SetActiveRecursively(false);
	}
	
	// Loading
	public void enableLoadingUI(bool b){
		loadingUI.SetActiveRecursively(b);
		inventoryGUI.refreshCurrentMoney();
	}
	public void DidSucceedBuying(){
		loadingUI.SetActiveRecursively(false);
		HideWindow();
	}
	
	// Coins pack button
	void PurchaseCoinsPack(GameObject sender){
		// intParam is the pack index; indexes past the end are ignored.
		ButtonMessageParameters param=sender.GetComponent<ButtonMessageParameters>();
		if(param.intParam<shopInfo.Length)
		{
			MoneyShopInfo info=shopInfo[param.intParam];
			if(info!=null)
			{
				inventoryGUI.refreshCurrentMoney();
			}
		}
	}
	
	// Change info window
	void SetDialogTitle(string title){
		infoTitleLabel.text=localizationManager.GetText(title);
	}
}
