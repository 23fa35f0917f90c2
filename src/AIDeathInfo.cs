using UnityEngine;

/// <summary>
/// Sent with AI.mobDeath: which mob died, its type, and whether it lost its head.
/// </summary>
public class AIDeathInfo
{
	public GameObject mob;
	public MobType zombieType;
	public bool decapit;

	public AIDeathInfo(GameObject mob, MobType zombieType, bool decapit)
	{
		this.mob = mob;
		this.zombieType = zombieType;
		this.decapit = decapit;
	}
}
