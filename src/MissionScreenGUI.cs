/*
 * Shows the mission briefing: Awake localises the title, gives each objective a star if the save
 * records it completed or a failed star if not, and fills each label from the sensor type and
 * target value. A click fades every child TweenColor out, clears isDisplayed after 1 s and
 * destroys the object 0.2 s later.
 */
using UnityEngine;
using System.Collections;

public class MissionScreenGUI : MonoBehaviour {
	
	private DataManager dataManager;
	private LocalizationManager localizationManager;
	private SensorManager sensorManager;
	
	private SensorInformation[] staticSensorInformation;
	
	public UISprite[] stars;
	public UISprite[] failedStars;
	
	public UILabel[] objectivesLabels;
	public UILabel missionTitle;
	
	private TweenColor[] tweens;
	
	public GameObject fakeButton;
	
	public bool isDisplayed=true;
	
	void  Awake (){
		dataManager=DataManager.GetInstance();
		localizationManager=dataManager.getLocalizationManager();
		sensorManager=SensorManager.GetInstance();
		
		// The label's editor text serves as the localisation key.
		missionTitle.text=localizationManager.GetText(missionTitle.text);
		
		staticSensorInformation=sensorManager.getStaticSensorData();
		// stars, failedStars and objectivesLabels need at least one entry per sensor, paired by
		// index i.
		for(int i=0;i<staticSensorInformation.Length;i++)
		{
			// show earned stars, or failed stars for objectives not completed
			failedStars[i].gameObject.active=false;
			if(!sensorManager.isObjectiveCompletedInSaveData(staticSensorInformation[i].id))
			{
				stars[i].gameObject.active=false;
				failedStars[i].gameObject.active=true;
			}
			else
			{
				stars[i].gameObject.active=true;
			}
		}
		// fill objective labels
		for(int i=0;i<staticSensorInformation.Length;i++)
		{
			objectivesLabels[i].text=
				localizationManager.GetText("[SENSOR]"+staticSensorInformation[i].type.ToString(),""+staticSensorInformation[i].value
			);
		}
		
		tweens=GetComponentsInChildren<TweenColor>();
		isDisplayed=true;
	}
	
	void clickToDisappear(){
		StartCoroutine("GuiDisappear");
	}
	IEnumerator GuiDisappear(){
		// tweens
		foreach(TweenColor tween in tweens)
		{			
			tween.Play(false);
		}
		yield return new WaitForSeconds(1.0f);
		isDisplayed=false;
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
	}
}
