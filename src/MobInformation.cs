using UnityEngine;

/// <summary>
/// Designer data for one kind of mob: its type, its speed, the values a round gives it, and the
/// looks (bases) each new mob of this kind is drawn from.
/// </summary>
[System.Serializable]
public class MobInformation
{
	/// <summary>
	/// The hit box a shot landed in.
	/// </summary>
	public enum DamageBoxType
	{
		HEAD,
		BODY,
		TORSO,
		LEFT_ARM,
		RIGHT_ARM
	}

	/// <summary>
	/// The look of a zombie, counted by the kill sensors.
	/// </summary>
	public enum ZombieBaseType
	{
		BUSINESS_MAN,
		GRANNY,
		HIPSTER,
		MECANO,
		PUNK,
		SOLDIER,
		WOMAN
	}

	/// <summary>
	/// Names of the effect prefabs under Resources/Prefab/FX/ that FXController loads; an empty
	/// name or list means no such effect.
	/// </summary>
	[System.Serializable]
	public class MobFxInformation
	{
		public string[] deathFxPrefabNames = new string[0];
		public string[] decapitFxPrefabNames = new string[0];
		public string[] decapitLAFxPrefabNames = new string[0];
		public string[] decapitRAFxPrefabNames = new string[0];
		public string[] hurtFxPrefabNames = new string[0];
		public string[] projectileFxPrefabNames = new string[0];
		public string[] kissFxPrefabNames = new string[0];
		public string blobShadowName = string.Empty;
		public Vector3 blobShadowLocalPosition;
		public string dangerGizmoName = string.Empty;
	}

	/// <summary>
	/// One look of the mob: the prefab a lane instantiates and its effects.
	/// </summary>
	[System.Serializable]
	public class ZombieBaseStaticInfo
	{
		public ZombieBaseType baseType;
		public GameObject generatedPrefab;
		public MobFxInformation fxInfo = new MobFxInformation();
	}

	/// <summary>
	/// Fixed movement values; bosses walk at this speed.
	/// </summary>
	[System.Serializable]
	public class NavInformation
	{
		public float speed = 0.5f;
	}

	/// <summary>
	/// Values that depend on the round, set by Init from the round's design values.
	/// </summary>
	[System.Serializable]
	public class SpecificValues
	{
		public float navSpeed = 0.5f;
		public float health = 5f;
		public float damage = 1f;
	}

	public MobType mobType;
	public NavInformation navInfo = new NavInformation();
	public SpecificValues specificValues = new SpecificValues();
	public ZombieBaseStaticInfo[] zombieBases = new ZombieBaseStaticInfo[0];

	/// <summary>
	/// Takes speed, health and damage from the round's design values; without them the current
	/// values stay.
	/// </summary>
	public void Init(RoundInformation roundInfo)
	{
		if (roundInfo == null || roundInfo.gdValuesForTest == null)
			return;
		specificValues.navSpeed = roundInfo.gdValuesForTest.zombieSpeed;
		specificValues.health = roundInfo.gdValuesForTest.zombieHp;
		specificValues.damage = roundInfo.gdValuesForTest.zombieDamage;
	}

	/// <summary>
	/// A look drawn at random from zombieBases, or null when there is none.
	/// </summary>
	public ZombieBaseStaticInfo getNewZombieInfo()
	{
		if (zombieBases == null || zombieBases.Length == 0)
			return null;
		return zombieBases[Random.Range(0, zombieBases.Length)];
	}
}
