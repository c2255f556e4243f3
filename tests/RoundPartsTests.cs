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
	public void PropMovesAndResets()
	{
		InMap(Team.Prop, "Bob");
		PropController pc = ControllerSystem.instance.propController;
		PropGrounded g = ControllerSystem.instance.prop.GetComponent<PropGrounded>();
		Transform shape = pc.selectProp.transform;
		Input.SetAxis("Horizontal", 1);
		Host.Run(1);
		Input.SetAxis("Horizontal", 0);
		Host.Step();
		Assert.InRange(shape.position.x, 4.8f, 5.2f);
		input.Do("key Jump");
		Assert.Equal(1, shape.position.y);
		// Grounded while any contact lasts; the count never goes below zero.
		Host.Send(g, "OnCollisionEnter", new Collision());
		Host.Send(g, "OnCollisionEnter", new Collision());
		Host.Send(g, "OnCollisionExit", new Collision());
		input.Do("key Jump");
		Assert.Equal(3, shape.position.y);
		Host.Send(g, "OnCollisionExit", new Collision());
		Host.Send(g, "OnCollisionExit", new Collision());
		Assert.False(pc.controllerSettings.grounded);
		Host.Send(g, "OnCollisionEnter", new Collision());
		Assert.True(pc.controllerSettings.grounded);
		input.Do("key Rotate");
		Assert.True(shape.rotation == Quaternion.AngleAxis(45, Vector3.up));
		pc.selectProp.defaultRotation = new Vector3(0, 90, 0);
		input.Do("key StandartPosition");
		Assert.True(shape.rotation == Quaternion.AngleAxis(90, Vector3.up));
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
		Assert.Equal("(3.0, 1.0, 2.0)", GameObject.Find("SoundObject PropLaughter").transform.position.ToString());
		input.Do("key PropLaughter");
		Assert.Single(PhotonServer.rpcLog, "PhotonLaughter->All");
		Host.Run(2);
		input.Do("key PropLaughter");
		Assert.Equal(2, PhotonServer.rpcLog.Count(l => l == "PhotonLaughter->All"));
	}

	[Fact]
	public void TriggersOnHunter()
	{
		ControllerSystem bob = InMap(Team.Hunter, "Bob")[0];
		ControllerSystem me = ControllerSystem.instance;
		Component spawn = GameObject.Find("SpawnZone").GetComponent<SpawnTrigger>(), dead = GameObject.Find("DeadZone").GetComponent<DeadTrigger>();
		Collider shape = bob.propController.selectProp.GetComponent<Collider>();
		shape.transform.position = Vector3.zero;
		me.hunter.transform.position = Vector3.zero;
		// Another player's prop is left to its own client.
		Host.Send(spawn, "OnTriggerEnter", shape);
		Host.Send(dead, "OnTriggerEnter", shape);
		Assert.Equal(Vector3.zero, shape.transform.position);
		Assert.Equal(Team.Prop, bob.photonView.owner.customProperties["team"]);
		Host.Send(spawn, "OnTriggerEnter", me.hunter.GetComponent<Collider>());
		Assert.Equal("(0.0, 1.0, -10.0)", me.hunter.transform.position.ToString());
		Host.Send(dead, "OnTriggerEnter", me.hunter.GetComponent<Collider>());
		Assert.Equal(Team.None, PhotonNetwork.player.customProperties["team"]);
		Assert.Equal(1, PhotonNetwork.player.customProperties["deaths"]);
		Assert.Equal(new[] { "Props win!" }, Lines());
	}

	[Fact]
	public void TriggersOnProp()
	{
		InMap(Team.Prop, "Bob");
		Collider shape = ControllerSystem.instance.propController.selectProp.GetComponent<Collider>();
		shape.transform.position = Vector3.zero;
		Host.Send(GameObject.Find("SpawnZone").GetComponent<SpawnTrigger>(), "OnTriggerEnter", shape);
		Assert.Equal("(0.0, 1.0, 10.0)", shape.transform.position.ToString());
		Host.Send(GameObject.Find("DeadZone").GetComponent<DeadTrigger>(), "OnTriggerEnter", shape);
		Assert.Equal("0", NGUIRoundSystem.instance.healthLabel.text);
		Assert.Equal(Team.None, PhotonNetwork.player.customProperties["team"]);
		// No killer, no kill credit.
		Assert.DoesNotContain(PhotonServer.rpcLog, l => l.StartsWith("PhotonUpdateKills"));
	}

	[Fact]
	public void ScenePropsHidden()
	{
		InMap(Team.Prop, "Bob");
		GameObject[] props = ScenePropsList.instance.props;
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
		others[0].SetCustomProperties(new Hashtable { { "deaths", 2 } });
		others[1].SetCustomProperties(new Hashtable { { "team", Team.None } });
		input.Do("key Stats");
		Assert.True(panel.root.activeSelf);
		Assert.Equal(new[] { "Arena", "Players: 3/10", "Round: 1" }, new[] { panel.serverName.text, panel.players.text, panel.round.text });
		StatisticsPlayerInfo[] rows = panel.hunterLabel.GetComponentsInChildren<StatisticsPlayerInfo>().Concat(panel.propsLabel.GetComponentsInChildren<StatisticsPlayerInfo>()).ToArray();
		Assert.Equal(2, rows.Length);
		Assert.Contains(rows, r => r.playerName.text == "Bob" && r.deaths.text == "2");
		Assert.Equal(-20, rows[0].transform.localPosition.y);
		// Refreshed every two seconds on the same rows, with the loopback's latency.
		PhotonServer.latency = 45;
		Host.Run(2.1f);
		Assert.Equal("45", rows.First(r => r.playerName.text == PhotonNetwork.player.name).ping.text);
		Assert.Equal(3, panel.GetComponentsInChildren<StatisticsPlayerInfo>(true).Length);
		input.Do("key CloseStats");
		Assert.False(panel.root.activeSelf);
	}

	[Fact]
	public void CoinsForPlaying()
	{
		InMap(Team.Prop, "Bob");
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
		PlayGameServices.signedIn = true;
		Assert.Null(PhotonNetwork.player.customProperties["ping"]);
		input.Do("key Jump");
		input.Do("key Jump");
		Host.Run(2);
		Assert.Equal(0, PhotonNetwork.player.customProperties["ping"]);
		Host.Run(58);
		Assert.Equal(2, PlayGameServices.achievementSteps["ACHIEVEMENT_JUMPER_ID"]);
		Host.Run(60);
		Assert.Equal(2, PlayGameServices.achievementSteps["ACHIEVEMENT_JUMPER_ID"]);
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
		PhotonServer.RpcFrom(bob.photonView.owner, bob.photonView, "SetActiveHunterPhoton", true, new Vector3(0, 1, 0));
		Host.Run(0.2f);
		for (int i = 0; i < 10; i++, Host.Step())
			Assert.Equal("Bob", label.text);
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
		me.propController.SendDamageTrigger();
		Assert.True(me.spectateCamera.activeSelf);
		Assert.Equal("(0.0, 1.0, 10.0)", cam.transform.position.ToString());
		Input.SetAxis("Mouse X", 1);
		Input.SetAxis("Mouse Y", 30);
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
		RoundSystem.instance.OnSendStatusLine("A", true, null);
		RoundSystem.instance.OnSendStatusLine("B ", false, "PropsWin");
		Assert.Contains("PhotonStatusLine->All", PhotonServer.rpcLog);
		Host.Run(0.6f);
		// The newest on top.
		Assert.Equal(new[] { "A", "B Props win!" }, status.labels.Select(t => t.GetComponent<UILabel>().text));
		Assert.Equal(new[] { -20f, 0f }, status.labels.Select(t => t.localPosition.y));
		Host.Run(4.7f);
		Assert.Empty(status.labels);
		Assert.Equal(2, status.pool.Count);
		RoundSystem.instance.OnSendStatusLine("C", true, null);
		Assert.Single(status.pool);
	}

	[Fact]
	public void RemoteCopiesKinematic()
	{
		ControllerSystem bob = InMap(Team.Prop, "Bob")[0];
		Assert.True(bob.GetComponent<Rigidbody>().isKinematic);
		Assert.False(ControllerSystem.instance.GetComponent<Rigidbody>().isKinematic);
	}
}
