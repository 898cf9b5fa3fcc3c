// Stand-in for the engine's built-in components and assets: Animation (clips, curves on the transform,
// events sent as messages), Rigidbody (moves with gravity; no collision detection: the host reports
// collisions), colliders, renderers, materials, textures, Camera (perspective math), ParticleSystem and
// audio (recorded, no sound).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the engine's components with direct arithmetic. Animation evaluates its clips'
	/// Transform curves and advances on each frame step, Rigidbody integrates velocity and position
	/// once per frame, and Camera builds its matrices from its transform. Most of the other types
	/// just store values or record calls for the host to check.
	/// </summary>
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8, Repeat = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationPlayMode { Stop = 0, Queue = 1, Mix = 2 }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4 }
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// Hermite interpolation between keys, clamped outside them.
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe a = keys[i - 1], b = keys[i];
				if (time > b.time) continue;
				float dt = b.time - a.time;
				if (dt <= 0f) return b.value;
				float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
				return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent
					+ (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	[Serializable]
	public sealed class AnimationEvent
	{
		public string functionName;
		public float time;
		public float floatParameter;
		public int intParameter;
		public string stringParameter;
		public Object objectReference;
	}

	public sealed class AnimationClip : Object
	{
		internal class Binding
		{
			public string path, property;
			public Type type;
			public AnimationCurve curve;
		}
		internal readonly List<Binding> curves = new List<Binding>();
		internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		public WrapMode wrapMode;
		public float length
		{
			get
			{
				float l = 0f;
				foreach (Binding b in curves)
					if (b.curve.keys.Length > 0) l = Math.Max(l, b.curve.keys[b.curve.keys.Length - 1].time);
				return l;
			}
		}
		public AnimationEvent[] events { get { return eventList.ToArray(); } }
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.RemoveAll(b => b.path == relativePath && b.property == propertyName);
			if (curve != null) curves.Add(new Binding { path = relativePath, type = type, property = propertyName, curve = curve });
		}
		public void AddEvent(AnimationEvent e) { eventList.Add(e); eventList.Sort((a, b) => a.time.CompareTo(b.time)); }
	}

	[Serializable]
	public sealed class AnimationState
	{
		internal AnimationClip stateClip;
		internal bool playing;
		internal bool fresh;
		internal float previous;

		public string name;
		public float speed = 1f;
		public float time;
		public int layer;
		public float weight = 1f;
		public WrapMode wrapMode;
		public bool enabled { get { return playing; } set { playing = value; } }
		public AnimationClip clip { get { return stateClip; } }
		public float length { get { return stateClip.length; } }
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable, IFrameStep
	{
		List<AnimationState> states = new List<AnimationState>(); // not readonly: Instantiate copies the clips
		readonly List<string> queued = new List<string>();
		public AnimationClip clip;
		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
		public bool isPlaying { get { return states.Exists(s => s.playing); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, stateClip = clip, wrapMode = clip.wrapMode });
			if (this.clip == null) this.clip = clip;
		}

		AnimationState StateOf(AnimationClip c)
		{
			if (c == null) return null;
			AnimationState s = states.Find(x => x.stateClip == c);
			if (s == null) { AddClip(c, c.name); s = this[c.name]; }
			return s;
		}

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode)
		{
			AnimationState s = StateOf(clip);
			return s != null && Play(s.name, mode);
		}
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in states)
				if (o != s && o.playing && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.playing = false; o.time = 0f; }
			if (!s.playing)
			{
				s.playing = true;
				s.fresh = true;
			}
			if (gameObject.activeInHierarchy && enabled) Apply(s);
			return true;
		}
		public bool Play(string animation, AnimationPlayMode mode)
		{
			if (mode == AnimationPlayMode.Queue) { PlayQueued(animation); return true; }
			if (mode == AnimationPlayMode.Stop) return Play(animation);
			AnimationState s = this[animation];
			if (s == null) return false;
			if (!s.playing) { s.playing = true; s.fresh = true; }
			return true;
		}
		public void PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation, mode);
			else queued.Add(animation);
		}
		public void Stop()
		{
			foreach (AnimationState s in states) { s.playing = false; s.time = 0f; }
			queued.Clear();
		}
		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) { s.playing = false; s.time = 0f; }
		}
		/// Applies every playing state at its current time.
		public void Sample() { foreach (AnimationState s in states) if (s.playing) Apply(s); }

		void IFrameStep.Step() { Advance(Time.deltaTime); }

		/// Advances the playing states by dt seconds (scaled by their speed), sends their events, applies
		/// their curves and ends the ones that ran out.
		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.playing || this.destroyed) continue;
				float from = s.previous = s.time;
				bool fresh = s.fresh;
				s.fresh = false;
				s.time += dt * s.speed;
				float len = s.length;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				bool ended = s.speed >= 0 ? s.time >= len : s.time <= 0f;
				foreach (AnimationEvent e in s.clip.events)
					if ((e.time > from || (fresh && e.time >= from)) && e.time <= Math.Min(s.time, len) && gameObject)
						Fire(e);
				if (!gameObject || this.destroyed) return;
				if (ended && (mode == WrapMode.Loop || mode == WrapMode.PingPong) && len > 0f)
				{
					s.time = Mathf.Repeat(s.time, len);
					Apply(s);
				}
				else if (ended && mode != WrapMode.ClampForever)
				{
					s.time = Mathf.Clamp(s.time, 0f, len);
					Apply(s);
					s.playing = false;
					s.time = 0f;
				}
				else Apply(s);
			}
			if (!isPlaying && queued.Count > 0)
			{
				string next = queued[0];
				queued.RemoveAt(0);
				Play(next);
			}
		}

		void Fire(AnimationEvent e)
		{
			foreach (Component c in gameObject.components.ToArray())
			{
				System.Reflection.MethodInfo m = Scene.FindMethod(c.GetType(), e.functionName, true);
				if (m != null)
				{
					Type p = m.GetParameters()[0].ParameterType;
					object arg = p == typeof(AnimationEvent) ? e : p == typeof(float) ? e.floatParameter
						: p == typeof(int) ? e.intParameter : p == typeof(string) ? (object)e.stringParameter : e.objectReference;
					try { m.Invoke(c, new object[] { arg }); }
					catch (System.Reflection.TargetInvocationException x) { Debug.LogException(x.InnerException); }
				}
				else if (Scene.FindMethod(c.GetType(), e.functionName, false) != null) Scene.Call(c, e.functionName);
			}
		}

		void Apply(AnimationState s)
		{
			Dictionary<Transform, bool> rotated = new Dictionary<Transform, bool>();
			foreach (AnimationClip.Binding b in s.clip.curves)
			{
				if (b.type != typeof(Transform)) continue;
				Transform t = string.IsNullOrEmpty(b.path) ? transform : transform.Find(b.path);
				if (t == null) continue;
				float v = b.curve.Evaluate(Mathf.Clamp(s.time, 0f, s.length));
				string[] parts = b.property.Split('.');
				switch (parts[0])
				{
					case "localPosition":
						Vector3 p = t.localPosition; p[Axis(parts[1])] = v; t.localPosition = p; break;
					case "localScale":
						Vector3 sc = t.localScale; sc[Axis(parts[1])] = v; t.localScale = sc; break;
					case "localRotation":
						Quaternion q = t.localRotation;
						switch (parts[1]) { case "x": q.x = v; break; case "y": q.y = v; break; case "z": q.z = v; break; default: q.w = v; break; }
						t.localRotation = q;
						rotated[t] = true;
						break;
				}
			}
			foreach (Transform t in rotated.Keys)
			{
				Quaternion q = t.localRotation;
				float n = Mathf.Sqrt(Quaternion.Dot(q, q));
				if (n > 1e-6f) t.localRotation = new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
			}
		}
		static int Axis(string a) { return a == "x" ? 0 : a == "y" ? 1 : 2; }
	}

	public class Rigidbody : Component, IFrameStep
	{
		internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
				default: velocity += force / mass * Time.deltaTime; break;
			}
		}
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			// Unity divides torque by the body's inertia tensor, and its Acceleration and
			// VelocityChange modes ignore mass. This stub divides by mass alone and treats every
			// mode other than Impulse like Force.
			angularVelocity += mode == ForceMode.Impulse ? torque / mass : torque / mass * Time.deltaTime;
		}

		/// <summary>
		/// Integrates once per frame with Time.deltaTime and a fixed gravity vector, with no drag
		/// or angular drag. Unity instead steps rigidbodies on its fixed physics timestep, using
		/// Physics.gravity and drag.
		/// </summary>
		void IFrameStep.Step()
		{
			if (isKinematic) return;
			float dt = Time.deltaTime;
			if (useGravity) velocity += gravity * dt;
			transform.position += velocity * dt;
			if (angularVelocity.sqrMagnitude > 0f)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		/// World-space box around the collider's own centre and size (a unit box for a plain collider).
		public Bounds bounds
		{
			get
			{
				BoxCollider box = this as BoxCollider;
				// A SphereCollider lands here too and gets the unit box, ignoring its radius,
				// whereas Unity bounds a sphere by its radius.
				Vector3 c = box != null ? box.center : Vector3.zero, s = box != null ? box.size : Vector3.one;
				Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(c + Vector3.Scale(s, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f))));
				return b;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	/// What the physics engine reports in OnCollisionEnter; the host makes it.
	public class Collision
	{
		public Collider collider { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.rigidbody; } }
	}

	public class Shader : Object
	{
		internal static readonly Dictionary<string, Matrix4x4> globals = new Dictionary<string, Matrix4x4>();
		/// <summary>
		/// Returns a new shader for any name, even one that does not exist, unlike Unity, which
		/// returns null when no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void SetGlobalMatrix(string propertyName, Matrix4x4 mat) { globals[propertyName] = mat; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			color = source.color; mainTexture = source.mainTexture; renderQueue = source.renderQueue; shader = source.shader;
			name = source.name;
		}
	}

	public class Renderer : Component
	{
		Material instance;
		public bool enabled = true;
		public Material sharedMaterial;
		/// As in Unity, the first use makes a copy of the shared material for this renderer alone.
		public Material material
		{
			get
			{
				if (instance == null) instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
				return instance;
			}
			set { instance = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		public int width, height;
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;
		public float mipMapBias;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		internal byte[] encoded;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
			pixels = new Color[width * height];
		}
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		/// Keeps the image data; its size is read from a PNG header when there is one.
		public bool LoadImage(byte[] data)
		{
			encoded = data;
			if (data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				pixels = new Color[width * height];
			}
			// Any non-empty data counts as loaded, and a JPEG leaves the size unchanged. Unity
			// decodes PNG and JPEG, resizes the texture to the image and returns false for data it
			// cannot decode.
			return data != null && data.Length > 0;
		}
	}

	public class Font : Object { }

	public class Camera : Behaviour
	{
		Matrix4x4? customProjection;
		float? customAspect;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float orthographicSize = 5f;
		public bool orthographic;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int cullingMask = -1;
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
					if (((Camera)o).tag == "MainCamera") return (Camera)o;
				return null;
			}
		}
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect
		{
			get { Rect p = pixelRect; return customAspect ?? (p.height > 0 ? p.width / p.height : 1f); }
			set { customAspect = value; }
		}
		public Matrix4x4 projectionMatrix
		{
			// Always perspective: orthographic and orthographicSize are ignored, while Unity
			// builds an orthographic projection when orthographic is set.
			get { return customProjection ?? Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
			set { customProjection = value; }
		}
		public void ResetProjectionMatrix() { customProjection = null; }
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				// Camera space looks down -z.
				Matrix4x4 flip = Matrix4x4.identity;
				flip.m22 = -1f;
				Matrix4x4 inv = Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(transform.rotation), Vector3.one)
					* Matrix4x4.TRS(-transform.position, Quaternion.identity, Vector3.one);
				return flip * inv;
			}
		}
		/// Screen pixels from the bottom left, z the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 view = worldToCameraMatrix.MultiplyPoint3x4(p);
			Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
			if (clip.w == 0f) return Vector3.zero;
			Rect px = pixelRect;
			return new Vector3(px.x + (clip.x / clip.w + 1f) * 0.5f * px.width, px.y + (clip.y / clip.w + 1f) * 0.5f * px.height, -view.z);
		}
	}

	public class AudioListener : Behaviour { }

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		/// Every clip started here, in order.
		internal readonly List<AudioClip> played = new List<AudioClip>();
		bool playing;
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		/// <summary>
		/// Stays true until Stop, even after a non-looping clip would have ended, unlike Unity,
		/// where isPlaying turns false when the clip finishes.
		/// </summary>
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; if (clip != null) played.Add(clip); }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip c) { played.Add(c); }
		/// <summary>
		/// volumeScale is ignored here, whereas Unity scales the one-shot's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { played.Add(c); }
	}

	public class ParticleSystem : Component
	{
		internal int plays;
		bool running;
		public bool playOnAwake = true;
		public bool isPlaying { get { return running; } }
		public void Play() { running = true; plays++; }
		public void Stop() { running = false; }
		public void Clear() { }
	}
}
