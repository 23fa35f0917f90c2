/*
 * Tracks the player's progress on the sensor objectives of the current level and round, and
 * reports each new sensor reading to the achievement manager. Awake registers the static instance,
 * subscribes the achievement handler, reads the level and round from the data manager and builds a
 * player array that runs parallel by index to the static sensor list. addSensorData and
 * cancelSensorData update that array, and isObjectiveCompleted checks a value against the
 * objective's target.
 */
using UnityEngine;

public class SensorManager : MonoBehaviour
{
	private static SensorManager instance;
	private AchievementManager achievementManager;
	private DataManager dataManager;
	private PlayerDataManager playerDataManager;
	
	public delegate void SensorInfoEventhandler(SensorData data);
	public event SensorInfoEventhandler newSensorInfo;
	
	private int currentLevel = 0;
	private int currentRound = 0;
	
	// Current level round sensors
	private SensorInformation[] currentSensorInformationList;
	
	// Player data
	private SensorPlayerInformation[] currentPlayerSensorInformationList;
	
	// Player levels saved data
	private SensorPlayerInformationList currentPlayerSensorSavedData;
	
	public static SensorManager GetInstance() {
		return instance;
	}
	
	void Awake() {
		instance = this;
		
		achievementManager = FindObjectOfType(typeof(AchievementManager)) as AchievementManager;
		// Removing the handler before adding it means only one copy of it stays subscribed to this
		// event.
		newSensorInfo -= achievementManager.OnNewSensorData;
		newSensorInfo += achievementManager.OnNewSensorData;

		dataManager = DataManager.GetInstance();
		playerDataManager = dataManager.getPlayerDataManager();
		
		currentLevel = dataManager.currentLevelId;
		currentRound = dataManager.roundIdToKeep;
		
		// This must run before any sensor data arrives, because addSensorData and the objective
		// checks index into the arrays it builds.
		loadStaticSensorData();
		playerDataManager.reloadPlayerSensorData();
	}
	

#region Sensor level data init
	void loadStaticSensorData () {
		
		// Get static sensors data for current level
		currentSensorInformationList = dataManager.getCurrentSensorInformation(currentLevel, currentRound);
		
		// Set sensor player data
		currentPlayerSensorInformationList = new SensorPlayerInformation[currentSensorInformationList.Length];
		// Index i here matches index i in the static list, and -1 means that no value has been
		// recorded for that sensor yet.
		for(int i =0; i < currentPlayerSensorInformationList.Length; i++) {
			currentPlayerSensorInformationList[i] = new SensorPlayerInformation();
			currentPlayerSensorInformationList[i].id = currentSensorInformationList[i].id;
			currentPlayerSensorInformationList[i].value = -1;
		}
		
		// Get player save levels sensors
		currentPlayerSensorSavedData = playerDataManager.getCurrentSensorSavedData(currentLevel, currentRound);
	}
#endregion
	
	public void addSensorData(SensorData data) {
		// update current player data
		for(int i =0; i < currentSensorInformationList.Length; i++) {
			if(currentSensorInformationList[i].type == data.type) {
				// Resets the -1 marker to zero before adding, so a first reading of 3 gives 3
				// rather than 2.
				if(currentPlayerSensorInformationList[i].value == -1) {
					currentPlayerSensorInformationList[i].value = 0;
				}
				// Every entry whose type matches is increased, so two objectives of the same type
				// both receive the reading.
				currentPlayerSensorInformationList[i].value += data.value;
			}
		}
		
		// If new report sensor info, events are fired !
		if(newSensorInfo != null) {
			// Fires even when no entry matched the reported type.
			newSensorInfo(data);
		}
	}
	
	public void cancelSensorData(SensorType sensorType) {
		// Update current player data
		for(int i=0; i< currentSensorInformationList.Length;i++) {
			// Only entries still below their target are cleared back to -1. With a target of 5, a
			// value of 3 is cleared and a value of 6 is kept.
			if(currentPlayerSensorInformationList[i].value < currentSensorInformationList[i].value && currentSensorInformationList[i].type == sensorType) {
				currentPlayerSensorInformationList[i].value = -1;
			}
		}
	}
	
	public bool isObjectiveCompletedInCurrentData (int objectiveId) {
		 return isObjectiveCompleted(objectiveId, currentPlayerSensorInformationList);
	}
	
	public bool isObjectiveCompletedInSaveData (int objectiveId) {
		 return isObjectiveCompleted(objectiveId, currentPlayerSensorSavedData.playerSensor);
	}
	
	private bool isObjectiveCompleted(int objectiveId, SensorPlayerInformation[] data) {
		float objectiveVal = -1;
		SensorInformation sensorReference = null;
		// Get the objective value
		for(int i = 0; i < currentSensorInformationList.Length; i++) {
			if(currentSensorInformationList[i].id == objectiveId) {
				sensorReference = currentSensorInformationList[i];
				objectiveVal = currentSensorInformationList[i].value;
				break;
			}
		}
		
		if(objectiveVal >= 0 && sensorReference!=null) {
			switch(sensorReference.operandType) {
				case SensorOperandType.SUPERIOR :
					for(int i = 0; i < currentPlayerSensorInformationList.Length; i++) {
						if(currentSensorInformationList[i].id == objectiveId) {
							// data is read at the index taken from the static list, so saved data
							// must use the same order. With a target of 5, a value of 5 passes.
							return data[i].value != -1 && data[i].value >= objectiveVal;
						}
					}
					break;
				case SensorOperandType.EQUALS :
					for(int i = 0; i < currentPlayerSensorInformationList.Length; i++) {
						if(currentSensorInformationList[i].id == objectiveId) {
							// Exact float equality, so a value of 4.9999 fails a target of 5.
							return data[i].value != -1 && data[i].value == objectiveVal;
						}
					}
					break;
				case SensorOperandType.INFERIOR :
					for(int i = 0; i < currentPlayerSensorInformationList.Length; i++) {
						if(currentSensorInformationList[i].id == objectiveId) {
							return data[i].value != -1 && data[i].value <= objectiveVal;
						}
					}
					break;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the live array, so changes made by the caller also change this manager's tally.
	/// </summary>
	public SensorPlayerInformation[] getPlayerSensorDataResult() {
		return currentPlayerSensorInformationList;
	}
	
	public SensorInformation[] getStaticSensorData() {
		return currentSensorInformationList;
	}
	
	private string debugSensorData() {
		string data = string.Empty;
		for(int i=0; i < currentSensorInformationList.Length; i++) {
			data += currentSensorInformationList[i].type.ToString()+" : "+currentPlayerSensorInformationList[i].value+"\n";
		}
		return data;
	}
}

/// <summary>
/// Carries one sensor reading that is passed to addSensorData and to subscribers of newSensorInfo.
/// </summary>
public class SensorData {
	public SensorType type;
	public float value;
	public SensorOperandType operandType;
	
	public SensorData (SensorType sensorType, float val, SensorOperandType operand) {
		this.type = sensorType;
		this.value = val;
		this.operandType = operand;
	}
	
	/// <summary>
	/// The operand defaults to SUPERIOR when none is given.
	/// </summary>
	public SensorData (SensorType sensorType, float val) {
		this.type = sensorType;
		this.value = val;
		this.operandType = SensorOperandType.SUPERIOR;
	}
}
