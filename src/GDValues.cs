/*
 * Holds one round's design values for zombie waves, drops and attack cycles, and moves them to and
 * from an ES2 save file. save and saveWaves write their fields as separate tagged entries of the
 * same file, and saveWaves covers the two per-wave arrays. load reads them back into a new
 * instance and pads the per-wave arrays to the wave count. getSpecialZombieDrop then turns the
 * per-wave strings into float arrays keyed by wave index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

[System.Serializable]
public class GDValues {
	public bool modeTestOn = true;
	public bool valuesSet;

	public int roundId;
	public float zombieSpeed = 0.5f;
	public int nbZombiePerWave = 2;
	public int nbWavesPerRound = 2;
	public int zombieHp = 5;
	public float zombiePopInterval = 3f;
	public float delayBetweenWaves = 2.5f;
	public int zombieDamage = 1;

	public int[] nursesWavePop;
	/// <summary>
	/// One entry per wave; each entry is a number or several numbers joined by '-', and
	/// getSpecialZombieDrop parses them.
	/// </summary>
	public string[] probaSpecialZombiePop;

	public float probaAtkZombieThrower = 0.1f;
	public float[] probaWeaponDrop = new float[1];

	public SensorInformation[] staticSensorInformation;

	public int minAttackCycles = 1;
	public int maxAttackCycles = 5;

	/// <summary>
	/// Builds a multi-line debug listing; each entry of the three arrays is followed by " / ".
	/// </summary>
	public override string ToString ()
	{
		string s = "";
		s += "GD Values : \n";
		s += "round ID : " + roundId + "\n"; 
		s += "nbWavesPerRound : " + nbWavesPerRound + "\n"; 
		s += "nbZombiePerWave : " + nbZombiePerWave + "\n"; 
		s += "delayBetweenWaves : " + delayBetweenWaves + "\n"; 
		s += "zombiePopInterval : " + zombiePopInterval + "\n"; 
		s += "zombieSpeed : " + zombieSpeed + "\n"; 
		s += "zombieHp : " + zombieHp + "\n";

		s += "weaponDrops ";
		for (int a = 0; a < probaWeaponDrop.Length; a++) {
			s += probaWeaponDrop[a] + " / ";
		}

		s += "zombieDrops ";
		if(probaSpecialZombiePop != null && probaSpecialZombiePop.Length > 0)
		{
		for (int a = 0; a < probaSpecialZombiePop.Length; a++) {
			s += probaSpecialZombiePop[a] + " / ";
		}
		}

		s += "nurseDrops ";
		if(nursesWavePop != null && nursesWavePop.Length > 0)
		{
			for (int a = 0; a < nursesWavePop.Length; a++) {
				s += nursesWavePop[a] + " / ";
			}
		}

		return s;
	}

	/// <summary>
	/// Each value goes to its own tag of one file, so load must use the same tag names; roundId,
	/// the wave arrays and the sensor data are not written here.
	/// </summary>
	public void save(string fileName)
	{
		ES2.Save (zombieSpeed, fileName + "?tag=zombieSpeed"); 
		ES2.Save (nbWavesPerRound, fileName + "?tag=nbWavesPerRound");
		ES2.Save (nbZombiePerWave, fileName + "?tag=nbZombiePerWave");
		ES2.Save (zombieHp, fileName + "?tag=zombieHp");
		ES2.Save (zombiePopInterval, fileName + "?tag=zombiePopInterval");
		ES2.Save (delayBetweenWaves, fileName + "?tag=delayBetweenWaves");
		ES2.Save (zombieDamage, fileName + "?tag=zombieDamage");
		ES2.Save (probaAtkZombieThrower, fileName + "?tag=probaAtkZombieThrower");
		ES2.Save (probaWeaponDrop, fileName + "?tag=probaWeaponDrop");

		ES2.Save (minAttackCycles, fileName + "?tag=minAttackCycles");
		ES2.Save (maxAttackCycles, fileName + "?tag=maxAttackCycles");
	}

	public void saveWaves(string fileName)
	{
		ES2.Save (probaSpecialZombiePop, fileName + "?tag=probaSpecialZombiePop");
		ES2.Save (nursesWavePop, fileName + "?tag=nursesWavePop");
	}

	/// <summary>
	/// roundId comes from the caller, not the file. The attack-cycle and wave tags are read only
	/// when present, so files without them keep the defaults 1 and 5 and null arrays.
	/// </summary>
	public static GDValues load(string fileName, int roundId)
	{
		GDValues v = new GDValues ();
		v.roundId = roundId;

		v.zombieSpeed = ES2.Load<float>(fileName + "?tag=zombieSpeed");
		v.nbWavesPerRound = ES2.Load<int>(fileName + "?tag=nbWavesPerRound");
		v.nbZombiePerWave = ES2.Load<int>(fileName + "?tag=nbZombiePerWave");
		v.zombieHp = ES2.Load<int>(fileName + "?tag=zombieHp");
		v.zombiePopInterval = ES2.Load<float>(fileName + "?tag=zombiePopInterval");
		v.delayBetweenWaves = ES2.Load<float>(fileName + "?tag=delayBetweenWaves");
		v.zombieDamage = ES2.Load<int>(fileName + "?tag=zombieDamage");
		v.probaAtkZombieThrower = ES2.Load<float>(fileName + "?tag=probaAtkZombieThrower");
		v.probaWeaponDrop = ES2.LoadArray<float>(fileName + "?tag=probaWeaponDrop");

		if(ES2.Exists(fileName + "?tag=maxAttackCycles"))
			v.maxAttackCycles = ES2.Load<int>(fileName + "?tag=maxAttackCycles");
		if(ES2.Exists(fileName + "?tag=minAttackCycles"))
			v.minAttackCycles = ES2.Load<int>(fileName + "?tag=minAttackCycles");

		if(ES2.Exists(fileName + "?tag=probaSpecialZombiePop"))
		{
			v.probaSpecialZombiePop = ES2.LoadArray<string>(fileName + "?tag=probaSpecialZombiePop");

			// A shorter stored array is padded up to nbWavesPerRound with empty strings, so 1
			// stored entry with 3 waves becomes [entry, "", ""]; a longer one is kept as it is.
			if(v.probaSpecialZombiePop.Length < v.nbWavesPerRound)
			{
				string[] newArray = new string[v.nbWavesPerRound];

				for(int w = 0; w < newArray.Length; w++)
				{
					newArray[w] = (w < v.probaSpecialZombiePop.Length) ? v.probaSpecialZombiePop[w] : "";
				}

				v.probaSpecialZombiePop = newArray;
			}
		}

		if(ES2.Exists(fileName + "?tag=nursesWavePop"))
		{
			v.nursesWavePop = ES2.LoadArray<int>(fileName + "?tag=nursesWavePop");

			// Padded the same way, with 0 nurses for the missing waves.
			if(v.nursesWavePop.Length < v.nbWavesPerRound)
			{
				int[] newArray = new int[v.nbWavesPerRound];
				
				for(int w = 0; w < newArray.Length; w++)
				{
					newArray[w] = (w < v.nursesWavePop.Length) ? v.nursesWavePop[w] : 0;
				}
				
				v.nursesWavePop = newArray;
			}
		}

		return v;
	}

	/// <summary>
	/// Returns one float array per wave, keyed from 0 to Length - 1.
	/// </summary>
	public Dictionary<int, float[]> getSpecialZombieDrop()
	{
		Dictionary<int, float[]> probasByWave = new Dictionary<int, float[]> ();

		float output;
		// With no data, one "0" per wave is written into the field itself, so later calls and
		// saveWaves see it.
		if (probaSpecialZombiePop == null || probaSpecialZombiePop.Length == 0) {
			probaSpecialZombiePop = new string[nbWavesPerRound];
			for(int w = 0; w < probaSpecialZombiePop.Length; w++) {
				probaSpecialZombiePop[w] = "0";
			}
		}

		for (int w = 0; w < probaSpecialZombiePop.Length; w++) {
			float[] probas = null;
			// "0.1-0.3" gives [0.1, 0.3]; a part that is empty or fails to parse stays 0, so
			// "0.2-" gives [0.2, 0].
			if (probaSpecialZombiePop [w].Contains ("-")) {
				string[] arraySplit = probaSpecialZombiePop [w].Split ('-');
				probas = new float[arraySplit.Length];

				for (int a = 0; a < arraySplit.Length; a++) {
					// InvariantCulture makes '.' the decimal separator whatever the device locale.
					if (arraySplit [a] != "" && float.TryParse (arraySplit [a], NumberStyles.Float, CultureInfo.InvariantCulture, out output)) {
						probas [a] = output; 
					}
				}
			} else {
				// A single value or a padded "" entry gives a one-element array, which holds 0
				// when parsing fails.
				probas = new float[1];
				if (float.TryParse (probaSpecialZombiePop [w], NumberStyles.Float, CultureInfo.InvariantCulture, out output)) {
					probas [0] = output; 
				} 
			}

			probasByWave.Add(w, probas);
		}

		return probasByWave;
	}
}
