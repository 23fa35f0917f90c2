/*
 * One player sensor reading: an id, a value and a timestamp.
 */
using UnityEngine;

[System.Serializable]
public class SensorPlayerInformation {
	public int id;
	public float value;
	public long timestamp;
}
