/*
 * A pickup that is collected as a weapon or armor through the scene's LootManager when it is
 * damaged.
 */
using UnityEngine;
using System.Collections;

public class LootWeapon : MonoBehaviour {
	public LootableWeaponType weaponType;
	public GameObject fxPrefabWhenDestroyed;
	public GameObject fxPrefabWhenPop;

	private LootManager lootManager;

	public bool isArmor;

	private float spawnTime = -1;

	/// <summary>
	/// The pickup removes itself 8 seconds after it spawns; spawnTime starts the 4-second warning
	/// timer.
	/// </summary>
	void Awake()
	{
		lootManager = FindObjectOfType(typeof(LootManager)) as LootManager;
		Destroy(gameObject, 8);

		spawnTime = Time.time;
	}

	void Update()
	{
		// Resetting spawnTime to -1 makes the red ping-pong flash start only once.
		if(spawnTime != -1 && Time.time - spawnTime >= 4)
		{
			spawnTime = -1;

			Hashtable colorToRedHash = new Hashtable();
			colorToRedHash.Add("time", 0.1f);
			colorToRedHash.Add("color", Color.red);
			colorToRedHash.Add("looptype", iTween.LoopType.pingPong);
			colorToRedHash.Add("includechildren", false);
			
			iTween.ColorTo(gameObject, colorToRedHash);
		}
	}

	void Start()
	{
		if (fxPrefabWhenPop != null) {
			Instantiate (fxPrefabWhenPop, transform.position, Quaternion.identity);
		}
	}

	/// <summary>
	/// Any damage amount collects the pickup, and the loot call happens before the object is
	/// destroyed.
	/// </summary>
	void Damage(float damageDone)
	{
		if (fxPrefabWhenDestroyed != null) {
			Instantiate (fxPrefabWhenDestroyed, transform.position, Quaternion.identity);
		}

		if (!isArmor) {
			lootManager.lootNewWeapon (weaponType);
		} else {
			lootManager.lootNewArmor();
		}

		Destroy(gameObject);
	}
}
