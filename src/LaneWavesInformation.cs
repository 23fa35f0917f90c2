/*
 * Tracks one lane's wave progress within a round: the wave index, the mob totals and how many
 * bodies have fallen.
 */
using UnityEngine;

[System.Serializable]
public class LaneWavesInformation {
	public int waveTotalNumber = 1;
	public int currentWaveIndex = -1;
	private int currentRoundIndex = -1;
	
	public int currentDeadBodies;
	
	public int totalNbMob;
	public int nbMobPerWave;
	public int mobBonusForLastWave;
	
	/// <summary>
	/// Meant to be called once per wave, since each call advances currentWaveIndex; dead bodies
	/// reset only when the round id goes up.
	/// </summary>
	public void Init(RoundInformation roundInfo)
	{
		if (roundInfo.currentRoundId > currentRoundIndex) {
			currentRoundIndex = roundInfo.currentRoundId;
			currentDeadBodies = 0;
		}
		
		// Without the round's design values the lane keeps its own.
		if(roundInfo.gdValuesForTest != null)
		{
			waveTotalNumber = roundInfo.gdValuesForTest.nbWavesPerRound;
			nbMobPerWave = roundInfo.gdValuesForTest.nbZombiePerWave;
		}
		
		currentWaveIndex++;
		
		// The per-wave count and last-wave bonus come from the total by integer division, so
		// waveTotalNumber must not be 0; 3 waves of 4 give 12, then 12 / 3 = 4 with a bonus of 0.
		totalNbMob = waveTotalNumber*nbMobPerWave;
		
		nbMobPerWave = totalNbMob / waveTotalNumber;
		mobBonusForLastWave = totalNbMob - (nbMobPerWave * waveTotalNumber);
	}
	
	public bool isRoundCompleteForLane()
	{	
		return currentDeadBodies == totalNbMob;
	}

	public override string ToString ()
	{
		return "waveTotalNumber " + waveTotalNumber + "\n currentDeadBodies " + currentDeadBodies + "\n totalNbMob " + totalNbMob + "\n nbMobPerWave " + nbMobPerWave + "\n mobBonusForLastWave " + mobBonusForLastWave;
	}
}
