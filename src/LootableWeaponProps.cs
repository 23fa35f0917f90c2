/*
 * Serializable data describing one weapon that can be looted, shown in the Unity inspector.
 */
using UnityEngine;
[System.Serializable]
public class LootableWeaponProps {
	
	public int weaponId ;
	public LootableWeaponType type ;
	public int nbAmmo ;
	public float fireRate ;
	
}
