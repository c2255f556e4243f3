// Stand-in for Unity (UnityEngine): the player loop on a simulated clock (messages, coroutines, scenes, cloning) and the host's controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Host
	{
		public static event Action Frame;
		public static event Action Resetting;
		public static event Action<string> LevelLoading;
		public static Action<string> MapBuilder;
		public static float clockRate = 1;
		// Every exception a message, coroutine or event handler threw since the last Reset.
		public static List<string> errors = new List<string>();

		public static void Step()
		{
			Engine.Step();
		}

		// Frames until that much game time has passed (none while the clock stands still).
		public static void Run(float seconds)
		{
			double end = Time.now + seconds;
			while (Time.now < end - 1e-6 && Time.timeScale * clockRate > 0) Engine.Step();
		}

		public static void Reset()
		{
			Engine.Reset();
			clockRate = 1;
			errors.Clear();
			Raise(Resetting, "Host.Resetting");
		}

		public static void RegisterScene(string name, int buildIndex, Action build)
		{
			Engine.scenes[name] = new KeyValuePair<int, Action>(buildIndex, build);
		}

		// Build its children under it (parent first, then add components): it gets no messages.
		public static GameObject CreatePrefab(string name)
		{
			GameObject g = new GameObject(name);
			g.template = true;
			return g;
		}

		public static void RegisterPrefab(string path, GameObject prefab)
		{
			Engine.prefabs[path] = prefab;
		}

		public static void Broadcast(string message, params object[] args)
		{
			Engine.Broadcast(message, args ?? new object[0]);
		}

		public static bool Send(Component target, string message, params object[] args)
		{
			return Engine.Call(target, message, args ?? new object[0]);
		}

		public static GameObject Instantiate(Object original, Vector3 position, Quaternion rotation, Action<GameObject> beforeAwake)
		{
			Object o = Engine.Clone(original, true, position, rotation, beforeAwake);
			return o as GameObject ?? ((Component)o).go;
		}

		internal static void RaiseFrame()
		{
			Raise(Frame, "Host.Frame");
		}

		internal static void RaiseLevelLoading(string name)
		{
			if (LevelLoading == null) return;
			foreach (Action<string> a in LevelLoading.GetInvocationList())
			{
				try
				{
					a(name);
				}
				catch (Exception e)
				{
					Engine.Report("Host.LevelLoading", e);
				}
			}
		}

		static void Raise(Action list, string where)
		{
			if (list == null) return;
			foreach (Action a in list.GetInvocationList())
			{
				try
				{
					a();
				}
				catch (Exception e)
				{
					Engine.Report(where, e);
				}
			}
		}
	}

	internal static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float rate;
			public bool cancelled;

			public Invocation(MonoBehaviour owner, string method, float time, float rate)
			{
				this.owner = owner;
				this.method = method;
				due = Time.now + time;
				this.rate = rate;
			}
		}

		const BindingFlags All = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static List<AssetBundle> bundles = new List<AssetBundle>();
		static List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static bool deferring;
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly object[] none = new object[0];

		internal static void Report(string where, Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string text = e.ToString();
			int cut = text.IndexOf("\n   at InvokeStub_");
			if (cut < 0) cut = text.IndexOf("\n   at System.Reflection.");
			text = "Exception in " + where + ": " + (cut > 0 ? text.Substring(0, cut) : text);
			Host.errors.Add(text);
			Console.WriteLine(text);
		}

		// ---- frame loop

		internal static void Step()
		{
			Time.frames++;
			// Each frame is a fixed 0.02 s of real time, and game time advances by 0.02 ×
			// timeScale × clockRate. In Unity, frame time follows the real clock and varies from
			// frame to frame.
			Time.real += 0.02;
			Time.now += 0.02 * Time.timeScale * Host.clockRate;
			Host.RaiseFrame();
			Simulation.Step();
			MonoBehaviour[] snap = behaviours.ToArray();
			foreach (MonoBehaviour mb in snap)
			{
				if (!mb.started && mb.awoken && mb.mEnabled && Live(mb))
				{
					mb.started = true;
					Call(mb, "Start", none);
				}
			}
			// The app has focus once it has started.
			if (Time.frames == 1) Broadcast("OnApplicationFocus", new object[] { true });
			// After Update, this loop sends no LateUpdate, which Unity calls in the same frame.
			foreach (MonoBehaviour mb in snap)
			{
				if (mb.started && mb.mEnabled && Live(mb)) Call(mb, "Update", none);
			}
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.cancelled) continue;
				if (!Live(inv.owner))
				{
					inv.cancelled = true;
					continue;
				}
				if (inv.due > Time.now + 1e-6) continue;
				if (inv.rate > 0) inv.due += inv.rate;
				else inv.cancelled = true;
				Call(inv.owner, inv.method, none);
			}
			invokes.RemoveAll(i => i.cancelled);
			foreach (Coroutine co in routines.ToArray())
			{
				if (co.done) continue;
				if (!Live(co.owner))
				{
					co.done = true;
					continue;
				}
				if (co.yieldFrame >= Time.frames || (co.waitFor != null && !co.waitFor.done) || co.resumeAt > Time.now + 1e-6) continue;
				co.waitFor = null;
				Advance(co);
			}
			routines.RemoveAll(c => c.done);
			Object[] d = doomed.ToArray();
			doomed.Clear();
			foreach (Object o in d)
			{
				if (o.destroyed) continue;
				if (o is GameObject) Kill(new[] { (GameObject)o }, false);
				else if (o is Component) KillComponent((Component)o);
				else o.destroyed = true;
			}
			behaviours.RemoveAll(b => b.destroyed);
			Input.EndFrame();
		}

		// ---- messages and lifecycle

		static bool EngineBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject);
		}

		// The most derived method of that name, any access level: with that many parameters, else with none.
		static MethodInfo Find(Type type, string name, int argc)
		{
			(Type, string, int) key = (type, name, argc);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			MethodInfo zero = null;
			for (Type t = type; t != null && !EngineBase(t) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(All))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == argc && found == null) found = m;
					if (n == 0 && zero == null) zero = m;
				}
			}
			found = found ?? zero;
			methods[key] = found;
			return found;
		}

		internal static bool Call(Component c, string name, object[] args)
		{
			MethodInfo m = Find(c.GetType(), name, args.Length);
			if (m == null) return false;
			try
			{
				IEnumerator r = m.Invoke(c, m.GetParameters().Length == 0 ? null : args) as IEnumerator;
				if (r != null && c is MonoBehaviour) StartRoutine((MonoBehaviour)c, r);
			}
			catch (Exception e)
			{
				Report(c.GetType().Name + "." + name, e);
			}
			return true;
		}

		internal static void Broadcast(string message, object[] args)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy || g.Inert) continue;
				foreach (Component c in g.comps.ToArray())
				{
					if (!c.destroyed) Call(c, message, args);
				}
			}
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.go.activeInHierarchy && !mb.go.Inert;
		}

		internal static Component NewComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.comps.Add(c);
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			return c;
		}

		// Brings one behaviour in line with its object's state: Awake once, OnEnable/OnDisable on changes.
		internal static void Sync(MonoBehaviour mb)
		{
			bool live = Live(mb);
			if (live && !mb.awoken)
			{
				if (deferring)
				{
					if (!mb.queued) pending.Add(mb);
					mb.queued = true;
					return;
				}
				mb.awoken = true;
				Call(mb, "Awake", none);
				live = Live(mb);
			}
			bool on = live && mb.awoken && mb.mEnabled;
			if (on && !mb.onEnabled)
			{
				mb.onEnabled = true;
				Call(mb, "OnEnable", none);
			}
			else if (!on && mb.onEnabled)
			{
				mb.onEnabled = false;
				Call(mb, "OnDisable", none);
			}
			if (!live) StopRoutines(mb, true);
		}

		static void Collect(GameObject g, List<GameObject> list)
		{
			if (g.destroyed) return;
			list.Add(g);
			foreach (Transform t in g.tr.children.ToArray()) Collect(t.go, list);
		}

		internal static void Refresh(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(go, all);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.comps.ToArray())
				{
					if (c is MonoBehaviour && !c.destroyed) Sync((MonoBehaviour)c);
				}
			}
		}

		static void Kill(IEnumerable<GameObject> roots, bool silent)
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject r in roots) Collect(r, all);
			List<MonoBehaviour> mbs = new List<MonoBehaviour>();
			foreach (GameObject g in all) mbs.AddRange(g.comps.OfType<MonoBehaviour>());
			if (!silent)
			{
				foreach (MonoBehaviour mb in mbs)
				{
					if (!mb.onEnabled) continue;
					mb.onEnabled = false;
					Call(mb, "OnDisable", none);
				}
				foreach (MonoBehaviour mb in mbs)
				{
					if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy", none);
				}
			}
			foreach (MonoBehaviour mb in mbs) StopRoutines(mb, true);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.comps) c.destroyed = true;
				g.destroyed = true;
				Transform p = g.tr.mParent;
				if ((object)p != null && !p.destroyed) p.children.Remove(g.tr);
			}
			objects.RemoveAll(g => g.destroyed);
		}

		static void KillComponent(Component c)
		{
			if (c is Transform) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.onEnabled)
				{
					mb.onEnabled = false;
					Call(mb, "OnDisable", none);
				}
				if (mb.awoken) Call(mb, "OnDestroy", none);
				StopRoutines(mb, true);
			}
			c.destroyed = true;
			c.go.comps.Remove(c);
		}

		// ---- coroutines and invokes

		internal static Coroutine StartNamed(MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo m = Find(mb.GetType(), name, args.Length);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			try
			{
				return StartRoutine(mb, m.Invoke(mb, m.GetParameters().Length == 0 ? null : args) as IEnumerator);
			}
			catch (Exception e)
			{
				Report(mb.GetType().Name + "." + name, e);
				return null;
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!Live(mb))
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = mb;
			co.stack.Push(routine);
			routines.Add(co);
			Advance(co);
			return co;
		}

		// Runs to the next yield: null, WWW and anything else wait a frame; WaitForSeconds waits
		// on the clock; a Coroutine until it ends; an IEnumerator runs nested.
		static void Advance(Coroutine co)
		{
			while (co.stack.Count > 0 && !co.done)
			{
				IEnumerator e = co.stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					Report(co.owner.GetType().Name + " coroutine", ex);
					break;
				}
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				Coroutine inner = y as Coroutine;
				if (inner != null && inner.done) continue;
				WaitForSeconds w = y as WaitForSeconds;
				co.waitFor = inner;
				co.resumeAt = w != null ? Time.now + w.seconds : 0;
				co.yieldFrame = Time.frames;
				return;
			}
			co.done = true;
		}

		internal static void StopRoutines(MonoBehaviour mb, bool invokesToo)
		{
			foreach (Coroutine co in routines)
			{
				if (co.owner == (object)mb) co.done = true;
			}
			if (invokesToo) CancelInvokes(mb, null);
		}

		internal static void CancelInvokes(MonoBehaviour mb, string name)
		{
			foreach (Invocation inv in invokes)
			{
				if (inv.owner == (object)mb && (name == null || inv.method == name)) inv.cancelled = true;
			}
		}

		// ---- scenes

		internal static void LoadLevel(int index)
		{
			foreach (KeyValuePair<string, KeyValuePair<int, Action>> s in scenes)
			{
				if (s.Value.Key == index)
				{
					LoadLevel(s.Key);
					return;
				}
			}
			Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
		}

		internal static void LoadLevel(string name)
		{
			KeyValuePair<int, Action> scene;
			bool map = !scenes.TryGetValue(name, out scene);
			if (map && !bundles.Any(b => b.scenes.Contains(name)))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (map && Host.MapBuilder == null)
			{
				Debug.LogError("Level '" + name + "' is in an AssetBundle but Host.MapBuilder is not set.");
				return;
			}
			// The old scene is destroyed and the new one is built inside this call; Unity finishes
			// a LoadLevel only in the next frame.
			Host.RaiseLevelLoading(name);
			Kill(objects.Where(g => !g.destroyed && (object)g.tr.mParent == null && !g.keep && !g.template).ToList(), false);
			int index = map ? -1 : scene.Key;
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			bool was = deferring;
			deferring = true;
			try
			{
				if (map) Host.MapBuilder(name);
				else if (scene.Value != null) scene.Value();
			}
			finally
			{
				deferring = was;
			}
			if (!was)
			{
				MonoBehaviour[] p = pending.ToArray();
				pending.Clear();
				foreach (MonoBehaviour mb in p)
				{
					mb.queued = false;
					if (!mb.destroyed) Sync(mb);
				}
			}
			Broadcast("OnLevelWasLoaded", new object[] { index });
		}

		// ---- cloning

		internal static Object Clone(Object original, bool hasPos, Vector3 pos, Quaternion rot, Action<GameObject> beforeAwake)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component oc = original as Component;
			GameObject src = oc != null ? oc.go : original as GameObject;
			if (src == null) return original.Copy();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			foreach (KeyValuePair<object, object> p in map.ToArray())
			{
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
			}
			root.name = src.name + "(Clone)";
			root.tr.localPosition = hasPos ? pos : src.tr.position;
			root.tr.localRotation = hasPos ? rot : src.tr.rotation;
			if (beforeAwake != null) beforeAwake(root);
			root.hold = false;
			Refresh(root);
			return oc != null ? (Object)map[oc] : root;
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			GameObject c = new GameObject(s.name);
			c.tag = s.tag;
			c.self = s.self;
			if ((object)parent == null) c.hold = true;
			else
			{
				c.tr.mParent = parent;
				parent.children.Add(c.tr);
			}
			map[s] = c;
			map[s.tr] = c.tr;
			c.tr.localPosition = s.tr.localPosition;
			c.tr.localRotation = s.tr.localRotation;
			c.tr.localScale = s.tr.localScale;
			foreach (Component k in s.comps)
			{
				if (k is Transform || k.destroyed) continue;
				Component n = NewComponent(c, k.GetType());
				map[k] = n;
				if (k is Behaviour) ((Behaviour)n).mEnabled = ((Behaviour)k).mEnabled;
			}
			foreach (Transform t in s.tr.children.ToArray()) CloneTree(t.go, c.tr, map);
			return c;
		}

		// Public fields, [SerializeField] ones and public auto-properties, as the engine serializes them.
		static bool Serialized(FieldInfo f, Type owner)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) return true;
			// Public auto-properties are also copied here through their backing fields; Unity's
			// serializer does not copy those unless the field itself is marked.
			if (!f.Name.StartsWith("<") || !f.Name.EndsWith(">k__BackingField")) return false;
			PropertyInfo p = owner.GetProperty(f.Name.Substring(1, f.Name.IndexOf('>') - 1), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
			return p != null && p.GetGetMethod() != null && p.GetSetMethod(true) != null;
		}

		static void CopyFields(object s, object d, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && !EngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(All))
				{
					if (Serialized(f, t)) f.SetValue(d, CopyValue(f.GetValue(s), map, depth));
				}
			}
		}

		// Objects map to their clones; arrays, lists and [Serializable] plain classes are copied deeply.
		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType || depth > 10) return v;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Type t = v.GetType();
			Array a = v as Array;
			if (a != null && a.Rank == 1)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map, depth + 1));
				return n;
			}
			bool plain = t.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable) && !(t.Namespace ?? "").StartsWith("System");
			// A value of any other type is shared by reference with the original; in Unity such a
			// field is not serialized, so the clone keeps its own initial value.
			if (!plain) return v;
			object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, c, t, map, depth + 1);
			return c;
		}

		// ---- reset

		internal static void Reset()
		{
			foreach (GameObject g in objects)
			{
				foreach (Component c in g.comps) c.destroyed = true;
				g.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			doomed.Clear();
			routines.Clear();
			invokes.Clear();
			prefabs.Clear();
			bundles.Clear();
			pending.Clear();
			deferring = false;
			PlayerPrefs.DeleteAll();
			Input.Clear();
			Time.now = 0;
			Time.real = 0;
			Time.frames = 0;
			Time.timeScale = 1;
			Application.Clear();
			QualitySettings.level = 0;
			Caching.store.Clear();
			Random.Reseed();
			ResetStatics();
		}

		// ConstructorInfo.Invoke does not run a type initializer twice; a direct call does.
		static void Rerun(Type t)
		{
			DynamicMethod dm = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = dm.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((Action)dm.CreateDelegate(typeof(Action)))();
		}

		// As a domain reload would: statics to default, then the static initializer again.
		static void ResetStatics()
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm.GetName().Name != "Assembly-CSharp") continue;
				Type[] types;
				try
				{
					types = asm.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types.Where(t => t != null).ToArray();
				}
				foreach (Type t in types)
				{
					if (t.ContainsGenericParameters) continue;
					FieldInfo[] fields = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
					if (fields.Length == 0) continue;
					try
					{
						RuntimeHelpers.RunClassConstructor(t.TypeHandle);
						foreach (FieldInfo f in fields)
						{
							if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
						}
						if (t.TypeInitializer != null) Rerun(t);
					}
					catch (Exception e)
					{
						Report("reset of " + t.FullName, e);
					}
				}
			}
		}
	}
}
