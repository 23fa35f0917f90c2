/*
 * Per-wave spawn settings for a lane: how many mobs to spawn, at what interval, and after what
 * start delay.
 */
using UnityEngine;

public class WaveInformation {
	public int waveIndex = -1;
	
	public int nbTotalMobToSpawn = 10;
	public int currentNbMobSpawned;
	public int currentDeadBodies;
	
	public float mobPopInterval;
	public float startLanePopDelay;
	
	

	/// <summary>
	/// Call this after laneInfo.Init, since waveIndex is copied from the lane's current wave index.
	/// </summary>
	public void Init(RoundInformation info, LaneWavesInformation laneInfo, WaveInformation previousWaveInfo)
	{	
		waveIndex = laneInfo.currentWaveIndex;
		
		currentDeadBodies = 0;
		
		// A random delay of 0 to 2.5 seconds staggers when each lane starts; without design values
		// the pop interval is also random, from 5 to 10 seconds.
		startLanePopDelay = UnityEngine.Random.Range(0, 2.5f);
		
		if(info.gdValuesForTest == null)
		{
			mobPopInterval = UnityEngine.Random.Range(5f, 10f);
		}
		else
		{
			mobPopInterval = info.gdValuesForTest.zombiePopInterval;
		}
		
		// waveIndex counts from 0, so the last wave is waveTotalNumber - 1.
		int addBonusMobNb = (laneInfo.waveTotalNumber == waveIndex + 1) ? laneInfo.mobBonusForLastWave : 0;
		// With 3 waves, for example, waveIndex 2 is the last wave and gets mobBonusForLastWave
		// added.
		nbTotalMobToSpawn = laneInfo.nbMobPerWave + addBonusMobNb;
		currentNbMobSpawned = 0;
	}
	
	public override string ToString ()
	{
		return "waveIndex " + waveIndex + "\n nbTotalMobToSpawn " + nbTotalMobToSpawn + "\n currentNbMobSpawned " + currentNbMobSpawned + "\n mobPopInterval " + mobPopInterval + "\n startLanePopDelay " + startLanePopDelay;
	}
}
