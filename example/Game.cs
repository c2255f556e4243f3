// The engine's part: registers the scenes and prefabs the editor would hold, and small helpers to build them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static partial class Game
{
	public static string JsonMapsPath { get { return Path.Combine(AppContext.BaseDirectory, "JsonMaps.json"); } }
	public static string JsonMapsUrl { get { return "file://" + JsonMapsPath; } }

	// Safe after every Host.Reset (which forgets prefabs).
	public static void Register()
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WWW_ROOT")))
			Environment.SetEnvironmentVariable("WWW_ROOT", Path.Combine(AppContext.BaseDirectory, "www"));
		Host.RegisterScene("Start", 0, BuildStart);
		Host.RegisterScene("mMenu", 1, BuildMMenu);
		Host.RegisterScene("Menu", 2, BuildMenu);
		Host.RegisterScene("Logo", 3, BuildLogo);
		Host.MapBuilder = BuildMap;
		soundObject = BuildSoundObject();
		Host.RegisterPrefab("UI/UI Root Game", BuildUIRootGame());
		Host.RegisterPrefab("GameSystem", BuildGameSystem());
		Host.RegisterPrefab("Player", BuildPlayer());
	}

	// The room properties of a map in JsonMaps.json (name, url, version triples), or null.
	public static Hashtable MapProperties(string map)
	{
		Boomlagoon.JSON.JSONArray json = Boomlagoon.JSON.JSONArray.Parse(File.ReadAllText(JsonMapsPath));
		for (int g = 0; g < json.Length; g++)
		{
			for (int i = 0; i + 2 < json[g].Array.Length; i += 3)
			{
				if (json[g].Array[i].Str != map) continue;
				Hashtable props = new Hashtable();
				props["mapName"] = map;
				props["mapUrl"] = json[g].Array[i + 1].Str;
				props["mapVersion"] = (int)json[g].Array[i + 2].Number;
				return props;
			}
		}
		return null;
	}

	// The active roots built here (scenes and prefab clones carry a SceneRoot).
	public static List<GameObject> Roots()
	{
		List<GameObject> list = new List<GameObject>();
		Host.Broadcast("CollectRoot", list);
		return list;
	}

	// The first component of that type on an active object under the roots.
	public static Component FindComponent(Type type)
	{
		foreach (GameObject root in Roots())
		{
			Component c = FindIn(root.transform, type);
			if (c != null) return c;
		}
		return null;
	}

	static Component FindIn(Transform t, Type type)
	{
		if (!t.gameObject.activeInHierarchy) return null;
		Component c = t.gameObject.GetComponent(type);
		if (c != null) return c;
		foreach (Transform child in t)
		{
			c = FindIn(child, type);
			if (c != null) return c;
		}
		return null;
	}

	// Calls a method (static, or on target) with one optional argument converted to its type,
	// as a button's inspector hook would. Returns false when there is no such method.
	public static bool Call(Type type, object target, string method, string arg)
	{
		int argc = arg == null ? 0 : 1;
		MethodInfo found = null;
		for (Type t = type; t != null && found == null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance))
			{
				if (m.Name == method && m.GetParameters().Length == argc && (m.IsStatic || target != null))
				{
					found = m;
					break;
				}
			}
		}
		if (found == null) return false;
		object[] args = null;
		if (argc == 1)
		{
			Type p = found.GetParameters()[0].ParameterType;
			args = new object[] { p.IsEnum ? Enum.Parse(p, arg) : Convert.ChangeType(arg, p, System.Globalization.CultureInfo.InvariantCulture) };
		}
		try
		{
			found.Invoke(found.IsStatic ? null : target, args);
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string text = "Exception in " + type.Name + "." + method + ": " + e;
			Host.errors.Add(text);
			Console.WriteLine(text);
		}
		return true;
	}

	// ---- building helpers

	public static GameObject Make(string name, GameObject parent = null)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		return g;
	}

	public static GameObject Hide(GameObject g)
	{
		g.SetActive(false);
		return g;
	}

	// MenuSystem's way of hiding a panel: 1500 units to the right.
	public static GameObject Park(GameObject g)
	{
		g.transform.localPosition = Vector3.right * 1500;
		return g;
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static GameObject Panel(string name, GameObject parent)
	{
		GameObject g = Make(name, parent);
		g.AddComponent<ScreenPanel>();
		return g;
	}

	public static UIInput InputField(string name, GameObject parent)
	{
		GameObject g = Make(name, parent);
		UIInput input = g.AddComponent<UIInput>();
		input.label = g.AddComponent<UILabel>();
		return input;
	}

	// A labelled button whose click calls target's method (with arg) and moves panels in or out.
	public static ClickHook Button(string name, GameObject parent, string caption, Component target, string method, string arg = null)
	{
		GameObject g = Make(name, parent);
		g.AddComponent<UILabel>().text = caption;
		ClickHook hook = g.AddComponent<ClickHook>();
		hook.target = target;
		hook.method = method;
		hook.arg = arg;
		return hook;
	}
}

// Marks a root built here, so the host can find what is on screen.
public class SceneRoot : MonoBehaviour
{
	void CollectRoot(List<GameObject> list)
	{
		list.Add(gameObject);
	}
}

// Marks a panel: the screen report says when it is shown or hidden.
public class ScreenPanel : MonoBehaviour
{
}

// NGUI's input field shows its value in its label.
// A button's inspector hooks (NGUI's onClick list and panel tweens).
public class ClickHook : MonoBehaviour
{
	public Component target;
	public string method;
	public string arg;
	public GameObject[] show = new GameObject[0];
	public GameObject[] hide = new GameObject[0];
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		foreach (GameObject g in hide) Game.Park(g);
		foreach (GameObject g in show) g.transform.localPosition = Vector3.zero;
		if (target != null) Game.Call(target.GetType(), target, method, arg);
		EventDelegate.Execute(onClick);
	}
}

// A kick row's button: a vote against the player whose ID names the row.
public class KickRowButton : MonoBehaviour
{
	public KickGUISystem kick;

	void OnClick()
	{
		kick.OnSelectKick(name);
	}
}
