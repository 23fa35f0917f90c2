// Stand-in for the gyroscope plug-in's Sensor (turns a device sensor on and reads it) and Attitude.
// There is no sensor hardware here: a sensor is available and reports values only when the host
// says so (SetAvailable, SetValues).
using System.Collections.Generic;
using UnityEngine;

public static class Sensor
{
	public enum Type { Accelerometer, MagneticField, Orientation, Gyroscope, Gravity, LinearAcceleration, RotationVector }
	public enum Delay { Fastest, Game, UI, Normal }

	static readonly HashSet<Type> available = new HashSet<Type>();
	static readonly HashSet<Type> active = new HashSet<Type>();
	static readonly Dictionary<Type, Vector3> values = new Dictionary<Type, Vector3>();

	/// <summary>Turns the sensor on; false when the device has no such sensor.</summary>
	public static bool Activate(Type type, Delay delay)
	{
		if (!available.Contains(type))
			return false;
		active.Add(type);
		return true;
	}


	/// <summary>The sensor's last values; zero unless it is on and the host gave some.</summary>
	public static Vector3 GetValues(Type type)
	{
		Vector3 v;
		return active.Contains(type) && values.TryGetValue(type, out v) ? v : Vector3.zero;
	}

	public static void SetAvailable(Type type, bool isAvailable)
	{
		if (isAvailable) available.Add(type);
		else { available.Remove(type); active.Remove(type); }
	}

	public static void SetValues(Type type, Vector3 v) { values[type] = v; }
}

/// <summary>The device's orientation as the plug-in reports it.</summary>
public class Attitude
{
	public Quaternion rotation = Quaternion.identity;
}
