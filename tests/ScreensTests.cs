using System;
using UnityEngine;
using Xunit;
using static Play;

// The data screens (gameMain procData), opened as the title and the map open them, on the
// game booted as example/ boots it (Scene.Build) against the server stand-in.
public class ScreensTests
{
	// the generals list: a general won earlier is marked new; chosen from the list it becomes the player's
	// general, and leaving the list clears the new marks
	[Fact]
	public void GeneralsListSetsGeneralAndClearsNew()
	{
		Boot(() =>
		{
			Title();
			ascPre.gma.getBusyo(263, 3);
			Key(6);
			Run(() => At(ascPre.BUSYO_LIST, 1));
			Assert.Equal(7, ascPre.barMax[0]);		// 0-4, 263 and the first animal general
			Tap(320, 140 + 5 * 100 + 50);
			Run(() => ascPre.AW_SLAVE[ascPre.baseAct] > 0 && ascPre.skeyArea > 0 && ascPre.softData[ascPre.skeyArea + 1] != 0);
			Key(ascPre.skeyArea + 1);
			Run(() => At(ascPre.BUSYO_LIST, 1));
			Assert.Equal(263, ascPre.recordData[ascPre.REC_MYCHARA]);
			Assert.Equal(3, ascPre.gma.pullBusyo(ascPre.gma.convBIDToIDX(263)));
			Key(0);
			Run(() => At(ascPre.TITLE_MAIN, 1044));
			Assert.Equal(1, ascPre.gma.pullBusyo(ascPre.gma.convBIDToIDX(263)));
			Assert.Equal(0, ascPre.recordData[ascPre.REC_EVENTBIT] & 2);
		});
	}

	// a boss won on the map brings a new general: the map opens the dialog, "はい" makes it the player's
	// general and the map goes on
	[Fact]
	public void NewGeneralDialogFromMap()
	{
		Boot(() =>
		{
			Title();
			ascPre.recordData[16] = 3;
			ascPre.recordData[40] = (1 << 16) + 3;		// stage 3 (a boss) just won
			Key(0);
			// the map (523) waits on its notice of the new general, then (524) on the dialog
			Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.GMAP_TITLE && ascPre.AW_PHASE[ascPre.baseAct] == 523 && ascPre.dipaAct > 0);
			Tap(320, 480);
			Run(() => Seldia() > 0 && ascPre.skeyArea > 0 && ascPre.softData[ascPre.skeyArea + 1] != 0);
			Assert.Equal(524, ascPre.AW_PHASE[ascPre.baseAct]);
			Key(ascPre.skeyArea + 1);
			Run(() => ascPre.AW_PHASE[ascPre.baseAct] != 524);
			Assert.Equal(256, ascPre.recordData[ascPre.REC_MYCHARA]);
			Assert.NotEqual(0, ascPre.gma.pullBusyo(ascPre.gma.convBIDToIDX(256)));
		});
	}

	// the records screen opens after the ranking request the title sends and goes back to the title
	[Fact]
	public void RecordsShowRankAndGoBack()
	{
		Boot(() =>
		{
			Title();
			ascPre.rankidVolm = null;
			Key(5);
			Run(() => At(ascPre.SENSEKI_LIST, 1));
			Assert.NotNull(ascPre.rankidVolm);
			Assert.Equal(1, ascPre.rankidPart);
			Assert.NotNull(ascPre.drobal[3]);
			Key(0);
			Run(() => At(ascPre.TITLE_MAIN, 1044));
			Assert.Equal(ascPre.TITLE_MAIN, ascPre.AW_ACTNO[ascPre.baseAct]);
		});
	}

	// the ranking: the second page, a row opens that player's records, and back there the page is kept
	[Fact]
	public void RankingRowOpensRecordsAndReturns()
	{
		Boot(() =>
		{
			Title();
			Key(7);
			Run(() => At(ascPre.RANKING_MAIN, 1));
			Key(2);
			Run(() => ascPre.CUB[ascPre.CUB_RANKPAGE] == 1);
			Assert.Equal(ascPre.rankidVolm[1], ascPre.barMax[0]);
			Tap(320, 210 + 50);
			Run(() => At(ascPre.SENSEKI_TANIN, 1));
			Assert.Equal(ascPre.userID, ascPre.rankidID[1][0]);
			Key(0);
			Run(() => At(ascPre.RANKING_RETURN, 1));
			Assert.Equal(1, ascPre.CUB[ascPre.CUB_RANKPAGE]);
			Key(0);
			Run(() => At(ascPre.TITLE_MAIN, 1044));
			Assert.Equal(ascPre.TITLE_MAIN, ascPre.AW_ACTNO[ascPre.baseAct]);
		});
	}

	// the shop: a row opens the purchase of that item into the player's own stock; in the trial the
	// purchase says so
	[Fact]
	public void ShopRowOpensPurchase()
	{
		Boot(() =>
		{
			Title();
			Key(8);
			Run(() => At(ascPre.SHOP_MAIN, 1));
			int row = Array.IndexOf(ascPre.bbType, 1);
			ascPre.OTAMESI = true;
			try
			{
				Tap(320, 140 + 50);
				Run(() => ascPre.dipaAct > 0 && ascPre.AW_SLAVE[ascPre.dipaAct] > 0);
				Assert.Equal(ascPre.DIALOG_BUY, ascPre.AW_ACTNO[ascPre.dipaAct]);
				Assert.Equal(ascPre.bbItem[row] + ascPre.OFFSET_TEMP, ascPre.AW_COUNT1[ascPre.dipaAct]);
				Assert.StartsWith("お試し版", ascPre.AW_STRING[ascPre.AW_SLAVE[ascPre.dipaAct]][0]);
			}
			finally
			{
				ascPre.OTAMESI = false;
			}
		});
	}

	// the ending the map opens after the last stage rolls the course's lords; its key goes to the title
	[Fact]
	public void EndingRollsAndGoesToTitle()
	{
		Boot(() =>
		{
			Title();
			ascPre.seleCourse = 0;
			ascPre.gma.pushProc(ascPre.BASE_CLEAR | ascPre.ACT_DELETE | ascPre.ENDING_MAIN);
			ascPre.gma.nextProcess(ascPre.GAME_ESCAPE_S);
			Run(() => At(ascPre.ENDING_MAIN, 1));
			Assert.Equal(60, ascPre.barMax[0]);
			Frames(30);
			Assert.True(ascPre.megaY[0] < 0f);
			Key(0);
			Run(() => At(ascPre.TITLE_MAIN, 1044));
			Assert.Equal(ascPre.TITLE_MAIN, ascPre.AW_ACTNO[ascPre.baseAct]);
		});
	}

	static int Seldia()
	{
		int s = ascPre.AW_SLAVE[ascPre.baseAct];
		return s > 0 && ascPre.AW_ACTNO[s] == ascPre.BUSYO_SELDIA ? s : 0;
	}
}
