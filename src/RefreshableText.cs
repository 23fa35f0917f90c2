/*
 * Shows the localized text for textId in label once at start and again whenever refreshText is
 * called; a null label is skipped.
 */
using UnityEngine;

public class RefreshableText : MonoBehaviour {
	DataManager dataManager;
	public UILabel label;
	public string textId;
	LocalizationManager localizationManager;

	void Start () {
		dataManager = DataManager.GetInstance ();
		localizationManager = dataManager.getLocalizationManager ();
		refreshText ();
	}

	public void refreshText(){
		if(label != null){
			label.text = localizationManager.GetText(textId);
		}
	}
}
