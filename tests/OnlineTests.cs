using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using Zensatra.Ad;

// Online, ads and live video, run as example/ starts the game (Scene.Build) against the server stand-in.
public class OnlineTests
{
	// the passphrase lobby refuses a search without a passphrase, then keeps the one typed
	[Fact]
	public void PassphraseLobbyRefusesEmptyAndKeepsTyped()
	{
		Game(server =>
		{
			Lobby(3, ascPre.LOBBY_MAIN);
			Key(3);
			Assert.True(Run(() => ascPre.dipaAct > 0));
			Assert.Equal(ascPre.DIALOG_TIME, ascPre.AW_ACTNO[ascPre.dipaAct]);
			Assert.Equal(0, ascPre.matchMode);
			Settle(512);
			Key(2);
			Assert.True(Run(() => Phase() == 2052));
			Host.KeyboardText("あいことば");
			Assert.True(Run(() => Phase() == 512));
			Assert.Equal("あいことば", ascPre.gsb.loadName(ascPre.recordData, 128, 24));
		});
	}

	// the friend lobby lists what the server keeps; approve, block, apply again (unblock) and cancel each update the row
	[Fact]
	public void FriendLobbyListsAndUpdatesFriends()
	{
		Game(server =>
		{
			Post(server, "create/top", "userid", "500", "appid", "other", "name", "Other");
			Post(server, "friend/apply", "userid", "500", "targetid", "" + ascPre.userID);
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
		});
	}

	// a passphrase search pairs through the server stand-in; the host makes its Photon room with its
	// properties, and with no guest coming the room is left and the search ends in the timeout message
	[Fact]
	public void MatchmakingMakesRoomThenTimesOut()
	{
		Game(server =>
		{
			Lobby(3, ascPre.LOBBY_MAIN);
			Key(2);
			Assert.True(Run(() => Phase() == 2052));
			Host.KeyboardText("あいことば");
			Assert.True(Run(() => Phase() == 512));
			Key(3);
			// the server's first answer: no one yet, asked again later
			Assert.True(Run(() => ascPre.AW_PHASE[ascPre.cobaAct] == 1026));
			Post(server, "create/top", "userid", "500", "appid", "other", "name", "Other");
			Post(server, "battle/matching", "userid", "500", "type", "4", "option", "0", "targetid", "0", "password", "あいことば");
			Assert.True(Run(() => PhotonNetwork.room != null && ascPre.pho.roomPhase > 0));
			Assert.Equal(11, ascPre.cobaMode);
			Assert.Equal(ascPre.userName, PhotonNetwork.room.customProperties["0"]);
			Assert.Equal("" + ascPre.userID, PhotonNetwork.room.customProperties["1"]);
			Assert.True(Run(() => Phase() == 480 && ascPre.dipaAct > 0, 4000));
			Assert.Equal(ascPre.DIALOG_TIME, ascPre.AW_ACTNO[ascPre.dipaAct]);
			Assert.Null(PhotonNetwork.room);
			Assert.NotEqual(512, ascPre.matchMode);
		});
	}

	// boot fetches the networks and puts the in-house banner at the top; the bottom one follows bannerOn;
	// a click is queued by AdResult, sent, and opens the banner's link
	[Fact]
	public void BannersShowAndClickIsSent()
	{
		Game(server =>
		{
			Assert.Equal(AdNetwork.Id.Zensatra, AdManager.instance.adNetworkCurrent.id);
			Assert.Equal(1f, Banner(AdManager.instance).bannerRectT.anchorMin.y);
			ascPre.osc.bannerOn(1, 1);
			Assert.True(Run(() => Banner(AdManager.GetInstance("zensatra")) != null));
			AdView v = Banner(AdManager.GetInstance("zensatra"));
			Assert.Equal(0f, v.bannerRectT.anchorMin.y);
			// the queue, clicked with no send going on (the ad library's requests: frames wait on the clock);
			// its file lives at the first save folder of the process: the mode a fresh one starts in
			AdResult.instance.resultSendMode = AdConfig.ResultSendMode.EveryTime;
			const BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance;
			IList results = (IList)typeof(AdResult).GetField("results", bf).GetValue(AdResult.instance);
			Assert.True(Run(() => { Thread.Sleep(1); return !(bool)typeof(AdResult).GetField("connecting", bf).GetValue(AdResult.instance); }, 3000));
			int n = results.Count;
			v.OnClickBanner();
			Assert.Equal(n + 1, results.Count);
			Assert.True(Run(() => { Thread.Sleep(1); return results.Count == 0 && Host.OpenedURL != null; }, 3000));
			Assert.Equal("http://adserver.example/click/1", Host.OpenedURL);
		});
	}

	// the special petal asks the server for a movie, the movie ends (the stand-in never pays), the end goes
	// back with the start's token and nothing is given
	[Fact]
	public void RewardMoviePetalStartsAndEndsMovie()
	{
		Game(server =>
		{
			// two lives used elsewhere: below full, petals fall on the map
			Post(server, "heart/r", "userid", "" + ascPre.userID, "v", "2");
			Key(0);
			int calm = 0;
			Assert.True(Run(() => (calm = ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.GMAP_MAIN && Phase() == 1344 && !ascPre.suspTime ? calm + 1 : 0) > 40));
			Assert.Equal(256, ascPre.movieFlag);
			int lives = ascPre.gma.decoInt(ascPre.recordData[33]), item = ascPre.gma.decoInt(ascPre.recordData[217]);
			// the save's petal countdown at its last petal
			ascPre.recordData[46] = 1;
			int ha = Array.IndexOf(ascPre.AW_ACTNO, ascPre.GMAP_HANA), p = -1;
			Assert.True(Run(() => (p = Array.FindIndex(ascPre.AW_WARRAY[ha][2], j => j == 7)) >= 0 && ascPre.AW_WARRAY[ha][0][p] == 256 && ascPre.AW_WFARRAY[ha][0][p] < 500));
			Tap(ascPre.AW_WFARRAY[ha][0][p], ascPre.AW_WFARRAY[ha][1][p]);
			Assert.True(Run(() => Phase() == 1412 && ascPre.dipaAct > 0));
			Assert.NotEmpty(ascPre.movieToken);
			Key(16);
			Assert.True(Run(() => Phase() == 1344));
			Assert.Equal(2, ascPre.con_movResult);
			Assert.Equal("", ascPre.movieToken);
			Assert.Equal(lives, ascPre.gma.decoInt(ascPre.recordData[33]));
			Assert.Equal(item, ascPre.gma.decoInt(ascPre.recordData[217]));
		});
	}

	// the ad sample's buttons, by label: the top banner is made, reloaded and destroyed
	[Fact]
	public void AdSampleButtonsMakeReloadDestroyBanner()
	{
		Game(server =>
		{
			Host.PressButton("上部の広告");
			Assert.True(Run(() => AdManager.instance.isInitialized && AdManager.GetInstance("zensatra").isInitialized));
			Host.PressButton("バナー作成");
			Assert.True(Run(() => Banner(AdManager.instance) != null));
			Host.PressButton("リロード");
			Run(() => false, 5);
			Assert.NotNull(Banner(AdManager.instance));
			Host.PressButton("バナー破棄");
			Assert.True(Run(() => AdManager.instance.gameObject.GetComponentsInChildren<AdView>(true).Length == 0));
		}, true);
	}

	// the title's broadcast button publishes through the live-video stand-in: the indicator counts the time,
	// the top banner goes away; the button again stops it and the banner comes back
	[Fact]
	public void BroadcastRunsAndStops()
	{
		Game(server =>
		{
			try
			{
				Key(10);
				Assert.True(Run(() => ascPre.gma.checkNama()));
				Assert.True(Run(() => ascPre.gma.getNamaTime() >= 2 && ascPre.droNico[1] != null && Banner(AdManager.instance) == null));
				Key(10);
				Assert.True(Run(() => !ascPre.gma.checkNama(), 5));
				Assert.True(Run(() => Banner(AdManager.instance) != null && ascPre.droNico[1] == null));
			}
			finally
			{
				// the broadcast outlives the scene: stopped for the tests after this one
				if (ascPre.gma.checkNama()) NicoNico.SharedInstance.ShowPublishMenu();
			}
		});
	}

	// the game (or the ad sample) booted on a fresh save folder; the game is brought to its title menu
	static void Game(Action<GameServer> test, bool adsample = false)
	{
		string dir = Path.Combine(Path.GetTempPath(), "zensatra-online-" + Guid.NewGuid().ToString("N"));
		GameServer server = new GameServer();
		server.Start();
		string oldServer = Environment.GetEnvironmentVariable("ZENSATRA_SERVER"), oldData = Environment.GetEnvironmentVariable("ZENSATRA_DATA");
		Environment.SetEnvironmentVariable("ZENSATRA_SERVER", server.Url);
		Environment.SetEnvironmentVariable("ZENSATRA_DATA", dir);
		try
		{
			// a new process's statics
			ascPre.userID = 0;
			Array.Clear(ascPre.banaFlag, 0, 2);
			Scene.Build(adsample);
			if (!adsample) ToTitle();
			test(server);
		}
		finally
		{
			Host.Reset();
			// the acts' table outlives the scene: none of this game is read as the next one's
			ascPre.baseAct = 0;
			Environment.SetEnvironmentVariable("ZENSATRA_SERVER", oldServer);
			Environment.SetEnvironmentVariable("ZENSATRA_DATA", oldData);
			server.Stop();
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}

	// the title menu, once its notices are read and it has stayed open for a while
	static void ToTitle()
	{
		int calm = 0;
		Assert.True(Run(() =>
		{
			if (ascPre.dipaAct > 0 && Host.FrameCount % 30 == 0) Tap(320, 480);
			bool on = ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.TITLE_MAIN_R && Phase() == 1044 && ascPre.dipaAct == 0 && !ascPre.suspTime && !ascPre.noTouch;
			calm = on ? calm + 1 : 0;
			return calm > 40;
		}));
	}

	// a lobby from the title key, its tutorial note closed
	static void Lobby(int key, int act)
	{
		Key(key);
		Assert.True(Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == act && Phase() >= 480));
		Settle(512);
	}

	static void Settle(int ph)
	{
		Assert.True(Run(() =>
		{
			if ((ascPre.tutoAct > 0 || ascPre.dipaAct > 0) && Host.FrameCount % 30 == 0) Tap(320, 480);
			return Phase() == ph && ascPre.tutoAct == 0 && ascPre.dipaAct == 0;
		}));
	}

	// the friend list's first row, its action area, then the menu key k, back in the lobby when done
	static void Row(int k)
	{
		Tap(535, 402 + ascPre.via.besy + 47);
		Assert.True(Run(() => ascPre.dipaAct > 0 && ascPre.softData[k] != 0));
		Key(k);
		Assert.True(Run(() => Phase() == 512 && ascPre.dipaAct == 0));
	}

	static AdView Banner(AdManager m)
	{
		AdView[] v = m.gameObject.GetComponentsInChildren<AdView>(true);
		return v.Length > 0 && v[0].bannerButton.interactable ? v[0] : null;
	}

	static int Phase() { return ascPre.AW_PHASE[ascPre.baseAct]; }

	// a soft key, tapped at its middle
	static void Key(int k)
	{
		Tap((ascPre.soft_SX[k] + ascPre.soft_EX[k]) / 2, (ascPre.soft_SY[k] + ascPre.soft_EY[k]) / 2);
	}

	// a tap at a point of the 640x960 layout (y down), on the 640x960 screen (y up)
	static void Tap(float x, float y)
	{
		Host.Tap(x, ascPre.GAMESC_SIZEY - y);
		Step();
	}

	// one frame; while a request is out the frame waits a little, so its reply comes within the game's counts
	static void Step()
	{
		Host.Frame();
		if (ascPre.cmc != null && (ascPre.cmc.busyComu(0) || ascPre.cmc.busyComu(1) || ascPre.cmc.busyComu(2) || ascPre.cmc.busyComu(3)))
			Thread.Sleep(1);
	}

	static bool Run(Func<bool> done, int frames = 20000)
	{
		while (!done() && frames-- > 0) Step();
		return done();
	}

	// a request to the server stand-in as another player (or this one) would send it
	static void Post(GameServer server, string path, params string[] kv)
	{
		Dictionary<string, string> f = new Dictionary<string, string>();
		for (int i = 0; i < kv.Length; i += 2) f[kv[i]] = kv[i + 1];
		using (HttpClient c = new HttpClient())
		{
			byte[] r = c.PostAsync(server.Url + "/index.php/" + path, new FormUrlEncodedContent(f)).Result.Content.ReadAsByteArrayAsync().Result;
			Assert.Equal(200, BitConverter.ToUInt16(r, 0));
		}
	}
}
