/*
 * Runs screen navigation as a stack of view records, each an ordered list of element names with
 * their live ViewElement objects, plus a set of tags. Push, Replace and Pop change the stack at
 * once, then start the Transition coroutine, which reuses elements shared by name, plays outros
 * for leaving elements and intros for arriving ones, and finally calls FinalizePush or FinalizePop
 * through onTransitionFinished. Until then idle is false: UI cameras are disabled,
 * PersistentConfig writing is suspended and further Push, Replace and Pop calls are dropped. Every
 * static entry point goes through the instance set in Awake.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class ViewManager : GPBehavior
{
	class ViewRecord
	{
		public HashSet<string> tags = new HashSet<string>();
		public List<KeyValuePair<string, ViewElement>> elements;
		public System.Action onPopped;

		/// <summary>
		/// The new record copies the previous record's pairs, then appends its own names with null
		/// elements for Transition to fill; e.g. previous [Bg, Menu] plus view [Shop] gives [Bg,
		/// Menu, Shop].
		/// </summary>
		public ViewRecord(string[] view, ViewRecord previous = null)
		{
			if(previous == null)
			{
				elements = new List<KeyValuePair<string, ViewElement>>();
			}
			else
			{
				elements = new List<KeyValuePair<string, ViewElement>>(previous.elements);
			}
			foreach(string element in view)
			{
				elements.Add(new KeyValuePair<string, ViewElement>(element, null));
			}
		}
	}
	
	public enum Intent { Forward, Back }
	
	delegate void TransitionFinishedCallback(ViewRecord from, ViewRecord to);
	
	static ViewManager instance = null;
	/// <summary>
	/// Tag that a chain of animated pops continues toward; it is null for a plain pop and in skip
	/// mode.
	/// </summary>
	string poppingToTag;

	GameObject uiRoot;
	UICamera[] uiCameras;
	UICamera gameUiCamera;
	/// <summary>
	/// Callbacks for the one transition in progress; a new call can only overwrite them once idle
	/// again.
	/// </summary>
	System.Action globalOnPushed;
	System.Action globalOnPopped;
	TransitionFinishedCallback onTransitionFinished;
		
	Stack<ViewRecord> views = new Stack<ViewRecord>();
	bool idle = true;
	
	/// <summary>
	/// When a transition is running, the instance method returns null and the push is dropped
	/// untagged.
	/// </summary>
	public static void Push(System.Type view, bool additive = false, System.Action onPushed = null, string additiveToTag = null)
	{
		ViewRecord record = instance.InstancePushType(view, additive, onPushed, additiveToTag);
		if(record != null)
		{
			record.tags.Add(view.ToString());	// Automatically tag by class name as well.
		}
	}

	public static void Push(string[] view, bool additive = false, System.Action onPushed = null, string additiveToTag = null)
	{
		instance.InstancePushStrings(view, additive, onPushed, additiveToTag);
	}
	
	/// <summary>
	/// Attaches to the current top record, and FinalizePop runs it when that record is popped. Like
	/// Tag and TopHasTag, it needs a non-empty stack, as Stack.Peek throws otherwise.
	/// </summary>
	public static void AddPoppedDelegate(System.Action onPopped)
	{
		instance.InstanceAddPoppedDelegate(onPopped);
	}

	public static void Tag(string tag)
	{
		instance.InstanceTag(tag);
	}
	
	/// <summary>
	/// With a tag, pops through and including the nearest record carrying it; skipIntermediate does
	/// this in one transition, otherwise one animated pop at a time.
	/// </summary>
	public static void Pop(string tag = null, bool skipIntermediate = false, System.Action onPopped = null)
	{
		instance.InstancePop(tag, skipIntermediate, onPopped);
	}
	
	public static void Replace(System.Type view, string tag = null, bool additive = false, System.Action onPushed = null, Intent intent = Intent.Forward)
	{
		ViewRecord record = instance.InstanceReplaceType(view, tag, additive, onPushed, intent);
		if(record != null)
		{
			record.tags.Add(view.ToString());	// Automatically tag by class name as well.
		}
	}

	public static void Replace(string[] view, string tag = null, bool additive = false, System.Action onPushed = null, Intent intent = Intent.Forward)
	{
		instance.InstanceReplaceStrings(view, tag, additive, onPushed, intent);
	}
	
	public static bool IsBusy()
	{
		return !instance.idle;
	}
	
	/// <summary>
	/// Coroutine that yields at each frame's end until the current transition finishes.
	/// </summary>
	public static IEnumerator WaitForIdle()
	{
		while(!instance.idle)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	
	public static bool TopHasTag(string tag)
	{
		return instance.InstanceTopHasTag(tag);
	}
	
	public static bool AnyHasTag(string tag)
	{
		return instance.InstanceAnyHasTag(tag);
	}

	/// <summary>
	/// Must run before any static call, since every one dereferences instance.
	/// </summary>
	void Awake()
	{
		instance = this;
		uiRoot = GameObject.Find("UI Root");
		uiCameras = GetComponentsInChildren<UICamera>();
		gameUiCamera = Broker.GameCamera.GetComponent<UICamera>();
	}
	
	string DumpViewStack()
	{
		string result = string.Empty;
		// Stack enumeration runs from the top, so the newest view is listed first.
		foreach(ViewRecord record in views)
		{
			result += "\n" + DumpView(record);
		}
		return result;
	}
	
	/// <summary>
	/// Produces lines like "View: Tags=[a, b], Elements=[Bg, Menu]".
	/// </summary>
	string DumpView(ViewRecord record)
	{
		bool first = true;
		string result = "View: Tags=[";
		first = true;
		foreach(string tag in record.tags)
		{
			if(!first)
			{
				result += ", ";
			}
			first = false;
			result += tag;
		}
		result += "], Elements=[";
		first = true;
		foreach(KeyValuePair<string, ViewElement> element in record.elements)
		{
			if(!first)
			{
				result += ", ";
			}
			first = false;
			result += element.Key;
		}
		result += "]";
		return result;
	}
	
	/// <summary>
	/// Disabling the NGUI UICamera components stops input dispatch, so taps can't start another
	/// navigation mid-animation.
	/// </summary>
	void SetIdle(bool isIdle)
	{
		idle = isIdle;
		for(int i = 0; i < uiCameras.Length; i++)
		{
			uiCameras[i].enabled = isIdle;
		}
		gameUiCamera.enabled = isIdle;
		if(idle)
		{
			PersistentConfig.ResumeWrite();
		}
		else
		{
			PersistentConfig.SuspendWrite();
		}
	}
	
	IEnumerator Transition(ViewRecord from, ViewRecord to, Intent intent)
	{
		// Determine which elements to transition.
		List<ViewElement> toIntro = new List<ViewElement>();
		
		if(to != null)
		{
			for(int to_i = 0; to_i < to.elements.Count; to_i++)
			{
				KeyValuePair<string, ViewElement> pair = to.elements[to_i];
				string toName = pair.Key;
				ViewElement toElement = pair.Value;
				
				// If this exists in both views, then just match it.
				int fromElementIndex;
				if(from == null)
				{
					fromElementIndex = -1;
				}
				else
				{
					// Matching is by name only; FindIndex takes the first match.
					fromElementIndex = from.elements.FindIndex(element => element.Key == toName);
				}
				if(fromElementIndex == -1)
				{
					// Otherwise, we need to construct it on demand.
					if(toElement == null)
					{
						// Prefab path is "Elements/" plus the name, e.g. "Elements/Shop"; it is
						// parented under UI Root with its local transform reset.
						string resource = "Elements/" + pair.Key;
						GameObject prefab = ResourcesAgent.Load(resource) as GameObject;
						GameObject element = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
						element.transform.parent = uiRoot.transform;	// Hoist to top so that it supersedes other views when overlapping.
						element.transform.localPosition = Vector3.zero;
						element.transform.localRotation = Quaternion.identity;
						element.transform.localScale = Vector3.one;
						toElement = element.GetComponent<ViewElement>();
						
						KeyValuePair<string, ViewElement> newPair = new KeyValuePair<string, ViewElement>(toName, toElement);
						to.elements[to_i] = newPair;
					}
					toIntro.Add(toElement);
				}
				else
				{
					// Shared elements move into the new record without any animation.
					KeyValuePair<string, ViewElement> oldPair = from.elements[fromElementIndex];
					KeyValuePair<string, ViewElement> newPair = new KeyValuePair<string, ViewElement>(toName, oldPair.Value);
					to.elements[to_i] = newPair;
				}
			}
		}
		
		// Outros run from the last element backwards, one after another, each waiting its returned
		// duration; never-instantiated elements are skipped.
		if(from != null)
		for(int from_i = from.elements.Count - 1; from_i >= 0; from_i--)
		{
			KeyValuePair<string, ViewElement> element = from.elements[from_i];
			string fromName = element.Key;
			ViewElement fromElement = element.Value;
			if(fromElement != null)
			{
				if(to == null || !to.elements.Exists(toElement => toElement.Key == fromName))
				{
					float outro = fromElement.Outro(intent);
					if(outro > 0)
					{
						yield return new WaitForSeconds(outro);
					}
				}
			}
		}
		
		// Intros then run in list order, also one at a time.
		foreach(ViewElement element in toIntro)
		{
			float intro = element.Intro(intent);
			if(intro > 0)
			{
				yield return new WaitForSeconds(intro);
			}
		}

		// Read at the end, so it is whichever callback was set before StartCoroutine.
		if(onTransitionFinished != null)
		{
			onTransitionFinished(from, to);
		}
	}
	
	string[] GetViewStringsFromType(System.Type viewType)
	{
		// The view type must declare a public static string array field named view; GetValue(null)
		// reads it.
		System.Reflection.FieldInfo fieldInfo = viewType.GetField("view");

		string[] viewParams = fieldInfo.GetValue(null) as string[];
		return viewParams;
	}
	
    ViewRecord InstancePushType(System.Type viewType, bool additive, System.Action onPushed, string additiveToTag)
    {
		string[] viewParams = GetViewStringsFromType(viewType);
		Analytics.TriggerEvent("View: " + viewType.ToString());
		return InstancePushStrings(viewParams, additive, onPushed, additiveToTag);
	}

    ViewRecord InstancePushStrings(string[] view, bool additive, System.Action onPushed, string additiveToTag)
    {
		// When busy, returns null and nothing changes.
		if(!idle)
		{
			return null;
		}
		
		// Block input until the animation is finished, then dispatch once finished.
		SetIdle(false);
		globalOnPushed = onPushed;

		// Determine current state.
		ViewRecord prev = null;
		ViewRecord prevHistory = null;
		if(views.Count > 0)
		{
			prev = views.Peek();
			// additiveToTag takes precedence over additive. Enumeration goes top down, so
			// prevHistory becomes the newest tagged record, or the bottom record if none has the
			// tag.
			if(additiveToTag != null)
			{
				// Scan down the stack until we find a view with the correct tag.
				foreach(var view_ in views)
				{
					prevHistory = view_;
					if(prevHistory.tags.Contains(additiveToTag))
					{
						break;
					}
				}
			}
			else if(additive)
			{
				prevHistory = prev;
			}
		}
		
		// Create the next state.
		ViewRecord next = new ViewRecord(view, prevHistory);
		views.Push(next);

		// Transition from prev to next.
		onTransitionFinished = FinalizePush;
		// Transition always starts from the current top, even when the history came from deeper
		// down.
		StartCoroutine(Transition(prev, next, Intent.Forward));
		
		return next;
    }
	
	void FinalizePush(ViewRecord from, ViewRecord to)
	{
		// Clearing the callback and restoring idle before onPushed lets that callback start
		// another navigation.
		onTransitionFinished = null;
		SetIdle(true);

		if(globalOnPushed != null)
		{
			globalOnPushed();
		}
	}

	void InstanceAddPoppedDelegate(System.Action onPopped)
	{
		ViewRecord top = views.Peek();
		top.onPopped += onPopped;
	}

	void InstanceTag(string tag)
	{
		ViewRecord top = views.Peek();
		top.tags.Add(tag);
    }

    void InstancePop(string tag, bool skipIntermediate, System.Action onPopped)
    {
		if(!idle)
		{
			return;
		}
		
		// Block input until the animation is finished, then dispatch once finished.
		SetIdle(false);
		globalOnPopped = onPopped;

		// Stack.Pop throws on an empty stack, so at least one record is required.
		ViewRecord current = views.Pop();
		ViewRecord prev = null;
		// E.g. stack D, C tagged x, B: Pop("x", true) removes D and C at once and animates D
		// straight to B. If no record has the tag, the loop empties the stack and the transition
		// goes to nothing.
		if(skipIntermediate && tag != null)
		{
			// Pop all the views until the right one.
			ViewRecord candidate = current;
			while(!candidate.tags.Contains(tag))
			{
				if(views.Count > 0)
				{
					candidate = views.Pop();
				}
				else
				{
					break;
				}
			}
			poppingToTag = null;
		}
		else
		{
			poppingToTag = tag;
		}
		
		if(views.Count > 0)
		{
			prev = views.Peek();
		}

		// Transition from current to prev.
		onTransitionFinished = FinalizePop;
		StartCoroutine(Transition(current, prev, Intent.Back));
    }

	void FinalizePop(ViewRecord from, ViewRecord to)
	{
		onTransitionFinished = null;
		// Runs while idle is still false, so any Push or Pop made inside this delegate is dropped.
		if(from.onPopped != null)
		{
			from.onPopped();
		}
		// Idle must be restored first, or the chained InstancePop below would return at once.
		SetIdle(true);

		// E.g. stack D, C tagged x, B with Pop("x"): pops D, finds no x, pops C, finds x and stops
		// at B, calling the caller's callback once.
		if(poppingToTag != null && !from.tags.Contains(poppingToTag))
		{
			InstancePop(poppingToTag, false, globalOnPopped);
		}
		else
		{
			if(globalOnPopped != null)
			{
				globalOnPopped();
			}
		}
	}
	
	ViewRecord InstanceReplaceType(System.Type viewType, string tag, bool additive, System.Action onPushed, Intent intent)
    {
		string[] viewParams = GetViewStringsFromType(viewType);
		Analytics.TriggerEvent("View: " + viewType.ToString());
		return InstanceReplaceStrings(viewParams, tag, additive, onPushed, intent);
	}

	ViewRecord InstanceReplaceStrings(string[] view, string tag, bool additive, System.Action onPushed, Intent intent)
	{
		if(!idle)
		{
			return null;
		}
		
		// Block input until the animation is finished, then dispatch once finished.
		SetIdle(false);
		globalOnPushed = onPushed;
	
		// Needs a non-empty stack; the removed top is the transition's source.
		ViewRecord prev = views.Pop();
		// Intermediate records popped here get no transition of their own.
		if(tag != null)
		{
			// Pop all the views until the right one.
			ViewRecord candidate = prev;
			while(!candidate.tags.Contains(tag))
			{
				if(views.Count() > 0) // can't pop when the stack is empty
				{
					candidate = views.Pop();
				}
				else
				{
					break;
				}
			}
		}
		
		ViewRecord prevHistory = null;
		// additive builds on whatever record is left on top after popping.
		if(additive && views.Count > 0)
		{
			prevHistory = views.Peek();
		}
		ViewRecord next = new ViewRecord(view, prevHistory);
		views.Push(next);

		// Transition from prev to next.
		onTransitionFinished = FinalizePush;
		// intent selects the Forward or Back animations for the swap.
		StartCoroutine(Transition(prev, next, intent));
		
		return next;
	}

	bool InstanceTopHasTag(string tag)
	{
		ViewRecord top = views.Peek();
		return top.tags.Contains(tag);
	}

	bool InstanceAnyHasTag(string tag)
	{
		// False on an empty stack.
		bool result = views.Any(view => view.tags.Contains(tag));
		return result;
	}
}
