// Stand-in for UFPS's small helpers: vp_SmoothRandom (a smooth tremble over scaled time, used for
// shakes) and vp_Layer (sets an object's layer).
using UnityEngine;

public static class vp_SmoothRandom
{
	/// <summary>A vector whose parts tremble smoothly between 0 and 1, about eight times a second at a speed of 1.</summary>
	public static Vector3 GetVector3(float speed)
	{
		float t = Time.time * speed * 50f;
		return new Vector3(Wave(t, 0), Wave(t, 1), Wave(t, 2));
	}

	/// <summary>As GetVector3, but each part between -1 and 1, centred on 0.</summary>
	public static Vector3 GetVector3Centered(float speed)
	{
		Vector3 v = GetVector3(speed);
		return new Vector3(v.x * 2f - 1f, v.y * 2f - 1f, v.z * 2f - 1f);
	}

	// Two sine waves whose rates share no period: the tremble never repeats, and it never drifts
	// to one side, so forces added from it each frame cancel out instead of adding up.
	static float Wave(float t, int channel)
	{
		return 0.5f + 0.25f * (Mathf.Sin(t + channel * 2.1f) + Mathf.Sin(t * 1.618f + channel * 4.2f));
	}
}

public static class vp_Layer
{
	public static void Set(GameObject obj, int layer, bool recursive = false)
	{
		if (obj == null)
			return;
		obj.layer = layer;
		if (recursive)
			foreach (Transform child in obj.transform)
				Set(child.gameObject, layer, true);
	}
}
