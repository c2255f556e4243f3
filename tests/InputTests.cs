using System;
using System.IO;
using UnityEngine;
using Xunit;
using static RoundTests;
using Team = RoundSystem.Team;

public class InputTests : GameTest
{
	// The example's typed lines: what the player's fingers, mouse and keys do.
	static Session input => new Session(TextWriter.Null);

	static void Do(params string[] lines)
	{
		foreach (string line in lines) input.Do(line);
	}

	[Fact]
	public void KeyEdgesAndAxes()
	{
		qInput.SetKey("Use");
		qInput.SetAxis("Zoom", 0.5f);
		Host.Step();
		Assert.True(qInput.GetKeyDown("Use") && qInput.GetKey("Use"));
		Host.Step();
		Assert.False(qInput.GetKeyDown("Use"));
		Assert.True(qInput.GetKey("Use"));
		qInput.SetKeyUp("Use");
		Host.Step();
		Assert.True(qInput.GetKeyUp("Use"));
		Assert.False(qInput.GetKey("Use"));
		Host.Step();
		Assert.False(qInput.GetKeyUp("Use"));
		Assert.Equal(0.5f, qInput.GetAxis("Zoom"));
		Assert.False(qInput.GetKey("Nope") || qInput.GetKeyDown("Nope") || qInput.GetKeyUp("Nope"));
		Assert.Equal(0f, qInput.GetAxis("Nope"));
	}

	// The round's on-screen buttons as a finger presses them.
	[Fact]
	public void ScreenButtons()
	{
		InMap(Team.Prop, "Bob");
		GameObject board = GameObject.Find("Statistics").GetComponent<StatisticsPlayersPanel>().root;
		input.Do("press StatsButton");
		Assert.True(board.activeSelf);
		input.Do("press CloseStatsButton");
		Assert.False(board.activeSelf);
		input.Do("press JumpButton");
		Assert.InRange(ControllerSystem.instance.propController.selectProp.transform.position.y, 2.9f, 3);
		Assert.False(qInput.GetKey("Jump"));
		// Held, it dims and keeps its key down; hidden while held, it lets the key go.
		GameObject jump = GameObject.Find("JumpButton");
		Host.Send(jump.GetComponent<qInputButton>(), "OnPress", true);
		Host.Run(0.2f);
		Assert.True(qInput.GetKey("Jump"));
		Assert.Equal(0.5f, jump.GetComponent<UISprite>().alpha, 3);
		RoundSystem.instance.PropWin();
		Host.Run(0.1f);
		Assert.False(qInput.GetKey("Jump"));
	}

	// The Android player has no keyboard: a finger put down in the lower-left quarter is the joystick.
	[Fact]
	public void PhoneJoystickMovesProp()
	{
		Application.platform = RuntimePlatform.Android;
		InMap(Team.Prop, "Bob");
		Transform shape = ControllerSystem.instance.propController.selectProp.transform;
		Do("axis Horizontal 1", "key Space", "touch 1 200 500 Began", "touch 1 300 500 Moved", "wait 1", "touch 1 300 500 Ended");
		Assert.Equal("(0.0, 1.0, 10.0)", shape.position.ToString());
		// 54 px is half the stick's reach: half speed while the finger is held, none once lifted.
		Do("touch 2 200 100 Began", "touch 2 254 100 Moved", "wait 1", "touch 2 254 100 Ended");
		Assert.InRange(shape.position.x, 2.55f, 2.65f);
		Host.Run(1);
		Assert.InRange(shape.position.x, 2.55f, 2.65f);
	}

	// A finger dragged on the right half turns the hunter by each frame's move; the Fire button shoots.
	[Fact]
	public void PhoneLookTurnsHunter()
	{
		Application.platform = RuntimePlatform.Android;
		InMap(Team.Hunter, "Bob");
		Transform hunter = ControllerSystem.instance.hunter.transform;
		Host.Run(15);
		Do("touch 1 200 600 Began", "touch 1 300 600 Moved", "touch 1 300 600 Ended", "press FireButton");
		Assert.True(hunter.rotation == Quaternion.identity);
		Assert.Contains("PhotonDamage->Bob", PhotonServer.rpcLog);
		// 100 px in a frame: 100 * 0.02 s * 1.6 (the screen's density) = 3.2, times 9 at sensitivity 3.
		Do("touch 2 1000 600 Began", "touch 2 1100 600 Moved", "wait 1");
		Assert.True(hunter.rotation == Quaternion.AngleAxis(28.8f, Vector3.up));
	}

	// mMenu's layout screen: a drag and two double-clicks place and grow the Jump button in the round; Default puts it back.
	[Fact]
	public void ButtonLayout()
	{
		Game.Register();
		Application.LoadLevel("mMenu");
		Host.Run(0.5f);
		StringWriter output = new StringWriter();
		Session s = new Session(output);
		foreach (string line in new[] { "click SettingsButton", "wait 1", "drag JumpDrag 400 80", "click JumpDrag", "click JumpDrag", "click JumpDrag" })
			s.Do(line);
		Assert.EndsWith("button JumpDrag at (400.0, 80.0) scale 1.2" + Environment.NewLine, output.ToString());
		InMap(Team.Prop, "Bob");
		Host.Run(0.2f);
		Transform jump = GameObject.Find("JumpButton").transform;
		Assert.Equal("(400.0, 80.0, 0.0) (1.2, 1.2, 1.2)", jump.localPosition + " " + jump.localScale);
		Do("click ExitButton", "click SettingsButton", "wait 1", "click Default");
		jump = GameObject.Find("JumpDrag").transform;
		Assert.Equal("(540.0, -280.0, 0.0) (1.0, 1.0, 1.0)", jump.localPosition + " " + jump.localScale);
	}
}
