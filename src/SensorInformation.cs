using UnityEngine;

[System.Serializable]
public class SensorInformation {
	public SensorType type;
	public SensorOperandType operandType;
	
	public int id;
	public float value;
	
	public string achievementName;
	public bool achievementDone;
}
