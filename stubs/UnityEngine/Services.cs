// Stand-in for Unity (UnityEngine): static services (Time, Input, Screen, PlayerPrefs, Application, Debug...), enums and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, real;
		internal static int frames;

		public static float time { get { return (float)now; } }
		/// <summary>
		/// Every frame counts as a fixed 0.02 s times timeScale here. Unity measures how long the
		/// last frame really took.
		/// </summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get { return frames; } }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	// Held state is set by the host; Down/Up are the edges against the previous frame.
	public static class Input
	{
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static HashSet<string> buttons = new HashSet<string>(), lastButtons = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static List<Touch> touches = new List<Touch>();
		static bool mouse, lastMouse;
		static Vector3 mousePos;

		public static Vector3 mousePosition { get { return mousePos; } }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		static bool Held(KeyCode k, bool last)
		{
			return (last ? lastKeys : keys).Contains(k) || (k == KeyCode.Mouse0 && (last ? lastMouse : mouse));
		}

		public static bool GetKey(KeyCode key) { return Held(key, false); }
		public static bool GetKeyDown(KeyCode key) { return Held(key, false) && !Held(key, true); }
		public static bool GetKeyUp(KeyCode key) { return !Held(key, false) && Held(key, true); }
		/// <summary>
		/// Only button 0, the left button, is modelled, so any other number always gives false.
		/// Unity also reads the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && GetKey(KeyCode.Mouse0); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && GetKeyDown(KeyCode.Mouse0); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && GetKeyUp(KeyCode.Mouse0); }
		/// <summary>
		/// An unknown button name simply reads as not pressed here, where Unity throws an
		/// ArgumentException.
		/// </summary>
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static bool GetButtonDown(string name) { return buttons.Contains(name) && !lastButtons.Contains(name); }
		public static bool GetButtonUp(string name) { return !buttons.Contains(name) && lastButtons.Contains(name); }

		/// <summary>
		/// An axis that was never set gives 0, and a set value comes back as it is. Unity throws
		/// for an axis not set up in its input settings and smooths keyboard axes.
		/// </summary>
		public static float GetAxis(string name)
		{
			float v;
			return name != null && axes.TryGetValue(name, out v) ? v : 0;
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) keys.Add(key);
			else keys.Remove(key);
		}

		public static void SetButton(string name, bool down)
		{
			if (down) buttons.Add(name);
			else buttons.Remove(name);
		}

		public static void SetAxis(string name, float value) { axes[name] = value; }

		// A finger's phase for the next frame (Began, Moved or Ended), with its move from its last place;
		// after that frame a held finger is Stationary and an ended one is gone.
		public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			int i = touches.FindIndex(t => t.fingerId == fingerId);
			Touch touch = new Touch { fingerId = fingerId, position = position, phase = phase };
			if (i < 0) touches.Add(touch);
			else
			{
				touch.deltaPosition = position - touches[i].position;
				touches[i] = touch;
			}
		}

		public static void SetMouse(Vector3 position, bool button0)
		{
			mousePos = position;
			mouse = button0;
		}

		internal static void EndFrame()
		{
			lastKeys = new HashSet<KeyCode>(keys);
			lastButtons = new HashSet<string>(buttons);
			lastMouse = mouse;
			touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touches.Count; i++)
				touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Stationary };
		}

		internal static void Clear()
		{
			keys.Clear();
			buttons.Clear();
			axes.Clear();
			touches.Clear();
			mouse = false;
			mousePos = Vector3.zero;
			EndFrame();
		}
	}

	/// <summary>
	/// The size is always 1280 by 720 at 160 dpi, whatever the display; Unity reports the real
	/// screen.
	/// </summary>
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 160; } }
	}

	/// <summary>
	/// Values live in memory only and Save does nothing, so nothing outlasts the process. Unity
	/// writes them to disk or to the registry.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum SystemLanguage
	{
		English,
		French,
		German,
		Russian,
		Spanish,
		Ukrainian,
		Unknown
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static bool isQuit;
		public static string openedUrl;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>
		/// Quit only logs and sets isQuit, and OpenURL only logs and records the address. In Unity
		/// they close the player and open the address.
		/// </summary>
		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			isQuit = true;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			openedUrl = url;
		}

		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}

		public static void LoadLevel(int index)
		{
			Engine.LoadLevel(index);
		}

		internal static void Clear()
		{
			platform = RuntimePlatform.WindowsPlayer;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			systemLanguage = SystemLanguage.English;
			isQuit = false;
			openedUrl = null;
			loadedLevel = 0;
			loadedLevelName = "";
		}
	}

	public static class QualitySettings
	{
		internal static int level;

		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent)
		{
			m_Type1 = requiredComponent2;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute
	{
	}
}

namespace UnityEngine.Events
{
	internal class Placeholder
	{
	}
}

namespace UnityEngine.Networking
{
	internal class Placeholder
	{
	}
}

namespace UnityEngine.SocialPlatforms
{
	internal class Placeholder
	{
	}
}
