/*
 * Clicking fires a Visible effect event named "Main" on the game camera, but only when the
 * playMusic config option is on.
 */
using UnityEngine;

class MusicButton : GPBehavior
{
	ELMERIA.Config.BoolOption playMusic;
	void Awake()
	{
		playMusic = ELMERIA.Config.GetBool("playMusic");
	}
	
	void OnClick()
	{
		if((bool)playMusic)
			EffectsConduit.TriggerEvent(Broker.GameCamera, EffectEvent.Type.Visible, "Main", 0);
	}
}
