/*
 * Handles in-app purchases behind the premium flag: every public method returns at once for
 * premium players. Init must run before the other methods, since it is the only place that sets
 * dataManager and configManager.
 */
using UnityEngine;

public class InAppManager : MonoBehaviour {

	public string androidPublicKey = "YOUR_ANDROID_PUBLIC_KEY";
	private DataManager dataManager;
	private GameDesignConfigManager configManager;
	private bool canMakePayments;
	private MoneyManager moneyManager ;
	
	public void purchaseProduct(string identifier){
		
		if (dataManager.PremiumVersion) return;
		
		moneyManager = FindObjectOfType(typeof(MoneyManager)) as MoneyManager;
		
		
		MoneyShopInfo productInfo = configManager.findInAppInfo(identifier);
		// An identifier with no matching shop entry, or canMakePayments being false, ends the
		// purchase here after a log line.
		if ( productInfo == null || canMakePayments == false){
			Debug.Log("return");
			return ;
		}
		
		 
	}

	public void Init()
	{
		dataManager = DataManager.GetInstance();
		if (dataManager.PremiumVersion) return;
		
		configManager = dataManager.getConfigManager();
		Debug.Log("INIT");
		string[] iosIds = configManager.getIosInAppProducts();
		string[] androidIds = configManager.getAndroidInAppProducts();
		
		
	}
	

	
	public void restoreInAppPurchases(){
		if (dataManager.PremiumVersion) return;
		
		
	}
}
