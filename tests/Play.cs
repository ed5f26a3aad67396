using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// What the tests do as the player and the host: the game booted as example/ boots it (Scene.Build) on the engine
// stand-in against a server stand-in of its own, frames run, taps on the soft keys and the screen.
public static class Play
{
	public static GameServer server;

	// a fresh save folder and server stand-in; the scene (or the ad sample's) built, its first frame run
	public static void Boot(Action test, bool adsample = false)
	{
		Env(() =>
		{
			Build(adsample);
			test();
		});
	}

	// the parts of the game a rule needs on a bare object (OSC only lends its save stream: its Start builds the scene)
	public static void With(Action test)
	{
		Env(() =>
		{
			GameObject go = new GameObject("root");
			ascPre.osc = go.AddComponent<OSC>();
			ascPre.osc.enabled = false;
			ascPre.gma = go.AddComponent<gameMain>();
			ascPre.gsb = go.AddComponent<gamesub>();
			ascPre.ply = go.AddComponent<player>();
			test();
		});
	}

	static void Env(Action test)
	{
		string dir = Path.Combine(Path.GetTempPath(), "zensatra-test-" + Guid.NewGuid().ToString("N"));
		server = new GameServer();
		server.Start();
		string oldServer = Environment.GetEnvironmentVariable("ZENSATRA_SERVER"), oldData = Environment.GetEnvironmentVariable("ZENSATRA_DATA");
		Environment.SetEnvironmentVariable("ZENSATRA_SERVER", server.Url);
		Environment.SetEnvironmentVariable("ZENSATRA_DATA", dir);
		try
		{
			Host.Reset();
			test();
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

	// the scene as a new process starts it; the first frame starts the game over the acts a test before left
	static void Build(bool adsample = false)
	{
		ascPre.userID = 0;
		Array.Clear(ascPre.banaFlag, 0, 2);
		Scene.Build(adsample);
		Host.Frame();
	}

	// the game started again, on this save folder (or the same one)
	public static void Restart(string dir = null)
	{
		Host.Reset();
		if (dir != null) Environment.SetEnvironmentVariable("ZENSATRA_DATA", dir);
		Build();
	}

	// the title a new install shows: the server knows no player on this device
	public static void Unregistered()
	{
		Run(() => (ascPre.AW_ACTNO[ascPre.baseAct] & ~1) == ascPre.TITLE_MAIN && Phase() == 304);
	}

	// from the new install's title its start key, the first general g chosen and confirmed (FIRST_CHARA)
	public static void First(int g)
	{
		Key(0);
		Run(() => At(ascPre.FIRST_CHARA, 1));
		Key(g + 1);
		Run(Choosing);
		Key(ascPre.skeyArea + 1);
	}

	// the title menu once it has stayed open a while, the notices read on the way; a new install takes the
	// first general first, which registers the player
	public static void Title()
	{
		int calm = 0;
		Run(() =>
		{
			if (ascPre.dipaAct > 0 && ascPre.AW_ACTNO[ascPre.dipaAct] == ascPre.OSIRASE_MAIN && ascPre.AW_PHASE[ascPre.dipaAct] == 1088) Tap(320, 480);
			bool title = (ascPre.AW_ACTNO[ascPre.baseAct] & ~1) == ascPre.TITLE_MAIN;
			if (title && Phase() == 304 && ascPre.userID == 0) First(0);
			calm = title && Phase() == 1044 && !ascPre.scanPause && !ascPre.suspTime && !ascPre.noTouch && ascPre.dipaAct == 0 ? calm + 1 : 0;
			return calm > 40;
		});
	}

	// frames until done (failing the test if it doesn't come); with tuto a tutorial window is tapped on as it waits
	public static void Run(Func<bool> done, int frames = 20000, bool tuto = false)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			if (tuto && ascPre.tutoAct > 0 && i % 12 == 0) Host.Tap(320, 480);
			Step();
		}
		Assert.True(done(), "stopped at act " + ascPre.AW_ACTNO[ascPre.baseAct] + " phase " + Phase()
			+ (ascPre.dipaAct > 0 ? ", dialog " + ascPre.AW_ACTNO[ascPre.dipaAct] + " phase " + ascPre.AW_PHASE[ascPre.dipaAct] : ""));
	}

	// the sleep after each frame: a short one lets the server's replies come within the game's frame counts; 33
	// keeps pace with a game started as example/ (30 frames a second)
	public static int pace = 1;

	public static void Step()
	{
		Host.Frame();
		Thread.Sleep(pace);
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Step();
	}

	// a tap in the middle of soft key k once it stands still
	public static void Key(int k)
	{
		for (int i = 0; i < 60; i++)
		{
			float x = ascPre.soft_SX[k], y = ascPre.soft_SY[k];
			Step();
			if (x == ascPre.soft_SX[k] && y == ascPre.soft_SY[k]) break;
		}
		Tap((ascPre.soft_SX[k] + ascPre.soft_EX[k]) / 2f, (ascPre.soft_SY[k] + ascPre.soft_EY[k]) / 2f);
	}

	// a tap at x, y of the 640x960 layout (y down) on the 640x960 screen (y up), down one frame and up the next
	public static void Tap(float x, float y)
	{
		Host.Tap(x, ascPre.GAMESC_SIZEY - y);
		Frames(2);
	}

	public static int Phase() { return ascPre.AW_PHASE[ascPre.baseAct]; }

	// the screen act at its phase, faded in, with no request or dialog going on
	public static bool At(int act, int phase)
	{
		return ascPre.AW_ACTNO[ascPre.baseAct] == act && Phase() == phase && ascPre.gma.checkFade(false)
			&& ascPre.coseqAct == 0 && ascPre.dipaAct == 0;
	}

	// a choice dialog waits for its keys
	public static bool Choosing()
	{
		for (int i = 1; i < ascPre.AW_ACTNO.Length; i++)
			if (ascPre.AW_BLINK[i] != 0 && ascPre.AW_ACTNO[i] == ascPre.DIALOG_SELECT && ascPre.AW_PHASE[i] == 1) return true;
		return false;
	}

	// the text of the dialog up now
	public static string Said()
	{
		for (int i = 1; i < ascPre.AW_ACTNO.Length; i++)
			if (ascPre.AW_BLINK[i] != 0 && (ascPre.AW_ACTNO[i] == ascPre.DIALOG_TIME || ascPre.AW_ACTNO[i] == ascPre.DIALOG_SELECT) && ascPre.AW_STRING[i] != null)
				return ascPre.AW_STRING[i][0];
		return null;
	}

	public static int Lives() { return ascPre.gma.decoInt(ascPre.recordData[ascPre.REC_HART]); }

	// a tap on point i of the map's page (point i is stage i of the page); with open, on to the stage's panel
	public static void Point(int i, bool open = true)
	{
		int g = (int)typeof(gameMain).GetField("gmapAct", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ascPre.gma);
		int st = ascPre.CUB[1] % 3 * 26 + i * 2;
		Tap(ascPre.AW_FARRAY[g][st] + ascPre.AW_PX[ascPre.contAct] - 40f, ascPre.AW_FARRAY[g][st + 1] + 120f);
		if (open) Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 1544, tuto: true);
	}

	// the player's turn: the tutorials, dialogs and the stage's event notice read, the legal squares marked
	public static void Turn()
	{
		Run(() =>
		{
			if (ascPre.dipaAct > 0 && Host.FrameCount % 20 == 0) Host.Tap(320, 480);
			if (ascPre.AW_PHASE[ascPre.baseAct] == 4117 && ascPre.AW_COUNT1[ascPre.baseAct] == 0 && Has("確認")) Key(Find("確認"));
			return ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.FIELD_MAIN && ascPre.AW_PHASE[ascPre.baseAct] == 4176
				&& ascPre.plSide == 1 && ascPre.tutoAct <= 0 && ascPre.dipaAct <= 0;
		}, tuto: true);
	}

	public static int Count(Func<int, bool> f, bool first = false)
	{
		int n = 0;
		for (int c = 0; c < 144; c++)
		{
			if (!f(c)) continue;
			if (first) return c;
			n++;
		}
		return first ? -1 : n;
	}

	// the soft key shown with this label (or this key data), or -1
	public static int Find(string label, int data = -1)
	{
		for (int a = ascPre.skeyArea; a < ascPre.skeyAreEn; a++)
			if (ascPre.softData[a] != 0 && !ascPre.softNoTouch[a] && (data >= 0 ? ascPre.softData[a] == data : ascPre.soft_STR[a] == label)) return a;
		return -1;
	}

	public static bool Has(string label, int data = -1)
	{
		return Find(label, data) >= 0 && !ascPre.noTouch;
	}

	// the key with this label (or this key data) once it is shown
	public static void Choose(string label, int data = -1)
	{
		Run(() => Has(label, data));
		Key(Find(label, data));
	}

	// a tap on square c of the board, where the battle camera shows it
	public static void Cell(int c)
	{
		Vector3 s = ascPre.btCamera.WorldToScreenPoint(ascPre.coliObject[c].transform.position);
		Tap(s.x, ascPre.GAMESC_SIZEY - s.y);
	}

	// a request to the server stand-in as another player (or this one) would send it
	public static void Post(string path, params string[] kv)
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
