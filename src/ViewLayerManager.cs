/*
 * Keeps a per-layer reference count and enables that layer's camera, one child object per layer,
 * while the count is above zero.
 */
using UnityEngine;
using System.Collections.Generic;

class ViewLayerManager : GPBehavior
{
	class LayerInfo
	{
		public int references;
		public GameObject camera;
	}
	static Dictionary<int, LayerInfo> layerRefs = new Dictionary<int, LayerInfo>();
	static ViewLayerManager instance;
	
	void OnEnable()
	{
		instance = this;
		Transform trans = transform;
		int count = trans.GetChildCount();
		for(int i = 0; i < count; i++)
		{
			GameObject camera = trans.GetChild(i).gameObject;
			LayerInfo info = new LayerInfo();
			info.camera = camera;
			// A later child on the same layer replaces the earlier entry.
			layerRefs[camera.layer] = info;
		}
	}
	
	void Start()
	{
		// Applies counts gathered from elements that woke before this Start.
		foreach(LayerInfo info in layerRefs.Values)
		{
			info.camera.active = info.references > 0;
		}
	}
	
	void OnDestroy()
	{
		instance = null;
		layerRefs.Clear();
	}
	
	public static void NotifyVisible(int layer)
	{
		LayerInfo info;
		// Post-increment enables the camera only on 0→1; unregistered layers are ignored.
		if(layerRefs.TryGetValue(layer, out info) && info.references++ == 0)
		{
			info.camera.active = true;
		}
	}
	
	public static void NotifyHidden(int layer)
	{
		LayerInfo info;
		// Disables it only on 1→0.
		if(layerRefs.TryGetValue(layer, out info) && --info.references == 0)
		{
			info.camera.active = false;
		}
	}
}
