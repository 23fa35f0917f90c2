/*
 * Wraps an array of player sensor readings in one serializable object.
 */
using UnityEngine;

[System.Serializable]
public class SensorPlayerInformationList {
	public SensorPlayerInformation[] playerSensor;
}
