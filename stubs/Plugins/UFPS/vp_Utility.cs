// Stand-in for UFPS's small helpers: vp_SmoothRandom (smooth noise that drifts over scaled time, used
// for shakes) and vp_Layer (sets an object's layer).
using UnityEngine;

public static class vp_SmoothRandom
{
	/// <summary>A vector whose parts drift smoothly between 0 and 1; speed is how fast.</summary>
	public static Vector3 GetVector3(float speed)
	{
		float t = Time.time * speed;
		return new Vector3(Noise(t, 0), Noise(t, 1), Noise(t, 2));
	}

	/// <summary>As GetVector3, but each part between -1 and 1, centred on 0.</summary>
	public static Vector3 GetVector3Centered(float speed)
	{
		Vector3 v = GetVector3(speed);
		return new Vector3(v.x * 2f - 1f, v.y * 2f - 1f, v.z * 2f - 1f);
	}

	// Value noise: random heights at whole numbers, joined by smooth steps.
	static float Noise(float t, int channel)
	{
		int i = Mathf.FloorToInt(t);
		float f = t - i;
		f = f * f * (3f - 2f * f);
		float a = Hash(i, channel), b = Hash(i + 1, channel);
		return a + (b - a) * f;
	}

	static float Hash(int i, int channel)
	{
		unchecked
		{
			uint h = (uint)i * 374761393u + (uint)channel * 668265263u;
			h = (h ^ (h >> 13)) * 1274126177u;
			h ^= h >> 16;
			return (h & 0xFFFFFF) / (float)0xFFFFFF;
		}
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
