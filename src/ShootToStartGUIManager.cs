/*
 * Replaces the label's text at Awake with the localized text whose key is the label's current
 * text.
 */
using UnityEngine;

public class ShootToStartGUIManager : MonoBehaviour {

	public UILabel shootToStartLabel;
	private DataManager dataManager;
	private LocalizationManager localizationManager;

	void Awake(){
		this.dataManager = DataManager.GetInstance ();
		this.localizationManager = this.dataManager.getLocalizationManager ();

		this.shootToStartLabel.text = localizationManager.GetText (this.shootToStartLabel.text);
	}
}
