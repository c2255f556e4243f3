// Typed lines that stand for what a player does, each followed by what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class Session
{
	/// <summary>
	/// One entry of a screen snapshot; key is the component that identifies it from one snapshot to
	/// the next, path joins the object names from the root, and name is the shortest path ending
	/// that tells it apart.
	/// </summary>
	class Item
	{
		public Component key;
		public bool panel, button;
		public string path, name, text;
	}

	TextWriter output;
	/// <summary>
	/// The snapshot and scene that Report compares against; the constructor and Show also set them.
	/// </summary>
	List<Item> last;
	string scene;
	bool quit;
	/// <summary>
	/// The object and time of the last click, used to detect a double click.
	/// </summary>
	GameObject lastClick;
	float lastClickTime;

	public Session(TextWriter output)
	{
		this.output = output;
		last = Snap();
		scene = Application.loadedLevelName;
	}

	bool Done { get { return quit || Application.isQuit; } }

	// Runs one line; false once the session is over (quit, or the game called Application.Quit).
	public bool Do(string line)
	{
		line = line.Trim();
		// Blank lines and lines starting with # run nothing and print nothing.
		if (line.Length == 0 || line.StartsWith("#")) return !Done;
		// The command is the first word and rest is the remainder, so "type Nick Bob Smith" gives
		// cmd "type" and rest "Nick Bob Smith".
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp);
		string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		string error;
		try
		{
			error = Run(cmd, rest);
		}
		catch (Exception e)
		{
			// Parse failures, such as a bad number or enum name, become an error line instead of
			// ending the loop.
			error = e.Message;
		}
		// After an error, last is not replaced, so any change a failing command made shows up in
		// the next report.
		if (error != null) output.WriteLine("error: " + error);
		else if (cmd == "show") Show();
		else if (cmd != "quit") Report();
		return !Done;
	}

	string Run(string cmd, string rest)
	{
		// Each case either returns an error, returns null without stepping (quit, show, axis,
		// wait), or breaks to the frame steps at the end.
		switch (cmd)
		{
			case "quit":
				quit = true;
				return null;
			case "show":
				return null;
			case "click":
				GameObject g = GameObject.Find(rest);
				if (g == null) return "no active object '" + rest + "'";
				g.SendMessage("OnClick");
				// As the UI kit's camera: a click on the same object within 0.35 s of the last is also a double click.
				if (g != null && g == lastClick && Time.realtimeSinceStartup < lastClickTime + 0.35f) g.SendMessage("OnDoubleClick");
				lastClick = g;
				lastClickTime = Time.realtimeSinceStartup;
				break;
			case "press":
				GameObject button = GameObject.Find(rest);
				if (button == null || button.GetComponent<qInputButton>() == null) return "no active on-screen button '" + rest + "'";
				// The button is held down for exactly one frame and then released.
				button.SendMessage("OnPress", true);
				Host.Step();
				button.SendMessage("OnPress", false);
				break;
			case "touch":
				string[] touch = rest.Split(' ');
				TouchPhase phase;
				if (touch.Length != 4 || !Enum.TryParse(touch[3], out phase)) return "usage: touch ID X Y PHASE (Began, Moved or Ended)";
				// The ID is parsed in the current culture and X and Y in the invariant one, so
				// "touch 0 100.5 200 Began" works under any locale.
				Input.SetTouch(int.Parse(touch[0]), new Vector2(float.Parse(touch[1], CultureInfo.InvariantCulture), float.Parse(touch[2], CultureInfo.InvariantCulture)), phase);
				break;
			case "drag":
				string[] words = rest.Split(' ');
				// The name is every word except the last two, so it may contain spaces: "drag Item
				// A 10 -5" finds "Item A" and moves it to (10, -5); with fewer than three words it
				// gets the usage error.
				GameObject dragged = words.Length < 3 ? null : GameObject.Find(string.Join(" ", words, 0, words.Length - 2));
				UIDragDropItem item = dragged == null ? null : dragged.GetComponent<UIDragDropItem>();
				if (item == null) return "usage: drag NAME X Y (an active draggable item)";
				// The item is placed directly and then told the drag ended, as if it had been
				// dropped there.
				dragged.transform.localPosition = new Vector3(float.Parse(words[words.Length - 2], CultureInfo.InvariantCulture), float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture), 0);
				Host.Send(item, "OnDragDropEnd");
				break;
			case "call":
				string error = Call(rest);
				if (error != null) return error;
				break;
			case "type":
				int sp = rest.IndexOf(' ');
				// The field name is only the first word, so it cannot contain spaces; with no text
				// after it the value becomes empty.
				GameObject field = GameObject.Find(sp < 0 ? rest : rest.Substring(0, sp));
				UIInput input = field == null ? null : field.GetComponent<UIInput>();
				if (input == null) return "no active input '" + rest + "'";
				input.value = sp < 0 ? "" : rest.Substring(sp + 1);
				if (field.GetComponent<UILabel>() != null) field.GetComponent<UILabel>().text = input.value;
				// Runs the submit handlers as if the text had been entered.
				EventDelegate.Execute(input.onSubmit);
				break;
			case "slide":
				// The name may contain spaces, because the value is whatever follows the last
				// space.
				int at = rest.LastIndexOf(' ');
				GameObject bar = at < 0 ? null : GameObject.Find(rest.Substring(0, at));
				if (bar == null || bar.GetComponent<UIProgressBar>() == null) return "usage: slide NAME VALUE (an active slider, 0 to 1)";
				bar.GetComponent<UIProgressBar>().value = float.Parse(rest.Substring(at + 1), CultureInfo.InvariantCulture);
				break;
			case "alert":
				if (AndroidNativeFunctions.alert == null) return "no open alert";
				// An unknown button name throws in Enum.Parse and is reported by Do as an error.
				AndroidNativeFunctions.PressButton((DialogInterface)Enum.Parse(typeof(DialogInterface), rest));
				break;
			case "key":
				// A key the engine names is held through its input, which the key bindings read; any other name is a game key.
				if (Enum.IsDefined(typeof(KeyCode), rest))
				{
					KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), rest);
					Input.SetKey(code, true);
					Host.Step();
					Input.SetKey(code, false);
					break;
				}
				qInput.SetKey(rest);
				Host.Step();
				qInput.SetKeyUp(rest);
				break;
			case "axis":
				int cut = rest.LastIndexOf(' ');
				if (cut < 0) return "usage: axis NAME VALUE";
				// No frames are stepped here, so the game reads the axis only in frames stepped
				// later, such as during a wait.
				Input.SetAxis(rest.Substring(0, cut), float.Parse(rest.Substring(cut + 1), CultureInfo.InvariantCulture));
				return null;
			case "wait":
				Host.Run(float.Parse(rest, CultureInfo.InvariantCulture));
				return null;
			case "load":
				Application.LoadLevel(rest);
				break;
			case "room":
				// The map is the last word and the room name is all before it: "room My Room
				// forest" creates "My Room" on map "forest".
				int last = rest.LastIndexOf(' ');
				if (last < 0) return "usage: room NAME MAP";
				string map = rest.Substring(last + 1);
				ExitGames.Client.Photon.Hashtable props = Game.MapProperties(map);
				if (props == null) return "no map '" + map + "' in JsonMaps.json";
				PhotonServer.AddRoom(rest.Substring(0, last), map, 10, props, 1);
				break;
			case "join":
				if (!PhotonNetwork.inRoom) return "not in a room";
				PhotonServer.AddPlayer(rest);
				break;
			default:
				return "unknown command '" + cmd + "' (click, call, type, slide, alert, key, press, touch, drag, axis, wait, show, load, room, join, quit)";
		}
		// Two frames let the game react before Report compares screens; stepping stops early once
		// the session is over.
		for (int i = 0; i < 2 && !Done; i++) Host.Step();
		return null;
	}

	// "Type.Method [arg]": the static method, else the method on the first active component of that type.
	static string Call(string rest)
	{
		int sp = rest.IndexOf(' ');
		string target = sp < 0 ? rest : rest.Substring(0, sp);
		string arg = sp < 0 ? null : rest.Substring(sp + 1);
		// The last dot splits type from method, so "A.B.Open" looks for type "A.B" and method
		// "Open".
		int dot = target.LastIndexOf('.');
		if (dot < 0) return "usage: call Type.Method [arg]";
		string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
		Type type = null;
		foreach (System.Reflection.Assembly asm in new[] { typeof(MenuSystem).Assembly, typeof(Host).Assembly, typeof(PhotonNetwork).Assembly, typeof(Game).Assembly })
		{
			foreach (Type t in asm.GetTypes())
			{
				// The first match, by short or full name, in this assembly order wins.
				if (type == null && (t.Name == typeName || t.FullName == typeName)) type = t;
			}
		}
		if (type == null) return "no type '" + typeName + "'";
		// The static method is tried first; the component lookup happens only when Game.Call
		// reports no static match.
		if (Game.Call(type, null, method, arg)) return null;
		Component c = Game.FindComponent(type);
		if (c == null) return "no active " + typeName;
		return Game.Call(type, c, method, arg) ? null : "no method " + target + (arg == null ? "()" : "(arg)");
	}

	// Every panel and label on screen.
	public void Show()
	{
		// Resets the baseline, so the next Report lists only changes since this listing.
		last = Snap();
		scene = Application.loadedLevelName;
		output.WriteLine("scene " + scene);
		foreach (Item i in last) output.WriteLine(Line(i, true));
	}

	void Report()
	{
		List<Item> now = Snap();
		List<string> lines = new List<string>();
		// A change of scene name counts as a load, which also excuses entries destroyed with the
		// old scene.
		bool loaded = Application.loadedLevelName != scene;
		if (loaded) lines.Add("scene " + Application.loadedLevelName);
		Dictionary<Component, Item> before = new Dictionary<Component, Item>(), after = new Dictionary<Component, Item>();
		foreach (Item i in last) before[i.key] = i;
		foreach (Item i in now) after[i.key] = i;
		List<string> gone = new List<string>();
		foreach (Item i in last)
		{
			// Not the labels of a panel just hidden, nor what a scene load destroyed.
			if (after.ContainsKey(i.key) || (loaded && i.key == null) || i.path == "/you" || gone.Exists(p => i.path.StartsWith(p + "/"))) continue;
			if (i.panel) gone.Add(i.path);
			lines.Add(Line(i, false));
		}
		foreach (Item i in now)
		{
			Item old;
			// New entries and entries whose text changed are listed; "/you" carries its position,
			// so it is reported every time the player moves.
			if (!before.TryGetValue(i.key, out old) || old.text != i.text) lines.Add(Line(i, true));
		}
		if (lines.Count == 0) lines.Add("(nothing changed)");
		foreach (string l in lines) output.WriteLine(l);
		last = now;
		scene = Application.loadedLevelName;
	}

	static string Line(Item i, bool shown)
	{
		// Panels print shown or hidden, buttons their place and scale, labels their text: "label
		// Title: Ready".
		if (i.panel) return "panel " + i.name + (shown ? " shown" : " hidden");
		if (i.path == "/you") return "you at " + i.text;
		if (i.button) return "button " + i.name + (shown ? " " + i.text : " hidden");
		return "label " + i.name + (shown ? ": " + i.text : " hidden");
	}

	// Visible = active and not parked off screen (x beyond 1000); labels also need text, and widgets alpha.
	static List<Item> Snap()
	{
		List<Item> list = new List<Item>();
		foreach (GameObject root in Game.Roots()) Walk(root.transform, "", list);
		foreach (Item i in list)
		{
			string[] parts = i.path.Split('/');
			// The full path, minus its leading slash, is the fallback when no shorter ending is
			// unique.
			i.name = i.path.Substring(1);
			for (int n = 1; n < parts.Length; n++)
			{
				// Endings grow from the end: with labels "/Menu/Play/Label" and
				// "/Game/Play/Label", "Label" and "Play/Label" both also match the other, so the
				// name becomes "Menu/Play/Label".
				string suffix = string.Join("/", parts, parts.Length - n, n);
				// Panels are named only against panels, and labels and buttons against each other.
				if (list.FindAll(o => o.panel == i.panel && o.path.EndsWith("/" + suffix) && o.path != i.path).Count == 0)
				{
					i.name = suffix;
					break;
				}
			}
		}
		// Where this player's prop or hunter stands, which its camera shows as it moves.
		ControllerSystem me = ControllerSystem.instance;
		// The chosen prop shape when the prop is on and has one, else the hunter when it is on,
		// else nothing.
		GameObject part = me == null ? null : me.prop.activeSelf && me.propController.selectProp != null ? me.propController.selectProp.gameObject : me.hunter.activeSelf ? me.hunter : null;
		// Keying on the ControllerSystem keeps this entry matched across snapshots.
		if (part != null) list.Add(new Item { key = me, path = "/you", name = "you", text = part.transform.position.ToString() });
		return list;
	}

	static void Walk(Transform t, string path, List<Item> list)
	{
		GameObject g = t.gameObject;
		// An inactive object hides its whole subtree.
		if (!g.activeSelf) return;
		path += "/" + g.name;
		// The check covers only this object's own entries; its children are still walked and
		// tested by their own position.
		if (t.position.x <= 1000)
		{
			ScreenPanel p = g.GetComponent<ScreenPanel>();
			UIWidget w = g.GetComponent<UIWidget>();
			// A panel whose widget alpha is at most 0.01 counts as hidden.
			if (p != null && (w == null || w.alpha > 0.01f)) list.Add(new Item { key = p, panel = true, path = path });
			UILabel l = g.GetComponent<UILabel>();
			if (l != null && l.enabled && !string.IsNullOrEmpty(l.text) && l.alpha > 0.01f)
				list.Add(new Item { key = l, path = path, text = l.text.Trim().Replace("\r", "").Replace("\n", " / ") });
			// On-screen buttons and the layout screen's items: their place on the UI and scale.
			Component b = (Component)g.GetComponent<qInputButton>() ?? g.GetComponent<UIDragDropItem>();
			if (b != null)
				list.Add(new Item { key = b, button = true, path = path, text = string.Format(CultureInfo.InvariantCulture, "at ({0:0.0}, {1:0.0}) scale {2:0.0#}", t.localPosition.x, t.localPosition.y, t.localScale.x) });
		}
		foreach (Transform child in t) Walk(child, path, list);
	}
}
