/*
 * Covers single round mechanics once a player is in a map. RoundTests.InMap (imported statically)
 * puts this client on a team and adds the named other players. The mechanics covered are: prop
 * walking, jumping and rotation keys; the laugh and its cooldown; hunter aiming and zones; the
 * dead zone; scene props toggled by RPC; the scoreboard; coin rewards; counters sent to the play
 * services; names under the crosshair; the spectate camera; and the status lines. Input is typed
 * through a Session per line and time advances with Host.Step and Host.Run. Positions and counts
 * therefore follow the simulated frame length. RPCs sent are read back from PhotonServer.rpcLog as
 * "Name->Target" strings.
 */
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using ExitGames.Client.Photon;
using Prime31;
using UnityEngine;
using Xunit;
using static RoundTests;
using Team = RoundSystem.Team;

public class RoundPartsTests : GameTest
{
	// The example's typed "key NAME": held for a frame, then released.
	static Session input => new Session(TextWriter.Null);

	[Fact]
	public void PropWalksJumpsAndLands()
	{
		InMap(Team.Prop, "Bob");
		PropController pc = ControllerSystem.instance.propController;
		PropGrounded g = ControllerSystem.instance.prop.GetComponent<PropGrounded>();
		Transform shape = pc.selectProp.transform;
		foreach (string line in new[] { "axis Horizontal 1", "wait 1", "axis Horizontal 0" })
			input.Do(line);
		// A second of walking right leaves the prop near x = 5.
		Assert.InRange(shape.position.x, 4.8f, 5.2f);
		// Up from the ground only: the jump, the fall back, then another jump (the keyboard's keys).
		input.Do("key Space");
		// The second Space comes while the prop is airborne and is ignored, so the height stays at
		// the single-jump peak just under 3.
		input.Do("key Space");
		Assert.InRange(shape.position.y, 2.9f, 3);
		Assert.False(pc.controllerSettings.grounded);
		// 0.7 s is enough to fall back to y = 1 and be grounded again.
		Host.Run(0.7f);
		Assert.Equal(1, shape.position.y, 3);
		Assert.True(pc.controllerSettings.grounded);
		input.Do("key Space");
		Assert.InRange(shape.position.y, 2.9f, 3);
		// R turns the prop 45 degrees about the up axis; F resets it to defaultRotation, set to 90
		// here so the reset can be told apart from the identity.
		input.Do("key R");
		Assert.True(shape.rotation == Quaternion.AngleAxis(45, Vector3.up));
		pc.selectProp.defaultRotation = new Vector3(0, 90, 0);
		input.Do("key F");
		Assert.True(shape.rotation == Quaternion.AngleAxis(90, Vector3.up));
		// Ending the round clears the grounded flag and PropGrounded's ground count.
		RoundSystem.instance.PropWin();
		Host.Step();
		Assert.False(pc.controllerSettings.grounded);
		Assert.Equal(0, g.ground);
	}

	[Fact]
	public void PropLaughs()
	{
		InMap(Team.Prop, "Bob", "Ann");
		Transform shape = ControllerSystem.instance.propController.selectProp.transform;
		shape.position = new Vector3(3, 1, 2);
		input.Do("key PropLaughter");
		// One laugh, from this player's prop only, then none for two seconds.
		Assert.Single(PhotonServer.rpcLog, "PhotonLaughter->All");
		// The laugh's sound object is placed at the prop's position.
		Assert.Equal("(3.0, 1.0, 2.0)", GameObject.Find("SoundObject PropLaughter").transform.position.ToString());
		input.Do("key PropLaughter");
		Assert.Single(PhotonServer.rpcLog, "PhotonLaughter->All");
		// After two seconds the cooldown is over, so the next key press logs a second laugh.
		Host.Run(2);
		input.Do("key PropLaughter");
		Assert.Equal(2, PhotonServer.rpcLog.Count(l => l == "PhotonLaughter->All"));
	}

	[Fact]
	public void HunterInZones()
	{
		ControllerSystem bob = InMap(Team.Hunter, "Bob")[0];
		Transform hunter = ControllerSystem.instance.hunter.transform, shape = bob.propController.selectProp.transform;
		// Another player's prop is left to its own client, and stays where it is put.
		shape.position = new Vector3(0, 1, -25);
		Host.Step();
		Assert.Equal(-25, shape.position.z);
		shape.position = new Vector3(0, -50, 0);
		Host.Run(1);
		Assert.Equal("(0.0, -50.0, 0.0)", shape.position.ToString());
		// Even far below the ground the remote prop keeps its team, so the dead zone is applied
		// only by the owning client.
		Assert.Equal(Team.Prop, bob.photonView.owner.customProperties["team"]);
		// Walking back into the spawn zone: back at SpawnHunter.
		Host.Run(15);
		foreach (string line in new[] { "axis Vertical -1", "wait 2.8", "axis Vertical 0" })
			input.Do(line);
		// Walking back for 2.8 s reaches the spawn zone, which returns the hunter to the spawn
		// point between z -11 and -10.
		Assert.InRange(hunter.position.z, -11, -10);
		// On the ground, then off its edge, down to the dead zone.
		input.Do("axis Horizontal 1");
		Host.Run(4);
		// Mid-fall the hunter is still on its team; the dead zone takes effect only once reached.
		Assert.InRange(hunter.position.y, -20, 0);
		Assert.Equal(Team.Hunter, PhotonNetwork.player.customProperties["team"]);
		Host.Run(3);
		// The dead zone clears the team and counts one death; with the only hunter gone, the props
		// win.
		Assert.Equal(Team.None, PhotonNetwork.player.customProperties["team"]);
		Assert.Equal(1, PhotonNetwork.player.customProperties["deaths"]);
		Assert.Equal(new[] { "Props win!" }, Lines());
	}

	[Fact]
	public void HunterTurnsToAim()
	{
		ControllerSystem bob = InMap(Team.Hunter, "Bob")[0];
		HunterController hc = ControllerSystem.instance.hunterController;
		bob.propController.selectProp.transform.position = new Vector3(10, 1, -10);
		// Held still while the props hide.
		input.Do("axis Mouse X 1");
		Host.Run(14);
		// The held mouse axis had no effect during the hiding time, so the rotation is still
		// identity.
		Assert.True(hc.transform.rotation == Quaternion.identity);
		foreach (string line in new[] { "axis Mouse X 0", "wait 1", "key Mouse0" })
			input.Do(line);
		// Facing straight ahead misses the prop placed at (10, 1, -10), so no damage RPC is sent.
		Assert.DoesNotContain("PhotonDamage->Bob", PhotonServer.rpcLog);
		// Sensitivity 3 by default, times three: ten frames turn it right onto the prop.
		foreach (string line in new[] { "axis Mouse X 1", "wait 0.2", "axis Mouse X 0", "key Mouse0" })
			input.Do(line);
		// 0.2 s is ten frames, and each frame turns 3 × 3 = 9 degrees, so 90 degrees in total.
		Assert.Contains("PhotonDamage->Bob", PhotonServer.rpcLog);
		// Pitch turns the camera, up to straight up; a new saved sensitivity counts at once.
		PlayerPrefs.SetInt("Mouse X", 1);
		DispatcherSystem.Dispatch("UpdateOptions");
		foreach (string line in new[] { "axis Mouse X 1", "axis Mouse Y 30", "wait 0.02", "axis Mouse X 0", "axis Mouse Y 0" })
			input.Do(line);
		// With the saved sensitivity of 1 the factor is 3, so one frame adds 3 degrees to the 90
		// for 93, and 30 × 3 pitches the camera to exactly 90.
		Assert.True(hc.transform.rotation == Quaternion.AngleAxis(93, Vector3.up));
		Assert.True(hc.hunterCamera.transform.localRotation == Quaternion.AngleAxis(90, Vector3.left));
	}

	[Fact]
	public void PropFallsIntoDeadZone()
	{
		InMap(Team.Prop, "Bob");
		Transform shape = ControllerSystem.instance.propController.selectProp.transform;
		shape.position = new Vector3(0, 1, -25);
		Host.Step();
		// This client's own prop past the map edge is put back at (0, 1, 10) on the next frame.
		Assert.Equal("(0.0, 1.0, 10.0)", shape.position.ToString());
		// Off the edge of the ground, down to the dead zone.
		input.Do("axis Horizontal 1");
		Host.Run(4);
		Assert.InRange(shape.position.y, -20, 0);
		// Health is still 100 while falling and drops to 0 once the dead zone is reached.
		Assert.Equal("100", NGUIRoundSystem.instance.healthLabel.text);
		Host.Run(3);
		Assert.Equal("0", NGUIRoundSystem.instance.healthLabel.text);
		Assert.Equal(Team.None, PhotonNetwork.player.customProperties["team"]);
		Assert.Equal(new[] { "Hunters win!" }, Lines());
		// No killer, no kill credit.
		Assert.DoesNotContain(PhotonServer.rpcLog, l => l.StartsWith("PhotonUpdateKills"));
	}

	[Fact]
	public void ScenePropsHidden()
	{
		InMap(Team.Prop, "Bob");
		GameObject[] props = ScenePropsList.instance.props;
		// Each entry is a flag for the prop at that index: 1 hides it, 0 shows it. Props beyond
		// the array keep their state, so after [0, 1] the last prop stays hidden.
		PhotonServer.RpcFrom(PhotonNetwork.player, RoundSystem.instance.photonView, "OnSetProps", new[] { 1, 0, 0, 1 });
		Assert.Equal(new[] { false, true, true, false }, props.Select(p => p.activeSelf));
		PhotonServer.RpcFrom(PhotonNetwork.player, RoundSystem.instance.photonView, "OnSetProps", new[] { 0, 1 });
		Assert.Equal(new[] { true, false, true, false }, props.Select(p => p.activeSelf));
	}

	[Fact]
	public void Scoreboard()
	{
		PhotonPlayer[] others = InMap(Team.Prop, "Bob", "Ann").Select(c => c.photonView.owner).ToArray();
		StatisticsPlayersPanel panel = GameObject.Find("Statistics").GetComponent<StatisticsPlayersPanel>();
		// One other player gets 2 deaths. The other's team is set to None, which leaves two rows
		// in the team lists.
		others[0].SetCustomProperties(new Hashtable { { "deaths", 2 } });
		others[1].SetCustomProperties(new Hashtable { { "team", Team.None } });
		input.Do("key Stats");
		Assert.True(panel.root.activeSelf);
		// The player count includes this client, giving 3 of the room's 10.
		Assert.Equal(new[] { "Arena", "Players: 3/10", "Round: 1" }, new[] { panel.serverName.text, panel.players.text, panel.round.text });
		StatisticsPlayerInfo[] rows = panel.hunterLabel.GetComponentsInChildren<StatisticsPlayerInfo>().Concat(panel.propsLabel.GetComponentsInChildren<StatisticsPlayerInfo>()).ToArray();
		Assert.Equal(2, rows.Length);
		Assert.Contains(rows, r => r.playerName.text == "Bob" && r.deaths.text == "2");
		// The first row sits 20 below its list's label.
		Assert.Equal(-20, rows[0].transform.localPosition.y);
		// Refreshed every two seconds on the same rows, with the loopback's latency.
		PhotonServer.latency = 45;
		Host.Run(2.1f);
		// After the two-second refresh, the ping column shows the loopback latency for this
		// client's row.
		Assert.Equal("45", rows.First(r => r.playerName.text == PhotonNetwork.player.name).ping.text);
		Assert.Equal(3, panel.GetComponentsInChildren<StatisticsPlayerInfo>(true).Length);
		input.Do("key CloseStats");
		Assert.False(panel.root.activeSelf);
	}

	[Fact]
	public void CoinsForPlaying()
	{
		InMap(Team.Prop, "Bob");
		// No coins at 605 s and 5 by 615 s: the reward falls between the two.
		Host.Run(605);
		Assert.Equal(0, ObscuredPrefs.GetInt("Coins"));
		Host.Run(10);
		Assert.Equal(5, ObscuredPrefs.GetInt("Coins"));
		Assert.Contains("You got 5 coins for playing", Lines());
	}

	[Fact]
	public void RoundOthersCounts()
	{
		PhotonPlayer bob = InMap(Team.Prop, "Bob")[0].photonView.owner;
		// Signing in lets the counters reach PlayGameServices.
		PlayGameServices.signedIn = true;
		Assert.Null(PhotonNetwork.player.customProperties["ping"]);
		input.Do("key Jump");
		input.Do("key Jump");
		Host.Run(2);
		// About two seconds in, the ping property holds the loopback latency, 0 by default.
		Assert.Equal(0, PhotonNetwork.player.customProperties["ping"]);
		Host.Run(58);
		// The two jumps are reported as 2 steps at the 60 s mark; the next 60 s bring no jumps and
		// add nothing.
		Assert.Equal(2, PlayGameServices.achievementSteps["ACHIEVEMENT_JUMPER_ID"]);
		Host.Run(60);
		Assert.Equal(2, PlayGameServices.achievementSteps["ACHIEVEMENT_JUMPER_ID"]);
		// A kill RPC from another player raises the saved kills, the leaderboard score and the
		// kills achievement by one each.
		PhotonServer.RpcFrom(bob, RoundSystem.instance.photonView, "PhotonUpdateKills");
		Assert.Equal(1, ObscuredPrefs.GetInt("Kills"));
		Assert.Equal(1, PlayGameServices.scores["LEADERBOARD_KILLS_ID"]);
		Assert.Equal(1, PlayGameServices.achievementSteps["ACHIEVEMENT_KILLS_ID"]);
	}

	[Fact]
	public void PlayerNameUnderCrosshair()
	{
		ControllerSystem bob = InMap(Team.Hunter, "Bob")[0];
		UILabel label = NGUIRoundSystem.instance.playerNameLabel;
		label.text = "x";
		Host.Run(0.2f);
		// Hunters see no names on props.
		Assert.Equal("", label.text);
		// The other player switches to a hunter at (0, 1, 0), in front of this client's view.
		PhotonServer.RpcFrom(bob.photonView.owner, bob.photonView, "SetActiveHunterPhoton", true, new Vector3(0, 1, 0));
		Host.Run(0.2f);
		// The name must stay for ten consecutive frames, not flicker for just one.
		for (int i = 0; i < 10; i++, Host.Step())
			Assert.Equal("Bob", label.text);
		// Turning 90 degrees away takes the player out of the crosshair and clears the name.
		ControllerSystem.instance.hunter.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
		Host.Run(0.2f);
		Assert.Equal("", label.text);
	}

	[Fact]
	public void SpectateAfterDeath()
	{
		InMap(Team.Prop, "Bob", "Ann");
		ControllerSystem me = ControllerSystem.instance;
		SpectateCamera cam = me.spectateCameraController;
		// Killing this client's own prop switches on the spectate camera, which starts at (0, 1,
		// 10).
		me.propController.SendDamageTrigger();
		Assert.True(me.spectateCamera.activeSelf);
		Assert.Equal("(0.0, 1.0, 10.0)", cam.transform.position.ToString());
		Input.SetAxis("Mouse X", 1);
		Input.SetAxis("Mouse Y", 30);
		// Mouse input is ignored and the spectate controls stay hidden for about two seconds:
		// still off at 1.9 s, on by 2.1 s.
		Host.Run(1.9f);
		Assert.False(NGUIRoundSystem.instance.spectateCameraController.activeSelf);
		Assert.Equal(Vector2.zero, cam.rotation);
		Host.Run(0.2f);
		Assert.True(NGUIRoundSystem.instance.spectateCameraController.activeSelf);
		// Sensitivity 3 by default, times three; pitch stops at 90.
		float x = cam.rotation.x;
		Host.Step();
		Assert.Equal(x + 9, cam.rotation.x, 3);
		Assert.Equal(90, cam.rotation.y);
	}

	[Fact]
	public void StatusLines()
	{
		InMap(Team.None);
		StatusGUISystem status = StatusGUISystem.instance;
		// Lines are sent to everyone by RPC. A non-null key appends its localized text, so "B "
		// plus PropsWin reads "B Props win!".
		RoundSystem.instance.OnSendStatusLine("A", true, null);
		RoundSystem.instance.OnSendStatusLine("B ", false, "PropsWin");
		Assert.Contains("PhotonStatusLine->All", PhotonServer.rpcLog);
		Host.Run(0.6f);
		// The newest on top.
		Assert.Equal(new[] { "A", "B Props win!" }, status.labels.Select(t => t.GetComponent<UILabel>().text));
		// The newest line sits at 0 and the older one 20 below it.
		Assert.Equal(new[] { -20f, 0f }, status.labels.Select(t => t.localPosition.y));
		Host.Run(4.7f);
		// By about 5.3 s both lines have expired and their objects are back in the pool; the next
		// line takes one of them.
		Assert.Empty(status.labels);
		Assert.Equal(2, status.pool.Count);
		RoundSystem.instance.OnSendStatusLine("C", true, null);
		Assert.Single(status.pool);
	}
}
