/*
 * Localizes a yes/no confirmation box in Awake and picks its title from three flags, checked in
 * the order quit, restart, confirmBuy. Because quit defaults to true, restart or confirmBuy only
 * take effect once quit is cleared in the inspector. changeTitle lets callers overwrite the title
 * afterwards.
 */
using UnityEngine;

public class ConfirmBoxGUI : MonoBehaviour
{
	private DataManager dataManager;
	private LocalizationManager localizationManager;
	public UILabel yesLabel;
	public UILabel noLabel;
	public UILabel titleLabel;
	public bool restart;
	public bool quit = true;
	public bool confirmBuy;

	private void Awake()
	{
		this.dataManager = DataManager.GetInstance();
		this.localizationManager = this.dataManager.getLocalizationManager();
		
		this.yesLabel.text = this.localizationManager.GetText("[YES]");
		this.noLabel.text = this.localizationManager.GetText("[NO]");
		if (this.quit)
		{
			this.titleLabel.text = this.localizationManager.GetText("[EXIT]");
		}
		else if (this.restart)
		{
			this.titleLabel.text = this.localizationManager.GetText("[RESTART]");
		}
		else if (this.confirmBuy)
		{
			this.titleLabel.text = this.localizationManager.GetText("[BUY]");
		}
	}
	
	public void changeTitle(string title)
	{
		this.titleLabel.text = title;
	}
}
