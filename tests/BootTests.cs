using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The start: the game booted as example/ boots it (Scene.Build) on the engine stand-in, against the server stand-in.
public class BootTests
{
	// no save yet: the server registers the player (kept in the save's record), the boot exchange runs, the
	// notices are tapped through and the title menu waits for taps on its keys
	[Fact]
	public void BootReachesTitleMenuRegistered()
	{
		Boot(() =>
		{
			Run(() =>
			{
				if (ascPre.dipaAct > 0 && ascPre.AW_ACTNO[ascPre.dipaAct] == ascPre.OSIRASE_MAIN && Host.FrameCount % 10 == 0) Host.Tap(320, 480);
				return ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.TITLE_MAIN_R && ascPre.AW_PHASE[ascPre.baseAct] == 1044;
			});
			Assert.Equal(ascPre.TITLE_MAIN_R, ascPre.AW_ACTNO[ascPre.baseAct]);
			Assert.Equal(1044, ascPre.AW_PHASE[ascPre.baseAct]);
			Assert.True(ascPre.userID > 0);
			Assert.Equal(ascPre.userID, ascPre.recordData[4]);
			Assert.False(ascPre.appContact);
			Assert.NotEqual(0, ascPre.softData[0]);
		});
	}

	// the boot finds no save file: it starts from new settings, writes the new save and marks the app to contact the server
	[Fact]
	public void NoSaveFileMakesNewSave()
	{
		Boot(() =>
		{
			Host.Frame();
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "revsa.dat")));
			Assert.True(ascPre.appContact);
			Assert.False(ascPre.saveBreak);
			Assert.Equal(0, ascPre.userID);
		});
	}

	static void Boot(Action test)
	{
		string dir = Path.Combine(Path.GetTempPath(), "zensatra-boot-" + Guid.NewGuid().ToString("N"));
		GameServer server = new GameServer();
		server.Start();
		string oldServer = Environment.GetEnvironmentVariable("ZENSATRA_SERVER"), oldData = Environment.GetEnvironmentVariable("ZENSATRA_DATA");
		Environment.SetEnvironmentVariable("ZENSATRA_SERVER", server.Url);
		Environment.SetEnvironmentVariable("ZENSATRA_DATA", dir);
		try
		{
			ascPre.userID = 0;
			Scene.Build();
			// the first frame starts the game over the acts a test before left
			Host.Frame();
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
