/*
 * Round state used by lanes and waves: the current round id, the pause between rounds and optional
 * design values.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RoundInformation {

	public GDValues gdValuesForTest;

	public int currentRoundId = -1;

	public float timeBetweenRounds = 5;

	public void Init()
	{
	}
}
