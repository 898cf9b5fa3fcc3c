/*
 * Plays audio clips in response to effect events. Responses set on the component are grouped by
 * type and tag at Awake. Play routes each clip to an AudioSource on the event's source object,
 * chosen by layer index, so separate layers can play and be stopped independently. Music and sound
 * effects are gated by the playMusic and playSfx config options.
 */
using UnityEngine;
using System.Collections.Generic;
using ELMERIA;

class SoundEffectsSubsystem : EffectsSubsystem
{
	/// <summary>
	/// Static, so shared by every instance; each instance's Initialize reads them again when it
	/// wakes.
	/// </summary>
	private static Config.BoolOption playSfx;
	private static Config.BoolOption playMusic = null;

	[SerializeField] private List<SoundResponse> soundResponses;

	public AudioRolloffMode rolloffMode = AudioRolloffMode.Linear;
	public float maxDistance = 10000000.0f;

	public static void StopAllSounds()
	{
		// Stops every loaded AudioSource, not only those this subsystem created.
		AudioSource[] audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach (AudioSource audio in audios) {
			audio.Stop();
		}
	}

	// If layer is -1 (default) then terminate all layers.
	public static void StopEffects(GameObject source, int layer = -1)
	{
		// A layer index past the last source falls into the else branch and stops them all.
		AudioSource[] sources = source.GetComponents<AudioSource>();
		if (layer >= 0 && sources.Length > layer) {
			sources[layer].Stop();
		}
		else {
			foreach (AudioSource src in sources) {
				src.Stop();
			}
		}
	}

	[System.Serializable]
	public class SoundResponse : EventResponse
	{
		public AudioClip	clip;
		public bool			loop;
		public bool			isMusic;
		public int			layer;
	}

	protected override void Initialize()
	{
		playMusic = Config.GetBool("playMusic");
		playSfx   = Config.GetBool("playSfx");
	}

	protected override void PopulateEventToResponses()
	{
		foreach (SoundResponse response in soundResponses) {
			// Responses left at type None are ignored.
			if (response.type == EffectEvent.Type.None)
				continue;
			Dictionary<string, List<EventResponse>> tagToResponses;
			if (!eventToResponses.TryGetValue(response.type, out tagToResponses)) {
				tagToResponses = new Dictionary<string, List<EventResponse>>();
				eventToResponses[response.type] = tagToResponses;
			}
			List<EventResponse> effectResponses;
			if (!tagToResponses.TryGetValue(response.tag, out effectResponses)) {
				effectResponses = new List<EventResponse>();
				tagToResponses[response.tag] = effectResponses;
			}
			effectResponses.Add(response);
		}
	}

	protected override void Play(GameObject source, EffectsSubsystem.EventResponse response, ref List<Effect> effects)
	{
		SoundResponse soundResponse = response as SoundResponse;

		// Music responses need playMusic on, and all others need playSfx on.
		if ((soundResponse.isMusic && !playMusic) || (!soundResponse.isMusic && !playSfx))
			return;

		AudioSource[] sources = source.GetComponents<AudioSource>();
		// Adds sources until the layer index exists. With one source and layer 2, the loop runs
		// for i = 0 and 1, giving three sources and a valid index 2.
		if (sources.Length <= soundResponse.layer) {
			for (int i = 0; i <= soundResponse.layer - sources.Length; ++i) {
				source.AddComponent<AudioSource>();
			}
			sources = source.GetComponents<AudioSource>();
		}
		AudioSource audioSource = sources[soundResponse.layer];
		audioSource.rolloffMode = rolloffMode;
		audioSource.maxDistance = maxDistance;
		// Looping clips replace the source's clip and restart it. One-shots use PlayOneShot, which
		// overlays without changing the clip.
		if (soundResponse.loop) {
			audioSource.loop = true;
			audioSource.clip = soundResponse.clip;
			audioSource.Play();
		}
		else {
			audioSource.PlayOneShot(soundResponse.clip);
		}
	}
}
