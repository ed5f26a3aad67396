using UnityEngine;

/// <summary>
/// The computer opponent. player makes it once per match (createAI), gives it the side, level and
/// blunder rate each computer turn (setAI) and polls it through goThinkN. The boards are the
/// game's own arrays: komaBoard 0 empty, 1/2 the sides; backBoard terrain bits, BA_KOMA on a cell
/// that takes a stone. A move is legal by the rule of player.bitanKoma: an empty cell that takes a
/// stone, with a run of the other side's stones in one of the 8 directions closed by one's own.
/// </summary>
public class ReversiAI
{
	const int ITEM_NEGA = 1;		// 寝返り: turns one stone of the other side (checkItemArea case 1)
	const int EV_KEY = 0x1F0000;	// the key square: it unlocks the items of the side landing on it

	static readonly int[] TBL_DX = { 1, 1, 0, -1, -1, -1, 0, 1 };
	static readonly int[] TBL_DY = { 0, 1, 1, 1, 0, -1, -1, -1 };

	int wid, hei, stage;
	int side, lev, hou;
	bool exec;
	int put = -1, item = -1;
	int[] koma, back, hint;
	// sumi: how many of the four lines through a cell are closed at one end by the edge or a cell
	// that holds no stone; 4 means a stone there can never be turned. evb: the bonus of a square
	// event. Both are kept until the terrain or the events change.
	int[] sumi, evb;
	int[] cand;
	string log = string.Empty;

	public void Create() {
		cand = new int[144];
	}

	public void Init(int w, int h) {
		wid = w;
		hei = h;
		if (cand == null || cand.Length < w * h) {
			cand = new int[w * h];
		}
		sumi = evb = null;
		put = item = -1;
		exec = false;
		log = string.Empty;
	}

	public void SetStageId(int st) {
		stage = st;
	}

	public void SetAiType(int sd, int lv, int ho) {
		side = sd;
		lev = lv;
		hou = ho;
	}

	public void Destroy() {
		koma = back = hint = sumi = evb = cand = null;
		exec = false;
	}

	public bool isExecCalc() {
		return exec;
	}

	public int decidePut() {
		return put;
	}

	public int isUseItem() {
		return item;
	}

	public string getExecLog() {
		return log;
	}

	public void Calc(int sd, int[] kb, int[] bb, bool geo, bool eve, bool ownItem, bool othItem,
			int[] ids, int[] ng, int[] vol, int[] evs, int[] sup, bool rot) {
		exec = true;
		side = sd;
		koma = kb;
		back = bb;
		hint = sup;
		if (geo || sumi == null) {
			makeSumi();
		}
		if (geo || eve || evb == null) {
			makeEvent(evs, ownItem, othItem);
		}
		// Level 1 to 10: captures weigh more and the random part less as the level rises, and the
		// corner term (s * s * 8) most of all; at level 1 the choice is all but random. hou is the
		// percent of turns played at random.
		int s = Mathf.Clamp(lev, 1, 10);
		int n = wid * hei;
		int co = 0, best = -int.MaxValue, sc, i, j;
		put = item = -1;
		for (j = 0; j < n; j++) {
			i = rot ? n - 1 - j : j;
			if ((sc = bitan(i)) <= 0) {
				continue;
			}
			cand[co++] = i;
			sc = sc * s + (isSumi(i) ? s * s * 8 : 0) + evb[i] * s + ascPre.makeRandomInt((11 - s) * 16);
			if (sc > best) {
				best = sc;
				put = i;
			}
		}
		bool boke = co > 0 && ascPre.makeRandomInt(100) < hou;
		if (boke) {
			put = cand[ascPre.makeRandomInt(co)];
		} else if (put >= 0 && s >= 3 && !isSumi(put) && ownItem) {
			thinkItem(ids, ng, vol);
		}
		log = "戦場" + stage + " 思考Lv" + lev + " 呆け" + hou + " 候補" + co + "手 " + (put < 0 ? "パス" : "位置:" + put) +
			(item >= 0 ? " 道具" + item : "") + (boke ? " (呆け)" : "");
		exec = false;
	}

	/// <summary>
	/// The cell for a square event that fired (落雷, 牛, 落石, 寝返り all strike one stone of the
	/// other side): the best placed such stone, or -1 to leave the game's random choice.
	/// </summary>
	public int getEventTarget() {
		if (lev < 3 || koma == null || sumi == null) {
			return -1;
		}
		return bestStone(false);
	}

	// Stones captured by a stone of side put on p, the same count as player.bitanKoma.
	int bitan(int p) {
		if (koma[p] != 0 || (back[p] & ascPre.BA_KOMA) == 0) {
			return 0;
		}
		int x = p % wid, y = p / wid, sum = 0;
		for (int i = 0; i < 8; i++) {
			int ax = x + TBL_DX[i], ay = y + TBL_DY[i], g = 0, c;
			while (ax >= 0 && ax < wid && ay >= 0 && ay < hei && (c = koma[ay * wid + ax]) != 0) {
				if (c == side) {
					sum += g;
					break;
				}
				ax += TBL_DX[i];
				ay += TBL_DY[i];
				g++;
			}
		}
		return sum;
	}

	bool hold(int x, int y) {
		if (x < 0 || x >= wid || y < 0 || y >= hei) {
			return false;
		}
		int p = y * wid + x;
		return koma[p] != 0 || (back[p] & ascPre.BA_KOMA) != 0;
	}

	void makeSumi() {
		sumi = new int[wid * hei];
		for (int p = 0; p < sumi.Length; p++) {
			int x = p % wid, y = p / wid;
			for (int i = 0; i < 4; i++) {
				if (!hold(x + TBL_DX[i], y + TBL_DY[i]) || !hold(x - TBL_DX[i], y - TBL_DY[i])) {
					sumi[p]++;
				}
			}
		}
	}

	bool isSumi(int p) {
		return sumi[p] == 4 || (hint != null && hint[p] != 0);
	}

	// Square events, read as player.checkEventPoint does: the key is worth a move while either
	// side's items are locked; events that strike the other side's stones are worth one.
	void makeEvent(int[] evs, bool ownItem, bool othItem) {
		evb = new int[wid * hei];
		for (int p = 0; p < evb.Length; p++) {
			int b = back[p], fon = b & EV_KEY;
			if ((b & 0xf0) == 0x50 || ((b & 0xf00) != 0 && (b & 0xf00) != 0x700)) {
				continue;
			}
			if (fon == EV_KEY) {
				evb[p] = (ownItem ? 0 : 2) + (othItem ? 0 : 1);
			} else if (fon >= ascPre.BOV_EVE && evs != null && (fon - ascPre.BOV_EVE) / 65536 < evs.Length) {
				switch (evs[(fon - ascPre.BOV_EVE) / 65536] & 0xFFFF) {
				case 1:
				case 5:
				case 8:
				case 10:
					evb[p] = 2;
					break;
				}
			}
		}
	}

	// A stone of the other side on the best cell (corners first); with nega only one the item
	// 寝返り may turn (not turned last turn). -1 when there is none.
	int bestStone(bool nega) {
		int oth = side != 1 ? 1 : 2;
		int co = 0, best = -1, sc;
		for (int p = 0; p < koma.Length; p++) {
			if (koma[p] != oth || (nega && (back[p] & ascPre.BA_BEFORE) != 0)) {
				continue;
			}
			sc = isSumi(p) ? 4 : sumi[p];
			if (sc > best) {
				best = sc;
				co = 0;
			}
			if (sc == best) {
				cand[co++] = p;
			}
		}
		if (co == 0 || (nega && best < 4)) {
			return -1;
		}
		return cand[ascPre.makeRandomInt(co)];
	}

	// Uses 寝返り on a corner stone of the other side, in place of a move that takes no corner, when
	// the item is in the list, not blocked (NG_ITEM_*) and still has a count.
	void thinkItem(int[] ids, int[] ng, int[] vol) {
		if (ids == null || ng == null || vol == null || vol.Length <= ITEM_NEGA || vol[ITEM_NEGA] <= 0) {
			return;
		}
		for (int i = 0; i < ng.Length && i < ids.Length; i++) {
			if (ids[i] == ITEM_NEGA && ng[i] == 0) {
				int p = bestStone(true);
				if (p >= 0) {
					put = p;
					item = ITEM_NEGA;
				}
				return;
			}
		}
	}
}
