using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

// The game's server client (comuco) against the server stand-in: requests as the game sends them, replies as its parser reads them.
public class ComucoTests
{
	// create/top registers a new player: the user id, the config keys and the stage boards (cached with their version) come back
	[Fact]
	public void CreateFillsUserIdAndConfig()
	{
		With(() =>
		{
			ascPre.hartLimit = 0;
			Assert.Equal(1, Ask(2));
			Assert.True(ascPre.userID > 0);
			Assert.Equal(99, ascPre.hartLimit);
			Assert.Equal(StageBoards.TBL_BANMEN[37], ascPre.banmem[37]);
			Assert.Equal(ascPre.banVer, ascPre.gsb.floadBanmem());
		});
	}

	// item/p with a receipt the billing never issued: the server answers 420, which the parser maps to -17 (invalid purchase)
	[Fact]
	public void UnissuedReceiptEndsInPurchaseError()
	{
		With(() =>
		{
			Ask(2);
			ascPre.con_arti = ascPre.bbCodeID[0][0];
			Assert.Equal(1, Ask(15));
			Assert.False(string.IsNullOrEmpty(ascPre.con_trid));
			ascPre.con_reci = "dummy";
			Assert.Equal(-17, Ask(16));
		});
	}

	// the parts of the game comuco's parser writes to, with the client itself, as for a new install
	static void With(Action test)
	{
		Play.With(() =>
		{
			ascPre.cmc = ascPre.osc.gameObject.AddComponent<comuco>();
			ascPre.basePath = Application.persistentDataPath;
			ascPre.termID = SystemInfo.deviceUniqueIdentifier;
			ascPre.userID = ascPre.banVer = ascPre.recordData[6] = 0;
			test();
		});
	}

	// one request on the game's line 1, stepped as OSC.FixedUpdate steps it each frame
	static int Ask(int no)
	{
		ascPre.cmc.ConnectStart(1, no);
		Stopwatch sw = Stopwatch.StartNew();
		while (ascPre.cmc.busyComu(1) && sw.ElapsedMilliseconds < 20000)
		{
			Host.Frame();
			ascPre.cmc.turnConnect();
			Thread.Sleep(1);
		}
		return ascPre.cmc.comuResult[1];
	}
}
