using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

// The single-player jobs, each run from the start as example/ runs it (Scene.Build) against the server stand-in:
// taps on the soft keys the screen shows, on the map's points and on the board's squares.
public class SinglePlayerTests
{
	// boot, title, map: the course's map opens scrolled to its page and its back key goes to the title; a player past
	// stage 4 first chooses the intrusion rule (TITLE_SELECT) and the match type follows the choice
	[Fact]
	public void CourseChoiceOpensMapAndBackReturnsToTitle()
	{
		Boot(() =>
		{
			Title();
			ascPre.recordData[16] = 4;
			Key(0);
			// no intrusion
			Choose(null, 50);
			Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.GMAP_TITLE && ascPre.AW_PHASE[ascPre.baseAct] == 256);
			Assert.Equal(400f, ascPre.AW_PX[ascPre.contAct]);
			Map();
			Assert.Equal(18, ascPre.gameType & (128 + 31));
			Assert.Equal(0f, ascPre.AW_PX[ascPre.contAct]);
			Key(0);
			Title();
			Assert.Equal(ascPre.TITLE_MAIN, ascPre.AW_ACTNO[ascPre.baseAct]);
		});
	}

	// started again on the same save: the same player logs in and the resources of the list are not fetched again
	[Fact]
	public void RestartLogsInSameSaveAndFetchesNothingAgain()
	{
		Boot(() =>
		{
			Title();
			int id = ascPre.userID;
			Dictionary<string, DateTime> files = new Dictionary<string, DateTime>();
			foreach (string f in Directory.GetFiles(Application.persistentDataPath))
				if (f.EndsWith(".png") || f.EndsWith("banmem.dat")) files[f] = File.GetLastWriteTimeUtc(f);
			Assert.Equal(5, files.Count);
			Restart();
			Title();
			Assert.Equal(id, ascPre.userID);
			Assert.Equal(id, ascPre.recordData[4]);
			Assert.False(ascPre.appContact);
			foreach (KeyValuePair<string, DateTime> f in files) Assert.Equal(f.Value, File.GetLastWriteTimeUtc(f.Key));
		});
	}

	// a match on the first stage: the legal squares are marked, a tap turns the stones it closes in (here onto the
	// key, which opens the items), the computer answers, the free item turns a stone of the computer's, and a
	// retreat ends the match: the result keeps the loss in the records and takes a life
	[Fact]
	public void MatchMoveItemAndRetreatRecordLoss()
	{
		Boot(() =>
		{
			Title();
			Map();
			Point(1);
			Key(1);
			Turn();
			Assert.Equal(4, Count(c => ascPre.checkBoard[c] > 256));
			Assert.NotNull(ascPre.drobal[8]);
			int lives = Lives(), cell = Count(c => ascPre.checkBoard[c] > 256, true);
			Cell(cell);
			Run(() => ascPre.komaVolm[0] == 4, tuto: true);
			Assert.Equal(1, ascPre.komaBoard[cell]);
			Assert.Equal(1, ascPre.komaVolm[1]);
			Turn();
			Assert.Equal(1, ascPre.biRock[0]);
			Assert.Equal(6, ascPre.komaVolm[0] + ascPre.komaVolm[1]);
			// the item strip under the board: its first item
			Tap(277, 854);
			Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 5121);
			int target = Count(c => ascPre.checkBoard[c] > 0, true), item = ascPre.useItem;
			Assert.Equal(1, item);
			Assert.Equal(1, ascPre.gma.decoInt(ascPre.recordData[192 + item]));
			Assert.Equal(2, ascPre.komaBoard[target]);
			Cell(target);
			Run(() => ascPre.komaBoard[target] == 1 && ascPre.plSide == 2);
			Turn();
			// the stage's only one: used up, it leaves the list
			Assert.Equal(-1, ascPre.gma.decoInt(ascPre.recordData[192 + item]));
			Key(0);
			Choose("退却");
			Choose("退却する");
			Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 13104);
			Assert.Equal(0, ascPre.komaVolm[0]);
			Assert.Equal(-4, ascPre.rescStar);
			Assert.Equal(1, ascPre.recordData[64]);
			Assert.Equal(1, ascPre.recordData[73]);
			// the loss on stage 1, for the map to show
			Assert.Equal(65536 * 33, ascPre.recordData[40]);
			Assert.Equal(lives - 1, Lives());
		});
	}

	// a win on stage 12: its square event strikes the last stone of the computer's, the stars are kept, the stage's
	// general is recorded, the piece walks to stage 13 and that stage's gate asks for what it needs
	[Fact]
	public void WinOpensNextStageRecordsGeneralAndGateAsks()
	{
		Boot(() =>
		{
			Title();
			ascPre.recordData[16] = ascPre.recordData[40] = 11;
			int last, ev = Win(out last);
			Assert.Equal(0, ascPre.komaBoard[last]);
			Assert.Equal(0, ascPre.backBoard[ev] & 0x1f0000);
			Assert.Equal(4, ascPre.rescStar);
			Assert.Equal(4, ascPre.recordData[1024 + 11] >> 29 & 7);
			Key(2);
			Run(() => Said() == "新たな武将を手に入れました！");
			Tap(320, 480);
			Choose("いいえ");
			Run(() => Has("通行手形 100円"));
			Assert.NotEqual(0, ascPre.gma.pullBusyo(ascPre.gma.convBIDToIDX(ascPre.ply.calStageChara(11))));
			Assert.Equal(12, ascPre.recordData[16]);
			Assert.True(ascPre.gma.onSekisyo(0));
		});
	}

	// a win on the course's last stage: the course is marked done and the ending opens
	[Fact]
	public void LastStageWinOpensEnding()
	{
		Boot(() =>
		{
			Title();
			ascPre.recordData[16] = ascPre.recordData[40] = 239;
			ascPre.recordData[20] = 19;
			int last;
			Win(out last);
			Key(2);
			Run(() => Said() == "新たな武将を手に入れました！");
			Tap(320, 480);
			Choose("いいえ");
			Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.ENDING_MAIN);
			Assert.Equal(240, ascPre.recordData[16]);
		});
	}

	// a match left by its menu is kept; the title offers it and it comes back as it was, with the pass the computer
	// made still counted (saveBanmen keeps passCount with the locks); deleting it instead costs a life
	[Fact]
	public void SuspendedMatchResumesAsItWasAndDeleteCostsLife()
	{
		Boot(() =>
		{
			Title();
			Map();
			Point(1);
			Key(1);
			Turn();
			Suspend();
			// the first and the last two squares only, so that the computer's stones can't take the player's
			List<int> sq = Squares();
			foreach (int c in sq) ascPre.recordData[0x890 + c] = 0;
			ascPre.recordData[0x890 + sq[0]] = ascPre.recordData[0x890 + sq[sq.Count - 1]] = 1;
			ascPre.recordData[0x890 + sq[1]] = ascPre.recordData[0x890 + sq[sq.Count - 2]] = 2;
			Resume();
			Cell(Count(c => ascPre.checkBoard[c] > 256, true));
			Run(() => ascPre.dipaAct > 0 && ascPre.AW_PHASE[ascPre.baseAct] == 4353);
			Tap(320, 480);
			Turn();
			int[] board = (int[])ascPre.komaBoard.Clone();
			Suspend();
			Assert.Equal(1, ascPre.recordData[5]);
			Assert.NotEqual(0, ascPre.softData[2]);
			Resume();
			Assert.Equal(board, ascPre.komaBoard);
			Assert.Equal(1, typeof(player).GetField("passCount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ascPre.ply));
			Suspend();
			int lives = Lives();
			Key(2);
			Choose("いいえ");
			Choose("はい");
			Title();
			Assert.Equal(0, ascPre.recordData[5] & 1);
			Assert.Equal(lives - 1, Lives());
		});
	}

	// the map, too, takes a match left by its menu back up, as the same kind of match
	[Fact]
	public void SuspendedMatchResumesFromMap()
	{
		Boot(() =>
		{
			Title();
			Map();
			Point(1);
			Key(1);
			Turn();
			int type = ascPre.gameType;
			Suspend();
			// on the map with the match kept (the title's first key would offer to delete it): a life spent while the
			// app was away redraws it
			ascPre.recordData[5] = 0;
			Key(0);
			Map();
			ascPre.recordData[5] = 1;
			ascPre.recordData[ascPre.REC_HART] = ascPre.gma.encoInt(Lives() - 1);
			ascPre.catchPause = true;
			Choose("確認");
			Turn();
			Assert.Equal(type, ascPre.gameType);
		});
	}

	// with no life left a stage can't start: the game offers lives, the purchase ends unpaid with the game's message,
	// and a life comes back once its time has passed
	[Fact]
	public void NoLivesOffersPurchaseAndRefillWithTime()
	{
		Boot(() =>
		{
			Title();
			Map();
			ascPre.recordData[ascPre.REC_HART] = ascPre.gma.encoInt(0);
			ascPre.recordData[ascPre.REC_HARTIME] = ascPre.gsb.getNowSec();
			Frames(3);
			Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 1344);
			Point(1, false);
			Run(() => Has("はい"));
			Assert.StartsWith("ライフがないと出陣できません。", ascPre.mesBuffer[0]);
			Choose("はい");
			Choose("1個\u3000\u3000\u3000\u3000100円");
			Run(() => Said() == "購入できませんでした。");
			Assert.Equal(0, Lives());
			Tap(320, 480);
			Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 1344);
			ascPre.recordData[ascPre.REC_HARTIME] -= 1800;
			Frames(2);
			Assert.Equal(1, Lives());
		});
	}

	// the first stage tells its tutorials (tutofix) once: on the map how to start, in the match the rules; both are
	// marked seen
	[Fact]
	public void FirstStageShowsTutorialsAndMarksThemSeen()
	{
		Boot(() =>
		{
			Title();
			Map();
			Assert.Equal(0, ascPre.recordData[2] & (1 << 16));
			Point(1, false);
			Run(() => ascPre.tutoAct > 0);
			Assert.NotEqual(0, ascPre.recordData[2] & (1 << 16));
			Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 1544, tuto: true);
			// back to the map and the stage again: no tutorial this time
			Key(0);
			Map();
			Point(1);
			Assert.Equal(0, ascPre.tutoAct);
			Key(1);
			Run(() => ascPre.tutoAct > 0 && ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.FIELD_MAIN);
			Turn();
			Assert.Equal(1, ascPre.recordData[ascPre.REC_SV_SUBTUT] & 1);
		});
	}

	// the map from the title's first key (or as it is reached), once its sync with the server has settled
	static void Map()
	{
		if (ascPre.AW_ACTNO[ascPre.baseAct] != ascPre.GMAP_TITLE && ascPre.AW_ACTNO[ascPre.baseAct] != ascPre.GMAP_MAIN) Key(0);
		Run(() => ascPre.AW_ACTNO[ascPre.baseAct] == ascPre.GMAP_MAIN && ascPre.AW_PHASE[ascPre.baseAct] == 1344 && !ascPre.scanPause && !ascPre.suspTime);
	}

	// left by the field menu's 中断, back on the title
	static void Suspend()
	{
		Key(0);
		Choose("中断");
		Title();
	}

	// the title's resume key (2) and はい, on to the player's turn
	static void Resume()
	{
		Key(2);
		Choose("はい");
		Turn();
	}

	// the suspended match's squares (stones or room for one), as the save keeps them
	static List<int> Squares()
	{
		List<int> l = new List<int>();
		for (int c = 0; c < 144; c++)
			if ((ascPre.recordData[0x800 + c] & ascPre.BA_KOMA) != 0 || ascPre.recordData[0x890 + c] != 0) l.Add(c);
		return l;
	}

	// the suspended match set near its end: every square the player's but the stage's event square, the computer's
	// stone above it and the computer's last square; returns the event square and that last square
	static int Saved(out int last)
	{
		List<int> sq = Squares();
		int ev = sq.Find(c => (ascPre.recordData[0x800 + c] & 0x1f0000) >= ascPre.BOV_EVE && (ascPre.recordData[0x800 + c] & 0x1f0000) < ascPre.BOV_KEY);
		foreach (int c in sq) ascPre.recordData[0x890 + c] = 1;
		ascPre.recordData[0x890 + ev] = 0;
		last = sq[sq.Count - 1];
		ascPre.recordData[0x890 + ev - 12] = ascPre.recordData[0x890 + last] = 2;
		return ev;
	}

	// from the title, stage 12 of the map's page won by striking its event square on the match set near its end;
	// returns the event square and that last square
	static int Win(out int last)
	{
		Key(0);
		// no intrusion
		Choose(null, 50);
		Map();
		Point(12);
		Key(1);
		Turn();
		Suspend();
		int ev = Saved(out last);
		Resume();
		Cell(ev);
		Run(() => ascPre.AW_PHASE[ascPre.baseAct] == 12848);
		return ev;
	}
}
