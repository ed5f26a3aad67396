using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The title's menu jobs, each run from the start as example/ runs it (Scene.Build) against the server stand-in.
public class MenuTests
{
	static GameServer server;

	static void log(string s) { File.AppendAllText("/tmp/L_log.txt", s + "\n"); }

	static string state()
	{
		string s = "f" + Host.FrameCount + " base " + ascPre.AW_ACTNO[ascPre.baseAct] + "/" + ascPre.AW_PHASE[ascPre.baseAct];
		if (ascPre.dipaAct > 0) s += " dia " + ascPre.AW_ACTNO[ascPre.dipaAct] + "/" + ascPre.AW_PHASE[ascPre.dipaAct] + " " + said();
		return s;
	}

	static string keys()
	{
		string s = "";
		for (int a = ascPre.skeyArea; a < ascPre.skeyAreEn; a++)
			if (ascPre.softData[a] != 0 && !ascPre.softNoTouch[a]) s += " [" + a + " " + ascPre.soft_STR[a] + "]";
		return s;
	}

	[Fact]
	public void Explore()
	{
		Boot(() =>
		{
			string last = "";
			Run(() =>
			{
				if (ascPre.dipaAct > 0 && ascPre.AW_ACTNO[ascPre.dipaAct] == ascPre.OSIRASE_MAIN && Host.FrameCount % 10 == 0) Host.Tap(320, 480);
				string s = state() + " lives " + ascPre.gma.decoInt(ascPre.recordData[ascPre.REC_HART]);
				if (s.Substring(s.IndexOf(' ')) != last) { log(s); last = s.Substring(s.IndexOf(' ')); }
				return Host.FrameCount > 2000;
			});
		});
	}

	// the text of the dialog up now
	static string said()
	{
		for (int i = 1; i < ascPre.AW_ACTNO.Length; i++)
			if ((ascPre.AW_ACTNO[i] == ascPre.DIALOG_TIME || ascPre.AW_ACTNO[i] == ascPre.DIALOG_SELECT) && ascPre.AW_STRING[i] != null)
				return ascPre.AW_STRING[i][0];
		return null;
	}

	static void Boot(Action test)
	{
		string dir = Path.Combine(Path.GetTempPath(), "zensatra-menu-" + Guid.NewGuid().ToString("N"));
		server = new GameServer();
		server.Start();
		string oldServer = Environment.GetEnvironmentVariable("ZENSATRA_SERVER"), oldData = Environment.GetEnvironmentVariable("ZENSATRA_DATA");
		Environment.SetEnvironmentVariable("ZENSATRA_SERVER", server.Url);
		Environment.SetEnvironmentVariable("ZENSATRA_DATA", dir);
		try
		{
			ascPre.userID = 0;
			Scene.Build();
			test();
		}
		finally
		{
			Host.Reset();
			Environment.SetEnvironmentVariable("ZENSATRA_SERVER", oldServer);
			Environment.SetEnvironmentVariable("ZENSATRA_DATA", oldData);
			server.Stop();
			Directory.Delete(dir, true);
		}
	}

	// boot to the title menu, tapping through the notices
	static void Title()
	{
		Run(() =>
		{
			if (ascPre.dipaAct > 0 && ascPre.AW_ACTNO[ascPre.dipaAct] == ascPre.OSIRASE_MAIN && Host.FrameCount % 10 == 0) Host.Tap(320, 480);
			return ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.TITLE_MAIN_R && ascPre.AW_PHASE[ascPre.baseAct] == 1044 && !ascPre.scanPause;
		});
		Assert.Equal(1044, ascPre.AW_PHASE[ascPre.baseAct]);
	}

	// a tap in the middle of soft key a (screen y counts up)
	static void Key(int a)
	{
		Host.Tap((ascPre.soft_SX[a] + ascPre.soft_EX[a]) / 2f, ascPre.GAMESC_SIZEY - (ascPre.soft_SY[a] + ascPre.soft_EY[a]) / 2f);
		Host.Frame();
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) { Host.Frame(); Thread.Sleep(1); }
	}

	// frames as the game sees them; a short sleep lets the server's replies come within the game's frame counts
	static void Run(Func<bool> done)
	{
		Stopwatch sw = Stopwatch.StartNew();
		while (!done() && sw.ElapsedMilliseconds < 60000)
		{
			Host.Frame();
			Thread.Sleep(1);
		}
	}
}
