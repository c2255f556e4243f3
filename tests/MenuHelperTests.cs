/*
 * Exercises the helper components of the mMenu scene: panel switching by name, the timed simple
 * label, the one-button message panel, the language toggle and its saved choice, the news list
 * read from resources or downloaded, and the version check that slides an update panel into view.
 * Each test builds a TestMenu or a bare component, drives it with the Host clock (Step, Run) or
 * Host.Send messages, and asserts on active flags, label text and positions. Served.Run supplies
 * files under WWW_ROOT for the download cases and restores the variable afterwards, so every fetch
 * has to happen inside its body.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuHelperTests : GameTest
{
	[Fact]
	public void PanelShowsByName()
	{
		TestMenu m = new TestMenu();
		mPanelSystem.Show("Shop");
		Assert.True(m.root.activeSelf && m.shop.activeSelf && !m.main.activeSelf);
		// An unknown name falls back to the default panel instead of leaving the shop up.
		mPanelSystem.Show("Nope");
		Assert.True(m.main.activeSelf && !m.shop.activeSelf);
		// HideAll deactivates the panels root itself, not just the child panels.
		mPanelSystem.HideAll();
		Assert.False(m.root.activeSelf);
	}

	[Fact]
	public void LabelHidesOnlyAfterLastCall()
	{
		TestMenu m = new TestMenu();
		// While the label is up the panels root is hidden; the panel named in the last argument
		// comes back when the delay runs out.
		mSimpleLabel.ShowLabel("Connecting", 1f, "Shop");
		Assert.True(m.label.gameObject.activeSelf && mSimpleLabel.isShowing && !m.root.activeSelf);
		Host.Run(0.5f);
		// The second call restarts the timer. The first call would have hidden the label at 1.0 s,
		// but the new one runs to 0.5 + 1.0 = 1.5 s. So the label is still up at 1.2 s and gone at
		// 1.6 s.
		mSimpleLabel.ShowLabel("Joining", 1f, "Shop");
		Host.Run(0.7f);
		Assert.True(m.label.gameObject.activeSelf);
		Host.Run(0.4f);
		Assert.False(m.label.gameObject.activeSelf || mSimpleLabel.isShowing);
		Assert.True(m.root.activeSelf && m.shop.activeSelf);
		// With no delay the label stays until HideLabel, which hides it after its own delay and
		// then shows the named panel, here the default Menu.
		mSimpleLabel.ShowLabel("Error");
		mSimpleLabel.HideLabel("Menu", 0.5f);
		Host.Run(0.6f);
		Assert.True(m.main.activeSelf && !m.label.gameObject.activeSelf);
	}

	[Fact]
	public void MessagePanelRunsButton()
	{
		TestMenu m = new TestMenu();
		mSimpleLabel.ShowLabel("Loading");
		int clicks = 0;
		// The callback is kept by the panel and run on its OnButtonClick message; the counter
		// checks that it runs exactly once per click.
		mMessagePanel.ShowMessagePanel("No connection", "Retry", () => clicks++);
		Assert.True(m.message.activeSelf && mMessagePanel.isShowing);
		Assert.Equal("No connection Retry", m.text.text + " " + m.button.text);
		// The message hides the panels and a label on screen.
		Assert.False(m.root.activeSelf || m.label.gameObject.activeSelf || mSimpleLabel.isShowing);
		Host.Send(m.panel, "OnButtonClick");
		Assert.Equal(1, clicks);
		// HideMessagePanel takes the panel to show next, so only the shop comes back and the
		// default panel stays off.
		mMessagePanel.HideMessagePanel("Shop");
		Assert.True(m.root.activeSelf && !m.main.activeSelf && !m.message.activeSelf && !mMessagePanel.isShowing);
	}

	static mLanguage Language()
	{
		// A fresh label stands in for the scene's. One step lets the component's start-up run, so
		// the saved or system language is already applied when the helper returns.
		mLanguage l = new GameObject("Language").AddComponent<mLanguage>();
		l.label = TestMenu.Label();
		Host.Step();
		return l;
	}

	[Fact]
	public void LanguageTogglesSavedChoice()
	{
		// A choice is saved here, so the toggle starts on the saved language rather than the
		// system one.
		PlayerPrefs.SetInt("1", 1);
		PlayerPrefs.SetString("Language", "Russia");
		int localized = 0;
		// The counter sees every OnLocalize dispatch: one at start-up and one more for each click.
		DispatcherSystem.AddEventListener("OnLocalize", () => localized++);
		mLanguage l = Language();
		Assert.Equal("RUS", l.label.text);
		Assert.Equal(1, localized);
		// A click flips to the other language, saves it under "Language" and dispatches again.
		Host.Send(l, "OnClick");
		Assert.Equal("ENG", l.label.text);
		Assert.Equal("English", PlayerPrefs.GetString("Language"));
		Assert.Equal(2, localized);
	}

	[Fact]
	public void LanguageFirstRunFollowsSystem()
	{
		// Nothing is saved, so a Russian system language is picked and written to PlayerPrefs.
		Application.systemLanguage = SystemLanguage.Russian;
		mLanguage l = Language();
		Assert.Equal("RUS", l.label.text);
		Assert.Equal("Russia", PlayerPrefs.GetString("Language"));
	}

	static mUpdateList News(bool download)
	{
		GameObject go = new GameObject("News");
		// The object starts inactive so label and downloadText are set before activation runs the
		// component's enable-time load.
		go.SetActive(false);
		mUpdateList n = go.AddComponent<mUpdateList>();
		n.label = TestMenu.Label();
		n.downloadText = download;
		go.SetActive(true);
		return n;
	}

	static void Reenable(Component c)
	{
		// Turning the object off and on fires the enable handling again, which is where the list
		// reloads for the current language.
		c.gameObject.SetActive(false);
		c.gameObject.SetActive(true);
	}

	[Fact]
	public void NewsFromResourcesByLanguage()
	{
		// The expected text is the per-language file in the Resources folder beside the test
		// binary.
		Func<string, string> file = f => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", f));
		mUpdateList n = News(false);
		Assert.Equal(file("UpdatesEng.txt"), n.label.text);
		Localization.language = "Russia";
		Reenable(n);
		Assert.Equal(file("UpdatesRus.txt"), n.label.text);
	}

	[Fact]
	public void NewsDownloaded()
	{
		// Served.Run writes each path with the text that follows it; only the English list is
		// served here.
		Served.Run(() =>
		{
			mUpdateList n = News(true);
			// Until the request completes, the label shows the loading text in the current
			// language.
			Assert.Equal("Loading...", n.label.text);
			Host.Step();
			Assert.Equal("News 2.0", n.label.text);
			// Same language: not fetched again.
			n.label.text = "";
			Reenable(n);
			Assert.Equal("", n.label.text);
			// The Russian list is missing: the error is shown and retried on the next enable.
			Localization.language = "Russia";
			Reenable(n);
			Host.Step();
			Assert.Equal("404 Not Found", n.label.text);
			Reenable(n);
			Assert.Equal("Загрузка...", n.label.text);
		}, "files.example/PropHunt/UpdatesEng.txt", "News 2.0");
	}

	[Fact]
	public void MoreNewsBySystemLanguage()
	{
		Served.Run(() =>
		{
			// Each call builds a fresh MoreUpdateList, lets 0.1 s pass for its fetch, and returns
			// what landed in its label. This one follows the system language, so changing
			// Application.systemLanguage switches the file it asks for.
			Func<string> more = () =>
			{
				UILabel l = new GameObject("More").AddComponent<MoreUpdateList>().updateListLabel = TestMenu.Label();
				Host.Run(0.1f);
				return l.text;
			};
			Assert.Equal("News 2.0", more());
			Application.systemLanguage = SystemLanguage.Russian;
			Assert.Equal("404 Not Found", more());
		}, "files.example/PropHunt/UpdatesEng.txt", "News 2.0");
	}

	static MenuLabelSystem Version(params string[] served)
	{
		// An empty panels root and an update panel parked at x = 1500 are enough for
		// CheckGameVersion. The step inside Served.Run lets the response arrive before the served
		// files are deleted.
		MenuLabelSystem v = new GameObject("MenuLabel").AddComponent<MenuLabelSystem>();
		v.panels = new GameObject("Panels").transform;
		v.updatePanel = new GameObject("Update").transform;
		v.updatePanel.localPosition = Vector3.right * 1500;
		Served.Run(() =>
		{
			v.CheckGameVersion();
			Host.Step();
		}, served);
		return v;
	}

	[Fact]
	public void UpdatePanelOnlyForNewerVersion()
	{
		const string path = "updates.example/PropHunt/Version.txt";
		// A served version of 1 leaves the update panel parked. With 2 the two swap places: the
		// panels move out to 1500 and the update panel comes in to the origin.
		Assert.Equal(Vector3.right * 1500, Version(path, "1").updatePanel.localPosition);
		MenuLabelSystem newer = Version(path, "2");
		Assert.Equal(Vector3.right * 1500, newer.panels.localPosition);
		Assert.Equal(Vector3.zero, newer.updatePanel.localPosition);
		// Nothing served: the number fails to parse and no panel moves.
		Assert.Equal(Vector3.zero, Version().panels.localPosition);
		// The parse failure is logged exactly once; clearing the list afterwards leaves
		// Host.errors empty for the rest of the run.
		Assert.Contains("FormatException", Assert.Single(Host.errors));
		Host.errors.Clear();
	}
}

// The example's m-prefixed menu (build index 1): its panels ("Menu" the default, "Shop"), the
// simple label and the message panel.
class TestMenu
{
	/// <summary>
	/// Handles into the loaded mMenu scene, filled by Find from the live components.
	/// </summary>
	public GameObject root, main, shop, message;
	public UILabel label, text, button;
	public mMessagePanel panel;

	public TestMenu()
	{
		// Registering before LoadLevel lets the scene's components be created. Find can be called
		// again after another load to refresh the handles.
		Game.Register();
		Application.LoadLevel("mMenu");
		Find();
	}

	public void Find()
	{
		mPanelSystem ps = (mPanelSystem)Game.FindComponent(typeof(mPanelSystem));
		root = ps.panelsRoot;
		main = ps.defaultPanel;
		// If no panel is named Shop, Array.Find returns null, and the tests that use it fail on a
		// null reference.
		shop = Array.Find(ps.panels, p => p.name == "Shop");
		label = ((mSimpleLabel)Game.FindComponent(typeof(mSimpleLabel))).label;
		panel = (mMessagePanel)Game.FindComponent(typeof(mMessagePanel));
		message = panel.messagePanel;
		text = panel.textLabel;
		button = panel.buttonLabel;
	}

	/// <summary>
	/// A bare label on its own object, for components that only need somewhere to write text.
	/// </summary>
	public static UILabel Label() => new GameObject("Label").AddComponent<UILabel>();
}

// Serves files (path under WWW_ROOT, text, ...) from a temporary WWW_ROOT while body runs.
static class Served
{
	public static void Run(Action body, params string[] files)
	{
		// The previous value is kept even when unset, so the finally block puts the environment
		// back for later tests. The temporary directory is deleted together with everything
		// written into it.
		string old = Environment.GetEnvironmentVariable("WWW_ROOT"), root = Directory.CreateTempSubdirectory().FullName;
		try
		{
			// files holds path/text pairs in order, so its length has to be even.
			for (int i = 0; i < files.Length; i += 2)
			{
				string path = Path.Combine(root, files[i]);
				// Paths can be nested (host, folders, file), so the parent directories are created
				// first.
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, files[i + 1]);
			}
			// The variable is switched only after all files exist, so a fetch in body never sees a
			// half-written root.
			Environment.SetEnvironmentVariable("WWW_ROOT", root);
			body();
		}
		finally
		{
			Environment.SetEnvironmentVariable("WWW_ROOT", old);
			Directory.Delete(root, true);
		}
	}
}
