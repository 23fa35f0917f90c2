// Stand-in for UFPS's vp_FPSShooter: fires the weapon. Fire casts a ray forward from the FPS camera
// (the nearest Camera above the shooter, else the main camera) and sends "Damage" with
// ProjectileDamage to the object whose collider it hits; it uses one round of AmmoCount and then
// waits ProjectileFiringRate seconds before the next shot.
using UnityEngine;

public class vp_FPSShooter : vp_Component
{
	public float ProjectileDamage = 1f;
	public float ProjectileRange = 1000f;
	public float ProjectileFiringRate = 0.3f;
	public int AmmoCount = 30;
	public int AmmoMaxCount = 30;
	public GameObject MuzzleFlash;
	public AudioClip SoundFire;

	float nextAllowedFireTime;
	// The player's body (29, 30) and the weapons (31) are not hit by its own shots.
	const int HitMask = ~((1 << 29) | (1 << 30) | (1 << 31));

	/// <summary>No shot is fired for the given number of seconds.</summary>
	public void PreventFiring(float seconds)
	{
		nextAllowedFireTime = Time.time + seconds;
	}

	/// <summary>Fires one shot if the weapon is ready and loaded; true when a shot was fired.</summary>
	public bool Fire()
	{
		if (Time.time < nextAllowedFireTime || AmmoCount <= 0)
			return false;
		nextAllowedFireTime = Time.time + ProjectileFiringRate;
		AmmoCount--;
		if (audio != null && SoundFire != null)
			audio.PlayOneShot(SoundFire);

		Transform from = Aim();
		RaycastHit hit;
		if (from != null && Physics.Raycast(from.position, from.forward, out hit, ProjectileRange, HitMask))
			hit.collider.gameObject.SendMessage("Damage", ProjectileDamage, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	Transform Aim()
	{
		for (Transform t = transform; t != null; t = t.parent)
			if (t.GetComponent<Camera>() != null)
				return t;
		return Camera.main != null ? Camera.main.transform : null;
	}
}
