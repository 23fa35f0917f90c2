/*
 * Keeps one persistent set of round tuning values (gdValues) for play and offers an in-game
 * designer screen to edit them. Awake makes the first instance the shared one and loads the
 * current round. loadRound takes a round from a saved file or from the per-level values set in the
 * inspector and copies it into text fields. The OnGUI screens edit those fields, and fillGdValues
 * and fillWaveGdValues parse them back into gdValues for saving or for restarting the scene.
 * Update toggles a pause with Escape, and the remaining methods look up shop entries by type or
 * store id.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

public class GameDesignConfigManager : MonoBehaviour {

	public GUISkin customSkin;
	public GDValues gdValues;
	/// <summary>
	/// Designed values per level, indexed by currentLevelId; each entry's roundValues holds one
	/// GDValues per round id.
	/// </summary>
	public LevelInformation[] staticValues;
	public LevelInformation[] staticInfoValues;
	public WeaponShopInfo[] weaponShopStaticInfo;
	public ArmorShopInfo[] barrierShopStaticInfo;
	public MoneyShopInfo[] moneyShopStaticInfo;
	public int currentLevelId = 0;
	private static GameDesignConfigManager instance;
	/// <summary>
	/// Set in Awake when the component starts disabled; loadRound then skips saved files and uses
	/// only staticValues.
	/// </summary>
	private bool loadFromStaticData = false;
	/// <summary>
	/// Per-wave text inputs, rebuilt by loadRound with one entry per wave of the loaded round.
	/// </summary>
	private ZombieProbaInput[] currentSpecialZombieProbaInput;
	private string[] nursesWavePopInput;
	private bool displayWaveParameters = false;
	private bool displayWaveOptions = false;
	
	/// <summary>
	/// Text shown in the round fields; it holds the user's edits until fillGdValues parses it into
	/// gdValues.
	/// </summary>
	private string currentNbWavesInput = string.Empty;
	private string currentNbZombiePerWaveInput = string.Empty;
	private string currentDelayBetweenWavesInput = string.Empty;
	private string currentZombiePopIntervalInput = string.Empty;
	private string currentZombieSpeedInput = string.Empty;
	private string currentZombieHpInput = string.Empty;
	private string currentZombieDamageInput = string.Empty;
	private string currentZombieprobaAtkThrowerInput = string.Empty;
	private string currentZombieWeaponDropInput = string.Empty;
	private string currentZombieMinAttackWaitInput = string.Empty;
	private string currentZombieMaxAttackWaitInput = string.Empty;
	/// <summary>
	/// These flags choose which screen OnGUI draws. The round screen starts visible, and the Conf
	/// Waves and Conf Rounds buttons swap it with the wave screen.
	/// </summary>
	private bool displayRoundParameters = true;
	private bool displayRoundOptions = true;
	private bool pause = false;
	private vp_FPSPlayer m_Player;
	private vp_FPSCamera m_camera;

	/// <summary>
	/// A second instance, such as the copy in a reloaded scene, destroys its whole GameObject, so
	/// the first one and its gdValues persist across the reload started by Start Round.
	/// </summary>
	void Awake(){
		if(GetInstance()!=null){
			Destroy(this.gameObject);
		}else{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
			m_Player = FindObjectOfType(typeof(vp_FPSPlayer)) as vp_FPSPlayer;
			m_camera = FindObjectOfType(typeof(vp_FPSCamera)) as vp_FPSCamera;

			// A disabled component gets no OnGUI or Update calls, but its Awake still runs, so in
			// that state it loads rounds only from the designed values.
			if(enabled == false) {
				loadFromStaticData = true;
			}
			loadRound(gdValues.roundId);
		}
	}

	public static GameDesignConfigManager GetInstance(){
		return instance;
	}
	
	/// <summary>
	/// Parses every round field. A field that fails leaves its gdValues entry unchanged and makes
	/// the result false, while the fields that do parse are already stored. Floats use the
	/// invariant culture, so '.' is the decimal mark whatever the device locale.
	/// </summary>
	private bool fillGdValues(){
		bool inputFailure = false;
		float parsedFloat = 0.0f;
		if(float.TryParse(currentDelayBetweenWavesInput, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedFloat)){
			gdValues.delayBetweenWaves = parsedFloat;
		}else{
			inputFailure = true;
		}
		
		int parsedInt = 0;
		if(int.TryParse(currentNbWavesInput,out parsedInt)){
			gdValues.nbWavesPerRound = parsedInt;
		}else{
			inputFailure = true;
		}
		if(int.TryParse(currentNbZombiePerWaveInput,out parsedInt)){
			gdValues.nbZombiePerWave = parsedInt;
		}else{
			inputFailure = true;
		}
		if(int.TryParse(currentZombieHpInput,out parsedInt)){
			gdValues.zombieHp = parsedInt;
		}else{
			inputFailure = true;
		}
		if(float.TryParse(currentZombiePopIntervalInput, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedFloat)){
			gdValues.zombiePopInterval = parsedFloat;
		}else{
			inputFailure = true;
		}
		if(float.TryParse(currentZombieSpeedInput, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedFloat)){
			gdValues.zombieSpeed = parsedFloat;
		}else{
			inputFailure = true;
		}
		if(int.TryParse(currentZombieDamageInput,out parsedInt)){
			gdValues.zombieDamage = parsedInt;
		}else{
			inputFailure = true;
		}
		if(float.TryParse(currentZombieprobaAtkThrowerInput, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedFloat)){
			gdValues.probaAtkZombieThrower = parsedFloat;
		}else{
			inputFailure = true;
		}
		if(int.TryParse(currentZombieMinAttackWaitInput,out parsedInt)){
			gdValues.minAttackCycles = parsedInt;
		}else{
			inputFailure = true;
		}
		if(int.TryParse(currentZombieMaxAttackWaitInput,out parsedInt)){
			gdValues.maxAttackCycles = parsedInt;
		}else{
			inputFailure = true;
		}
		
		// A dash-separated list becomes one probability per segment: '0.1-0.8-0.4' gives {0.1,
		// 0.8, 0.4}. An empty segment, as in '0.1-', keeps 0 at that index without counting as a
		// failure, while a bad segment such as '1.2.3' does count as one.
		if(currentZombieWeaponDropInput.Contains("-")) {
			string[] probasTextInput = currentZombieWeaponDropInput.Split('-');
			gdValues.probaWeaponDrop = new float[probasTextInput.Length];
			for(int i = 0; i < probasTextInput.Length; i++) {
				if(probasTextInput[i] != string.Empty && float.TryParse(probasTextInput[i], NumberStyles.Float, CultureInfo.InvariantCulture, out parsedFloat)){
					gdValues.probaWeaponDrop[i] = parsedFloat;
				}else if(probasTextInput[i] != string.Empty){
					inputFailure = true;
				}
			}
		}else {
			// Without a dash the whole text is one value; an empty field fails and leaves a
			// one-entry array holding 0.
			gdValues.probaWeaponDrop = new float[1];
			if(float.TryParse(currentZombieWeaponDropInput, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedFloat)){
				gdValues.probaWeaponDrop[0] = parsedFloat;
			}else{
				inputFailure = true;
			}
		}
		return !inputFailure;
	}

	/// <summary>
	/// Both loops run to nbWavesPerRound, so the input arrays need at least that many entries,
	/// which loadRound ensures by sizing them from the same count. Nurse counts that do not parse,
	/// empty ones included, become 0, so the result is always true.
	/// </summary>
	private bool fillWaveGdValues(){
		gdValues.probaSpecialZombiePop = new string[currentSpecialZombieProbaInput.Length];
		for(int i = 0; i < gdValues.nbWavesPerRound; i++){
			gdValues.probaSpecialZombiePop[i] = currentSpecialZombieProbaInput[i].probaInputs;
		}
		
		int parsedInt = 0;
		gdValues.nursesWavePop = new int[gdValues.nbWavesPerRound];
		for(int i = 0; i < gdValues.nbWavesPerRound; i++){
			if(int.TryParse(nursesWavePopInput[i],out parsedInt)){
				gdValues.nursesWavePop[i] = parsedInt;
			}else{
				gdValues.nursesWavePop[i] = 0;
			}
		}
		
		return true;
	}

	void OnLevelWasLoaded(){
	}

	/// <summary>
	/// After half a second, finds the player and camera again, clears the pause, calls the camera's
	/// disable with false and locks the cursor.
	/// </summary>
	IEnumerator WaitForReady() {
		yield return new WaitForSeconds(0.5f);
		m_Player = FindObjectOfType(typeof(vp_FPSPlayer)) as vp_FPSPlayer;
		m_camera = FindObjectOfType(typeof(vp_FPSCamera)) as vp_FPSCamera;
		pause = false;
		m_camera.disable(false);
		Debug.Log("LOCK CURSOR");
		m_Player.LockCursor = true;
	}

	private void drawRoundOptions(){
		// Releasing Enter acts like the button. valuesSet is raised before parsing, and the
		// current scene is reloaded only when every field parses; the reload keeps this persistent
		// object and its gdValues.
		if(GUI.Button(new Rect(150,0,100,50),"Start Round") || Input.GetKeyUp(KeyCode.Return)){
			gdValues.valuesSet = true;
			if(fillGdValues()){
				Application.LoadLevel(Application.loadedLevel);
			}
		}
		
		//navigation
		if(GUI.Button(new Rect(0,150,100,50),"Conf Waves")){
			displayRoundOptions = false;
			displayRoundParameters = false;
			displayWaveOptions = true;
			displayWaveParameters = true;
			// Saving and then reloading the round before the wave screen shows means that, when
			// the round fields parse, the wave inputs are rebuilt for the wave count just entered.
			saveCurrentInputParameters();
			loadRound(gdValues.roundId);
			
		}
		// Each arrow shows only while a step that way stays in range, which keeps round ids
		// between 0 and 24.
		if(gdValues.roundId>0 && GUI.Button(new Rect( (Screen.width/2-75)-50,0,50,50),"<")){
			changeRound(-1);
		}
		if(gdValues.roundId<24 && GUI.Button(new Rect( (Screen.width/2+75)-50,0,50,50),">")){
			changeRound(1);
		}
		if(GUI.Button(new Rect(0,800,100,50),"Save Round")){
			saveCurrentInputParameters();
		}
	}
	
	private void drawWaveOptions(){
		if(GUI.Button(new Rect(0,100,100,50),"Conf Rounds")){
			displayRoundOptions = true;
			displayRoundParameters = true;
			displayWaveOptions = false;
			displayWaveParameters = false;
		}
		if(GUI.Button(new Rect(0,700,100,50),"Save Waves")) {
			saveCurrentWaveInputParameters();
		}
	}
	
	private void drawRoundParameters(){
		GUI.Label(new Rect(0,200,200,50),"Vagues par round (int)");
		// Each field is filtered right after TextField on every GUI pass, so disallowed characters
		// vanish as they are typed. A digits-only field can still be empty, and a dotted one can
		// hold '1.2.3'; fillGdValues rejects both.
		currentNbWavesInput = GUI.TextField(new Rect(210,200,200,20), currentNbWavesInput);
		currentNbWavesInput = System.Text.RegularExpressions.Regex.Replace(currentNbWavesInput, @"[^0-9]", "");

		GUI.Label(new Rect(0,250,200,50),"Zombies par vague (int)");
		currentNbZombiePerWaveInput = GUI.TextField(new Rect(210,250,200,20), currentNbZombiePerWaveInput);
		currentNbZombiePerWaveInput = System.Text.RegularExpressions.Regex.Replace(currentNbZombiePerWaveInput, @"[^0-9]", "");

		GUI.Label(new Rect(0,300,200,50),"Delai entre les vagues (float)");
		currentDelayBetweenWavesInput = GUI.TextField(new Rect(210,300,200,20), currentDelayBetweenWavesInput);
		currentDelayBetweenWavesInput = System.Text.RegularExpressions.Regex.Replace(currentDelayBetweenWavesInput, @"[^0-9.]", ""); //reg sans minus car float

		GUI.Label(new Rect(0,350,200,50),"Delai entre chaque pop de zombie (float)");
		currentZombiePopIntervalInput = GUI.TextField(new Rect(210,350,200,20), currentZombiePopIntervalInput);
		currentZombiePopIntervalInput = System.Text.RegularExpressions.Regex.Replace(currentZombiePopIntervalInput, @"[^0-9.]", ""); //reg sans minus car float

		GUI.Label(new Rect(0,400,200,50),"Vitesse des zombies (float) - m/s");
		currentZombieSpeedInput = GUI.TextField(new Rect(210,400,200,20), currentZombieSpeedInput);
		currentZombieSpeedInput = System.Text.RegularExpressions.Regex.Replace(currentZombieSpeedInput, @"[^0-9.]", ""); //reg sans minus car float

		GUI.Label(new Rect(0,450,200,50),"PV des zombies (int)");
		currentZombieHpInput = GUI.TextField(new Rect(210,450,200,20), currentZombieHpInput);
		currentZombieHpInput = System.Text.RegularExpressions.Regex.Replace(currentZombieHpInput, @"[^0-9]", "");

		GUI.Label(new Rect(0,500,200,50),"Degats des zombies (int)");
		currentZombieDamageInput = GUI.TextField(new Rect(210,500,200,20), currentZombieDamageInput);
		currentZombieDamageInput = System.Text.RegularExpressions.Regex.Replace(currentZombieDamageInput, @"[^0-9]", "");
		
		GUI.Label(new Rect(0,550,200,50),"Nb cycles min d'anim de wait (int - nb)");
		currentZombieMinAttackWaitInput = GUI.TextField(new Rect(210,550,200,20), currentZombieMinAttackWaitInput);
		// These integer fields keep digits only as well, so a '.' typed into them is dropped.
		currentZombieMinAttackWaitInput = System.Text.RegularExpressions.Regex.Replace(currentZombieMinAttackWaitInput, @"[^0-9]", "");

		GUI.Label(new Rect(0,600,200,50),"Nb cycles max d'anim de wait (int - nb)");
		currentZombieMaxAttackWaitInput = GUI.TextField(new Rect(210,600,200,20), currentZombieMaxAttackWaitInput);
		currentZombieMaxAttackWaitInput = System.Text.RegularExpressions.Regex.Replace(currentZombieMaxAttackWaitInput, @"[^0-9]", "");

		GUI.Label(new Rect(0,650,200,50),"Proba range attack (float) [0-1]");
		currentZombieprobaAtkThrowerInput = GUI.TextField(new Rect(210,650,200,20), currentZombieprobaAtkThrowerInput);
		currentZombieprobaAtkThrowerInput = System.Text.RegularExpressions.Regex.Replace(currentZombieprobaAtkThrowerInput, @"[^0-9.]", "");

		GUI.Label(new Rect(0,700,200,50),"Proba drop weapon (float) [0-1] 0.1-0.8-0.4.....");
		currentZombieWeaponDropInput = GUI.TextField(new Rect(210,700,200,20), currentZombieWeaponDropInput);
		// The drop field also keeps '-', the separator that fillGdValues splits on.
		currentZombieWeaponDropInput = System.Text.RegularExpressions.Regex.Replace(currentZombieWeaponDropInput, @"[^0-9.\-]", "");
	}
	
	/// <summary>
	/// One row per wave, from 0 to nbWavesPerRound - 1, each editing the same index of the two
	/// input arrays built by loadRound.
	/// </summary>
	private void drawWaveParameters(){
		for(int i = 0; i < gdValues.nbWavesPerRound; i++){
			GUI.Label(new Rect(0, 200+(i*50), 200, 50), "Vague " + (i+1));
			GUI.Label(new Rect(80, 200+(i*50), 200, 50), "Probas : ");
			currentSpecialZombieProbaInput[i].probaInputs = GUI.TextField(new Rect(200, 200+(i*50), 200, 20), currentSpecialZombieProbaInput[i].probaInputs);
			// Probability text is stored as typed, without parsing, by fillWaveGdValues.
			currentSpecialZombieProbaInput[i].probaInputs = System.Text.RegularExpressions.Regex.Replace(currentSpecialZombieProbaInput[i].probaInputs, @"[^0-9.\-]", "");
			
			GUI.Label(new Rect(400, 200+(i*50), 45, 20), "Nurse ?");
			nursesWavePopInput[i] = GUI.TextField(new Rect(450, 200+(i*50), 45, 20), nursesWavePopInput[i]);
			nursesWavePopInput[i] = System.Text.RegularExpressions.Regex.Replace(nursesWavePopInput[i], @"[^0-9]", "");
		}
	}
	
	void OnGUI(){
		GUI.skin = customSkin;
		GUI.Label(new Rect( (Screen.width/2)-75,0,150,50),"Round "+gdValues.roundId);
		
		if(displayRoundOptions){
			drawRoundOptions();
		}
		if(displayRoundParameters){
			drawRoundParameters();
		}
		if(displayWaveOptions) {
			drawWaveOptions();
		}
		if(displayWaveParameters){
			drawWaveParameters();
		}
	}

	private void saveCurrentInputParameters(){
		// Only a fully parsed round is written, to
		// pcDataPath/Level-{currentLevelId}/GD-Test-Round-{roundId}.txt; level 0, round 3 gives
		// .../Level-0/GD-Test-Round-3.txt. The wave save below writes to the same path.
		if(fillGdValues()){
			//DEBUG SAVES OWN FILES
			gdValues.save(DataManager.es2Settings.pcDataPath+"/"+"Level-" + currentLevelId+"/"+"GD-Test-Round-"+gdValues.roundId+".txt");
		}
	}
	
	private void saveCurrentWaveInputParameters() {
		if(fillWaveGdValues()){
			//DEBUG SAVES OWN FILES
			gdValues.saveWaves(DataManager.es2Settings.pcDataPath+"/"+"Level-" + currentLevelId+"/"+"GD-Test-Round-"+gdValues.roundId+".txt");
		}
	}
	
	/// <summary>
	/// The id is moved before loadRound because the saved-file path is built from gdValues.roundId,
	/// not from the argument.
	/// </summary>
	private void changeRound(int factor){
		gdValues.roundId += factor;
		loadRound(gdValues.roundId);
	}

	/// <summary>
	/// Uses the saved file when there is one; otherwise it takes the inspector values for the
	/// current level, and it leaves gdValues unchanged when roundId is past the end of that list.
	/// With the designer on, its fields and wave inputs are always filled from the resulting gdValues.
	/// </summary>
	public GDValues loadRound(int roundId){
		// The path uses gdValues.roundId, which Awake and changeRound have already set to the
		// requested round; in static-only mode no file is checked.
		bool fromFile = loadFromStaticData == false && ES2.Exists(DataManager.es2Settings.pcDataPath+"/"+"Level-" + currentLevelId+"/"+"GD-Test-Round-"+gdValues.roundId+".txt");
		if(loadFromStaticData == false || staticValues[currentLevelId].roundValues.Length > roundId){
			Debug.Log(gdValues.roundId);
			if(fromFile) {
				gdValues = GDValues.load(DataManager.es2Settings.pcDataPath+"/"+"Level-" + currentLevelId+"/"+"GD-Test-Round-"+gdValues.roundId+".txt", gdValues.roundId);
			} else if(staticValues[currentLevelId].roundValues.Length > roundId) {
				// changeRound moved the id of the round it left, so the designed round takes its own id back.
				gdValues = staticValues[currentLevelId].roundValues[roundId];
				gdValues.roundId = roundId;
			}
			
			// Ints use default formatting and floats the invariant culture, so the text parses
			// back the same way in fillGdValues.
			currentNbWavesInput = string.Empty + gdValues.nbWavesPerRound;
			currentNbZombiePerWaveInput = string.Empty + gdValues.nbZombiePerWave;
			currentDelayBetweenWavesInput = gdValues.delayBetweenWaves.ToString(CultureInfo.InvariantCulture);
			currentZombiePopIntervalInput = gdValues.zombiePopInterval.ToString(CultureInfo.InvariantCulture);
			currentZombieSpeedInput = gdValues.zombieSpeed.ToString(CultureInfo.InvariantCulture);
			currentZombieHpInput = string.Empty + gdValues.zombieHp;
			currentZombieDamageInput = string.Empty + gdValues.zombieDamage;
			currentZombieprobaAtkThrowerInput = gdValues.probaAtkZombieThrower.ToString(CultureInfo.InvariantCulture);
			currentZombieMinAttackWaitInput = string.Empty + gdValues.minAttackCycles;
			currentZombieMaxAttackWaitInput = string.Empty + gdValues.maxAttackCycles;
			currentZombieWeaponDropInput = string.Empty;
			// Rebuilds the drop text: {0.1, 0.8} becomes '0.1-0.8', and a single value shows
			// without a dash.
			for(int i=0;i<gdValues.probaWeaponDrop.Length;i++) {
				if(i >=1) {
					currentZombieWeaponDropInput += "-";
				}
				currentZombieWeaponDropInput += gdValues.probaWeaponDrop[i].ToString(CultureInfo.InvariantCulture);
			}
			// Each wave starts at '0'. A saved nurse list then overwrites every entry and leaves
			// an empty string where it is shorter: 3 waves with a saved {2} give '2', '', ''.
			// fillWaveGdValues later reads those empty entries as 0.
			nursesWavePopInput = new string[gdValues.nbWavesPerRound];
			for(int i = 0; i < gdValues.nbWavesPerRound; i++){
				nursesWavePopInput[i] = "0";
			}
			if(gdValues.nursesWavePop != null && gdValues.nursesWavePop.Length > 0){
				for(int i = 0; i < nursesWavePopInput.Length; i++){
					nursesWavePopInput[i] = string.Empty + (gdValues.nursesWavePop.Length > i ? string.Empty + gdValues.nursesWavePop[i] : string.Empty);
				}
				
			}
			// Both branches give one input per wave; saved probability strings fill the matching
			// indexes, and waves without one get an empty string.
			if(gdValues.probaSpecialZombiePop != null && gdValues.probaSpecialZombiePop.Length > 0){
				currentSpecialZombieProbaInput = new ZombieProbaInput[gdValues.nbWavesPerRound];
				for(int i = 0; i < currentSpecialZombieProbaInput.Length ; i++){
					currentSpecialZombieProbaInput[i] = new ZombieProbaInput();
					currentSpecialZombieProbaInput[i].index = i;
					currentSpecialZombieProbaInput[i].probaInputs = gdValues.probaSpecialZombiePop.Length > i ? gdValues.probaSpecialZombiePop[i] : string.Empty;
				}
			}else{
				currentSpecialZombieProbaInput = new ZombieProbaInput[gdValues.nbWavesPerRound];
				for(int i = 0; i < currentSpecialZombieProbaInput.Length ; i++){
					currentSpecialZombieProbaInput[i] = new ZombieProbaInput();
					currentSpecialZombieProbaInput[i].index = i;
					currentSpecialZombieProbaInput[i].probaInputs = string.Empty;
				}
			}
		}
		return gdValues;
	}

	void Update(){
		if(Input.GetKeyUp(KeyCode.Escape)) {
			// This object outlives scene loads, so a player found earlier may have been destroyed;
			// a destroyed Unity object compares equal to null, which triggers a fresh search.
			if(m_Player == null){
				m_Player = FindObjectOfType(typeof(vp_FPSPlayer)) as vp_FPSPlayer;
				m_camera = FindObjectOfType(typeof(vp_FPSCamera)) as vp_FPSCamera;
			}
			// Without a player (menus, cut scenes) Escape is the scene's own and pause stays as it is.
			if(m_Player == null) return;
			// Pausing unlocks the cursor and disables the camera; unpausing reverses both.
			pause = !pause;
			 Debug.Log("LOCK CURSOR normal");
			m_Player.LockCursor = !pause;
			m_camera.disable(pause);
		}
	}

	/// <summary>
	/// Editable text for one wave's special-zombie probabilities; index is that wave's position.
	/// </summary>
	public class ZombieProbaInput{
		public int index;
		public string probaInputs;
	}
	
	/// <summary>
	/// Linear search returning the first entry of that type, or null when none matches; the armor
	/// and money lookups below work the same way.
	/// </summary>
	public WeaponShopInfo getWeaponInfo(WeaponType currentWeaponType){
		foreach(WeaponShopInfo w in weaponShopStaticInfo){
			if(w.weaponType==currentWeaponType){
				return w;
			}
		}
		return null;
	}
	
	public ArmorShopInfo getArmorInfo(ArmorType currentBarrierType){
		foreach(ArmorShopInfo armor in barrierShopStaticInfo){
			if(armor.armorType==currentBarrierType){
				return armor;
			}
		}
		return null;
	}

	public MoneyShopInfo[] getMoneyStaticInfo(){
		return moneyShopStaticInfo;
	}
	public MoneyShopInfo getMoneyInfo(MoneyType currentMoneyType){
		foreach(MoneyShopInfo money in moneyShopStaticInfo){
			if(money.moneyType==currentMoneyType){
				return money;
			}
		}
		return null;
	}

	/// <summary>
	/// Ids come out in the order of moneyShopStaticInfo, so index i matches entry i; the Android
	/// version below does the same with the Android ids.
	/// </summary>
	public string[] getIosInAppProducts() {
		string[] inAppProducts = new string[moneyShopStaticInfo.Length];
		for(int i=0; i<inAppProducts.Length; i++) {
			inAppProducts[i] = moneyShopStaticInfo[i].iosInAppId;
		}
		return inAppProducts;
	}

	public string[] getAndroidInAppProducts() {
		string[] inAppProducts = new string[moneyShopStaticInfo.Length];
		for(int i=0; i<inAppProducts.Length; i++) {
			inAppProducts[i] = moneyShopStaticInfo[i].androidInAppId;
		}
		return inAppProducts;
	}

	#region Speedy.KIT
	/// <summary>
	/// Matches the identifier against either store's id, so one lookup serves both platforms; the
	/// first entry matching either id is returned, or null if none does.
	/// </summary>
	public MoneyShopInfo findInAppInfo(string identifier) {
		foreach(MoneyShopInfo money in moneyShopStaticInfo){
			if(money.iosInAppId.Equals(identifier) || money.androidInAppId.Equals(identifier)){
				return money;
			}
		}
		return null;
	}
	#endregion
}
