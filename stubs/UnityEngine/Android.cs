// Stand-in for the Android JNI bridge (AndroidJavaClass, AndroidJavaObject): the device is not here. Static
// fields answer what the host set (Host.SetAndroidStatic); every call is recorded with its arguments and
// answers the default of its return type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		/// Static field values by "class.field", set by the host.
		internal static readonly Dictionary<string, object> statics = new Dictionary<string, object>();
		/// Every call made through the bridge: "class.method", then its arguments.
		internal static readonly List<object[]> calls = new List<object[]>();

		internal readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Record("<init>", args);
		}

		void Record(string method, object[] args)
		{
			object[] entry = new object[(args == null ? 0 : args.Length) + 1];
			entry[0] = className + "." + method;
			if (args != null) Array.Copy(args, 0, entry, 1, args.Length);
			calls.Add(entry);
		}

		public void Call(string methodName, params object[] args) { Record(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return default(T); }
		public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args); return default(T); }
		public void SetStatic<T>(string fieldName, T value) { statics[className + "." + fieldName] = value; }
		public T GetStatic<T>(string fieldName)
		{
			object v;
			if (statics.TryGetValue(className + "." + fieldName, out v)) return (T)v;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			return default(T);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
