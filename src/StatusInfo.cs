/*
 * Holds the health, armor, ammo and hurt state of a character, and provides a copy constructor for
 * cloning it.
 */
using UnityEngine;

[System.Serializable]
public class StatusInfo
{
	/// <summary>
	/// Fields marked NonSerialized are left out of serialization, so their values come from the
	/// constructors.
	/// </summary>
	[System.NonSerialized]
	public float health;	
	public float maxHealth;
	[System.NonSerialized]
	public float currentMaxHealth;

	public float hurtDuration;
	[System.NonSerialized]
	public bool isDead;
	[System.NonSerialized]
	public bool isHurt;
	[System.NonSerialized]
	public bool hurtByProjectile;

	public float armorPoints;
	public float maxArmorPoints;

	public int currentAmmo;
	public int maxCurrentAmmo;

	public bool armorDestroyed = true;

	public bool isGrabbed;

	public bool isBeingHealed;
		
	/// <summary>
	/// Starts at 100 of 100 health, with no armor and no ammo.
	/// </summary>
	public StatusInfo()
	{
		health = 100;
		maxHealth = 100;
		currentMaxHealth = 100;
	
		hurtDuration = 0.30f;
		isDead = false;
		isHurt = false;
		hurtByProjectile = false;

		armorPoints = 0;
		maxArmorPoints = 0;

		this.currentAmmo = 0;
		this.maxCurrentAmmo = 0;

		this.isGrabbed = false;
	}
	
	/// <summary>
	/// Copies every field except armorDestroyed and isBeingHealed, which keep their initial values
	/// of true and false in the copy.
	/// </summary>
	public StatusInfo(StatusInfo statsToClone)
	{
		health = statsToClone.health;
		maxHealth = statsToClone.maxHealth;
		currentMaxHealth = statsToClone.currentMaxHealth;
		
		hurtDuration = statsToClone.hurtDuration;
		isDead = statsToClone.isDead;
		isHurt = statsToClone.isHurt;
		hurtByProjectile = statsToClone.hurtByProjectile;
		
		armorPoints = statsToClone.armorPoints;
		maxArmorPoints = statsToClone.maxArmorPoints;

		this.currentAmmo = statsToClone.currentAmmo;
		this.maxCurrentAmmo = statsToClone.maxCurrentAmmo;
		this.isGrabbed = statsToClone.isGrabbed;
	}
}
