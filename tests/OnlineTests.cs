using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using Zensatra.Ad;
using static Play;

// Online, ads and live video, run as example/ starts the game (Scene.Build) against the server stand-in.
public class OnlineTests
{
	// the passphrase lobby refuses a search without a passphrase, then keeps the one typed
	[Fact]
	public void PassphraseLobbyRefusesEmptyAndKeepsTyped()
	{
		Boot(() =>
		{
			Title();
			Lobby(3, ascPre.LOBBY_MAIN);
			Key(3);
			Run(() => ascPre.dipaAct > 0);
			Assert.Equal(ascPre.DIALOG_TIME, ascPre.AW_ACTNO[ascPre.dipaAct]);
			Assert.Equal(0, ascPre.matchMode);
			Settle(512);
			Passphrase();
			Assert.Equal("あいことば", ascPre.gsb.loadName(ascPre.recordData, 128, 24));
		});
	}

	// the friend lobby lists what the server keeps; approve, block, apply again (unblock) and cancel each update the row
	[Fact]
	public void FriendLobbyListsAndUpdatesFriends()
	{
		Boot(() =>
		{
			Title();
			Post("create/top", "userid", "500", "appid", "other", "name", "Other");
			Post("friend/apply", "userid", "500", "targetid", "" + ascPre.userID);
			Lobby(4, ascPre.TOMO_MAIN);
			Assert.Equal(new[] { 500 }, ascPre.friendID);
			Assert.Equal(2, ascPre.friendSts[0]);
			Row(16);
			Assert.Equal(3, ascPre.friendSts[0]);
			Row(17);
			Assert.Equal(new[] { 0, 1 }, new[] { ascPre.friendSts[0], ascPre.friendBlo[0] });
			Row(17);
			Assert.Equal(new[] { 1, 0 }, new[] { ascPre.friendSts[0], ascPre.friendBlo[0] });
			Row(16);
			Assert.Equal(0, ascPre.netFriend);
			// a search by ID finds the player with that ID, not the one last asked about
			Post("create/top", "userid", "501", "appid", "third", "name", "Third");
			Key(3);
			Run(() => Phase() == 2308);
			Key(16);
			Run(() => Phase() == 2324);
			Host.KeyboardText("501");
			Run(() => Phase() == 2308);
			Key(17);
			Run(() => Phase() == 2370 && ascPre.dipaAct > 0);
			Assert.Equal(501, ascPre.con_1ID);
		});
	}

	// a passphrase search pairs through the server stand-in; the host makes its Photon room with its
	// properties, and with no guest coming the room is left and the search ends in the timeout message
	[Fact]
	public void MatchmakingMakesRoomThenTimesOut()
	{
		Boot(() =>
		{
			Title();
			Lobby(3, ascPre.LOBBY_MAIN);
			Passphrase();
			Key(3);
			// the server's first answer: no one yet, asked again later
			Run(() => ascPre.AW_PHASE[ascPre.cobaAct] == 1026);
			Post("create/top", "userid", "500", "appid", "other", "name", "Other");
			Post("battle/matching", "userid", "500", "type", "4", "option", "0", "targetid", "0", "password", "あいことば");
			Run(() => PhotonNetwork.room != null && ascPre.pho.roomPhase > 0);
			Assert.Equal(11, ascPre.cobaMode);
			Assert.Equal(ascPre.userName, PhotonNetwork.room.customProperties["0"]);
			Assert.Equal("" + ascPre.userID, PhotonNetwork.room.customProperties["1"]);
			Run(() => Phase() == 480 && ascPre.dipaAct > 0, 4000);
			Assert.Equal(ascPre.DIALOG_TIME, ascPre.AW_ACTNO[ascPre.dipaAct]);
			Assert.Null(PhotonNetwork.room);
			Assert.NotEqual(512, ascPre.matchMode);
		});
	}

	// two games on one server stand-in: this one hosts, a second started as example/ with --server joins by the same
	// passphrase (its taps typed in as it prints where it is); a move each way crosses over, the host retreats, and
	// both come to the result; the match is kept for each of them
	[Fact]
	public void TwoGamesPlayOnlineMatchToResult()
	{
		string dir = Path.Combine(Path.GetTempPath(), "zensatra-guest-" + Guid.NewGuid().ToString("N"));
		Process g = null;
		List<string> lines = new List<string>();
		int from = 0;
		Func<string, int> at = t => { lock (lines) return lines.FindIndex(from, l => l.Contains(t)); };
		Action<string> wait = t => { Run(() => at(t) >= 0); from = at(t) + 1; };
		Func<string> last = () => { lock (lines) return lines.Count > 0 ? lines[lines.Count - 1] : ""; };
		Action<string> tell = c => g.StandardInput.WriteLine(c);
		Boot(() =>
		{
			pace = 33;
			try
			{
				g = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll") + " --frames 100000 --server "
					+ server.Url + " --data " + dir + " --tap 330 320 300 --tap 400 420 760 --tap 420 170 444 --tap 490 320 480")
					{ RedirectStandardInput = true, RedirectStandardOutput = true });
				g.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
				g.BeginOutputReadLine();
				Title();
				int lives = Lives();
				Lobby(3, ascPre.LOBBY_MAIN);
				Passphrase();
				wait("TITLE_MAIN) phase 1044");
				// the title's menu takes the tap once its keys stand still
				Run(() => { if (Host.FrameCount % 60 == 0) tell("tap 460 300"); return at("GAME_ESCAPE_S") >= 0; });
				wait("LOBBY_MAIN) phase 480");
				Run(() => { if (Host.FrameCount % 30 == 0) tell("tap 320 480"); return at("LOBBY_MAIN) phase 512") >= 0; });
				tell("tap 445 662");
				wait("phase 2052");
				tell("text あいことば");
				wait("LOBBY_MAIN) phase 512");
				// the one searching first hosts
				Key(3);
				Run(() => ascPre.AW_PHASE[ascPre.cobaAct] == 1026);
				tell("tap 555 658");
				Run(() => Phase() == 1872 && ascPre.cobaMode == 11);
				Key(1);
				wait("LOBBY_MAIN) phase 1872");
				tell("tap 320 57");
				Choose("対戦する");
				wait("phase 1884, dialog 1547 (DIALOG_SELECT) phase 1");
				tell("tap 170 334");
				// the match: each side's dialogs read; the guest's move typed in from its squares on its turn, the host's
				// tapped on its own, then the host's menu
				int since = 0;
				bool guest = false, host = false;
				string l = "";
				Run(() =>
				{
					// the stage's notice slides in: its key is tapped once it stands still
					if (l != last()) { l = last(); since = Host.FrameCount; }
					if (Host.FrameCount - since == 60 && l.Contains("phase 4113, dialog 1546 (DIALOG_TIME) phase 1")) tell("tap 320 480");
					if (Host.FrameCount - since == 60 && l.Contains("phase 4117, dialog 1547 (DIALOG_SELECT) phase 1")) tell("tap 350 350");
					if (ascPre.dipaAct > 0 && ascPre.AW_ACTNO[ascPre.dipaAct] == ascPre.DIALOG_TIME && Host.FrameCount % 20 == 0) Host.Tap(320, 480);
					if (Phase() == 4117 && ascPre.AW_COUNT1[ascPre.baseAct] == 0 && Has("確認")) Key(Find("確認"));
					if (Phase() != 4176 || ascPre.tutoAct > 0 || ascPre.dipaAct > 0) return false;
					if (ascPre.plSide == 2 && !guest && l.Contains("FIELD_MAIN) phase 4176") && Host.FrameCount % 60 == 0) tell("keys");
					int sq = at("  square");
					if (sq >= 0 && !guest)
					{
						tell("tap " + lines[sq].Substring(lines[sq].IndexOf("tap ") + 4));
						guest = true;
					}
					if (ascPre.plSide == 1 && !host)
					{
						host = true;
						Cell(Count(c => ascPre.checkBoard[c] > 256, true));
					}
					return ascPre.plSide == 1 && guest && host && ascPre.komaVolm[0] + ascPre.komaVolm[1] == 6;
				}, 6000, true);
				Key(0);
				Choose("退却");
				Choose("退却する");
				Run(() => Phase() == 14624);
				wait("FIELD_MAIN) phase 14624");
				Assert.True(ascPre.rescStar < 0);
				Assert.Equal(0, ascPre.komaVolm[0]);
				IDictionary users = (IDictionary)typeof(GameServer).GetField("users", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
				// the server's battle log for each: a loss for the host, a win for the guest
				Func<int, int, int[]> rel = (u, o) => (int[])((IDictionary)users[u].GetType().GetField("rel").GetValue(users[u]))[o];
				Assert.Equal(1, rel(ascPre.userID, ascPre.aiteID)[3]);
				Assert.Equal(1, rel(ascPre.aiteID, ascPre.userID)[2]);
				// the loss costs the host a life, as it reads its lives back; the winner keeps his
				Assert.Equal(lives - 1, Lives());
				Assert.Equal(lives, (int)users[ascPre.aiteID].GetType().GetField("lives").GetValue(users[ascPre.aiteID]));
			}
			finally
			{
				pace = 1;
				if (g != null) { g.Kill(); g.WaitForExit(); }
				if (Directory.Exists(dir)) Directory.Delete(dir, true);
			}
		});
	}

	// boot fetches the networks and puts the in-house banner at the top; the bottom one follows bannerOn;
	// a click is queued by AdResult, sent, and opens the banner's link
	[Fact]
	public void BannersShowAndClickIsSent()
	{
		Boot(() =>
		{
			Title();
			Assert.Equal(AdNetwork.Id.Zensatra, AdManager.instance.adNetworkCurrent.id);
			Assert.Equal(1f, Banner(AdManager.instance).bannerRectT.anchorMin.y);
			ascPre.osc.bannerOn(1, 1);
			Run(() => Banner(AdManager.GetInstance("zensatra")) != null);
			AdView v = Banner(AdManager.GetInstance("zensatra"));
			Assert.Equal(0f, v.bannerRectT.anchorMin.y);
			// the queue, clicked with no send going on (the ad library's requests: frames wait on the clock);
			// its file lives at the first save folder of the process: the mode a fresh one starts in
			AdResult.instance.resultSendMode = AdConfig.ResultSendMode.EveryTime;
			const BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance;
			IList results = (IList)typeof(AdResult).GetField("results", bf).GetValue(AdResult.instance);
			Run(() => { Thread.Sleep(1); return !(bool)typeof(AdResult).GetField("connecting", bf).GetValue(AdResult.instance); }, 3000);
			int n = results.Count;
			v.OnClickBanner();
			Assert.Equal(n + 1, results.Count);
			Run(() => { Thread.Sleep(1); return results.Count == 0 && Host.OpenedURL != null; }, 3000);
			Assert.Equal("http://adserver.example/click/1", Host.OpenedURL);
		});
	}

	// the special petal asks the server for a movie, the movie is watched to the end, the end goes back with
	// the start's token and the item the petal offered is given
	[Fact]
	public void RewardMoviePetalStartsAndEndsMovie()
	{
		Boot(() =>
		{
			Title();
			// two lives used elsewhere: below full, petals fall on the map
			Post("heart/r", "userid", "" + ascPre.userID, "v", "2");
			Key(0);
			int calm = 0;
			Run(() => (calm = ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.GMAP_MAIN && Phase() == 1344 && !ascPre.suspTime ? calm + 1 : 0) > 40);
			Assert.Equal(256, ascPre.movieFlag);
			int lives = Lives();
			// the save's petal countdown at its last petal
			ascPre.recordData[46] = 1;
			int ha = Array.IndexOf(ascPre.AW_ACTNO, ascPre.GMAP_HANA), p = -1;
			Run(() => (p = Array.FindIndex(ascPre.AW_WARRAY[ha][2], j => j == 7)) >= 0 && ascPre.AW_WARRAY[ha][0][p] == 256 && ascPre.AW_WFARRAY[ha][0][p] < 500);
			Tap(ascPre.AW_WFARRAY[ha][0][p], ascPre.AW_WFARRAY[ha][1][p]);
			Run(() => Phase() == 1412 && ascPre.dipaAct > 0);
			Assert.NotEmpty(ascPre.movieToken);
			int it = 208 + (ascPre.movieItem & 0xffff), item = ascPre.gma.decoInt(ascPre.recordData[it]);
			Key(16);
			Run(() => Phase() == 1344);
			Assert.Equal(1, ascPre.con_movResult);
			Assert.Equal("", ascPre.movieToken);
			Assert.Equal(lives, Lives());
			Assert.Equal(item + 1, ascPre.gma.decoInt(ascPre.recordData[it]));
		});
	}

	// the ad sample's buttons, by label: the top banner is made, reloaded and destroyed
	[Fact]
	public void AdSampleButtonsMakeReloadDestroyBanner()
	{
		Boot(() =>
		{
			Host.PressButton("上部の広告");
			Run(() => AdManager.instance.isInitialized && AdManager.GetInstance("zensatra").isInitialized);
			Host.PressButton("バナー作成");
			Run(() => Banner(AdManager.instance) != null);
			Host.PressButton("リロード");
			Frames(5);
			Assert.NotNull(Banner(AdManager.instance));
			Host.PressButton("バナー破棄");
			Run(() => AdManager.instance.gameObject.GetComponentsInChildren<AdView>(true).Length == 0);
		}, true);
	}

	// the title's broadcast button publishes through the live-video stand-in: the indicator counts the time,
	// the top banner goes away; the button again stops it and the banner comes back
	[Fact]
	public void BroadcastRunsAndStops()
	{
		Boot(() =>
		{
			Title();
			try
			{
				Key(10);
				Run(() => ascPre.gma.checkNama());
				Run(() => ascPre.gma.getNamaTime() >= 2 && ascPre.droNico[1] != null && Banner(AdManager.instance) == null);
				Key(10);
				Run(() => !ascPre.gma.checkNama(), 5);
				Run(() => Banner(AdManager.instance) != null && ascPre.droNico[1] == null);
			}
			finally
			{
				// the broadcast outlives the scene: stopped for the tests after this one
				if (ascPre.gma.checkNama()) NicoNico.SharedInstance.ShowPublishMenu();
			}
		});
	}

	// a lobby from the title key, its tutorial note closed
	static void Lobby(int key, int act)
	{
		Key(key);
		Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == act && Phase() >= 480);
		Settle(512);
	}

	// the passphrase key, the passphrase typed, back in the lobby
	static void Passphrase()
	{
		Key(2);
		Run(() => Phase() == 2052);
		Host.KeyboardText("あいことば");
		Run(() => Phase() == 512);
	}

	static void Settle(int ph)
	{
		Run(() =>
		{
			if ((ascPre.tutoAct > 0 || ascPre.dipaAct > 0) && Host.FrameCount % 30 == 0) Tap(320, 480);
			return Phase() == ph && ascPre.tutoAct == 0 && ascPre.dipaAct == 0;
		});
	}

	// the friend list's first row, its action area, then the menu key k, back in the lobby when done
	static void Row(int k)
	{
		Tap(535, 402 + ascPre.via.besy + 47);
		Run(() => ascPre.dipaAct > 0 && ascPre.softData[k] != 0);
		Key(k);
		Run(() => Phase() == 512 && ascPre.dipaAct == 0);
	}

	static AdView Banner(AdManager m)
	{
		AdView[] v = m.gameObject.GetComponentsInChildren<AdView>(true);
		return v.Length > 0 && v[0].bannerButton.interactable ? v[0] : null;
	}
}
