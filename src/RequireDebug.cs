/*
 * Removes its whole GameObject at Awake unless the debug option is on.
 */
using UnityEngine;
using ELMERIA;

class RequireDebug : GPBehavior
{
	void Awake()
	{
		if (!Config.GetBool("debug")) {
			Destroy(gameObject);
		}
	}
}
