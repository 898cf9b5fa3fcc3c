// Stand-in for the engine's scene and player loop: the objects in the scene, lifecycle messages found by
// reflection (public or not, through the class hierarchy), coroutines, Invoke, deferred Destroy and the deep
// copy behind Instantiate. The host drives it through Host (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// GameObjects register themselves in one shared list, and All leaves out destroyed ones and
	/// those under a prefab root. Frame walks the enabled, awoken behaviours of active objects in a
	/// fixed order of messages, while coroutines, Invoke calls and pending destroys wait in static
	/// lists until their time comes. Activation changes arrive through ActivationChanged and
	/// Notify, which choose between Awake, OnEnable and OnDisable by comparing the state before and
	/// after.
	/// </summary>
	internal static class Scene
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float waitUntil;
			public bool done;
			public Coroutine handle;
		}

		internal class Invocation
		{
			public string method;
			public float time;
			public float repeat;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static void Add(GameObject go) { objects.Add(go); }
		internal static List<GameObject> All() { return objects.Where(o => !o.destroyed && !o.transform.root.gameObject.prefab).ToList(); }

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null) return t;
			}
			return null;
		}

		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			string key = type.FullName + ":" + name + ":" + withArg;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == (withArg ? 1 : 0)) { found = m; break; }
			methods[key] = found;
			return found;
		}

		/// Calls a message with no argument on one component, as the engine does for lifecycle messages.
		internal static object Call(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, false);
			return m == null ? null : Invoke(c, m, null);
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/// SendMessage: every component of the object with a method of that name, with or without the argument.
		internal static void Send(GameObject go, string name, object value, bool hasValue)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name, true);
				if (m != null && (hasValue || m.GetParameters()[0].ParameterType.IsClass))
				{
					Invoke(c, m, new object[] { value });
					continue;
				}
				m = FindMethod(c.GetType(), name, false);
				if (m != null) Invoke(c, m, null);
			}
		}

		internal static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		/// After an object's own flag or parent changed: wakes, enables or disables its hierarchy.
		internal static void ActivationChanged(GameObject go, bool before)
		{
			if (go.activeInHierarchy == before) return;
			List<GameObject> all = new List<GameObject>();
			go.Collect(all);
			Dictionary<GameObject, bool> was = new Dictionary<GameObject, bool>();
			foreach (GameObject g in all) was[g] = g == go ? before : (g.activeSelfFlag && before);
			foreach (GameObject g in all) Notify(g, was[g]);
		}

		internal static void Notify(GameObject g, bool before)
		{
			bool now = g.activeInHierarchy;
			if (now == before || g.destroyed) return;
			foreach (Component c in g.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.destroyed) continue;
				if (now)
				{
					if (!b.awoken) Wake(b);
					else if (b.enabled) Call(b, "OnEnable");
				}
				else
				{
					if (b.awoken && b.enabled) Call(b, "OnDisable");
					if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
				}
			}
		}

		static IEnumerable<Behaviour> Running()
		{
			foreach (GameObject go in All())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.enabled && b.awoken && !b.destroyed) yield return b;
				}
			}
		}

		/// One pass of the player loop.
		internal static void Frame()
		{
			foreach (Behaviour b in Running().ToList())
				if (!b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
			foreach (Behaviour b in Running().ToList())
				if (b.started && !b.destroyed && b.enabled) Call(b, "Update");
			RunInvokes();
			ResumeRoutines(false);
			foreach (GameObject go in All())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is IFrameStep && !c.destroyed && !(c is Behaviour && !((Behaviour)c).enabled)) ((IFrameStep)c).Step();
			foreach (Behaviour b in Running().ToList())
				if (b.started && !b.destroyed && b.enabled) Call(b, "LateUpdate");
			// OnGUI runs once per frame here, inside a single pass, whereas Unity calls it several
			// times per frame, once for each GUI event such as layout and repaint.
			GUI.BeginPass();
			foreach (Behaviour b in Running().ToList())
				if (b.started && !b.destroyed && b.enabled) Call(b, "OnGUI");
			GUI.EndPass();
			ResumeRoutines(true);
			DestroyDue();
		}

		static void RunInvokes()
		{
			foreach (GameObject go in All())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed || mb.invocations.Count == 0) continue;
					foreach (Invocation i in mb.invocations.ToArray())
					{
						if (i.time > Time.time || !mb.invocations.Contains(i)) continue;
						if (i.repeat > 0) i.time += i.repeat; else mb.invocations.Remove(i);
						MethodInfo m = FindMethod(mb.GetType(), i.method, false);
						if (m != null) Invoke(mb, m, null);
						if (mb.destroyed) break;
					}
				}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			Routine r = new Routine { owner = owner, handle = new Coroutine() };
			r.handle.routine = r;
			r.stack.Push(e);
			owner.routines.Add(r);
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		static bool Ready(Routine r, bool endOfFrame)
		{
			if (r.wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (r.wait is WaitForSeconds) return Time.time >= r.waitUntil;
			if (r.wait is Coroutine) return ((Coroutine)r.wait).routine.done;
			if (r.wait is WWW) return ((WWW)r.wait).isDone;
			return true;
		}

		static void ResumeRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.done || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { Finish(r); continue; }
				if (Ready(r, endOfFrame)) Advance(r);
			}
			routines.RemoveAll(r => r.done);
		}

		static void Advance(Routine r)
		{
			while (!r.done && r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(r);
					return;
				}
				if (r.done) return;
				if (!more) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				r.wait = y;
				if (y is WaitForSeconds) r.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
			Finish(r);
		}

		static void Finish(Routine r)
		{
			r.done = true;
			r.owner.routines.Remove(r);
		}

		internal static void ScheduleDestroy(Object obj, float time)
		{
			if (obj.destroyPending) return;
			obj.destroyPending = true;
			doomed.Add(new KeyValuePair<Object, float>(obj, time));
		}

		static void DestroyDue()
		{
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (d.Value <= Time.time)
				{
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<GameObject> all = new List<GameObject>();
				go.Collect(all);
				foreach (GameObject g in all)
					foreach (Component c in g.components.ToArray()) Retire(c);
				foreach (GameObject g in all) g.destroyed = true;
				Transform t = go.transform;
				if (t.parentTransform != null) t.parentTransform.children.Remove(t);
				objects.RemoveAll(o => o.destroyed);
			}
			else if (comp != null && !(comp is Transform))
			{
				Retire(comp);
				comp.gameObject.components.Remove(comp);
			}
			else if (comp == null) obj.destroyed = true;
		}

		static void Retire(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken && !b.destroyed)
			{
				if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
			c.destroyed = true;
		}

		/// Destroys everything but what DontDestroyOnLoad kept.
		internal static void Reset(bool everything)
		{
			foreach (GameObject go in All())
				if (go.transform.parentTransform == null && (everything || !go.keep)) DestroyNow(go);
			doomed.Clear();
			routines.RemoveAll(r => r.owner.destroyed);
		}

		// Instantiate -------------------------------------------------------------------------------------

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			// An object that belongs to no GameObject gets a memberwise copy that shares its
			// reference fields and keeps the original name, whereas Unity copies the serialized
			// data into a new object and appends (Clone) to the name.
			if (source == null) return (Object)original.CloneShallow();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToList())
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			List<GameObject> all = new List<GameObject>();
			copy.Collect(all);
			foreach (GameObject g in all)
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) Wake(c);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name);
			go.activeSelfFlag = source.activeSelfFlag;
			go.layer = source.layer;
			go.tag = source.tag;
			go.hideFlags = source.hideFlags;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.CopyLocal(source.transform);
			if (parent != null)
			{
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = go.AddComponentInternal(c.GetType());
				map[c] = n;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static bool IsEngineType(Type t)
		{
			return t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Assembly-CSharp-firstpass";
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
				&& t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (!engine && !Serializable(f.FieldType)) continue;
					f.SetValue(to, Copy(f.GetValue(from), map));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (IsEngineType(t)) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static object Copy(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			Type t = value.GetType();
			if (value is Object)
			{
				object mapped;
				return map.TryGetValue(value, out mapped) ? mapped : value;
			}
			if (t.IsValueType || value is string) return value;
			object done;
			// Through the map, two fields that point at the same serializable instance end up
			// pointing at one shared copy, and a null stays null, whereas Unity serializes such
			// classes by value, giving each field its own copy and filling a null with a new
			// instance.
			if (map.TryGetValue(value, out done)) return done;
			if (value is Array)
			{
				Array a = (Array)value;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[value] = n;
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
				return n;
			}
			if (value is IList && t.IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(t);
				map[value] = n;
				foreach (object o in (IList)value) n.Add(Copy(o, map));
				return n;
			}
			if (value is Delegate || !(IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false))) return value;
			object copy = RuntimeHelpers.GetUninitializedObject(t);
			map[value] = copy;
			CopyPlain(value, copy, map);
			return copy;
		}

		static void CopyPlain(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Copy(f.GetValue(from), map));
		}
	}

	/// Engine components that advance by themselves each frame (animation, physics).
	internal interface IFrameStep
	{
		void Step();
	}
}
