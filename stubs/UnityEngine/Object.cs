// Stand-in for Unity (UnityEngine): the object model (Object, Component, Behaviour, MonoBehaviour, GameObject).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal bool destroyed;
		internal int id = ++lastId;
		string mName = "";

		/// <summary>
		/// Reading or writing the name of a destroyed object works in this stub; Unity throws
		/// MissingReferenceException there.
		/// </summary>
		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		public int GetInstanceID()
		{
			return id;
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Clone(original, false, Vector3.zero, Quaternion.identity, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, true, position, rotation, null);
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj != null) Engine.doomed.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Component c = target as Component;
			GameObject go = c != null ? c.go : target as GameObject;
			if (go != null) go.tr.root.go.keep = true;
		}

		static bool Gone(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (Gone(a) || Gone(b)) return Gone(a) && Gone(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		internal Object Copy()
		{
			Object o = (Object)MemberwiseClone();
			o.id = ++lastId;
			o.name = name + "(Clone)";
			return o;
		}

		internal void Check()
		{
			if (destroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message)
		{
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { Check(); return go; } }
		public Transform transform { get { Check(); return go.tr; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public bool CompareTag(string tag) { return gameObject.tag == tag; }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && !destroyed) Engine.Sync(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started, queued;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return Engine.StartNamed(this, methodName, new object[0]); }
		public Coroutine StartCoroutine(string methodName, object value) { return Engine.StartNamed(this, methodName, new object[] { value }); }
		public void StopAllCoroutines() { Engine.StopRoutines(this, false); }
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation(this, methodName, time, -1)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Invocation(this, methodName, time, repeatRate)); }
		public void CancelInvoke() { Engine.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class GameObject : Object
	{
		internal Transform tr;
		internal List<Component> comps = new List<Component>();
		internal bool self = true, keep, template, hold;
		string mTag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
			Engine.objects.Add(this);
		}

		public Transform transform { get { Check(); return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && ((object)tr.mParent == null || tr.mParent.go.activeInHierarchy); } }

		/// <summary>
		/// Any string is accepted as a tag here, and CompareTag only compares strings. Unity
		/// rejects a tag that is not defined in its tag list: the setter throws and CompareTag logs
		/// an error.
		/// </summary>
		public string tag
		{
			get { return mTag; }
			set { mTag = value; }
		}

		// A prefab (or an object under one) or a clone still being copied: it gets no messages.
		internal bool Inert
		{
			get
			{
				for (Transform t = tr; (object)t != null; t = t.mParent)
				{
					if (t.go.template || t.go.hold) return true;
				}
				return false;
			}
		}

		public bool CompareTag(string tag) { return mTag == tag; }

		// The first active scene object of that name ("a/b" is a path from a root).
		public static GameObject Find(string name)
		{
			string first = name.TrimStart('/').Split('/')[0];
			foreach (GameObject g in Engine.objects)
			{
				if (g.destroyed || g.name != first || !g.activeInHierarchy || g.Inert) continue;
				if (first.Length == name.TrimStart('/').Length) return g;
				if ((object)g.tr.mParent != null) continue;
				Transform t = g.tr.FindChild(name.TrimStart('/').Substring(first.Length + 1));
				if ((object)t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}

		public void SetActive(bool value)
		{
			Check();
			if (self == value) return;
			self = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Check();
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
				{
					if (t != null && GetComponent(t) == null) AddComponent(t);
				}
			}
			Component c = Engine.NewComponent(this, type);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Engine.Sync(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			Check();
			foreach (Component c in comps)
			{
				if (c is T) return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			Check();
			foreach (Component c in comps)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			Check();
			List<T> list = new List<T>();
			foreach (Component c in comps)
			{
				if (c is T) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			if (!includeInactive && !activeInHierarchy) return list.ToArray();
			list.AddRange(GetComponents<T>());
			foreach (Transform t in tr.children.ToArray()) list.AddRange(t.go.GetComponentsInChildren<T>(includeInactive));
			return list.ToArray();
		}

		// Not sent to inactive objects, as in the engine.
		public void SendMessage(string methodName)
		{
			Send(methodName, new object[0]);
		}

		public void SendMessage(string methodName, object value)
		{
			Send(methodName, new object[] { value });
		}

		void Send(string methodName, object[] args)
		{
			Check();
			if (!activeInHierarchy || Inert) return;
			foreach (Component c in comps.ToArray())
			{
				if (!c.destroyed) Engine.Call(c, methodName, args);
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int yieldFrame;
		internal double resumeAt;
		internal Coroutine waitFor;
	}
}
