/*
 * Keeps the player's progress in memory and saves each piece to one ES2 save file, under its own
 * tag. That progress is round scores, stars, mission sensor values, gold and the last level
 * played. In Awake, PlayerDataInformation is built with sizes taken from the design config, and
 * then the saved values are loaded into it. After a round, saveLevelData compares the results with
 * the stored bests and updates the last-played position and gold. It then asks
 * PlayerDataInformation.save to write the values that improved. Every per-round array is sized by
 * the config's round values, so level and round indices must stay within those lengths.
 */
using UnityEngine;

public class PlayerDataManager : MonoBehaviour {

	/// <summary>
	/// When true, hasAccessToLevel opens every level.
	/// </summary>
	public bool testAccess = false;
	public PlayerDataInformation playerData;

	private DataManager dataManager;
	private GameDesignConfigManager configManager ;

	/// <summary>
	/// Stored under the soundOn tag; Awake reads it back and passes it to dataManager.loadSound.
	/// </summary>
	public void saveSound(bool b){
		string fileName = DataManager.es2Settings.pcDataPath + "/saves.txt";
		ES2.Save(b, fileName +"?tag=soundOn");
	}

	/// <summary>
	/// Order matters here: the config manager must exist before PlayerDataInformation is built,
	/// because array sizes come from it. loadPlayerData must fill the arrays before
	/// refreshGlobalPoints sums them.
	/// </summary>
	void Awake () {

		dataManager = DataManager.GetInstance ();
		configManager = dataManager.getConfigManager ();

		playerData = new PlayerDataInformation (configManager);

		playerData.loadPlayerData ();

		string fileName = DataManager.es2Settings.pcDataPath + "/saves.txt";
		//On load le gold
		if (ES2.Exists (fileName +"?tag=gold")) {
			playerData.currentGold = ES2.Load<int> (fileName +"?tag=gold");
		}

		if (ES2.Exists (fileName +"?tag=soundOn")) {
			//On load le son
			dataManager.loadSound(ES2.Load<bool> (fileName +"?tag=soundOn"));
		}
		refreshGlobalPoints ();
	}

	/// <summary>
	/// Linear search on the levelId field; returns null when nothing matches. The constructor sets
	/// levelId to the array index, so this matches direct indexing for in-range ids.
	/// </summary>
	public PlayerLevelInformation getPlayerDataForLevel(int levelId){
		foreach(PlayerLevelInformation playerLevelInformation in playerData.playerLevelInformation){
			if(playerLevelInformation.levelId == levelId){
				return playerLevelInformation;
			}
		}
		return null;
	}

	/// <summary>
	/// The key holds the level number, e.g. tutoDone2 for level 2.
	/// </summary>
	public void setTutoSeen(int levelId){
		string fileName = DataManager.es2Settings.pcDataPath + "/saves.txt";
		ES2.Save(true, fileName +"?tag=tutoDone"+levelId);
	}

	public bool knowTuto(int levelId){
		return false;
	}

	public void reloadPlayerSensorData(){
		playerData.reloadPlayerSensorData ();
	}

	/// <summary>
	/// Stars are the stored missions for this level and round that sensorManager reports as
	/// completed, and are 0 when sensorManager is null. Returns true only when currentScore beat
	/// the stored best.
	/// </summary>
	public bool saveLevelData(int levelId, int waveId, int currentScore, SensorManager sensorManager, int starsSaved, int totalGold){
		int nbStars = 0;
		if (sensorManager != null) {
			SensorPlayerInformation[] resultSensor =  getCurrentSensorSavedData(levelId, waveId).playerSensor;

			foreach(SensorPlayerInformation res in resultSensor){
				if(sensorManager.isObjectiveCompletedInCurrentData(res.id)){
					nbStars++;
				}
			}
		}

		// If the level has another round, lastLevelPlayed can only rise, and the round pointer
		// moves on only if that next round has no score yet. Otherwise it jumps to round 0 of the
		// next level. Example: with 3 rounds, waveId 2 gives 3 < 3 false, so it goes to the next
		// level. After the last round of the last level nothing changes.
		if (waveId + 1 < playerData.playerLevelInformation [levelId].levelRoundScores.Length) {
			if(dataManager.lastLevelPlayed < levelId){
				dataManager.lastLevelPlayed = levelId;
			}
			if(playerData.playerLevelInformation [levelId].levelRoundScores[waveId+1] == 0){
				dataManager.lastRoundPlayed = waveId + 1;
			}

		} else if(levelId +1 < playerData.playerLevelInformation.Length){
			dataManager.lastLevelPlayed = levelId +1;
			dataManager.lastRoundPlayed = 0;
		}

		// Level indices outside 0-2 fall back to the Hospital scene.
		switch(dataManager.lastLevelPlayed){
		case 0:dataManager.lastSceneNamePlayed = "[LEVEL]-Hospital";break;
		case 1:dataManager.lastSceneNamePlayed = "[LEVEL]-Street";break;
		case 2:dataManager.lastSceneNamePlayed = "[LEVEL]-Metro";break;
		default:dataManager.lastSceneNamePlayed = "[LEVEL]-Hospital";break;
		}

		string fileName = DataManager.es2Settings.pcDataPath + "/saves.txt";

		// The position is written whether or not the score improved.
		ES2.Save(dataManager.lastSceneNamePlayed , fileName +"?tag=lastSceneNamePlayed");
		ES2.Save(dataManager.lastLevelPlayed, fileName +"?tag=lastLevelPlayed");
		ES2.Save(dataManager.lastRoundPlayed, fileName +"?tag=lastRoundPlayed");


		bool stars = false;
		bool score = false;

		// Only a strictly higher score replaces the best. A tie leaves score false, so save skips
		// the score tag.
		if (currentScore > playerData.playerLevelInformation [levelId].levelRoundScores [waveId]) {
			playerData.playerLevelInformation [levelId].levelRoundScores [waveId] = currentScore;
			score = true;
		}

		// Compared against the caller's starsSaved, not against levelRoundStars.
		if (nbStars > starsSaved) {
			playerData.playerLevelInformation [levelId].levelRoundStars [waveId] = nbStars;
			stars = true;

			int nbMaxStars = 0;
			for(int k = 0; k < playerData.playerLevelInformation.Length; k++){
				nbMaxStars += playerData.playerLevelInformation[k].levelRoundStars.Length * 3;
			}

			if (sensorManager != null) {
				sensorManager.addSensorData(new SensorData(SensorType.STARS_PERCENTAGE, nbStars));
			}
		}

		// Gold is added even when nothing improved; save persists the new total.
		playerData.currentGold += totalGold;

		// Runs before save so the totals include the new best.
		refreshGlobalPoints ();


		playerData.save (levelId, waveId, currentScore, nbStars ,score, stars, playerData.currentGold);

		return score;
	}

	/// <summary>
	/// Points are the sum of every round score of every level, and stars the sum of every round's
	/// stars.
	/// </summary>
	public void refreshGlobalPoints(){
		playerData.currentPoints = 0;
		for (int i = 0; i < playerData.playerLevelInformation.Length; i++) {
			playerData.currentPoints += playerData.playerLevelInformation [i].computeLevelScore ();
		}

		playerData.currentStars = 0;
		for (int i = 0; i < playerData.playerLevelInformation.Length; i++) {
			playerData.currentStars += playerData.playerLevelInformation [i].computeNbStars ();
		}
	}

	/// <summary>
	/// A negative round is clamped to 0. Upper bounds are not checked, so an out-of-range level or
	/// round throws IndexOutOfRangeException.
	/// </summary>
	public SensorPlayerInformationList getCurrentSensorSavedData(int levelId, int roundId){
		if (roundId < 0) {
			roundId = 0;
		}
		return playerData.playerLevelInformation [levelId].sensorValueList [roundId];
	}

	/// <summary>
	/// A level opens once the previous level's last round has a best score above 0. If the previous
	/// level has no rounds, it stays locked.
	/// </summary>
	public bool hasAccessToLevel(int levelId){


		if (testAccess || levelId == 0) {
			return true;
		} else {
			int nbRound = playerData.playerLevelInformation[levelId-1].levelRoundScores.Length;
			if(nbRound > 0 && playerData.playerLevelInformation[levelId-1].levelRoundScores[nbRound-1] > 0){
				return true;
			}else {
				return false;
			}
		}
	}


}

[System.Serializable]
public class PlayerDataInformation {
	public int currentPoints;
	public int currentStars;
	public int currentGold;
	public PlayerLevelInformation[] playerLevelInformation;

	/// <summary>
	/// One entry per config level, with levelId set to its index.
	/// </summary>
	public PlayerDataInformation(GameDesignConfigManager configManager){
		playerLevelInformation = new PlayerLevelInformation[configManager.staticValues.Length];

		for(int i = 0; i < playerLevelInformation.Length; i++){
			playerLevelInformation[i] = new PlayerLevelInformation(configManager.staticValues[i].roundValues);
			playerLevelInformation[i].levelId = i;
		}
	}

	/// <summary>
	/// Deducts the amount and writes the gold tag at once; addMoney does the same for gains.
	/// </summary>
	public void buyFor(int amount){
		currentGold -= amount;

		string fileName = DataManager.es2Settings.pcDataPath + "/saves.txt";
		ES2.Save(currentGold , fileName +"?tag=gold");
	}

	public void addMoney(int amount){
		currentGold += amount;

		string fileName = DataManager.es2Settings.pcDataPath + "/saves.txt";
		ES2.Save(currentGold , fileName +"?tag=gold");
	}

	/// <summary>
	/// Scores and stars use keys like score1-2 and stars1-2. Each mission value is written only
	/// when the new result is above the stored one. Results and stored values are paired by index,
	/// so both arrays must list missions in the same order.
	/// </summary>
	public void save(int levelId, int waveId, int scoreToSave, int nbStars, bool saveScore, bool saveNewStars, int totalGold){
		string fileName = DataManager.es2Settings.pcDataPath + "/saves.txt";

		if (saveScore) {
			ES2.Save (scoreToSave, fileName + "?tag=score" + levelId + "-" + waveId);
		}
		if (saveNewStars) {
			ES2.Save (nbStars, fileName + "?tag=stars" + levelId + "-" + waveId);
		}
		ES2.Save (totalGold, fileName + "?tag=gold");

		// Both managers are found in the scene; mission values are skipped when there is no
		// SensorManager.
		SensorManager sensorManager = Object.FindObjectOfType(typeof(SensorManager)) as SensorManager;
		if (sensorManager != null) {
			PlayerDataManager pdm = Object.FindObjectOfType(typeof(PlayerDataManager)) as PlayerDataManager;

			SensorPlayerInformation[] resultSensor = sensorManager.getPlayerSensorDataResult ();
			SensorPlayerInformation[] listMemberSensorData = pdm.getCurrentSensorSavedData (levelId, waveId).playerSensor;
			for (int i = 0; i < resultSensor.Length; i++) {
				if(listMemberSensorData [i].value < resultSensor [i].value){
					ES2.Save (resultSensor [i].value, fileName +"?tag=level"+levelId + "-round"+ waveId + "-mission"+resultSensor[i].id);
				}
			}
		}
	}

	/// <summary>
	/// Re-reads only the mission values. The key uses the mission id, but the slot is chosen by
	/// position k, so the config and stored arrays must be in the same order.
	/// </summary>
	public void reloadPlayerSensorData(){
		string fileName = DataManager.es2Settings.pcDataPath + "/saves.txt";
		DataManager dm = DataManager.GetInstance ();
		for (int i = 0; i < playerLevelInformation.Length; i++) {
			for(int j = 0; j < playerLevelInformation[i].levelRoundScores.Length; j++){
				SensorInformation[] gameSensorInformation = dm.getCurrentSensorInformation(i, j);
				for(int k = 0; k < gameSensorInformation.Length; k++){
					if (ES2.Exists (fileName +"?tag=level"+i + "-round"+ j + "-mission"+gameSensorInformation[k].id)) {
						playerLevelInformation [i].sensorValueList[j].playerSensor[k].value = ES2.Load<float> (fileName +"?tag=level"+i + "-round"+ j + "-mission"+gameSensorInformation[k].id);
					}
				}
			}
		}
	}

	/// <summary>
	/// A missing tag leaves the default: 0 for scores and stars, -1 for mission values.
	/// </summary>
	public void loadPlayerData(){
		string fileName = DataManager.es2Settings.pcDataPath + "/saves.txt";
		DataManager dm = DataManager.GetInstance ();
		for (int i = 0; i < playerLevelInformation.Length; i++) {
			for(int j = 0; j < playerLevelInformation[i].levelRoundScores.Length; j++){
				if (ES2.Exists (fileName +"?tag=score"+i + "-"+ j)) {
					playerLevelInformation [i].levelRoundScores [j] = ES2.Load<int> (fileName +"?tag=score"+i + "-"+ j);
				}
				if (ES2.Exists (fileName +"?tag=stars"+i + "-"+ j)) {
					playerLevelInformation [i].levelRoundStars [j] = ES2.Load<int> (fileName +"?tag=stars"+i + "-"+ j);
				}

				SensorInformation[] gameSensorInformation = dm.getCurrentSensorInformation(i, j);
				for(int k = 0; k < gameSensorInformation.Length; k++){
					if (ES2.Exists (fileName +"?tag=level"+i + "-round"+ j + "-mission"+gameSensorInformation[k].id)) {
						playerLevelInformation [i].sensorValueList[j].playerSensor[k].value = ES2.Load<float> (fileName +"?tag=level"+i + "-round"+ j + "-mission"+gameSensorInformation[k].id);
					}
				}

			}
		}

		// The last-played values go into the DataManager singleton, not into this object.
		if (ES2.Exists (fileName + "?tag=lastSceneNamePlayed")) {
			dm.lastSceneNamePlayed = ES2.Load<string> (fileName +"?tag=lastSceneNamePlayed");
		}

		if (ES2.Exists (fileName +"?tag=lastLevelPlayed")) {
			dm.lastLevelPlayed = ES2.Load<int> (fileName +"?tag=lastLevelPlayed");
		}

		if (ES2.Exists (fileName +"?tag=lastRoundPlayed")) {
			dm.lastRoundPlayed = ES2.Load<int> (fileName +"?tag=lastRoundPlayed");
		}
	}
}

[System.Serializable]
public class PlayerLevelInformation {
	public int levelId;
	public int[] levelRoundScores;
	public int[] levelRoundStars;
	public SensorPlayerInformationList[] sensorValueList;

	/// <summary>
	/// Each array has one slot per round. Mission values start at -1, meaning never recorded, so
	/// any result of 0 or more beats them in save.
	/// </summary>
	public PlayerLevelInformation(GDValues[] values){
		levelRoundScores = new int[values.Length];
		levelRoundStars = new int[values.Length];
		sensorValueList = new SensorPlayerInformationList[values.Length];

		for(int i = 0; i < values.Length; i++){
			sensorValueList[i] = new SensorPlayerInformationList();
			sensorValueList[i].playerSensor = new SensorPlayerInformation[values[i].staticSensorInformation.Length];
			for(int j = 0; j < values[i].staticSensorInformation.Length; j++){
				sensorValueList[i].playerSensor[j] = new SensorPlayerInformation();
				sensorValueList[i].playerSensor[j].id = values[i].staticSensorInformation[j].id;
				sensorValueList[i].playerSensor[j].value = -1;
			}
		}
	}

	/// <summary>
	/// Plain sum; with no rounds it returns 0.
	/// </summary>
	public int computeLevelScore(){
		int total = 0;
		foreach(int roundScore in levelRoundScores){
			total += roundScore;
		}
		return total;
	}

	public int computeNbStars(){
		int total = 0;
		foreach(int roundStars in levelRoundStars){
			total += roundStars;
		}
		return total;
	}
}
