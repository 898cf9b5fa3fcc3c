/*
 * Caches two device facts on first read. The identifier comes from overrideDeviceId when it is
 * set, else from SystemInfo.deviceUniqueIdentifier, and the model is the Android Build.MODEL
 * string read through AndroidJavaClass.
 */
using UnityEngine;

static class Device
{
	private static string _uniqueId;
	private static string _type;
	private static string overrideDeviceId = null;

	public static string UniqueId
	{
		get
		{
			if (_uniqueId == null) {
				_uniqueId = overrideDeviceId == null ? SystemInfo.deviceUniqueIdentifier : overrideDeviceId;
			}
			return _uniqueId;
		}
	}

	public static string Type
	{
		get
		{
			if (_type == null) {
				AndroidJavaClass buildInfo = new AndroidJavaClass("android.os.Build");
				_type = buildInfo.GetStatic<string>("MODEL");
			}
			return _type;
		}
	}
}
