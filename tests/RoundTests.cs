/*
 * Drives a hosted match through whole rounds: each test puts this player in map Forest as master,
 * with remote copies of named others, then steps the simulated host clock and checks room
 * properties, UI labels, controllers and the log of RPCs sent. Most tests call InMap first, since
 * it registers the game, creates room Arena and fixes this player's team. Timings follow one
 * schedule seen in the asserts: about 14.5 s of hunter wait after startTime, a 4:00 clock, then
 * about 5 s of stopped round before counterRound rises. rpcLog and rpcArgs are parallel lists, so
 * an index into one reads the other.
 */
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;
using Team = RoundSystem.Team;

public class RoundTests : GameTest
{
	// In "Forest" as the master of room Arena with remote copies of the others, which take their
	// team's part as their clients would; with others the round is on and this player is on team me.
	internal static ControllerSystem[] InMap(Team me, params string[] others)
	{
		// Registration and the menu load must come before the session's clicks, which connect,
		// create room Arena and pick Forest.
		Game.Register();
		Application.LoadLevel("Menu");
		Host.Run(0.5f);
		Session s = new Session(TextWriter.Null);
		foreach (string line in new[] { "click ConnectButton", "click CreateServerButton", "type RoomNameInput Arena", "click Map: Forest" })
			s.Do(line);
		// Players join only once the room exists, and one Step lets the master hand them teams
		// before the swap below reads them.
		foreach (string n in others)
			PhotonServer.AddPlayer(n);
		Host.Step();
		// Looks for another player already on the wanted team; if one is found and this player is
		// elsewhere, the two trade teams.
		PhotonPlayer swap = PhotonNetwork.otherPlayers.FirstOrDefault(p => Equals(p.customProperties["team"], me));
		if (swap != null && !Equals(PhotonNetwork.player.customProperties["team"], me))
		{
			swap.SetCustomProperties(new Hashtable { { "team", PhotonNetwork.player.customProperties["team"] } });
			PhotonNetwork.player.SetCustomProperties(new Hashtable { { "team", me } });
			// The round began with the old teams, so the master's PhotonStartRound is replayed to
			// restart it with the swap, for example when me is Hunter and the one other player was
			// given Hunter.
			PhotonServer.RpcFrom(PhotonNetwork.player, RoundSystem.instance.photonView, "PhotonStartRound");
		}
		// 0.2 s lets the start reach every copy before they are looked up.
		Host.Run(0.2f);
		// Copies are found by player name, so the array follows the order of others.
		return others.Select(n => GameObject.Find(n).GetComponent<ControllerSystem>()).ToArray();
	}

	internal static string[] Lines() => StatusGUISystem.instance.labels.Select(t => t.GetComponent<UILabel>().text).ToArray();
	/// <summary>
	/// Tests subtract this from Time.time, so both clocks run together in this host.
	/// </summary>
	static float Start() => (float)PhotonNetwork.room.customProperties["startTime"];

	[Fact]
	public void RoundStarts()
	{
		InMap(Team.Prop, "Bob", "Ann", "Cid", "Dan", "Eve");
		// A third of the players hunt.
		Assert.Equal(2, PhotonNetwork.playerList.Count(p => Equals(p.customProperties["team"], Team.Hunter)));
		// Six players: 6 / 3 = 2 hunters, leaving 4 props, this player among them.
		Assert.Equal(4, PhotonNetwork.playerList.Count(p => Equals(p.customProperties["team"], Team.Prop)));
		Assert.Equal(1, PhotonNetwork.room.customProperties["counterRound"]);
		Assert.InRange(Time.time - Start(), 0, 0.3f);
		NGUIRoundSystem ui = NGUIRoundSystem.instance;
		Assert.Equal("Prop", ui.teamLabel.text);
		Assert.False(ui.waitSprite.activeSelf);
		// The clock first counts down the hunters' wait, 0:14, not the 4:00 of the round.
		Assert.Equal("0:14", ui.timeLabel.text);
		Assert.Equal("100", ui.healthLabel.text);
		Assert.True(ui.propController.activeSelf);
		ControllerSystem me = ControllerSystem.instance;
		Assert.Equal(ControllerSystem.ActiveControllerEnum.Prop, me.activeController);
		// Props spawn at z = 10 and hunters at z = -10, as HuntersWaitForAttack shows.
		Assert.Equal("(0.0, 1.0, 10.0)", me.prop.transform.position.ToString());
		Assert.NotNull(me.propController.selectProp);
		// This player's prop choice goes to the others, and the props are announced to all.
		Assert.Contains("PhotonSetProp->Others", PhotonServer.rpcLog);
		Assert.Contains("OnSetProps->All", PhotonServer.rpcLog);
	}

	[Fact]
	public void HuntersWaitForAttack()
	{
		// Set before InMap, because the skin is checked right after spawning.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("SelectSkin", 6);
		InMap(Team.Hunter, "Bob");
		NGUIRoundSystem ui = NGUIRoundSystem.instance;
		GameObject hunter = ControllerSystem.instance.hunter;
		Assert.Equal("Hunter", ui.teamLabel.text);
		// The hands wear the skin chosen in the shop (skin 6 has the hands of skin 2).
		Assert.Equal("Hands2", GameObject.Find("Hands").GetComponent<Renderer>().material.name);
		Assert.True(ui.waitSprite.activeSelf);
		Assert.True(ui.hunterController.activeSelf);
		Assert.Equal("(0.0, 1.0, -10.0)", hunter.transform.position.ToString());
		// Forward input and a shot during the wait must neither move the hunter nor reach Bob.
		Input.SetAxis("Vertical", 1);
		new Session(TextWriter.Null).Do("key Fire");
		Host.Run(1);
		Assert.Equal("(0.0, 1.0, -10.0)", hunter.transform.position.ToString());
		Assert.DoesNotContain("PhotonDamage->Bob", PhotonServer.rpcLog);
		// Runs to 14.45 s after startTime, just before the wait ends; 0.1 s more crosses it, so
		// the wait lasts between 14.45 and 14.55 s.
		Host.Run(Start() + 14.45f - Time.time);
		Assert.True(ui.waitSprite.activeSelf);
		Host.Run(0.1f);
		Assert.False(ui.waitSprite.activeSelf);
		Assert.True(hunter.transform.position.z > -10);
		// Once the wait is over, the clock shows the full round time.
		Assert.Equal("4:00", ui.timeLabel.text);
	}

	[Fact]
	public void ClockRunsOut()
	{
		ControllerSystem bob = InMap(Team.Prop, "Bob")[0];
		// 254.4 is about 14.5 s of wait plus 240 s of round, less 0.1 s; another 0.2 s passes the
		// end.
		Host.Run(Start() + 254.4f - Time.time);
		Assert.Equal(RoundSystem.RoundState.PlayRound, RoundSystem.instance.roundState);
		Host.Run(0.2f);
		Assert.Equal(RoundSystem.RoundState.StopRound, RoundSystem.instance.roundState);
		// Bob is the only hunter and no prop died, so the props win when the clock runs out.
		Assert.Equal(new[] { "Props win!" }, Lines());
		Assert.False(ControllerSystem.instance.prop.activeSelf);
		Assert.False(NGUIRoundSystem.instance.propController.activeSelf);
		// The stop lasts about 5 s: 5.0 s after the end counterRound is still 1, and 0.3 s later
		// the next round has begun.
		Host.Run(4.8f);
		Assert.Equal(1, PhotonNetwork.room.customProperties["counterRound"]);
		Host.Run(0.3f);
		Assert.Equal(2, PhotonNetwork.room.customProperties["counterRound"]);
		Assert.Equal(RoundSystem.RoundState.PlayRound, RoundSystem.instance.roundState);
		Assert.InRange(Time.time - Start(), 0, 0.3f);
		// A team left empty ends the round; alone, no next round.
		PhotonServer.RemovePlayer(bob.photonView.owner);
		Host.Step();
		Assert.Equal(RoundSystem.RoundState.StopRound, RoundSystem.instance.roundState);
		// 10 s is well past the 5 s restart delay, yet counterRound stays 2.
		Host.Run(10);
		Assert.Equal(2, PhotonNetwork.room.customProperties["counterRound"]);
	}

	[Fact]
	public void ShotHitsAndKills()
	{
		ControllerSystem bob = InMap(Team.Hunter, "Bob")[0];
		PhotonPlayer owner = bob.photonView.owner;
		// 15 s passes the hunters' wait, so the shot counts.
		Host.Run(15);
		Transform hunter = ControllerSystem.instance.hunter.transform, shape = bob.propController.selectProp.transform;
		Session s = new Session(TextWriter.Null);
		s.Do("key Fire");
		// The damage is drawn from the range of the prop's shape, with the shooter's ID.
		object[] hit = PhotonServer.rpcArgs[PhotonServer.rpcLog.IndexOf("PhotonDamage->Bob")];
		Vector2 range = PropSelectArraySystem.instance.propArray[PropSelectArraySystem.instance.GetProp(shape.name)].damage;
		Assert.InRange((float)hit[0], range.x, range.y);
		Assert.Equal(PhotonNetwork.player.ID, hit[1]);
		// The hit marker shows at once and fades to 0 within 1.1 s.
		Assert.InRange(NGUIRoundSystem.instance.hitSprite.alpha, 0.9f, 1);
		Host.Run(1.1f);
		Assert.Equal(0, NGUIRoundSystem.instance.hitSprite.alpha);
		// Out of range, off the ray, or behind a scene prop: no hit.
		PhotonServer.rpcLog.Clear();
		PhotonServer.rpcArgs.Clear();
		ScenePropsList.instance.props[2].SetActive(true);
		// Too far away, at z = 45.
		shape.position = new Vector3(0, 1, 45);
		s.Do("key Fire");
		// Beside the line of fire, at x = 2.
		shape.position = new Vector3(2, 0, 10);
		s.Do("key Fire");
		// With hunter and shape both at x = 2 they line up again, so the scene prop switched on
		// above is what blocks this shot.
		hunter.position = new Vector3(2, 0, -10);
		s.Do("key Fire");
		Assert.DoesNotContain("PhotonDamage->Bob", PhotonServer.rpcLog);
		// Bob's client takes the shots until his prop has no health: the kill is this hunter's, no prop is left.
		hunter.position = new Vector3(0, 1, -10);
		shape.position = new Vector3(0, 1, 10);
		// shots starts at 1 for the first hit above and counts each later shot, stopping when the
		// round ends or at 20.
		int shots = 1;
		for (; shots < 20 && RoundSystem.instance.roundState == RoundSystem.RoundState.PlayRound; shots++)
			s.Do("key Fire");
		// From 100 health: for example, a damage range of 20 to 25 allows 4 to 5 shots.
		Assert.InRange(shots, 100 / range.y, 100 / range.x);
		Assert.Equal(new[] { "Hunters win!" }, Lines());
		// The kill goes to this hunter's saved Kills, and Bob's owner gains a death.
		Assert.Equal(1, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("Kills"));
		Assert.Equal(1, owner.customProperties["deaths"]);
		// Now that the round is over, both the prop and the hunter are switched off.
		Assert.False(bob.prop.activeSelf || hunter.gameObject.activeSelf);
	}

	[Fact]
	public void PropKilled()
	{
		InMap(Team.Prop, "Bob", "Ann");
		// With three players exactly one hunts, either Bob or Ann.
		PhotonPlayer hunter = PhotonNetwork.otherPlayers.Single(p => Equals(p.customProperties["team"], Team.Hunter));
		PhotonView view = ControllerSystem.instance.photonView;
		// Damage is sent as if from the hunter's client, with the hunter's ID as the killer.
		PhotonServer.RpcFrom(hunter, view, "PhotonDamage", 30f, hunter.ID);
		// 100 - 30 = 70.
		Assert.Equal("70", NGUIRoundSystem.instance.healthLabel.text);
		// 70 - 80 falls below zero; the label stops at 0, and the third hit, after death, adds no
		// second kill.
		PhotonServer.RpcFrom(hunter, view, "PhotonDamage", 80f, hunter.ID);
		PhotonServer.RpcFrom(hunter, view, "PhotonDamage", 80f, hunter.ID);
		Assert.Equal("0", NGUIRoundSystem.instance.healthLabel.text);
		Assert.Single(PhotonServer.rpcLog, "PhotonUpdateKills->" + hunter.name);
		Assert.Equal(1, PhotonNetwork.player.customProperties["deaths"]);
		// A dead prop leaves its team and watches through the spectate camera.
		Assert.Equal(Team.None, PhotonNetwork.player.customProperties["team"]);
		Assert.False(ControllerSystem.instance.prop.activeSelf);
		Assert.True(ControllerSystem.instance.spectateCamera.activeSelf);
		// Another prop is left: the round goes on.
		Assert.Contains("CheckTeams->MasterClient", PhotonServer.rpcLog);
		Assert.Equal(RoundSystem.RoundState.PlayRound, RoundSystem.instance.roundState);
	}

	[Fact]
	public void LateJoinerBroughtUpToDate()
	{
		InMap(Team.Prop, "Bob");
		// When the round starts, no settings message goes to players already in the room.
		Assert.DoesNotContain("OnStartSetSettings->Bob", PhotonServer.rpcLog);
		PhotonPlayer cid = PhotonServer.AddPlayer("Cid");
		Host.Step();
		// A player who joins later gets exactly one, addressed to him.
		Assert.Single(PhotonServer.rpcLog, "OnStartSetSettings->Cid");
		// What Cid's own state message does to his copy here.
		ControllerSystem c = GameObject.Find("Cid").GetComponent<ControllerSystem>();
		// Shared position and rotation fields; the first argument picks the controller, "0" for
		// prop and "1" for hunter, as the asserts below show.
		string pose = "\"posX\":3,\"posY\":1,\"posZ\":4,\"rotX\":0,\"rotY\":0,\"rotZ\":0,\"rotW\":1,";
		PhotonServer.RpcFrom(cid, c.photonView, "OnStartSetSettings", "0", "{" + pose + "\"name\":\"Bench\",\"defRotX\":0,\"defRotY\":90,\"defRotZ\":0}");
		Host.Run(1);
		Assert.Equal(ControllerSystem.ActiveControllerEnum.Prop, c.activeController);
		Assert.Equal("Bench", c.propController.selectProp.name);
		Assert.Equal("(0.0, 90.0, 0.0)", c.propController.selectProp.defaultRotation.ToString());
		Assert.Equal("(3.0, 1.0, 4.0)", c.propController.selectProp.transform.position.ToString());
		// Each client lists every player's controller once by itself, sending the others none.
		Assert.Equal(new[] { "Bob", "Cid", ControllerSystem.instance.name }, ControllersList.instance.controllers.Select(x => x.name).OrderBy(n => n));
		Assert.DoesNotContain("PhotonAddController->All", PhotonServer.rpcLog);
		PhotonServer.RpcFrom(cid, c.photonView, "OnStartSetSettings", "1", "{" + pose + "\"skin\":2}");
		Host.Run(1);
		Assert.Equal(ControllerSystem.ActiveControllerEnum.Hunter, c.activeController);
		Assert.Equal("(3.0, 1.0, 4.0)", c.hunter.transform.position.ToString());
		Assert.Equal("Skin2", c.hunterController.model.material.name);
		// Switched off and on again for a later round, the copy stays where it is put.
		PhotonServer.RpcFrom(cid, c.photonView, "DeactiveAllPhoton");
		Host.Step();
		PhotonServer.RpcFrom(cid, c.photonView, "SetActivePropPhoton", true, Vector3.zero);
		PhotonServer.RpcFrom(cid, c.photonView, "PhotonSetProp", "Crate");
		PhotonServer.RpcFrom(cid, c.photonView, "SetActiveHunterPhoton", true, Vector3.zero);
		Host.Run(1);
		// The positions sent with activation win over the pose (3, 1, 4) from the settings
		// message.
		Assert.Equal(Vector3.zero, c.propController.selectProp.transform.position);
		Assert.Equal(Vector3.zero, c.hunter.transform.position);
	}

	[Fact]
	public void JoinerWatchesRoundOn()
	{
		Game.Register();
		Application.LoadLevel("mMenu");
		Host.Run(0.5f);
		RoomInfo room = PhotonServer.AddRoom("Arena", "Forest", 10, Game.MapProperties("Forest"), 2);
		AssetBundleSystem.OnSetBundle(AssetBundle.CreateFromMemoryImmediate(System.Text.Encoding.UTF8.GetBytes("Forest")));
		mPhotonSettings.instance.OnJoinRoom(room);
		// A round is on in the room this player joins.
		PhotonNetwork.room.SetCustomProperties(new Hashtable { { "startTime", (float)PhotonNetwork.time - 5 } });
		foreach (PhotonPlayer p in PhotonNetwork.otherPlayers)
			p.SetCustomProperties(new Hashtable { { "team", Team.Prop } });
		Host.Run(0.5f);
		Assert.Equal("Forest", Application.loadedLevelName);
		// Joining in the middle of a round, this player can only spectate.
		Assert.Equal(ControllerSystem.ActiveControllerEnum.SpectateCamera, ControllerSystem.instance.activeController);
		Assert.True(ControllerSystem.instance.spectateCamera.activeSelf);
		Assert.Equal("0:09", NGUIRoundSystem.instance.timeLabel.text);
		Assert.True(NGUIRoundSystem.instance.timeLabel.gameObject.activeSelf);
	}

	[Fact]
	public void KickVote()
	{
		ControllerSystem[] copies = InMap(Team.Prop, "Bob", "Ann", "Cid");
		PhotonPlayer bob = copies[0].photonView.owner, ann = copies[1].photonView.owner, cid = copies[2].photonView.owner;
		Session s = new Session(TextWriter.Null);
		s.Do("click KickButton");
		KickGUISystem gui = GameObject.Find("Kick").GetComponent<KickGUISystem>();
		// The rows list the other players in the order they joined.
		Assert.Equal(new[] { "Bob", "Ann", "Cid" }, gui.labels.Select(l => l.GetComponent<UILabel>().text));
		// A vote from a player who has since left no longer counts.
		PhotonServer.RpcFrom(cid, KickSystem.instance.photonView, "PhotonKickVote", cid.ID, bob.ID);
		PhotonServer.RemovePlayer(cid);
		s.Do("click " + bob.ID);
		Assert.Contains("PhotonKickVote->MasterClient", PhotonServer.rpcLog);
		// Only this player's vote against Bob counts now: one of Bob's two others is not more than
		// half, so all three stay.
		Assert.Equal(3, PhotonNetwork.playerList.Length);
		// Once a round: the second pick only shows a toast.
		s.Do("click " + ann.ID);
		Assert.Single(PhotonServer.rpcLog, "PhotonKickVote->MasterClient");
		Assert.Equal("You can vote to kick again next round", EtceteraAndroid.lastToast);
		// More than half of the others.
		PhotonServer.RpcFrom(ann, KickSystem.instance.photonView, "PhotonKickVote", ann.ID, bob.ID);
		Assert.Equal(new[] { PhotonNetwork.player.name, "Ann" }, PhotonNetwork.playerList.Select(p => p.name));
		Assert.Contains("Bob was kicked", Lines());
		Host.Step();
		// After one step, Unity's == reports the destroyed copy as null.
		Assert.True(copies[0] == null);
		// Reopened, the list shows only those still here.
		s.Do("click KickClose");
		s.Do("click KickButton");
		Assert.Equal(new[] { "Ann" }, gui.GetComponentsInChildren<KickRowButton>().Select(r => r.GetComponent<UILabel>().text));
		// A vote against the master kicks nobody and says nothing.
		PhotonServer.RpcFrom(ann, KickSystem.instance.photonView, "PhotonKickVote", ann.ID, PhotonNetwork.player.ID);
		// The only kick message is Bob's.
		Assert.Single(Lines(), l => l.EndsWith("was kicked"));
		// Next round: a pick of a player who left rebuilds the list.
		RoundSystem.instance.PropWin();
		Host.Run(5.1f);
		// Bob has left, so this pick sends nothing and rebuilds the rows.
		gui.OnSelectKick(bob.ID.ToString());
		Assert.Equal(new[] { "Ann" }, gui.labels.Select(l => l.GetComponent<UILabel>().text));
		gui.OnSelectKick(ann.ID.ToString());
		// Ann's pick is the second vote sent in all.
		Assert.Equal(2, PhotonServer.rpcLog.Count(l => l == "PhotonKickVote->MasterClient"));
	}

	[Fact]
	public void ExitToMenu()
	{
		InMap(Team.Prop, "Bob");
		// The button's click handler is reached through SendMessage, and one step finishes leaving
		// the room.
		GameObject.Find("ExitButton").SendMessage("OnClick");
		Host.Step();
		Assert.False(PhotonNetwork.inRoom);
		Assert.Equal("mMenu", Application.loadedLevelName);
	}

	[Fact]
	public void SpeedHackExits()
	{
		InMap(Team.Prop, "Bob");
		Host.Run(2);
		Assert.Equal("Forest", Application.loadedLevelName);
		// From here the host clock runs at rate 2, and within 3 s the game leaves the room for the
		// menu.
		Host.clockRate = 2;
		Host.Run(3);
		Assert.Equal("mMenu", Application.loadedLevelName);
		Assert.False(PhotonNetwork.inRoom);
		Assert.Equal("Speed Hack", GameObject.Find("SimpleLabel").GetComponent<UILabel>().text);
	}
}
