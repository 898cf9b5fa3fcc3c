/*
 * Starts a server session at launch and keeps the push token on the server current.
 * SessionAgentSelector adds the Android or the editor subclass, depending on the platform, and
 * then removes itself. The base class loads the credential options in Awake. Start registers a
 * JSESSIONID handler that stores the returned session id, and then posts a sticky startsession
 * request. Subclasses add platform fields through OnStartSession and OnUpdatePushToken. Guid
 * builds an id string from an MD5 hash of the device id, the current time and a random number.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

public static class Guid
{
	private static MD5CryptoServiceProvider
		md5 = new MD5CryptoServiceProvider();

	private static UTF8Encoding
		ue = new UTF8Encoding();

	private static string Md5Sum(string strToEncrypt)
	{
		byte[]
			bytes	= ue.GetBytes(strToEncrypt),
			hashBytes = md5.ComputeHash(bytes);

		string hashString = string.Empty;

		// Each hash byte becomes two lowercase hex digits, so a 16-byte MD5 digest gives 32
		// characters and the final pad leaves it unchanged.
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
	
		return hashString.PadLeft(32, '0');
	}
	
	public static string NewGuidString()
	{
		// The device id, the current local time as text and a random number from 0 to 99999 are
		// concatenated and then hashed into 32 hex characters.
		string
			uuid = SystemInfo.deviceUniqueIdentifier + System.DateTime.Now + UnityEngine.Random.Range(0, 100000),
			md5SumUuid = Md5Sum(uuid);
		
		return md5SumUuid;
	}
}

public abstract class SessionAgent
	: GPBehavior
{
	protected ELMERIA.Config.
		StringOption username,
		password;

	public delegate void AddSessionPostData(ref Hashtable postData);
	/// <summary>
	/// Static hook run after the base fields are filled in, so it can add or overwrite any entry
	/// before the request is built.
	/// </summary>
	public static AddSessionPostData addSessionPostData;


	protected SessionAgent() {}

	void Awake()
	{
		username = ELMERIA.Config.GetString("username");
		password = ELMERIA.Config.GetString("password");
	}

	void Start()
	{
		WebAgent.HandleWebResults("JSESSIONID", SessionIdHandler);
		StartSession();
		OnStart();
	}
	
	protected virtual void OnStart() {}


	// STARTING SESSION

	protected void StartSession()
	{
		Hashtable postData = new Hashtable();
		// The subclass hook runs first, so it can assign a username before the username is read
		// below.
		OnStartSession(ref postData);

		password.Set(username);

		postData["username"] = (string)username;
		postData["password"] = (string)password;
		postData["clientVersion"] = ClientVersion.GetVersion();
		postData["player"] = Reflect.ToObject(PlayerAgent.LocalPlayer);

		if (addSessionPostData != null) addSessionPostData(ref postData	);

		WebRequest request = new WebRequest("user/useraccount/startsession", postData);
		
		// Sticky keeps the request at the head of the WebAgent queue after a failure, so it is
		// tried again on the next processing run.
		request.sticky = true;
		request.Submit(true);
	}

	protected virtual void OnStartSession(ref Hashtable postData) {}


	// UPDATING PUSH TOKEN

	protected void UpdatePushToken()
	{
		Hashtable postData = new Hashtable();
		OnUpdatePushToken(ref postData);
        WebRequest request = new WebRequest("user/useraccount/updatepushtoken", postData);
        request.Submit(true);
	}
	
	protected virtual void OnUpdatePushToken(ref Hashtable postData) {}


	// HANDLING

	void SessionIdHandler(object sessionString, ref bool interrupt)
	{
		// Stores the value returned under the JSESSIONID key; WebAgent sends it as a cookie on
		// every later request.
		ELMERIA.Config.GetString("sessionId").Set((string)sessionString);
	}
}

public class SessionAgentForAndroid
	: SessionAgent
{
	public ELMERIA.Config.StringOption androidBundleID;
	ELMERIA.Config.StringOption gcmToken;


	protected override void OnStart()
	{
		androidBundleID = ELMERIA.Config.GetString("androidBundleID");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// The registration class name is built from the bundle id; gameObjectName tells native
		// code which object to call back with onGCMRegister or onGCMError.
		AndroidJavaClass gcmRegisterClass = new AndroidJavaClass(androidBundleID + ".GCMRegister");
		gcmRegisterClass.SetStatic<string>("gameObjectName",	gameObject.name);
		gcmRegisterClass.CallStatic("gcmRegistrar", currentActivity);
	}


	// Called from native code
	void onGCMRegister(string registrationId)
	{
		// Only a changed token is stored and sent, so repeated registrations with the same id do
		// not post again.
		if (gcmToken.Value != registrationId)
		{
			gcmToken.Value = registrationId;
			StartCoroutine(UpdateGCMToken());
		}
	}
	
	IEnumerator UpdateGCMToken()
	{
		// Waits until the WebAgent queue is idle before posting the new token.
		yield return WebAgent.WaitForIdle();
		UpdatePushToken();
	}


	// Called from native code
	void onGCMError(string error)
	{
	}


	protected override void OnStartSession(ref Hashtable postData)
	{
		// Loaded here because Start calls StartSession, and so this hook, before OnStart;
		// onGCMRegister later reads this field.
		gcmToken = ELMERIA.Config.GetString("gcmToken");

		// When username equals the "{*ERROR*}" string, the upper-cased device id becomes the
		// username.
		if (username == "{*ERROR*}")
		{
			username.Set(Device.UniqueId.ToUpper());
		}

		if (gcmToken != "{*ERROR*}")
		{
			postData["gcmToken"] = gcmToken.Value;
		}
		
		AndroidJavaClass buildVersionClass = new AndroidJavaClass("android.os.Build$VERSION");
		// Device type and OS release are joined with a caret.
		string deviceInfo = Device.Type + "^" + buildVersionClass.GetStatic<string>("RELEASE");
		postData["platformId"] = "android";
		postData["deviceInfo"] = deviceInfo;
	}

	
	protected override void OnUpdatePushToken(ref Hashtable postData)
	{
		if (gcmToken != "{*ERROR*}")
		{
			postData["gcmToken"] = gcmToken.Value;
		}
	}
}

public class SessionAgentForEditor
	: SessionAgent
{
	protected override void OnStartSession(ref Hashtable postData)
	{
		if (username == "{*ERROR*}")
			username.Set("Editor" + Random.Range(0f, 1e10f));
		postData["platformId"] = "editor";
		postData["deviceInfo"] = "Editor^" + Application.unityVersion;
	}	
}

class SessionAgentSelector
	: GPBehavior
{
	void Awake()
	{
		if (Application.platform == RuntimePlatform.Android)
			gameObject.AddComponent(typeof(SessionAgentForAndroid));
		else
			gameObject.AddComponent(typeof(SessionAgentForEditor));
		// Destroy(this) removes only the selector component; the agent added above stays on the
		// object.
		Destroy(this);
	}
}
