/*
 * Makes scene lighting flicker by swapping lightmaps and light probes loaded from Resources at
 * random intervals. Each interval is Random.value seconds, between 0 and 1. When an interval
 * expires, the light state toggles. Every lightmap slot then gets the far lightmap named at index
 * 1 when the light is on, or index 0 when it is off, and probes are chosen the same way, so both
 * name arrays need two entries.
 */
using System;
using UnityEngine;

public class LightingManager : MonoBehaviour
{
	public string[] lightMapsNames;
	public string[] probesNames;
	private float lightingDuration;
	private bool lightOn;
	private float lightingTimer = -1f;
	private bool enableLighting = true;

	private void Start()
	{
		if (this.enableLighting)
		{
			this.lightingTimer = Time.time;
			this.lightingDuration = UnityEngine.Random.value;
		}
	}
	
	private void LateUpdate()
	{
		if (!this.enableLighting)
		{
			return;
		}
		if (this.lightingTimer != -1f && Time.time - this.lightingTimer >= this.lightingDuration)
		{
			this.lightingTimer = Time.time;
			this.lightingDuration = UnityEngine.Random.value;
			this.lightOn = !this.lightOn;
			LightmapData[] lightmaps = LightmapSettings.lightmaps;
			for (int i = 0; i < lightmaps.Length; i++)
			{
				LightmapData lightmapData = new LightmapData();
				lightmapData.lightmapFar = ((!this.lightOn) ? (Resources.Load(this.lightMapsNames[0]) as Texture2D) : (Resources.Load(this.lightMapsNames[1]) as Texture2D));
				lightmaps[i] = lightmapData;
			}
			LightmapSettings.lightProbes = ((!this.lightOn) ? (Resources.Load(this.probesNames[0]) as LightProbes) : (Resources.Load(this.probesNames[1]) as LightProbes));
			LightmapSettings.lightmaps = lightmaps;
		}
	}
}
