/*
 * Drives the menu scene through a Session of typed lines and checks the text printed for each. It
 * covers the shop opening, a purchase at 0 coins against a 250-coin price, the language toggle, an
 * unknown object name, and quit ending the session.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ExampleTests : GameTest
{
	[Fact]
	public void ShopSessionPrintsChanges()
	{
		Game.Register();
		Application.LoadLevel("mMenu");
		Host.Run(0.5f);
		StringWriter output = new StringWriter();
		Session session = new Session(output);
		Func<string, string[]> run = line =>
		{
			// Only what this line printed is returned, meaning the text after the length the
			// output had before the line ran.
			int start = output.GetStringBuilder().Length;
			Assert.True(session.Do(line));
			return output.ToString().Substring(start).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
		};
		string[] shop = run("click ShopButton");
		Assert.Equal(new[] { "panel Menu hidden", "panel Shop shown" }, shop[0..2]);
		Assert.Contains("label ShopCoins: 0 coins", shop);
		Assert.Contains("label Skin2Price: 250 coins", shop);
		Assert.Equal(new[] { "(nothing changed)" }, run("click Skin2Buy"));
		Assert.Equal(new[] { "label Language: RUS" }, run("click Language"));
		Assert.Equal(new[] { "error: no active object 'Nope'" }, run("click Nope"));
		Assert.False(session.Do("quit"));
	}
}
