// Stand-in for the NGUI 2.x plug-in: widgets that hold their values (labels, sprites, atlases, panels),
// buttons, checkboxes, inputs, tables, draggable panels, tweens that run over time, the UI camera's touch
// state, and the NGUITools helpers. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T>
{
	public T[] buffer = new T[8];
	public int size;
	public void Add(T item)
	{
		if (size == buffer.Length) Array.Resize(ref buffer, size * 2);
		buffer[size++] = item;
	}
	public void Clear() { size = 0; }
	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }
}

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mDepth;
	Transform mTrans;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	/// <summary>
	/// A widget with no panel above it gives null here; NGUI instead finds or creates a panel for
	/// the widget.
	/// </summary>
	public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }
	/// The widget's size relative to its local scale.
	public virtual Vector2 relativeSize { get { return Vector2.one; } }
	/// <summary>
	/// Empty here; NGUI rounds the widget's position and scale to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect() { }
	public virtual bool OnUpdate() { return false; }
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mLineWidth;
	[SerializeField] int mMaxLineCount;
	[SerializeField] UIFont mFont;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }
	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; } }
	public UIFont font { get { return mFont; } set { mFont = value; } }
	/// The printed size (pixels at scale 1): a fixed advance per character, in lines of at most lineWidth.
	public override Vector2 relativeSize
	{
		get
		{
			// NGUI measures the text with the label's font; this stub counts 10 pixels per
			// character and 20 per line, so lineWidth 35 (3 characters a line) wraps "hello" into
			// 2 lines and gives (30, 40).
			int perLine = mLineWidth > 0 ? Math.Max(1, mLineWidth / 10) : int.MaxValue;
			int longest = 0, lines = 0;
			foreach (string line in mText.Split('\n'))
			{
				lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
				longest = Math.Max(longest, Math.Min(line.Length, perLine));
			}
			return new Vector2(longest * 10, lines * 20);
		}
	}
}

public class UIFont : MonoBehaviour { }

public class UIAtlas : MonoBehaviour
{
	[Serializable]
	public class Sprite
	{
		public string name;
		public Rect outer, inner;
	}
	public List<Sprite> spriteList = new List<Sprite>();
	public Sprite GetSprite(string name) { return spriteList.Find(s => s.name == name); }
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	protected Rect mOuterUV = new Rect(0, 0, 1, 1);

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite
{
	[SerializeField] float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] Vector4 mClipRange;
	[SerializeField] Vector2 mClipSoftness = new Vector2(40f, 40f);
	Transform mTrans;
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	public void Refresh() { }

	/// Moves the target so that its widgets' bounds lie within the clipped area (when they fit).
	public bool ConstrainTargetToBounds(Transform target, bool immediate)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, target);
		Vector3 offset = Vector3.zero;
		float minX = mClipRange.x - mClipRange.z / 2f, maxX = mClipRange.x + mClipRange.z / 2f;
		float minY = mClipRange.y - mClipRange.w / 2f, maxY = mClipRange.y + mClipRange.w / 2f;
		if (b.min.x > minX) offset.x = minX - b.min.x; else if (b.max.x < maxX) offset.x = maxX - b.max.x;
		if (b.min.y > minY) offset.y = minY - b.min.y; else if (b.max.y < maxY) offset.y = maxY - b.max.y;
		// The target jumps at once whatever immediate says; NGUI springs it there over time when
		// immediate is false.
		target.localPosition += offset;
		return offset != Vector3.zero;
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIButton : MonoBehaviour
{
	[SerializeField] bool mEnabled = true;
	public GameObject tweenTarget;
	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			Collider c = collider;
			if (c != null) c.enabled = value;
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	[SerializeField] bool mChecked;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public bool optionCanBeNone;
	public Transform radioButtonRoot;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			if (value && radioButtonRoot != null)
				foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
					if (other != this) other.isChecked = false;
			(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick()
	{
		if (radioButtonRoot == null || optionCanBeNone || !mChecked) isChecked = !mChecked;
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public bool selected;
	public string text
	{
		get { return label == null ? "" : label.text; }
		set { if (label != null) label.text = value; }
	}
}

public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }
	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	/// The children, sorted by name when sorted is set.
	public List<Transform> children
	{
		get
		{
			List<Transform> list = new List<Transform>();
			foreach (Transform t in transform)
				if (!hideInactive || t.gameObject.active) list.Add(t);
			if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
			return list;
		}
	}

	/// Lays the children out in rows (of columns, when set), each row as tall as its tallest item.
	public void Reposition()
	{
		repositionNow = false;
		float y = 0f, x = 0f, rowHeight = 0f;
		int col = 0;
		foreach (Transform t in children)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			t.localPosition = new Vector3(x + padding.x, direction == Direction.Down ? -y - padding.y : y + padding.y, t.localPosition.z);
			rowHeight = Math.Max(rowHeight, b.size.y + padding.y * 2f);
			x += b.size.x + padding.x * 2f;
			// Columns at zero or below put each child on its own row; NGUI treats 0 as unlimited
			// columns and lays all children in one row.
			if (columns > 0 && ++col >= columns || columns <= 0)
			{
				col = 0; x = 0f; y += rowHeight; rowHeight = 0f;
			}
		}
	}

	void LateUpdate() { if (repositionNow) Reposition(); }
}

public class UIDraggablePanel : MonoBehaviour
{
	/// The axes the panel drags along (0 on an axis it does not move on).
	public Vector3 scale = new Vector3(0f, 1f, 0f);
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
	/// <summary>
	/// Only the position moves here; NGUI also shifts the panel's clipRange the opposite way, so
	/// the clipped area stays put while the content scrolls.
	/// </summary>
	public void MoveRelative(Vector3 relative) { transform.localPosition += relative; }
	/// <summary>
	/// Empty here, as is UpdateScrollbars; NGUI springs the panel back within its bounds and
	/// updates its scroll bars.
	/// </summary>
	public void RestrictWithinBounds(bool instant) { }
	public void UpdateScrollbars(bool recalculateClipping) { }
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	/// Eases the panel's local position toward the target.
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		// Each frame closes 1 − e^(−strength·Δt) of the remaining gap, about 28% at strength 10
		// and 1/30 s; unlike NGUI's SpringPanel, the panel's clipRange does not follow the move.
		transform.localPosition = Vector3.Lerp(transform.localPosition, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		if ((transform.localPosition - target).magnitude < 0.01f)
		{
			transform.localPosition = target;
			enabled = false;
		}
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public VoidDelegate onClick;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}
}

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, Always, BasedOnDelta }

	public class MouseOrTouch
	{
		public Vector2 pos, delta, totalDelta;
		public GameObject current, pressed;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	/// The touch being processed; the host sets it up before delivering a press, drag or click.
	public static MouseOrTouch currentTouch = new MouseOrTouch();
}

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public bool loop = true;
	/// Called once the frames have played (not when looping).
	public Action onFinishedPlaying;
	float elapsed;
	public int frameCount = 1;

	/// <summary>
	/// No sprite name is changed here, unlike NGUI, which steps the sprite through its frames; only
	/// the end is timed, so 15 frames at 30 per second finish after 0.5 s.
	/// </summary>
	void Update()
	{
		if (loop || onFinishedPlaying == null) return;
		elapsed += Time.deltaTime;
		if (elapsed * framesPerSecond >= frameCount)
		{
			Action done = onFinishedPlaying;
			enabled = false;
			done();
		}
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	float mFactor;
	float mAmountPerDelta = 1f;
	float mStartTime = -1f;

	public AnimationOrTween.Direction direction { get { return mAmountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; } }

	/// Sets the tween at its start (or end when reversed) and lets it run again.
	public void Reset()
	{
		mFactor = mAmountPerDelta < 0f ? 1f : 0f;
		mStartTime = -1f;
		Sample(mFactor, false);
	}
	public void Play(bool forward)
	{
		mAmountPerDelta = Math.Abs(mAmountPerDelta) * (forward ? 1f : -1f);
		mStartTime = -1f;
		enabled = true;
	}
	public void Toggle() { Play(mAmountPerDelta < 0f); }

	void Update()
	{
		float now = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		// Unscaled time is taken as deltaTime over timeScale, and for a tween ignoring time scale
		// a paused frame counts a fixed 1/30 s; NGUI uses the real time between frames instead.
		float dt = ignoreTimeScale ? Time.deltaTime / (Time.timeScale == 0f ? 1f : Time.timeScale) : Time.deltaTime;
		if (Time.timeScale == 0f && ignoreTimeScale) dt = 1f / 30f;
		if (mStartTime < 0f) { mStartTime = now + delay; return; }
		if (now < mStartTime) return;
		float step = duration > 0f ? dt / duration : 1000f;
		mFactor += step * Math.Sign(mAmountPerDelta);
		bool done = false;
		if (style == Style.Loop) { if (mFactor > 1f) mFactor -= (float)Math.Floor(mFactor); }
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mAmountPerDelta = -mAmountPerDelta; }
			else if (mFactor < 0f) { mFactor = -mFactor; mAmountPerDelta = -mAmountPerDelta; }
		}
		else if (mFactor >= 1f || mFactor <= 0f) { mFactor = Mathf.Clamp01(mFactor); done = true; }
		Sample(mFactor, done);
		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Sample(float factor, bool finished)
	{
		float v = factor;
		// BounceIn and BounceOut fall through unchanged and play as Linear here, unlike NGUI,
		// which bounces them.
		switch (method)
		{
			case Method.EaseIn: v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v)); break;
			case Method.EaseOut: v = Mathf.Sin(0.5f * Mathf.PI * v); break;
			case Method.EaseInOut: v = v - Mathf.Sin(v * 2f * Mathf.PI) / (2f * Mathf.PI); break;
		}
		OnUpdate(v, finished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// Starts a tween of type T on the object over duration seconds, from its current value.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
		comp.mStartTime = -1f;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = 1f;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	/// Repositions the table above the object while the scale changes.
	public bool updateTable;
	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float f, bool finished)
	{
		scale = from * (1f - f) + to * f;
		if (updateTable)
		{
			UITable table = NGUITools.FindInParents<UITable>(gameObject);
			if (table != null) table.repositionNow = true;
		}
	}
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		if (duration <= 0f) { comp.scale = scale; comp.enabled = false; }
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float f, bool finished) { position = from * (1f - f) + to * f; }
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		if (duration <= 0f) { comp.position = pos; comp.enabled = false; }
		return comp;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	/// The colour of the widget on the object (or of its renderer's material).
	public Color color
	{
		// Unlike NGUI's TweenColor, a Light on the object is not tweened here.
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.color;
			return renderer != null ? renderer.material.color : Color.white;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.color = value;
			else if (renderer != null) renderer.material.color = value;
		}
	}
	protected override void OnUpdate(float f, bool finished) { color = Color.Lerp(from, to, f); }
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f) { comp.color = color; comp.enabled = false; }
		return comp;
	}
}

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

public static class NGUITools
{
	/// Instantiates the prefab under the parent, at the prefab's local position, rotation and scale, on the
	/// parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			// This stub keeps the prefab's own local position, rotation and scale under the
			// parent; NGUI resets them to zero, identity and one.
			Vector3 p = prefab.transform.localPosition, s = prefab.transform.localScale;
			Quaternion r = prefab.transform.localRotation;
			t.parent = parent.transform;
			t.localPosition = p;
			t.localRotation = r;
			t.localScale = s;
			go.layer = parent.layer;
		}
		return go;
	}

	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		UISprite sprite = AddChild(go).AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// Activates or deactivates the object and all of its children.
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActiveRecursively(state);
	}
}

public static class NGUIMath
{
	/// The bounds of the widgets under the child, relative to the root; each widget covers its relative size
	/// times its local scale.
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		bool first = true;
		Bounds b = new Bounds();
		foreach (UIWidget w in widgets)
		{
			Vector2 s = w.relativeSize;
			// Each widget is taken as centred on its transform whatever its pivot; NGUI offsets
			// the box by the pivot.
			foreach (Vector3 corner in new[] { new Vector3(-0.5f * s.x, -0.5f * s.y, 0), new Vector3(0.5f * s.x, 0.5f * s.y, 0) })
			{
				Vector3 p = root.InverseTransformPoint(w.cachedTransform.TransformPoint(corner));
				if (first) { b = new Bounds(p, Vector3.zero); first = false; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }
}
