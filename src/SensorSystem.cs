using UnityEngine;

/// <summary>
/// Static goal for one sensor: the target value and how the player's value is compared with it.
/// </summary>
public class SensorInformation {
	public int id;
	public SensorType type;
	public float value;
	public SensorOperandType operandType;
	public SensorOwner owner;
	
}

/// <summary>
/// Player result matched to a SensorInformation by id; value -1 means nothing recorded.
/// </summary>
public class SensorPlayerInformation {
	public int id;
	public float value;
	public long timestamp;
}
