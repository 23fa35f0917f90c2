using UnityEngine;

/// <summary>
/// What a thrower zombie throws: FXController.AIThrowsProjectile launches it on its Rigidbody
/// towards the player. When it comes within hitRadius of the player it sends him DamageByProjectile
/// (PlayerStatusManager counts a dodge when he is reloading, a hurt otherwise) and is gone; it is
/// also gone once it has fallen below him or flown lifeTime seconds.
/// </summary>
public class Projectile : MonoBehaviour
{
	public float damage = 8f;
	public float hitRadius = 1f;
	public float lifeTime = 5f;

	private Transform target;
	private float launchTime;

	void Awake()
	{
		GameObject player = GameObject.FindWithTag("Player");
		target = player != null ? player.transform : null;
		launchTime = Time.time;
	}

	void Update()
	{
		if (target == null)
		{
			Destroy(gameObject);
			return;
		}
		Vector3 position = transform.position;
		if ((position - target.position).sqrMagnitude <= hitRadius * hitRadius)
		{
			target.SendMessage("DamageByProjectile", damage);
			Destroy(gameObject);
		}
		else if (position.y < target.position.y - hitRadius || Time.time - launchTime > lifeTime)
		{
			Destroy(gameObject);
		}
	}
}
