/*
 * Shows one of five tutorial panels on request and hides it again on click. Awake localizes each
 * panel's labels and deactivates all five. activateTuto shows one panel and keeps its tween,
 * clickToDisappear plays that tween in reverse, and onTweenComplete deactivates the panel only
 * after that reverse run.
 */
using UnityEngine;

public class TutoManager : MonoBehaviour 
{
	// Tutorials
	public GameObject soldierTuto;
	public GameObject nurseTuto;
	public GameObject throwTuto;
	public GameObject cleanerTuto;
	public GameObject bikerTuto;
	
	// Datamanager
	private DataManager dataManager;
	private LocalizationManager localizationManager;
	
	// Fwd or Bkwd
	private NGUITweenAnimation currentTween;
	private bool fwd;
	/// <summary>
	/// True from activateTuto until the reverse tween completes; IsDisplayed reads it.
	/// </summary>
	private bool displayed;
	
	void Awake () {
		dataManager = DataManager.GetInstance();
		this.localizationManager = dataManager.getLocalizationManager();

		// Each label's current text is used as the localization key and is replaced by the
		// translated text.
		foreach(UILabel label in soldierTuto.GetComponentsInChildren<UILabel>()) {
			label.text = this.localizationManager.GetText (label.text);
		}
		foreach(UILabel label in nurseTuto.GetComponentsInChildren<UILabel>()) {
			label.text = this.localizationManager.GetText (label.text);
		}	
		foreach(UILabel label in throwTuto.GetComponentsInChildren<UILabel>()) {
			label.text = this.localizationManager.GetText (label.text);
		}			foreach(UILabel label in cleanerTuto.GetComponentsInChildren<UILabel>()) {
			label.text = this.localizationManager.GetText (label.text);
		}
		foreach(UILabel label in bikerTuto.GetComponentsInChildren<UILabel>()) {
			label.text = this.localizationManager.GetText (label.text);
		}

		soldierTuto.SetActiveRecursively(false);
		nurseTuto.SetActiveRecursively(false);
		throwTuto.SetActiveRecursively(false);
		cleanerTuto.SetActiveRecursively(false);
		bikerTuto.SetActiveRecursively(false);
	}
	
	public void activateTuto(TutoType tutoType) {
		fwd = true;
		displayed = true;
		
		switch(tutoType) {
		case TutoType.THROWER:
			this.throwTuto.SetActiveRecursively(true);
			// Puts the panel's first child sprite back at x 0.1 each time the panel is shown.
			UISprite spr = this.throwTuto.GetComponentInChildren<UISprite>();
			spr.transform.localPosition = new Vector3(0.1f, 0.0f, 0.0f);
			// currentTween must be set before clickToDisappear is called; a type not listed in the
			// switch leaves it as it was.
			currentTween = this.throwTuto.GetComponent<NGUITweenAnimation>();
			break;
		
		case TutoType.SOLDIER:
			this.soldierTuto.SetActiveRecursively(true);
			spr = this.soldierTuto.GetComponentInChildren<UISprite>();
			spr.transform.localPosition = new Vector3(0.1f, 0.0f, 0.0f);
			currentTween = this.soldierTuto.GetComponent<NGUITweenAnimation>();
			break;
			
		case TutoType.NURSE:
			this.nurseTuto.SetActiveRecursively(true);
			spr = this.nurseTuto.GetComponentInChildren<UISprite>();
			spr.transform.localPosition = new Vector3(0.1f, 0.0f, 0.0f);
			currentTween = this.nurseTuto.GetComponent<NGUITweenAnimation>();
			break;
			
		case TutoType.CLEANER:
			this.cleanerTuto.SetActiveRecursively(true);
			spr = this.cleanerTuto.GetComponentInChildren<UISprite>();
			spr.transform.localPosition = new Vector3(0.1f, 0.0f, 0.0f);
			currentTween = this.cleanerTuto.GetComponent<NGUITweenAnimation>();
			break;
		
		case TutoType.BIKER:
			this.bikerTuto.SetActiveRecursively(true);
			spr = this.bikerTuto.GetComponentInChildren<UISprite>();
			spr.transform.localPosition = new Vector3(0.1f, 0.0f, 0.0f);
			currentTween = this.bikerTuto.GetComponent<NGUITweenAnimation>();
			break;
		}
	}

	/// <summary>
	/// play(false) runs the tween backwards, and clearing fwd tells onTweenComplete to deactivate
	/// the panel when it finishes.
	/// </summary>
	private void clickToDisappear() {
		currentTween.play (false);
		fwd = false;
	}

	/// <summary>
	/// A completed forward run leaves the panel shown; only a completed reverse run hides it.
	/// </summary>
	private void onTweenComplete() {
		if(fwd == false) {
			currentTween.gameObject.SetActiveRecursively(false);
			displayed = false;
		}
	}

	public bool IsDisplayed() {
		return displayed;
	}
}
