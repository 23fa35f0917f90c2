/*
 * Turns on the device gyroscope when it is allowed and supported, shows a start countdown, and
 * exposes trigger and reload button flags. Awake sets gyroAvailable from the user setting and
 * device support, and startCounting clears waitForRoundStart after four seconds.
 */
using UnityEngine;
using System.Collections;

public class GyroController : MonoBehaviour {
	private Gyroscope gyro;	
	private Quaternion quatMult;
	private Quaternion quatMap;
	private GameObject camGrandparent;
	private vp_FPSPlayer fpsPlayer;
	/// <summary>
	/// Static, so the last Awake to run sets it for every instance.
	/// </summary>
	public static bool gyroAvailable = false;
	
	public GameObject countGUIPrefab;
	public bool waitForRoundStart = true;
	
	
	private DataManager dataManager;
	
	public Quaternion newQuat;
	public bool isTriggerButtonPressed = false;
	public bool isReloadButtonPressed = false;
	
	
	private bool isRunningOnPhone = true;
	
	private bool started = false;
	private bool startConfirmed = false;
	public Attitude gyroAttitude;
	
	public IEnumerator startCounting() {
		
		GameObject countGUI = (GameObject)Instantiate(countGUIPrefab, Vector3.zero, Quaternion.identity);
		yield return new WaitForSeconds(4);
		waitForRoundStart = false;
		Destroy(countGUI);
	}
	
	public void stopWaitForRoundStart() {
		waitForRoundStart = false;
	}
	
	private bool isPhone() {
		return isRunningOnPhone;
	}
	
	private void Awake() {
		dataManager = DataManager.GetInstance();
		
		fpsPlayer = FindObjectOfType(typeof(vp_FPSPlayer)) as vp_FPSPlayer;
		// The user setting overrides device support.
		if(dataManager.DisableGyroscope) {
			gyroAvailable = false;
		} else {
			gyroAvailable = SystemInfo.supportsGyroscope;
		}
		
		if(gyroAvailable) {
			gyro = Input.gyro;
			gyro.enabled = true;
			
			// Init Sensor gyroscope
			Sensor.Activate(Sensor.Type.Gyroscope, Sensor.Delay.Game);
			
			// Keeps the screen from sleeping while the gyroscope is in use.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		
	}
	
	public bool IsPushingTrigger() {
		// This class never writes these public flags itself; it only reports them.
		return isTriggerButtonPressed;	
	}	
	
	public bool IsPushingReload() {
		return isReloadButtonPressed;	
	}
		
	
	
	private void Update() {
		if(waitForRoundStart) {
			return;
		}
	}
}
