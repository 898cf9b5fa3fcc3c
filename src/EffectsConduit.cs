/*
 * A static hub that fans events out to registered effect subsystems. TriggerEvent hands the event
 * to each subsystem in registration order and returns the effects they all appended to one list.
 * Subsystems add and remove themselves in Awake and OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

static class EffectsConduit
{
	private static List<EffectsSubsystem> subsystems = new List<EffectsSubsystem>();

	public static List<Effect> TriggerEvent(GameObject source, EffectEvent.Type type, string tag = "", int value = 0)
	{
		List<Effect> results = new List<Effect>();
		foreach (EffectsSubsystem subsystem in subsystems) {
			subsystem.HandleEvent(source, type, tag, value, ref results);
		}
		return results;
	}

	public static void RegisterSubsystem(EffectsSubsystem subsystem)
	{
		subsystems.Add(subsystem);
	}

	public static void UnregisterSubsystem(EffectsSubsystem subsystem)
	{
		subsystems.Remove(subsystem);
	}
}
