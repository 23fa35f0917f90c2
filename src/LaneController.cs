/*
 * Builds pools of inactive mobs for one lane and releases them into play wave by wave. Awake
 * instantiates and hides every mob the round will need: regular zombies, nurses or a boss,
 * depending on the lane flags. Init resets the wave counters and starts spawning, which takes
 * entries from the front of a pool. Each mob's death comes back through AIDeath, which counts
 * bodies and tells the RoundManager when a wave or the lane is done. The pauseBetweenWaves and
 * allDead flags gate every spawn, and within this class only Init clears them. Random lanes first
 * move an environment object in and open its doors before any mob spawns.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LaneController : MonoBehaviour {

	/// <summary>
	/// One pool entry: a hidden instantiated mob, plus the MobInformation and path picked for it in
	/// Awake. The same path is used again when the mob spawns.
	/// </summary>
	public class AvailableMob {
		public GameObject mob;
		public MobInformation mobInfo;
		public InterpolatePath mobPath;
		
		public AvailableMob (GameObject go, MobInformation info, InterpolatePath path ){
			mob = go;
			mobInfo = info;
			mobPath = path;
		}
	}
	
	public string laneName = "Lane-0";
	public InterpolatePath[] paths ;
	private MobInformation[] staticMobs;
	private MobInformation[] staticBosses;
	public int bossWaveIndex = 2;
	
	/// <summary>
	/// Awake fills this pool in wave order and spawnMob always takes the first entry, so creation
	/// order is spawn order.
	/// </summary>
	private LinkedList<AvailableMob> availableMobs = new LinkedList<AvailableMob>();
	
	public MobInformation[] staticNurses;
	private LinkedList<AvailableMob> availableNurses = new LinkedList<AvailableMob>();
	private LinkedList<AvailableMob> availableBosses = new LinkedList<AvailableMob>();
	private LaneWavesInformation laneWavesInfo;
	private WaveInformation waveInfo;
	/// <summary>
	/// Holds the mobs spawned and not yet dead. It is created only on lanes that are not nurse
	/// lanes, so it stays null on a nurse lane.
	/// </summary>
	private ArrayList livingMobs;
	public RoundManager roundManager ;
	private GameDesignConfigManager configManager;
	private bool allDead;
	private bool pauseBetweenWaves;
	private RoundInformation roundInfo;
	
	public int laneId;
	public bool isNurseLane;
	public TweenRotation doorEvent;
	public NurseDoorPositionTrigger nurseTriggerObject;
	public int nbShotReceived;
	
	private ScoreManager scoreManager;
	private SensorManager sensorManager;
	
	public bool throwingForbidden;
	
	private DataManager dataManager;
	public Color overridingMaterialAmbiantColor;
	public bool changeAmbiantMaterial = false;
	
	public bool isBossLane;
	public int[] bossRoundId;
	
	public bool isRandomLane;
	public Animation [] animToTrigger;
	private GameObject player;
	private LootManager lootManager;
	
	private bool environementReady = false;
	public GameObject environementGameObjectToTrigger;
	
	public enum EnvironementAnimState {NONE , ARRIVE , STOP , LEAVE};
	
	public Transform posStart;
	public Transform posTransition;
	public Transform posEnd;
	
	/// <summary>
	/// A random lane moves through NONE, then ARRIVE, STOP and LEAVE, and back to NONE.
	/// </summary>
	EnvironementAnimState currentEnvironementState = EnvironementAnimState.NONE;
	
	public ArrayList getLivingMobs(){
		return livingMobs;
	}
	
	public void setHeadshotStreak(int offset){
		roundManager.setHeadshotStreak(offset);
	}
	
	public void setDismemberStreak(int offset){
		roundManager.setDismemberStreak(offset);
	}
	
	void Awake () {
		dataManager = DataManager.GetInstance();
		if (!isNurseLane){
			livingMobs = new ArrayList();
			laneWavesInfo = new LaneWavesInformation();
			waveInfo = new WaveInformation();
		}
		scoreManager = FindObjectOfType(typeof(ScoreManager)) as ScoreManager;
		configManager = FindObjectOfType(typeof(GameDesignConfigManager)) as GameDesignConfigManager;
		sensorManager = SensorManager.GetInstance();
		
		// This local variable hides the roundInfo field, which only Init sets.
		RoundInformation roundInfo = roundManager.roundInformation;
		configManager.currentLevelId = dataManager.currentLevelId ;
		roundInfo.gdValuesForTest = configManager.loadRound(dataManager.roundIdToKeep);
		
		staticMobs = roundManager.staticMobs;
		staticBosses = roundManager.staticBosses ;
		
		if (!isBossLane && !isNurseLane) 
		for( int i=0 ; i< roundInfo.gdValuesForTest.nbWavesPerRound ; i++)	{
			for (int j = 0; j < roundInfo.gdValuesForTest.nbZombiePerWave ; j++){
				
				
				float drop = -1 ;
				Dictionary <int , float[]> specialZombieWeightsByWave = new Dictionary<int,float[]>() ;
				if (roundInfo.gdValuesForTest != null)
					specialZombieWeightsByWave = roundInfo.gdValuesForTest.getSpecialZombieDrop() ;
				
				MobInformation staticMobForPopulation  = null;
				// Without any weights, every mob uses the first static mob type.
				if (specialZombieWeightsByWave == null || specialZombieWeightsByWave.Values.Count == 0)
					staticMobForPopulation = staticMobs[0];
				else 
				{
					// This is a cumulative weighted pick. With weights [0.7, 0.3] and a drop of
					// 0.82, the running sum reaches 0.7 (no match) and then 1.0 (match), so index
					// 1 is chosen. If the weights add up to less than the drop, index 0 is kept.
					drop = Random.value ;
					int indexToUse = 0 ;
					float sum = 0 ;
					if (i< specialZombieWeightsByWave.Count) { // seul les X premieres vagues peuvent avoir un spawn different
						// The wave index is used as the dictionary key, so the keys are expected
						// to run from 0 to Count-1. A missing key throws KeyNotFoundException.
						float[] mobTypeWeights = specialZombieWeightsByWave[i] ;
						if (mobTypeWeights != null && mobTypeWeights.Length > 0)
						{
							for (int k = 0 ; k <mobTypeWeights.Length ; k++){
								sum += mobTypeWeights[k] ;
								if (drop < sum) {
									indexToUse = k ;
									break;
								}
							}
						} 
					}
					else {
						indexToUse = 0;
					}
					
					staticMobForPopulation = staticMobs[indexToUse];
				}
				
				staticMobForPopulation.Init(roundInfo);
				
				MobInformation.ZombieBaseStaticInfo zombieInfo = staticMobForPopulation.getNewZombieInfo();
				// Each mob gets a random path and is placed on that path's first node.
				InterpolatePath path = paths[Random.Range(0,paths.Length)];
				GameObject newMob= (GameObject)Instantiate(zombieInfo.generatedPrefab, path.pathToInterpolate[0].position, Quaternion.identity);

				AI newMobAI = newMob.GetComponent<AI>();
				newMobAI.staticInfo = zombieInfo;
				
				
				if (changeAmbiantMaterial) {
					// Renderer.materials returns per-object material copies, so the tint only
					// affects this mob. Only the first child renderer is tinted.
					foreach (Material material in newMob.GetComponentInChildren<Renderer>().materials) {
						material.SetColor("_Color",overridingMaterialAmbiantColor);
					}
				}
				
				// The hit boxes are pointed at this mob's AI so that damage reaches it. spawnMob
				// binds them again when the mob is released.
				DamageBox[] damageBoxes = newMob.GetComponentsInChildren<DamageBox>();
				foreach(DamageBox box in damageBoxes){
					box.setAI(newMobAI);
				}
				
				AIAnimation newMobAnimationData = newMob.GetComponent<AIAnimation>();
				newMobAnimationData.InitAnimation();
				
				MobFxController fxController = newMob.GetComponent<MobFxController>();
				fxController.Init();
				
				
				// The mob stays hidden until a spawn method activates it.
				newMob.SetActiveRecursively(false);
				
				availableMobs.AddLast(new AvailableMob(newMob,staticMobForPopulation,path));
				
				
			}
		} else if ( isNurseLane )  { 
			// A value of 1 in nursesWavePop adds one nurse for that entry; any other value adds
			// none. A round file saved without its waves has none.
			for (int i=0 ; roundInfo.gdValuesForTest.nursesWavePop != null && i < roundInfo.gdValuesForTest.nursesWavePop.Length ; i++) { 
				if (roundInfo.gdValuesForTest.nursesWavePop[i] == 1){
					MobInformation staticMobForPopulation  = staticNurses[Random.Range(0 ,staticNurses.Length)];
					staticMobForPopulation.Init(roundManager.getRoundInformation());
					
					MobInformation.ZombieBaseStaticInfo zombieInfo = staticMobForPopulation.getNewZombieInfo();
					InterpolatePath path = paths[Random.Range(0,paths.Length)];
					GameObject newMob= (GameObject)Instantiate(zombieInfo.generatedPrefab, path.pathToInterpolate[0].position, Quaternion.identity);
					
					AIAnimation newMobAnimationData = newMob.GetComponent<AIAnimation>();
					newMobAnimationData.isNurse = true;
					newMobAnimationData.InitAnimation();
					
					AINurse newNurseAI = newMob.GetComponent<AINurse>();
					
					newNurseAI.staticInfo = zombieInfo;
					
					if (changeAmbiantMaterial) {
						foreach (Material material in newMob.GetComponentInChildren<Renderer>().materials) {
							material.SetColor("_Color",overridingMaterialAmbiantColor);
						}
					}
					
					
					MobFxController fxController = newMob.GetComponent<MobFxController>();
					fxController.Init();
					
					newMob.SetActiveRecursively(false);
					
					availableNurses.AddLast(new AvailableMob(newMob,staticMobForPopulation,path));
				}	
			}
		}
		else if (isBossLane && roundManager.isRoundForBossLane(bossRoundId ,roundInfo.gdValuesForTest.roundId )  ) {
			
			// Round 9 uses the first boss and every other boss round uses the second.
			int bossIndex = (roundInfo.gdValuesForTest.roundId == 9)?0:1;
			MobInformation bossToUse =	staticBosses[bossIndex] ;
			MobInformation.ZombieBaseStaticInfo zombieInfo = bossToUse.getNewZombieInfo();
			InterpolatePath path = paths[Random.Range(0,paths.Length)];
			GameObject newBoss = (GameObject)Instantiate(zombieInfo.generatedPrefab, path.pathToInterpolate[0].position, Quaternion.identity);
	
			AIAnimation newBossAnimationData = newBoss.GetComponent<AIAnimation>();
			newBossAnimationData.InitAnimation();
			
			AI newBossAI = newBoss.GetComponent<AISoldierZombie>() ;
			newBossAI.staticInfo = zombieInfo;
			MobFxController fxController = newBoss.GetComponent<MobFxController>();
			fxController.Init();
			
			if (changeAmbiantMaterial) { 
				foreach (Material material in newBoss.GetComponentInChildren<Renderer>().materials) {
					material.SetColor("_Color",overridingMaterialAmbiantColor);
				}
			}
			
			newBoss.SetActiveRecursively(false);
			availableBosses.AddLast(new AvailableMob(newBoss,bossToUse,path));
			
		}
	}
	
	/// <summary>
	/// bossLane says whether the current round uses a boss lane. On a boss lane where it is false,
	/// the lane stays idle.
	/// </summary>
	public void Init(RoundInformation info , MobInformation[] mobs , bool bossLane) {
		staticMobs = mobs;
		roundInfo = info;
		if (!isNurseLane && !isBossLane) {
			allDead = false;
			pauseBetweenWaves = false;
			laneWavesInfo.Init(info);
			waveInfo.Init(info , laneWavesInfo , waveInfo);
		} else {
			if (isBossLane && !bossLane) {
				
				/* il faut init le laneWaveInfo meme si on ne peut pas spawner de mob sur cette lane
				 * on utilise le laneWaveInfo pour savoir quand une vague est eliminé
				 * on utilie donc le waveInfo (k) car on ne peut pas spawner de mob (L) dans les méthodes de callback
				*/
				
				laneWavesInfo.Init(info);
				waveInfo.Init(info , laneWavesInfo , waveInfo);
				
				// Both flags make spawnBoss and spawnMob return early. The return below also skips
				// the player lookup and startPop.
				allDead = true;
				pauseBetweenWaves = true;
				return;
			}else if (bossLane && isBossLane){
				allDead = false;
				pauseBetweenWaves = false;
				// Init moves both indices one wave on, so the boss wave runs at bossWaveIndex + 1.
				laneWavesInfo.currentWaveIndex = bossWaveIndex; // on est en wave 3 juste pour les bosses des rounds 9 a 15
				waveInfo.waveIndex = bossWaveIndex; // on spawn directement dans la wave 3
				laneWavesInfo.Init(info);
				waveInfo.Init(info , laneWavesInfo ,waveInfo);
			}
		}
		// The player and the LootManager are looked up here and handed to each mob when it spawns,
		// so no spawn can work before Init.
		player = GameObject.FindWithTag("Player");
		lootManager = FindObjectOfType(typeof(LootManager)) as LootManager;
		StartCoroutine("startPop");
	}
	
	public void stopZombieSounds(){
		foreach (GameObject mob in livingMobs){
			if (mob != null) mob.SendMessage("stopSounds");
		}
	}
	
	private void startPop(){
		
		// A normal lane spawns on a timer, for example a delay of 2 and an interval of 1.5 give
		// spawns at 2s, 3.5s, 5s and so on. Nurse and boss lanes spawn one mob per call, and
		// random lanes wait for the environment instead.
		if (!isNurseLane && !isBossLane && !isRandomLane) InvokeRepeating("spawnMob",waveInfo.startLanePopDelay,waveInfo.mobPopInterval);
		else if (isNurseLane) spawnNurse();
		else if (isBossLane) spawnBoss();
		
		if (isRandomLane) StartCoroutine("WaitForEnvironement") ;
	}
	
	IEnumerator WaitForEnvironement() {
		
		// Yielding 0 waits one frame, so this polls until any earlier arrive/leave cycle has
		// ended.
		while (currentEnvironementState != EnvironementAnimState.NONE) {
			yield return 0 ;
		}
		
		if (isRandomLane && currentEnvironementState == EnvironementAnimState.NONE) {
			TriggerEnvironementLane_Arrive();
		}
	}
	
	private void TriggerEnvironementLane_Arrive() {
		currentEnvironementState = EnvironementAnimState.ARRIVE;
		Hashtable props = new Hashtable() ; 
		// iTween moves the environment object to posTransition over 3 seconds. When the move ends,
		// it calls OnEnvironementAnimComplete on this object with STOP.
		props.Add("position",posTransition);
		props.Add("time",3f);
		props.Add("easeType", iTween.EaseType.easeOutSine);
		props.Add("loopType",iTween.LoopType.none);
		props.Add("oncompletetarget",gameObject);
		props.Add("oncomplete","OnEnvironementAnimComplete");
		props.Add("oncompleteparams",EnvironementAnimState.STOP);
		
		iTween.MoveTo(environementGameObjectToTrigger,props);
		
	}
	
	private void OnEnvironementAnimComplete(EnvironementAnimState newState) {
		currentEnvironementState = newState;
		switch (newState) {
		// Once the environment has arrived, it is marked ready, which is what lets spawnMob run on
		// a random lane.
		case EnvironementAnimState.STOP :
			environementReady = true;
			StartCoroutine("SpawnMobsFromEnvironement");
			break;
		case EnvironementAnimState.LEAVE : 
			environementReady = false;
			// After leaving, the object jumps back to posStart and the state returns to NONE,
			// ready for the next arrival.
			environementGameObjectToTrigger.transform.position = posStart.position;
			currentEnvironementState = EnvironementAnimState.NONE;
			break;
		}
		
	}
	
	IEnumerator EnvironementLaneStop() {
		yield return new WaitForSeconds(10) ;
		
		foreach (Animation animPool in animToTrigger) {
			// A speed of -1 with the time set to the clip's length plays the door opening
			// backwards from its end, which closes the doors.
			animPool["MetroDoors_open"].speed = -1;
			animPool["MetroDoors_open"].time = animPool["MetroDoors_open"].length;
			animPool.Play() ;
		}
		
		// The doors get 2 seconds to close before the object starts leaving towards posEnd.
		yield return new WaitForSeconds(2);
		
		Hashtable props = new Hashtable() ; 
		props.Add("position",posEnd);
		props.Add("time",3f);
		props.Add("easeType", iTween.EaseType.easeInSine);
		props.Add("loopType",iTween.LoopType.none);
		props.Add("oncompletetarget",gameObject);
		props.Add("oncomplete","OnEnvironementAnimComplete");
		props.Add("oncompleteparams",EnvironementAnimState.LEAVE);
		iTween.MoveTo(environementGameObjectToTrigger,props);
	}
	
	IEnumerator SpawnMobsFromEnvironement() {

		foreach (Animation animPool in animToTrigger) {
			animPool["MetroDoors_open"].speed = 1;
			animPool.Play();
		}
		
		yield return new WaitForSeconds(2);
		// Spawning starts 2 seconds after the doors begin to open, using the same timer settings
		// as a normal lane.
		InvokeRepeating("spawnMob",waveInfo.startLanePopDelay,waveInfo.mobPopInterval);
	}
	
	public void openDoorsForNurse( bool opens){
		doorEvent.Play(opens);
	}
	
	private void spawnNurse(){
	
		if (doorEvent != null){
			openDoorsForNurse(true);
		} 
		
		// Each call releases at most one nurse, the first one in the pool.
		if (availableNurses == null || availableNurses.Count == 0){
			Debug.Log("Available Nurses is Empty");
			return ;
		}
		
		AvailableMob pooledMob = availableNurses.First.Value;
		
		InterpolatePath mobPath =  pooledMob.mobPath ; 
		
		if (nurseTriggerObject != null){
			// The nurse trigger starts tracking this nurse's transform.
			nurseTriggerObject.StartCoroutine("startDetection",pooledMob.mob.transform);
		}
		
		
		AI mob = pooledMob.mob.GetComponent<AINurse>();
		
		pooledMob.mob.SetActiveRecursively(true);
		
		AIAnimation mobAnimation = pooledMob.mob.GetComponent<AIAnimation>();
		mobAnimation.isNurse = true ;
		mobAnimation.InitAnimation();
		
		AIMotor mobMotor = pooledMob.mob.GetComponent<AIMotor>();
		mobMotor.Init(mobPath.getModulePath(), pooledMob.mobInfo, mobPath.getNodeCount(), player.transform) ;
		
		FXController fxController=  pooledMob.mob.GetComponent<FXController>();
		fxController.Init(mob.staticInfo.fxInfo);
		
		mob.mobDeath += mobMotor.AIDeath; 
		mob.mobDeath += fxController.AIDeath;
	
		mob.InitAI(pooledMob.mobInfo,roundManager.getRoundInformation(),scoreManager,this,player , lootManager);
		
		
		MobFxController mobFxController = pooledMob.mob.GetComponent<MobFxController>();
		mobFxController.Init();
		
		// The entry is removed only after the nurse has been set up, so a failure above leaves it
		// first in the pool.
		availableNurses.RemoveFirst();
	}
	
	
			
	private void spawnBoss(){

		// A boss lane that Init left idle never spawns.
		if (pauseBetweenWaves || allDead) return ;
		
		if (availableBosses == null || availableBosses.Count == 0){
			Debug.Log("Available Bosses is Empty");
			return ;
		}
		

		waveInfo.currentNbMobSpawned++;
		
		AvailableMob pooledMob = availableBosses.First.Value;
		InterpolatePath mobPath =  pooledMob.mobPath ; 
		
		AIAnimation mobAnimation = pooledMob.mob.GetComponent<AIAnimation>() ;
		
		AI mob = pooledMob.mob.GetComponent<AISoldierZombie>();
		
		pooledMob.mob.SetActiveRecursively(true); 
		AIMotor mobMotor = pooledMob.mob.GetComponent<AIMotor>();
		mobMotor.Init(mobPath.getModulePath(), pooledMob.mobInfo, mobPath.getNodeCount(), player.transform) ;
		
		
		FXController fxController = pooledMob.mob.GetComponent<FXController>();
		fxController.Init(mob.staticInfo.fxInfo);
		
		mob.mobDeath += mobMotor.AIDeath; 
		mob.mobDeath += fxController.AIDeath;
		// Removing the handler before adding it keeps exactly one AIDeath subscription, so a
		// single death is not counted twice.
		mob.mobDeath -= AIDeath; // gestion d'une seule vague pour les bosses 
		mob.mobDeath += AIDeath; // gestion d'une seule vague pour les bosses 
		
		
		mob.InitAI(pooledMob.mobInfo,roundManager.getRoundInformation(),scoreManager,this,player,lootManager);
		mobAnimation.InitAnimation();
		
		livingMobs.Add(pooledMob.mob);
		
		// A boss wave holds one mob, so the first spawn completes it. The last argument reports
		// whether that single body is already dead.
		if ( waveInfo.currentNbMobSpawned == 1 ){ // on utilise current nb mob spawned car on a qu'un seul mob par wave 
			roundManager.setLaneWaveComplete(this , laneWavesInfo.waveTotalNumber == waveInfo.waveIndex + 1  ,waveInfo.currentDeadBodies == 1) ;
			pauseBetweenWaves = true ;
		}
		
		MobFxController mobFxController = pooledMob.mob.GetComponent<MobFxController>();
		mobFxController.Init();
		availableBosses.RemoveFirst();
		
	}
	
	
	private void spawnMob(){
		
		// A random lane does not spawn until its environment has reached the STOP position.
		if (pauseBetweenWaves || allDead || (isRandomLane && !environementReady) ) return ; 
		
		if (availableMobs == null || availableMobs.Count == 0){
			Debug.Log("Available Mobs is Empty");
			return ;
		}
		

		waveInfo.currentNbMobSpawned++;
		
		AvailableMob pooledMob = availableMobs.First.Value;
		
		pooledMob.mob.SetActiveRecursively(true);
		
		AIMotor mobMotor = pooledMob.mob.GetComponent<AIMotor>();
		mobMotor.Init(pooledMob.mobPath.getModulePath(), pooledMob.mobInfo, pooledMob.mobPath.getNodeCount(), player.transform) ;
		
		AI mobAI = pooledMob.mob.GetComponent<AI>();
		
		FXController fxController = pooledMob.mob.GetComponent<FXController>();
		fxController.Init(mobAI.staticInfo.fxInfo);

		mobAI.InitAI(pooledMob.mobInfo,roundManager.getRoundInformation(),scoreManager,this,player , lootManager);
		
		DamageBox[] damageBoxes = pooledMob.mob.GetComponentsInChildren<DamageBox>();
		foreach(DamageBox box in damageBoxes){
				box.setAI(mobAI);
		}
		
		mobAI.mobDeath += mobMotor.AIDeath; 
		mobAI.mobDeath += fxController.AIDeath;
		// Removing before adding leaves a single AIDeath handler on this mob.
		mobAI.mobDeath -= AIDeath; // gestion des vagues diverses
		mobAI.mobDeath += AIDeath; // gestion des vagues diverses

		AIAnimation mobAnimation = pooledMob.mob.GetComponent<AIAnimation>();
		mobAnimation.InitAnimation();
		
		livingMobs.Add(pooledMob.mob);
		
		// When the last mob of the wave has spawned, the wave is reported. The second argument is
		// true on the last wave, for example waveIndex 2 with waveTotalNumber 3. The third is true
		// if every mob of the wave is already dead. The lane then pauses, and a random lane
		// schedules its environment to leave.
		if ( waveInfo.currentNbMobSpawned == waveInfo.nbTotalMobToSpawn ){
			roundManager.setLaneWaveComplete(this , laneWavesInfo.waveTotalNumber == waveInfo.waveIndex + 1  ,waveInfo.currentDeadBodies == laneWavesInfo.nbMobPerWave) ;
			pauseBetweenWaves = true ;
			
			if (isRandomLane) {
				StartCoroutine("EnvironementLaneStop") ;
			}
		}
		
		MobFxController mobFxController = pooledMob.mob.GetComponent<MobFxController>();
		mobFxController.Init();
		// The entry is removed last, so the next call takes the following mob in the pool.
		availableMobs.RemoveFirst();

	}
	
	public void OnCharacterHurt(HurtInfo info){
			// This withdraws the frag-without-hurt data that AIDeath adds, since the player was
			// hurt.
			sensorManager.cancelSensorData(SensorType.MOB_FRAG_AND_NO_HURT);
	}
	
	public void nurseKilled(){
		sensorManager.addSensorData(new SensorData(SensorType.NURSE_KILL,1));
	}
	
	private void AIDeath(AIDeathInfo deathInfo){
		
		// Deaths are counted both for the whole lane and for the current wave.
		livingMobs.Remove(deathInfo.mob);
		laneWavesInfo.currentDeadBodies ++ ;
		waveInfo.currentDeadBodies++;
		if (deathInfo.decapit){
			sensorManager.addSensorData(new SensorData(SensorType.MOB_HEADSHOT,1));
		}
		
		// to cancel if the player is hurt
		sensorManager.addSensorData(new SensorData(SensorType.MOB_FRAG_AND_NO_HURT,1));
		
		
		// Once the whole wave has spawned and the round is not over for this lane, a non-boss
		// death stops the spawn timer and reports the wave again with the updated dead count.
		if (waveInfo.currentNbMobSpawned  == waveInfo.nbTotalMobToSpawn && !laneWavesInfo.isRoundCompleteForLane() && deathInfo.zombieType != MobType.BOSS) {
			pauseBetweenWaves = true;
			CancelInvoke("startPop");
			CancelInvoke("spawnMob");
			roundManager.setLaneWaveComplete(this , laneWavesInfo.waveTotalNumber == waveInfo.waveIndex + 1  , waveInfo.currentDeadBodies == laneWavesInfo.nbMobPerWave);
		}
		
		// The lane is cleared when its round is complete or when a boss dies. allDead then blocks
		// any further spawning.
		if ( laneWavesInfo.isRoundCompleteForLane() ||  deathInfo.zombieType == MobType.BOSS ){
			roundManager.setLaneCleared(this );
			CancelInvoke("startPop");
			CancelInvoke("spawnMob");
			allDead = true;
		}
	}
	
	public LaneWavesInformation getCurrentLaneWavesInfo(){
		return laneWavesInfo;
	}
	
	public void setNewDeath(MobInformation.ZombieBaseType baseType){
		
		// Base types not listed here record no sensor data.
		switch (baseType){
			case MobInformation.ZombieBaseType.BUSINESS_MAN :
			sensorManager.addSensorData(new SensorData(SensorType.BUSINESS_FRAG,1));
			break;
		case MobInformation.ZombieBaseType.GRANNY :
			sensorManager.addSensorData(new SensorData(SensorType.GRANDMA_FRAG,1));
			break;
		case MobInformation.ZombieBaseType.HIPSTER :
			sensorManager.addSensorData(new SensorData(SensorType.GEEK_FRAG,1));
			break;
		case MobInformation.ZombieBaseType.MECANO :
			sensorManager.addSensorData(new SensorData(SensorType.MECANO_FRAG,1));
			break;
		case MobInformation.ZombieBaseType.PUNK :
			sensorManager.addSensorData(new SensorData(SensorType.PUNK_FRAG,1));
			break;
		case MobInformation.ZombieBaseType.SOLDIER : 
			sensorManager.addSensorData(new SensorData(SensorType.SOLDIER_FRAG,1));
			break;
		case MobInformation.ZombieBaseType.WOMAN :
			sensorManager.addSensorData(new SensorData(SensorType.GIRL_FRAG,1));
			break;
		}
	}
	
	public void addDismemberData(){
		sensorManager.addSensorData(new SensorData(SensorType.MOB_DISMEMBER,1));
	}
	
	public void setGrenadeMobDeath(){
		sensorManager.addSensorData(new SensorData(SensorType.GRENADE_KILL, 1));
	}
	
	public void setAtMelee(){
		sensorManager.addSensorData(new SensorData(SensorType.MOB_DISMEMBER_STREAK,1));
	}
}
