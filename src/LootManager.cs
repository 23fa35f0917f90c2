/*
 * Spawns loot crates and applies what the player picks up from them. Start finds the player's
 * status manager, the score manager and the sensor manager, so the pickup methods depend on Start
 * having run. loot makes a weighted random choice of weapon type for a new crate.
 */
using UnityEngine;

public class LootManager : MonoBehaviour {
	
	public GameObject weaponCrate ;
	public GameObject armorCrate ;
	public LootableWeaponProps[] lootProps;

	private PlayerStatusManager statusManager ;
	private ScoreManager scoreManager;
	private SensorManager sensorManager ;
	
	void Start () {
		statusManager = GameObject.FindWithTag("Player").GetComponent<PlayerStatusManager>();
		scoreManager = FindObjectOfType(typeof(ScoreManager)) as ScoreManager;
		sensorManager = SensorManager.GetInstance();
	}
	
	public void lootArmor ( Vector3 position ){
		
		// Crates appear 0.3 above the given position and are rotated 270 degrees around X.
		GameObject newGo = (GameObject)Instantiate(armorCrate, new Vector3(position.x , position.y + 0.3f , position.z),Quaternion.identity);
		newGo.transform.Rotate(270.0f, 0.0f, 0.0f);
		
	}
	
	public void loot(Vector3 position , LootType type , float[] weaponDropProba) {
		
		float rand = Random.value ;
		
		int indexToUse = 0 ;
		float sum = 0 ;
		// This is a cumulative weighted pick. With [0.2, 0.5, 0.3] and rand 0.6, the sum reaches
		// 0.2 (no match) and then 0.7 (match), so index 1 is used. A null or empty array, or
		// weights that add up below rand, keep index 0.
		if (weaponDropProba != null && weaponDropProba.Length > 0) 
		 {
				for (int i = 0 ; i < weaponDropProba.Length ; i++){
					sum += weaponDropProba[i] ;
					if (rand < sum) {
						indexToUse = i ;
						break ;
						
					}
				}
		}
			
		// The chosen index is cast straight to the weapon type, so the order of the weights must
		// follow the order of the enum.
		LootableWeaponType weaponTypeToSpawn = (LootableWeaponType)indexToUse;
		
		GameObject newGo = (GameObject)Instantiate(weaponCrate, new Vector3(position.x , position.y + 0.3f , position.z),Quaternion.identity);
		newGo.transform.Rotate(270.0f, 0.0f, 0.0f);
		LootWeapon lootWeapon = newGo.GetComponent<LootWeapon>();
		if (lootWeapon != null){
			lootWeapon.weaponType = weaponTypeToSpawn ;
		}
	}
	
	public void lootNewArmor(){
		statusManager.addArmorPoints(25);	
	}
	
	public void lootNewWeapon(LootableWeaponType weaponType){

		// Only the first entry whose type matches is applied. If no entry matches, nothing is
		// awarded.
		foreach (LootableWeaponProps lootProp in lootProps){
			if (lootProp.type == weaponType) {
				sensorManager.addSensorData(new SensorData(SensorType.WEAPON_LOOT,1));
				statusManager.setNewLootWeapon(lootProp);
				scoreManager.addScorePoints(ScoreType.CRATE_LOOT);
				break ;
			}
		}
	}
}
