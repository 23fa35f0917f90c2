/*
 * Carries what hurt something: the hurt type, the sending object and whether the hurt came from a
 * projectile or a bite.
 */
using UnityEngine;

public class HurtInfo {
	public HurtType hurtType;
	public GameObject sender;
	public bool isProjectile;
	public bool isBite;

	public HurtInfo (HurtType hurtType, GameObject sender, bool proj, bool bite)
	{
		this.hurtType = hurtType;
		this.sender = sender;
		this.isProjectile = proj;
		this.isBite = bite;
	}
}
