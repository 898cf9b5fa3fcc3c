using UnityEngine;

internal class CameraSkyboxManager : GPBehavior
{
	public GameObject clearCamera;
	
	private Camera cachedCamera;
	
	void Awake()
	{
		cachedCamera = camera;

		//We initialize the clearCamera to be enabled, but the camera to be disabled
		//So by default we're using a solid color camera for our scene.
		
		//We then have a tween set up that *will* disable the clearCamera, and enable the
		//camera (so that the skybox is visible). It can go in either direction. We're currently doing
		//in via a tween with animation curves in editor for the current in-game look.
		
		clearCamera.active = true;
	}
	
	/// <summary>
	/// Called from a tween or animation event, not from code here.
	/// </summary>
	void EnableSkybox()
	{
		clearCamera.active = false;
		cachedCamera.clearFlags = CameraClearFlags.Skybox;
	}
	
	void DisableSkybox()
	{
		clearCamera.active = true;
		// Clearing nothing relies on clearCamera painting the solid background underneath.
		cachedCamera.clearFlags = CameraClearFlags.Nothing;
	}
}
