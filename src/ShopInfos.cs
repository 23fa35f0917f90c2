/*
 * Serializable shop records for weapons, armor and gold packs, plus the per-item bought and
 * equipped status that the shop screen reads when labelling its buy button.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponShopInfo {
	public WeaponType weaponType;
	/// <summary>
	/// InventoryGUIManager.equipWeapon puts a weapon whose level is NONE in the light slot and any
	/// other level in the heavy slot.
	/// </summary>
	public WeaponLevel weaponLevel;
	public string iconName;
	public string iconSelectedName;
	public string localizationIdentifier;
	public int accuracy;
	public int speed;
	public int damage;
	public int price;
	public int precisionType;
	/// <summary>
	/// The weapon panel shows these two values as nbRound X nbRoundAmmo.
	/// </summary>
	public int nbRound = 1;
	public int nbRoundAmmo = 1;
}

[Serializable]
public class ArmorShopInfo {
	public ArmorType armorType;
	public string iconName;
	public string localizationIdentifier;
	public int armor;
	public int price;
}

[Serializable]
public class MoneyShopInfo {
	public MoneyType moneyType;
	public string localizationIdentifier;
	public int goldValue;
	public int price;
	public string iosInAppId;
	public string androidInAppId;
}

public class ShopWeaponStatus {
	public bool bought;
	public bool equiped;
	public WeaponType weaponType;
}

public class ShopArmorStatus {
	public bool bought;
	public bool equiped;
	public ArmorType armorType;
}
