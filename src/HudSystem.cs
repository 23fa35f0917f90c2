/*
 * Shows the player's health, armor, ammo, score and current weapon icon, and plays screen effects
 * and pulse animations when the player's status changes. OnNewStatus keeps a private copy of the
 * last status. Each new status is compared with that copy to choose blood, acid or camera-shake
 * effects and which gauge to pulse, and then it replaces the copy. Pulse tweens scale up and call
 * the *Complete callbacks, which play them back toward the scales saved in Start. pauseGame
 * toggles one shared pause state through time scale, cursor, cameras and a reused pause menu.
 */
using UnityEngine;
using System.Collections;

public class HudSystem : MonoBehaviour {

	public UILabel armorPointsLabel;
	public UILabel healthPointsLabel;
	public UILabel ammoLabel;
	public UILabel scoreLabel;

	private TweenScale scoreTweenScale;
	private TweenScale hpTweenScale;
	private TweenScale armorTweenScale;

	public UIButtonMessage reloadButton;

	public TweenScale heartTween;
	public TweenScale armorTween;

	private StatusInfo currentStatusInfo;

	private vp_FPSCamera fpsCamera;
	private vp_FPSCrosshair crosshairs;

	public float onHurtCameraShake = 1;
	public GameObject bloodOnScreenPrefab;
	public GameObject permaBloodOnScreenPrefab;	
	public GameObject acidOnScreenPrefab;

	bool displayed;

	[System.Serializable]
	public class AvailableWeaponsHud{
		public int id;
		public UISprite texture;
	}
	
	public AvailableWeaponsHud[] weapons;


	// pause button
	public GameObject pauseMenuPrefab;
	public UISprite pauseButtonSprite;
	public UIImageButton pauseButton;

	private Vector3 scoreLabelOriginalScale;
	private Vector3 hpLabelOriginalScale;
	private Vector3 armorLabelOriginalScale;
	private Vector3 heartOriginalScale;

	GameObject permaBlood;
	

    public void OnNewStatus(StatusInfo info)
	{
		// The first status only creates the stored copy, fills every label and finds the camera.
		// No effect or pulse plays for it, and later statuses are all compared against this copy.
		if(currentStatusInfo == null)
		{
			currentStatusInfo = new StatusInfo(info);
			initAllGauges();
			
			fpsCamera = Camera.main.GetComponent<vp_FPSCamera>();
			return;
		}
		
		
		// if you get a new status with more health at the moment
		// or you have damage (hp or armor)
		if((
			(info.health < currentStatusInfo.health)
		 	|| (info.health == currentStatusInfo.currentMaxHealth) // for ammo pack dynamite
		 	|| (info.armorPoints > currentStatusInfo.armorPoints)
		 	|| ( !info.hurtByProjectile && info.armorPoints < currentStatusInfo.armorPoints ) // acid hurt	
		 ))
		{
			
			// These flags must be read before the copy is replaced below. For example, armor
			// dropping from 50 to 40 without a projectile gives armorHurt true and armorUnchanged
			// false.
			bool armorHurt = !info.hurtByProjectile && info.armorPoints < currentStatusInfo.armorPoints;
			bool armorUp = info.armorPoints > currentStatusInfo.armorPoints;
			bool armorUnchanged = info.armorPoints == currentStatusInfo.armorPoints;
			if(!info.isDead)
			{
				// A projectile hit takes this branch even if health also fell, so it never spawns
				// blood. The shake is a quarter of the hurt strength, so 1 becomes 0.25.
				if(info.hurtByProjectile){
					Instantiate(acidOnScreenPrefab, Vector3.zero, Quaternion.identity);
					if(fpsCamera != null)
					{
						fpsCamera.DoBomb(onHurtCameraShake/4);
					}
				}
				else if(info.health < currentStatusInfo.health)
				{
					if(fpsCamera != null)
					{
						fpsCamera.DoBomb(onHurtCameraShake);
					}
					// At 10 health or less the overlay is kept in permaBlood. Reaching max health
					// or dying destroys it later.
					if(info.health <= 10)
					{
						permaBlood = (GameObject)Instantiate(bloodOnScreenPrefab, Vector3.zero, Quaternion.identity);	
					}
					else
					{
						Instantiate(bloodOnScreenPrefab, Vector3.zero, Quaternion.identity);
					}
				}
				else if(info.health == currentStatusInfo.currentMaxHealth)
				{
					// Getting back to max health removes the lingering low-health overlay.
					Destroy(permaBlood);
				
				}
			}
			else
			{
				Destroy(permaBlood);
			}
			
		
			// save the current damage in case of display after
			// this info must be saved before the status copy 
			// in order to get the previous status to compare
			bool saveCurrDamage = currentStatusInfo.health > info.health || info.isBeingHealed;
			
			
			currentStatusInfo = new StatusInfo(info);
			
			
			// The health label is only redrawn when armor stayed the same. A status that changes
			// both armor and health updates only the armor label through the else branch.
			if(!armorHurt && !armorUp && armorUnchanged && saveCurrDamage)
			{
			
			
				healthPointsLabel.text = currentStatusInfo.health+"/"+currentStatusInfo.currentMaxHealth;
				float healthRatio = currentStatusInfo.health/currentStatusInfo.currentMaxHealth;
			
				// The lerp weight is 1 minus the ratio. A ratio of 1 gives colorHpFull and a ratio
				// of 0 gives colorHpEmpty.
				healthPointsLabel.color = Color.Lerp(colorHpFull,colorHpEmpty,1-healthRatio);
				
				// The tweens start from the saved original scales, so a new pulse during an
				// unfinished one goes on from where it is and comes back to the original size.
				heartTween.from = heartOriginalScale;
				heartTween.to = heartOriginalScale * 1.5f;
				
				heartTween.enabled = true;
				heartTween.Play(true);
				
				hpTweenScale.from = hpLabelOriginalScale;
				hpTweenScale.to = hpLabelOriginalScale * 1.2f;
				hpTweenScale.enabled = true;
				hpTweenScale.Play(true);
				
			}else if(!armorUnchanged)
			{
			if(armorHurt || armorUp)
			{
				armorPointsLabel.text = currentStatusInfo.armorPoints+"/"+currentStatusInfo.maxArmorPoints;
				float armorRatio = currentStatusInfo.armorPoints/currentStatusInfo.maxArmorPoints;
			
				armorPointsLabel.color = Color.Lerp(colorHpFull,colorHpEmpty,1-armorRatio);
				// The armor pulse starts from the current scale. ArmorScaleComplete resets the
				// label tween's start to the saved scale before playing it back.
				armorTween.from = armorTween.transform.localScale;
				armorTween.to = armorTween.transform.localScale * 1.5f;
				armorTween.enabled = true;
				armorTween.Play(true);

				armorTweenScale.from = armorTweenScale.transform.localScale;
				armorTweenScale.to = armorTweenScale.transform.localScale * 1.2f;
				armorTweenScale.enabled = true;
				armorTweenScale.Play(true);
			}
			}
			
		}
		
		
		if(!displayed)
		{
			// Every child color tween is played forward except the two named effects, which
			// setCaught drives on its own.
			foreach(TweenColor tw in GetComponentsInChildren<TweenColor>())
			{
				if(tw.gameObject.name != "[FX]CaughtOnScreen" && tw.gameObject.name != "[FX]ShakePhone")
					tw.Play(true);
			}
		}
	}
	
	public TweenColor shakeTweenColor;
	public TweenPosition shakeTweenPosition;
	
	public Color colorHpFull;
	public Color colorHpEmpty;
	
	public TweenColor caughtOnScreenTweenColor;
	// called by Player via SendMessage
	public void setCaught(bool b)
	{
		// The caught overlay plays forward when b is true and backward when it is false. The shake
		// color tween flips direction on each call, so calls are expected to alternate true and
		// false.
		caughtOnScreenTweenColor.enabled = true;
		caughtOnScreenTweenColor.Play(b);
		shakeTweenColor.Toggle();
		if(b)
		{
			shakeTweenPosition.enabled = true;
			shakeTweenPosition.Play(true);
		}else
		{
			shakeTweenPosition.enabled = false;
		}
	}
	
	void DestroyTweenColor()
	{
                Destroy(healthPointsLabel.GetComponent<TweenColor>());
		healthPointsLabel.color = colorHpFull;
	}
	/// <summary>
	/// Ends a shake cycle by fading the shake color back and stopping the position shake.
	/// </summary>
	void OnSkakeTweenPosComplete()
	{
		shakeTweenColor.Play(false);
		shakeTweenPosition.enabled = false;
	}
	
    public void OnNewScore(int newScore)
	{
                scoreLabel.text = newScore+" pts";
		
		// Scaling from the current scale lets rapid score changes keep growing the label.
		// ScoreScaleComplete then plays back to the saved original scale.
		scoreTweenScale.from = scoreTweenScale.transform.localScale;
		scoreTweenScale.to = scoreTweenScale.transform.localScale * 1.2f;
		scoreTweenScale.enabled = true;
		scoreTweenScale.Play(true);
	}
	
	EasyJoystick currentJoystick;
	EasyButton[] currentButtons;
	private DataManager dataManager;
	void Awake()
	{
		dataManager = DataManager.GetInstance();
		// The joystick and buttons present at Awake are cached. Objects created later are not
		// picked up.
		currentJoystick = FindObjectOfType(typeof(EasyJoystick)) as EasyJoystick;
		currentButtons = FindObjectsOfType(typeof(EasyButton)) as EasyButton[];
	}
	
	bool init;
	IEnumerator WaitForInit()
	{
		yield return new WaitForSeconds(1.5f);
		init = true;
	}

	void Start()
	{
		// Every icon except the first is hidden, and the first becomes currentWeapon so the first
		// weapon change hides it.
		for(int i = 1; i < weapons.Length; i++)
		{
			weapons[i].texture.gameObject.SetActiveRecursively(false);
		}
		currentWeapon = weapons[0].texture.gameObject;
	
		// init turns true 1.5 seconds after Start, and cycleWeapons ignores input until then.
		StartCoroutine("WaitForInit");
		
		m_Player = FindObjectOfType(typeof(vp_FPSPlayer)) as vp_FPSPlayer;
	
		crosshairs = m_Player.GetComponent<vp_FPSCrosshair>();
		
		// The reload button sends "reloadByButton" to the player's GameObject.
		reloadButton.target = m_Player.gameObject;
		reloadButton.functionName = "reloadByButton";
		
		scoreTweenScale = scoreLabel.GetComponent<TweenScale>();
		hpTweenScale = healthPointsLabel.GetComponent<TweenScale>();
		armorTweenScale = armorPointsLabel.GetComponent<TweenScale>();
		// The original scales are captured here, before any tween runs, so every complete callback
		// can return its label to its true size.
		scoreLabelOriginalScale = scoreLabel.transform.localScale;
		hpLabelOriginalScale = healthPointsLabel.transform.localScale;
		armorLabelOriginalScale = armorPointsLabel.transform.localScale;
		heartOriginalScale = heartTween.transform.localScale;
	}
	
	public void OnNewAmmoStatusInfo(StatusInfo info)
	{
		// Only the ammo fields are patched into the copy. This needs OnNewStatus to have run
		// first, since that is where the copy is created.
		currentStatusInfo.currentAmmo = info.currentAmmo;
		currentStatusInfo.maxCurrentAmmo = info.maxCurrentAmmo;
		ammoLabel.text = currentStatusInfo.currentAmmo+"/"+currentStatusInfo.maxCurrentAmmo;
	}
	
	void initAllGauges()
	{
		healthPointsLabel.text = currentStatusInfo.health+"/"+currentStatusInfo.currentMaxHealth;
		
		armorPointsLabel.text = currentStatusInfo.armorPoints+"/"+currentStatusInfo.maxArmorPoints;
                ammoLabel.text = currentStatusInfo.currentAmmo+"/"+currentStatusInfo.maxCurrentAmmo;
		scoreLabel.text = "0 pts";
	}
	
	GameObject currentWeapon;
	public void OnChangeWeapon(int newWeaponId)
	{
		if(currentWeapon != null)
		{
			currentWeapon.SetActiveRecursively(false);
		}
		
		// Weapon ids are one-based: id 1 shows weapons[0] and id 3 shows weapons[2].
		weapons[newWeaponId-1].texture.gameObject.SetActiveRecursively(true);
		currentWeapon = weapons[newWeaponId-1].texture.gameObject;
		
	}
	
	void HeartBeatComplete()
	{
		// Playing in reverse returns the heart to its starting scale after each beat.
		heartTween.Play(false);
	}
	
	void ArmorBeatComplete()
	{
		armorTween.Play(false);
	}
	
	void ScoreScaleComplete()
	{
		scoreTweenScale.from = scoreLabelOriginalScale;
		scoreTweenScale.Play(false);
	}

	void HpScaleComplete()
	{
		hpTweenScale.from = hpLabelOriginalScale;
		hpTweenScale.Play(false);
	}
	
	void ArmorScaleComplete()
	{	
		armorTweenScale.from = armorLabelOriginalScale;
		armorTweenScale.Play(false);
	}
	
	
	
	
	GameObject pauseMenu;
	bool isOnPause = false;
	void OnApplicationPause(bool b)
	{
		// A system pause can only pause the game, never resume it, because an already paused game
		// is skipped here.
		if(b && !isOnPause)
			pauseGame();
	}
	
	void pauseGame()
	{
		// The same method both pauses and resumes. Escape toggles the state, and every setting
		// below follows isOnPause.
		isOnPause = !isOnPause;
		
		if(isOnPause)
			m_Player.LockCursor = false;
		else
			m_Player.LockCursor = true;
		
		pauseButtonSprite.spriteName = isOnPause ? "[TEX]-[GUI]-PlayButton" : "[TEX]-[GUI]-PauseButton";
		
		// A time scale of 0 freezes tweens, coroutines and physics that use scaled time until the
		// game resumes.
		Time.timeScale = isOnPause ? 0 : 1;

		fpsCamera.enabled = !isOnPause;
		if(isOnPause)
		{
			crosshairs.enabled = false;
			Screen.lockCursor = false;
			
			// disable the HUD camera to prevent it from rendering
			base.gameObject.transform.GetChild(0).camera.enabled = false;
			
			// The menu is created on the first pause and then reactivated, so only one instance
			// exists.
			if(pauseMenu == null)
				pauseMenu = (GameObject)Instantiate(pauseMenuPrefab, new Vector3(0,0,-10), Quaternion.identity);
			else if(!pauseMenu.active)
			{
				pauseMenu.SetActiveRecursively(true);
			}
			
			pauseMenu.GetComponent<PauseMenuManager>().init();
		}
		else if(pauseMenu != null)
		{
			crosshairs.enabled = true;
			pauseMenu.SetActiveRecursively(false);
			
			// enable the HUD camera again
			base.gameObject.transform.GetChild(0).camera.enabled = true;

			// re-enable the mission screen's close button
			MissionScreenGUI missionScreenGUI = FindObjectOfType(typeof(MissionScreenGUI)) as MissionScreenGUI;
			if(missionScreenGUI != null){
				missionScreenGUI.fakeButton.SetActiveRecursively(true);
			}
		}
			
	}
	void OnDisable()
	{
		// Disabling the HUD also hides the crosshair and pause menu, which live on other objects.
		if(crosshairs != null){
			crosshairs.enabled = false;
		}
		if(pauseMenu != null){
			pauseMenu.SetActiveRecursively(false);
		}
	}
	
	vp_FPSPlayer m_Player = null;
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.E))
			cycleWeapons();
			
		if(Input.GetKeyDown(KeyCode.Escape))
			pauseGame();
	}


    
    void cycleWeapons()
    {
		// Weapon cycling is ignored during the first 1.5 seconds set by WaitForInit.
		if(!init)
			return;
        m_Player.CycleWeapon();
    }
    
}
