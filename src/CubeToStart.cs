using UnityEngine;

/// <summary>
/// The cube the player shoots to start the round: a shot destroys it and tells the round manager.
/// </summary>
public class CubeToStart : MonoBehaviour
{
	public RoundManager roundManager;

	private bool destroyed;

	/// <summary>
	/// Sent by the weapon that hits the cube.
	/// </summary>
	void Damage(float damageDone)
	{
		if (destroyed)
			return;
		destroyed = true;
		if (roundManager != null)
			roundManager.cubeDestroyed();
		Destroy(gameObject);
	}
}
