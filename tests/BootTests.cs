using System.IO;
using UnityEngine;
using Xunit;
using static Play;

// The start: the game booted as example/ boots it (Scene.Build) on the engine stand-in, against the server stand-in.
public class BootTests
{
	// no save yet: the server knows no player on this device, so the title opens without an account; its start key
	// and the first general chosen make the player with it (kept in the save's record), the notices are tapped
	// through and the title menu waits for taps on its keys
	[Fact]
	public void BootReachesTitleMenuRegistered()
	{
		Boot(() =>
		{
			Unregistered();
			Assert.Equal(0, ascPre.userID);
			First(2);
			Title();
			Assert.Equal(ascPre.TITLE_MAIN, ascPre.AW_ACTNO[ascPre.baseAct]);
			Assert.Equal(1044, ascPre.AW_PHASE[ascPre.baseAct]);
			Assert.True(ascPre.userID > 0);
			Assert.Equal(ascPre.userID, ascPre.recordData[4]);
			Assert.Equal(2, ascPre.recordData[ascPre.REC_MYCHARA]);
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

	// a save cut off before its version (an interrupted write) is a broken save: the boot goes on from new settings
	[Fact]
	public void ShortSaveFileBootsAsBroken()
	{
		Boot(() =>
		{
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "revsa.dat"), new byte[2]);
			Restart();
			Host.Frame();
			Assert.True(ascPre.saveBreak);
			Assert.Equal(0, ascPre.userID);
		});
	}
}
