using UnityEngine;

[System.Serializable]
public class SensorPlayerInformation {
	public int id;
	public float value;
}
