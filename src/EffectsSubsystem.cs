/*
 * Base for components that turn game events into effects. Each subclass fills eventToResponses, a
 * table from event type to tag to candidate responses, in Awake before registering with
 * EffectsConduit, and unregisters on destroy. HandleEvent picks the best-matching responses for an
 * event and passes each to the subclass's Play, which may append to the shared effects list.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class EffectsSubsystem : GPBehavior
{
	[System.Serializable]
	public abstract class EventResponse
	{
		public EffectEvent.Type type;
		public string tag = string.Empty;
		public int minValue;
		public int maxValue;
	
		/// <summary>
		/// Debug text such as [&lt;type&gt;-x (10,20)] for tag x with range 10 to 20. The tag part
		/// is left out for an empty tag, and the range part when minValue is zero or less.
		/// </summary>
		public static implicit operator string(EventResponse response)
		{
			string s = "[" + response.type;
			if (response.tag != string.Empty) {
				s += "-" + response.tag;
			}
			if (response.minValue > 0) {
				s += " (" + response.minValue + "," + response.maxValue + ")";
			}
			s += "]";
			return s;
		}
	}

	/// <summary>
	/// Maps event type, then tag, to the responses registered for that pair, with the empty tag
	/// acting as the fallback.
	/// </summary>
	protected Dictionary<EffectEvent.Type, Dictionary<string, List<EffectsSubsystem.EventResponse>>> eventToResponses = new Dictionary<EffectEvent.Type, Dictionary<string, List<EffectsSubsystem.EventResponse>>>();

	protected abstract void PopulateEventToResponses();

	protected abstract void Play(GameObject source, EventResponse response, ref List<Effect> effects);

	void Awake()
	{
		// Filled before registering so that the table is ready when the first event arrives;
		// Initialize runs last.
		PopulateEventToResponses();
		EffectsConduit.RegisterSubsystem(this);
		Initialize();
	}

	void OnDestroy()
	{
		EffectsConduit.UnregisterSubsystem(this);
	}

	protected virtual void Initialize()
	{
	}

	public void HandleEvent(GameObject source, EffectEvent.Type type, string tag, int value, ref List<Effect> effects)
	{

		Dictionary<string, List<EffectsSubsystem.EventResponse>> genres = null;
		if (!eventToResponses.TryGetValue(type, out genres))
			return;
		List<EffectsSubsystem.EventResponse> responses = null;
		// The exact tag wins. The empty-tag list is used only when the tag has no entry at all.
		if (!genres.TryGetValue(tag, out responses) && !genres.TryGetValue(string.Empty, out responses))
			return;

		// Responses with minValue above zero must contain value and score their range width, while
		// others score zero. The highest score wins and tied responses all play. For example,
		// value 256 against (128,256) and (256,512) scores 128 and 256, so only the second plays,
		// and an unranged response is dropped once any wider match appears.
		int bestValue = 0;
		List<EffectsSubsystem.EventResponse> bestResponses = new List<EventResponse>();
		foreach (EffectsSubsystem.EventResponse response in responses) {
			int thisValue = 0;
			if (response.minValue > 0) {
				if (value >= response.minValue && response.maxValue >= value)
					thisValue += response.maxValue - response.minValue;
				else
					continue;
			}

			if (thisValue > bestValue) {
				bestResponses = new List<EventResponse> { response };
				bestValue = thisValue;
			}
			else if (thisValue == bestValue) {
				bestResponses.Add(response);
			}
		}

		foreach (EffectsSubsystem.EventResponse response in bestResponses) {
			Play(source, response, ref effects);
		}
	}

	// An event is tied to a tag on a source.
	// There can be multiple responses to a tag.
	// Alternatively you can specify a min/max value.
	//   128 - (128,256)
	//   256 - (256,512)
	//    or
	//   128 - (128,256)
	//   256 - (257,1024)
}
