/*
 * Plays the cutscene that DataManager holds, picture by picture, with immediate-mode GUI. Update
 * drives each picture through three phases: a fade-in over fadeStartDuration, a pan over its
 * displayDuration while its captions advance, and a fade-out. The end of the fade-out calls
 * getNextPictureInfo, which loads the next picture or leaves the scene. fadeStartTimer and
 * translationTimer hold -1 while their phase is inactive, so only one phase runs at a time. Escape
 * or the skip button ends the cutscene early.
 */
using System;
using UnityEngine;

public class CutSceneViewer : MonoBehaviour
{
	private CutSceneInformation cutScene;
	public GUISkin customSkin;
	private float alphaToApply;
	private float oldAlpha;
	private float fadeStartTimer = -1f;
	public float fadeStartDuration = 2.5f;
	private Texture currentPictureToDisplay;
	private string currentTextToDisplay;
	private int currentPictureIndex = -1;
	private int currentCaptionIndex;
	/// <summary>
	/// newAlpha is 1 during a fade-in and 0 during a fade-out; checkDisplay reads it to decide what
	/// follows.
	/// </summary>
	private float newAlpha = 1f;
	/// <summary>
	/// Seconds after translationTimer at which the current caption ends; it grows as captions
	/// advance.
	/// </summary>
	private float currentCaptionEndTime;
	private CutSceneDisplayType currentDisplayType;
	public Texture blackPixel;
	private float currentRatio = 1f;
	/// <summary>
	/// Each frame currentRect is lerped from initialRect toward rectToReach.
	/// </summary>
	private Rect currentRect;
	private Rect initialRect;
	private Rect rectToReach;
	private float translationTimer = -1f;
	private float translationDuration;
	private LocalizationManager localizationManager;
	private DataManager dataManager;
	private SplashScreen splashScreen;
	private bool hasSkippedCutScene;

	private void Start()
	{
		this.dataManager = DataManager.GetInstance();
		this.localizationManager = this.dataManager.getLocalizationManager();
		this.cutScene = this.dataManager.getCurrentSceneToWatch();
		this.splashScreen = (UnityEngine.Object.FindObjectOfType(typeof(SplashScreen)) as SplashScreen);
		this.getNextPictureInfo();
	}
	
	private void getNextPictureInfo()
	{
		// currentPictureIndex starts at -1, so the first call shows picture 0.
		if (this.cutScene.cutScenes.Length > this.currentPictureIndex + 1)
		{
			this.currentPictureIndex++;
			this.currentCaptionIndex = 0;
			// The picture's displayDuration sets the length of the pan phase.
			this.translationDuration = this.cutScene.cutScenes[this.currentPictureIndex].displayDuration;
			this.currentPictureToDisplay = this.cutScene.cutScenes[this.currentPictureIndex].picture;
			// A picture without texts shows no caption. Otherwise its first caption and first
			// duration are taken, so textsDuration needs at least as many entries as texts.
			this.currentTextToDisplay = ((this.cutScene.cutScenes[this.currentPictureIndex].texts.Length <= 0) ? string.Empty : this.localizationManager.GetText(this.cutScene.cutScenes[this.currentPictureIndex].texts[this.currentCaptionIndex]));
			this.currentCaptionEndTime = ((this.cutScene.cutScenes[this.currentPictureIndex].texts.Length <= 0) ? 0f : this.cutScene.cutScenes[this.currentPictureIndex].textsDuration[this.currentCaptionIndex]);
			this.currentRatio = this.cutScene.cutScenes[this.currentPictureIndex].pictureRatio;
			this.currentDisplayType = this.cutScene.cutScenes[this.currentPictureIndex].displayType;
			if (this.currentDisplayType == CutSceneDisplayType.HORIZONTAL)
			{
				// HORIZONTAL fills 80% of the screen height and pans until the picture's right
				// edge meets the screen's. E.g. a 1000-pixel-high screen with ratio 2 gives a
				// 1600-wide rect moving from x 0 to Screen.width - 1600.
				this.initialRect = new Rect(0f, Screen.height * 0.1f, Screen.height * 0.8f * this.currentRatio, Screen.height * 0.8f);
				this.rectToReach = new Rect(-this.initialRect.width + Screen.width, this.initialRect.y, this.initialRect.width, this.initialRect.height);
			}
			else if (this.currentDisplayType == CutSceneDisplayType.VERTICAL)
			{
				// VERTICAL fills the screen width with height width × ratio, starting with its
				// bottom on the screen's bottom and moving until its top reaches y 0.
				this.initialRect = new Rect(0f, -Screen.width * this.currentRatio + Screen.height, Screen.width, Screen.width * this.currentRatio);
				this.rectToReach = new Rect(0f, 0f, this.initialRect.width, this.initialRect.height);
			}
			else if (this.currentDisplayType == CutSceneDisplayType.APPEARS)
			{
				// APPEARS uses the same full-screen rect for start and target, so the picture
				// stays still and only fades.
				this.initialRect = new Rect(0f, 0f, Screen.width, Screen.height);
				this.rectToReach = new Rect(0f, 0f, Screen.width, Screen.height);
			}
			this.currentRect = this.initialRect;
			this.oldAlpha = 0f;
			this.newAlpha = 1f;
			// This starts the fade-in; the pan starts only when the fade-in ends.
			this.fadeStartTimer = Time.time;
		}
		else if (this.cutScene.cutScenes[0].picture.name == "last_stand")
		{
			UnityEngine.Application.LoadLevel(this.cutScene.sceneToLoad);
		}
		else
		{
			this.splashScreen.StartSplash(this.cutScene.sceneToLoad);
		}
	}
	
	private void Update()
	{
		// Fade phase: e.g. 1.25 s into a 2.5 s fade-in gives t 0.5, so alpha 0.5.
		if (this.fadeStartTimer != -1f && Time.time - this.fadeStartTimer < this.fadeStartDuration)
		{
			float t = (Time.time - this.fadeStartTimer) / this.fadeStartDuration;
			this.alphaToApply = Mathf.Lerp(this.oldAlpha, this.newAlpha, t);
		}
		else if (this.fadeStartTimer != -1f && Time.time - this.fadeStartTimer >= this.fadeStartDuration)
		{
			// The timer is cleared before checkDisplay, which may start a new fade through
			// getNextPictureInfo.
			this.fadeStartTimer = -1f;
			this.checkDisplay();
		}
		if (this.translationTimer != -1f && Time.time - this.translationTimer < this.translationDuration)
		{
			float t2 = (Time.time - this.translationTimer) / this.translationDuration;
			this.currentRect.x = Mathf.Lerp(this.initialRect.x, this.rectToReach.x, t2);
			this.currentRect.y = Mathf.Lerp(this.initialRect.y, this.rectToReach.y, t2);
			if (this.currentDisplayType == CutSceneDisplayType.APPEARS)
			{
				this.currentRect.width = Mathf.Lerp(this.initialRect.width, this.rectToReach.width, t2);
				this.currentRect.height = Mathf.Lerp(this.initialRect.height, this.rectToReach.height, t2);
			}
			// At most one caption advances per frame, once its cumulative end time has passed and
			// another caption remains. E.g. durations 2 and 3 switch to the second caption 2 s
			// into the pan. The last caption stays until the picture changes.
			if (Time.time >= this.translationTimer + this.currentCaptionEndTime && this.cutScene.cutScenes[this.currentPictureIndex].texts.Length > this.currentCaptionIndex + 1)
			{
				this.currentCaptionIndex++;
				this.currentCaptionEndTime += this.cutScene.cutScenes[this.currentPictureIndex].textsDuration[this.currentCaptionIndex];
				this.currentTextToDisplay = this.localizationManager.GetText(this.cutScene.cutScenes[this.currentPictureIndex].texts[this.currentCaptionIndex]);
			}
		}
		else if (this.translationTimer != -1f && Time.time - this.translationTimer >= this.translationDuration)
		{
			// The pan is done, so the fade-out starts; its end loads the next picture.
			this.translationTimer = -1f;
			this.fadeStartTimer = Time.time;
			this.oldAlpha = 1f;
			this.newAlpha = 0f;
		}
	}
	
	private void checkDisplay()
	{
		if (this.newAlpha == 0f)
		{
			this.getNextPictureInfo();
		}
		else if (this.newAlpha == 1f)
		{
			this.translationTimer = Time.time;
		}
	}
	
	private void skipCutScene()
	{
		// Set so that later clicks on the skip button do nothing.
		this.hasSkippedCutScene = true;
		if (this.cutScene.cutScenes[0].picture.name == "last_stand")
		{
			UnityEngine.Application.LoadLevel(this.cutScene.sceneToLoad);
		}
		else
		{
			this.splashScreen.StartSplash(this.cutScene.sceneToLoad);
		}
	}
	
	private void OnGUI()
	{
		Event current = Event.current;
		// Escape is checked before the picture test, so it skips even when no picture is shown.
		if (current.isKey && current.type == EventType.KeyUp && current.keyCode == KeyCode.Escape)
		{
			this.skipCutScene();
		}
		// Nothing is drawn while no picture is set, which also hides the skip button.
		if (this.currentPictureToDisplay)
		{
			GUI.skin = this.customSkin;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.alphaToApply);
			if (this.currentDisplayType == CutSceneDisplayType.APPEARS)
			{
				// APPEARS pictures sit on a black full-screen backdrop that fades with them.
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), this.blackPixel);
			}
			GUI.DrawTexture(this.currentRect, this.currentPictureToDisplay);
			// The letterbox stripes are drawn at full opacity, between the faded picture and the
			// faded caption.
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
			GUI.Box(new Rect(0f, 0f, Screen.width, Screen.height * 0.1f), string.Empty, "blackStripes");
			GUI.Box(new Rect(0f, Screen.height * 0.9f, Screen.width, Screen.height * 0.1f), string.Empty, "blackStripes");
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.alphaToApply);
			if (this.currentTextToDisplay != string.Empty)
			{
				GUI.Label(new Rect((Screen.width - Screen.width * 0.8f) / 2f, Screen.height * 0.915f, Screen.width * 0.8f, Screen.height * 0.1f), this.currentTextToDisplay, "cutSceneText");
			}
			// The skip button is a square whose side is 10% of screen height, placed at 90% across
			// and 90% down.
			if (GUI.Button(new Rect(Screen.width * 0.9f, Screen.height * 0.9f, Screen.height * 0.1f, Screen.height * 0.1f), string.Empty, "skipButton") && !this.hasSkippedCutScene)
			{
				this.skipCutScene();
			}
		}
	}
}
