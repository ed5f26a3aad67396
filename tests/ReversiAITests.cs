using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The computer opponent as player drives it in a match: createAI when the match is set up, then on
// each computer turn setAI and goThinkN (polled until it is no longer -2, as the turn phase does).
// Each answer is checked with player's own checkBitan and played with its own bitanKoma.
public class ReversiAITests : IDisposable
{
	player pl = new GameObject("player").AddComponent<player>();

	public void Dispose() {
		Host.Reset();
	}

	object call(string name, params object[] a) {
		return typeof(player).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(pl, a);
	}

	object field(string name) {
		return typeof(player).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pl);
	}

	// A field of w x h cells that take a stone in the board's top left; stones as x, y, side.
	void board(int w, int h, params int[] st) {
		ascPre.komaBoard = new int[144];
		ascPre.backBoard = new int[144];
		ascPre.checkBoard = new int[144];
		ascPre.biRock[0] = ascPre.biRock[1] = 0;
		for (int i = 0; i < w * h; i++) {
			ascPre.backBoard[i / w * 12 + i % w] = ascPre.BA_KOMA;
		}
		for (int i = 0; i < st.Length; i += 3) {
			call("setKomaData", st[i], st[i + 1], st[i + 2]);
		}
		call("createAI");
	}

	int think(int side, int lev, int hou) {
		call("setAI", side, lev, hou);
		int te = -2;
		for (int n = 0; n < 100 && te == -2; n++) {
			te = (int)call("goThinkN", side);
		}
		return te;
	}

	// One computer turn: the cell it plays, asserted legal, or -1, asserted only without a move.
	int turn(int side, int lev, int hou) {
		bool can = (bool)call("checkBitan", side, false);
		int te = think(side, lev, hou);
		if (can) {
			Assert.True(te >= 0 && ascPre.checkBoard[te] > 256, "not a legal cell: " + te);
		} else {
			Assert.Equal(-1, te);
		}
		return te;
	}

	[Fact]
	public void PlaysOnlyLegalMovesAndPassesOnlyWithoutOne() {
		for (int g = 0; g < 8; g++) {
			// 5x4 with two holes: few options, and sides run out of moves before the end.
			board(5, 4, 2, 1, 1, 3, 1, 2, 2, 2, 2, 3, 2, 1);
			ascPre.backBoard[0] = ascPre.backBoard[3 * 12 + 4] = 0;
			int side = 1, pass = 0;
			while (pass < 2) {
				int te = turn(side, side == 1 ? 10 : 1 + g, g % 3 * 40);
				if (te >= 0) {
					call("bitanKoma", te % 12, te / 12, side, true, null, false);
					pass = 0;
				} else {
					pass++;
				}
				side ^= 3;
			}
		}
	}

	[Fact]
	public void HighLevelTakesOpenCorner() {
		for (int g = 0; g < 10; g++) {
			// Side 2 may take the corner 0 (one stone) or cell 28 (three stones).
			board(5, 5, 1, 0, 1, 2, 0, 2, 0, 2, 2, 1, 2, 1, 2, 2, 1, 3, 2, 1);
			Assert.Equal(0, turn(2, 10, 0));
		}
	}

	[Fact]
	public void UsesItemOnlyWhenAllowed() {
		// Side 1 holds the corner; side 2 has the item 寝返り (id 1) in slot 1 with two left.
		board(5, 5, 0, 0, 1, 1, 1, 2, 2, 2, 1, 2, 1, 1, 3, 1, 2);
		ascPre.biRock[1] = 1;
		ascPre.recordData[224 + 1] = pl.encoInt(2);
		((int[][])field("itemLID"))[1] = new int[] { 0, 1, 0, 0, 0, 0, 0, 0, 0, 0 };
		int[] ng = ((int[][])field("itemUse"))[1] = new int[2];
		int te = think(2, 10, 0);
		Assert.Equal(1, ((ReversiAI)field("ai")).isUseItem());
		Assert.True((bool)call("checkItemArea", 1, 2) && ascPre.checkBoard[te] != 0);
		ng[1] = 3; // NG_ITEM_ZERO
		turn(2, 10, 0);
		Assert.True(((ReversiAI)field("ai")).isUseItem() < 0);
	}
}
