// Stand-in for the GyroDroid plug-in (Android sensors): there is no device here. Which sensors are
// available and the rotation they report are what the host set; activation is recorded.
using System.Collections.Generic;
using UnityEngine;

public class Sensor
{
	public enum Type { Accelerometer = 1, MagneticField, Orientation, Gyroscope, Light, Pressure, Temperature, Proximity, Gravity, LinearAcceleration, RotationVector }

	static readonly Dictionary<Type, Sensor> sensors = new Dictionary<Type, Sensor>();

	public bool available;

	/// The sensor's entry, or null when the device has none of that type.
	public static Sensor Get(Type type)
	{
		Sensor s;
		return sensors.TryGetValue(type, out s) ? s : null;
	}

	/// Host: the device has (or lacks) a sensor of this type.
	public static void SetAvailable(Type type, bool available)
	{
		if (available) sensors[type] = new Sensor { available = true };
		else sensors.Remove(type);
	}
}

public class SensorHelper
{
	/// The device's rotation as the active sensor reports it; the host sets it.
	public static Quaternion rotation = Quaternion.identity;
	/// The sensor activated for rotation, or null.
	public static Sensor.Type? activeRotation;
	public static object orientationXFilter;
	public static object accFilter;

	public static void ActivateRotation(Sensor.Type type) { activeRotation = type; }
	public static void DeactivateRotation() { activeRotation = null; }
}
