/*
 * Builds the result screen: background, stage number, stars, VS name plates, turn markers, stone
 * counts and an item panel built from bitmasks. It also handles taps on that panel and runs a
 * small phased purchase dialog. Every sprite is drawn by exg into a numbered slot of
 * AW_DROID[resultAct], so drawResultBack must create resultAct before the other draw methods run.
 * Later calls replace or kill pieces by these slot numbers (1-8, 17-19, 20+n, 38-42, 60 upward).
 * makeRescB fills rescIList, touchGaiItem reads it, and makeGaiItemDialog sets the orgItem,
 * useItem, fixItem and biPhase state that fixGaiItem then steps through once per frame.
 */
using UnityEngine;
// プレイヤークラスＶａｒ３
public partial class player : ascPre {
	// リザルト用ＢＧ作製
	private void makeRescB() {
		float z;
		int g, i, j, m, o, p;
		int q = 0;
		int r;
		// rCast selects the three-row layout: the stage row plus two half-width rows for two
		// players, instead of two full-width rows. touchGaiItem repeats this same test, so the two
		// must stay in sync.
		bool rCast = rescMode > 0 || (gameType & 0x1f) == 16;
		// rescStage packs the course in its high 16 bits and the stage in its low 16. pLv[3] and
		// pLv[4] are joined into a 32-bit cLv whose 4-bit fields give the stage-item counts in bit
		// order. For example pLv[3]=0x0321 gives counts 1, 2, 3 for the first three set bits.
		short[] pLv = calBanCourse(rescStage >> 16, rescStage & 0xFFFF);
		int cLv = pLv[3] + (pLv[4] << 16);
		// Removes sprites from a previous build in the item range from slot 60 and the window
		// range from slot 38, so a rebuild from fixGaiItem does not stack on old sprites.
		killDroid(AW_DROID[resultAct], 60, 68);
		killDroid(AW_DROID[resultAct], 38, 4);
		// A value of -1 marks an empty cell; touchGaiItem returns false for such a cell.
		fillArray(rescIList, -1);
		exg.drawZoomImage(matbox[6], 320, 660 + reoffy, -1, 724, 474, 602, 286, 0xc08a, 602, 286, AW_DROID[resultAct][0], AW_DROID[resultAct], 38);
		if (!rCast) {
			exg.makeFreeWindow(140, 321, 732 + reoffy, -2, 574, 106, 0xc08a, AW_DROID[resultAct][0], AW_DROID[resultAct], 39);
			// Holds seven records of ten floats. Record 0 (indices 0-9) is the frame; records 1-6
			// start at index 10+g*10 and sit at x offsets -235, -141, -47, 47, 141, 235.
			float[] opt = new float[7 * 10];
			for (g = 0; g < 6; g++) {
				opt [g * 10 + 10] = g * 94 - 235;
				opt [g * 10 + 11] = 1;
				opt [g * 10 + 12] = opt [g * 10 + 13] = 0;
				opt [g * 10 + 14] = 1028;
				opt [g * 10 + 15] = 764;
				opt [g * 10 + 16] = opt [g * 10 + 17] = opt [g * 10 + 18] = opt [g * 10 + 19] = 88;
			}
			opt [1] = -55;
			opt [0] = opt [2] = opt [3] = 0;
			opt [4] = 1121;
			opt [5] = 764;
			opt [6] = opt [8] = 204;
			opt [7] = opt [9] = 40;
			exg.drawFreeMesh(matbox[6], 321, 732 + reoffy, -3, opt, -1, -1, 0xc000, AW_DROID[resultAct][0], AW_DROID[resultAct], 40);
		} else {
			exg.makeFreeWindow(140, 176, 732 + reoffy, -2, 284, 106, 0xc08a, AW_DROID[resultAct][0], AW_DROID[resultAct], 39);
			exg.makeFreeWindow(140, 465, 732 + reoffy, -2, 284, 106, 0xc08a, AW_DROID[resultAct][0], AW_DROID[resultAct], 41);
			float[] opt2 = new float[7 * 10];
			for (g = 0; g < 6; g++) {
				// The half-width cells use a 45-pixel step, so the offsets run from -112 to 113.
				opt2 [g * 10 + 10] = g * 45 - 112;
				opt2 [g * 10 + 11] = opt2 [g * 10 + 12] = opt2 [g * 10 + 13] = 0;
				opt2 [g * 10 + 14] = 1396;
				opt2 [g * 10 + 15] = 764;
				opt2 [g * 10 + 16] = opt2 [g * 10 + 18] = 40;
				opt2 [g * 10 + 17] = opt2 [g * 10 + 19] = 80;
			}
			opt2 [1] = -55;
			opt2 [0] = opt2 [2] = opt2 [3] = 0;
			opt2 [4] = 1121;
			opt2 [5] = 764;
			opt2 [6] = opt2 [8] = 204;
			opt2 [7] = opt2 [9] = 40;
			exg.drawFreeMesh(matbox[6], 176, 732 + reoffy, -3, opt2, -1, -1, 0xc000, AW_DROID[resultAct][0], AW_DROID[resultAct], 40);
			// The right-hand window reuses opt2 with only field 5 changed, so it takes its source
			// from a different row.
			opt2 [5] = 808;
			exg.drawFreeMesh(matbox[6], 465, 732 + reoffy, -3, opt2, -1, -1, 0xc000, AW_DROID[resultAct][0], AW_DROID[resultAct], 42);
		}
		// Row 0 is the stage items, row 1 is the player's own list, and row 2 exists only in
		// rCast.
		for (p = 0; p < (rCast ? 3 : 2); p++) {
			// z is the vertical position: 602 for row 0 and 733 for the other rows, plus reoffy.
			z = 602 + (p != 0 ? 131 : 0) + reoffy;
			o = 0;
			if (p == 0) {
				o = rescstgPre;
			} else {
				// Without bit 0x40 of gameType, the code draws two placeholder panels and the
				// message "My items can't be used!". The break then leaves the row loop, so no
				// list rows are built.
				if ((gameType & 0x40) != 0) {
					if (p == 1) {
						o = rescwlist + 0x8000;
					} else {
						o = getWList(rescChara[1]) + 0x8000;
					}
				} else {
					exg.drawZoomImage(matbox[6], 176, 721 + reoffy, -4, 1440, 764, 139, 61, 0xc08a, 280, 124, AW_DROID[resultAct][0], AW_DROID[resultAct], 60 + q);
					exg.drawZoomImage(matbox[6], 465, 721 + reoffy, -4, 1440, 764, 139, 61, 0xc08a, 280, 124, AW_DROID[resultAct][0], AW_DROID[resultAct], 60 + q + 1);
					exg.drawText("マイアイテムは\n使えません！", 176, 726 + reoffy, -5, 0xc00a, 24, 24, 36, 0xffffff, AW_DROID[resultAct][0], AW_DROID[resultAct], 60 + q + 2);
					q += 3;
					break;
				}
			}
			i = 0;
			// Each set bit among the low 16 takes the next column. For example o=0b1011 puts bit
			// indices 0, 1 and 3 in columns 0, 1 and 2.
			for (g = 0; g < 16; g++) {
				if ((o & (1 << g)) != 0) {
					if (p != 0 && g == (16 - 1)) {
						i = 1 * 5;
					}
					// The cell at p*6+i holds g for row 0 and g+16 for the other rows.
					// makeGaiItemDialog relies on codes of 16 and above to offer a purchase.
					rescIList[p * 1 * 6 + i] = g + (p <= 0 ? 0 : 1) * 16;
					float vx, vm;
					// Full-size cells step by 94 pixels from x 85. Half-width cells scale by
					// 0.45833334 (96 becomes 44) and step by 45 pixels from x 64 (left) or x 352
					// (right).
					if (p == 0 || !rCast) {
						vx = 85 + i * 94;
						vm = 1;
						r = 0;
					} else {
						if (p == 1) {
							vx = 64 + i * 45;
							vm = 0.45833334f;
							r = 1;
						} else {
							vx = 352 + i * 45;
							vm = 0.45833334f;
							r = 2;
						}
					}
					if (p == 0) {
						exg.drawZoomImage(matbox[1 * 3], vx, z + (r != 0 ? -10 : 0), -4, 0, 0, 96, 96, 0xc08a, 96 * vm, 96 * vm, AW_DROID[resultAct][0], AW_DROID[resultAct], 60 + q);
					} else {
						exg.drawZoomImage(matbox[1 * 3], vx, z + (r != 0 ? -22 : 0), -4, 100, 0, 96, 96, 0xc08a, 96 * vm, 96 * vm, AW_DROID[resultAct][0], AW_DROID[resultAct], 60 + q);
					}
					q++;
					// calBICode gives a 1-based code, and subtracting 1 makes it a row of
					// DTBL_ITEM_LIST, which has eight entries per item; the first two are the
					// source x and y. The icon is parented to the frame in slot 60+q-1, so it is
					// drawn at 0,0 relative to the frame.
					j = gsb.calBICode(g) - 1;
					exg.drawZoomImage(matbox[1 * 3], 0, 0, -1, eda.DTBL_ITEM_LIST[j * 8], eda.DTBL_ITEM_LIST[j * 8 + 1], 100, 100, 0xc08a, 100 * vm, 100 * vm, AW_DROID[resultAct][60 + q - 1], AW_DROID[resultAct], 60 + q);
					q++;
					// The count comes from the next 4-bit field of cLv for row 0, from decoded
					// recordData entry 208+g for row 1, and from resc2PIL[g] for row 2.
					if (p == 0) {
						m = cLv & 0xf;
						cLv >>= 4;
					} else {
						if (p == 1) {
							m = decoInt(recordData[(13 * 16 + 0) + g]);
						} else {
							m = resc2PIL[g];
						}
					}
					// Full-size cells get a badge at +22,+30 with a text child; half-width cells
					// draw an image number instead.
					if (r == 0) {
						exg.drawZoomImage(matbox[1 * 3], vx + 22, z + 30, -6, 200, 0, 48, 48, 0xc08a, 48, 48, AW_DROID[resultAct][0], AW_DROID[resultAct], 60 + q);
						exg.drawText("" + m, 0, -6, -1, 28, 0xc00a, 24, 28, 32, 0xffffff, AW_DROID[resultAct][60 + q], AW_DROID[resultAct], 60 + q + 1);
					} else {
						exg.preSetNumber(matbox[6], 0xc00a, AW_DROID[resultAct][0], AW_DROID[resultAct], 60 + q, null);
						exg.drawImageNumber(vx, z + 19, -6, 514, m, 0x642034e, 0x200030, 0x140020, 4, -4, 0xc00a, AW_DROID[resultAct], 60 + q);
					}
					// Each item uses four slots: frame, icon, badge and count.
					q += 2;
					i++;
				}
			}
		}
	}
	// ねこアイテムにタッチしたかチェック
	public bool touchGaiItem(int sw) {
		// Returns true only when a tap lands on a filled cell; in that case it opens the dialog.
		if (!TAP_TON) {
			return false;
		}
		if (!osc.touchArea(35, 552 + reoffy, RE_TUMY, 231)) {
			return false;
		}
		// A tap in the band between the rows, 652 to 683 above reoffy, is ignored.
		if (tuY >= (632 + 20) + reoffy && tuY < (663 + 20) + reoffy) {
			return false;
		}
		int m;
		if (!(rescMode > 0 || (gameType & 0x1f) == 16) || tuY < (632 + 20) + reoffy) {
			// Column = (tuX-35)/94 clamped to 0-5, and row = (tuY-602-reoffy)/113 clamped to 0-1.
			// For example tuX=230 and tuY=760+reoffy give i=2, j=1, so the cell is rescIList[8].
			int i = (int)((tuX - 35) / 94);
			int j = (int)((tuY - 602 - reoffy) / 113);
			i = (i >= 0 ? i <= 6 - 1 ? i : 6 - 1 : 0);
			j = (j >= 0 ? j <= 1 ? j : 1 : 0);
			m = rescIList[j * 1 * 6 + i];
			if (m < 0) {
				return false;
			}
		} else {
			// The lower half-width rows split at x=320 and use 46-pixel columns starting at x 40
			// or x 321. For example tuX=500 gives l=3, so the cell is rescIList[15].
			if (tuX < 320) {
				int l = (int)((tuX - 40) / 46);
				l = (l >= 0 ? l <= 6 - 1 ? l : 6 - 1 : 0);
				m = rescIList[l + 1 * 6];
			} else {
				int l = (int)((tuX - 321) / 46);
				l = (l >= 0 ? l <= 6 - 1 ? l : 6 - 1 : 0);
				m = rescIList[l + 1 * 2 * 6];
			}
			if (m < 0) {
				return false;
			}
		}
		// orgItem keeps the full code (16 and above for the list rows); useItem keeps only the bit
		// index that calBICode needs.
		orgItem = m;
		useItem = m & 0xf;
		makeGaiItemDialog(sw, 0, 40);
		return true;
	}
	// ねこアイテムダイアログ作製
	public void makeGaiItemDialog(int sw, int ix, float z) {
		// Resets the phase so that fixGaiItem starts from case 0.
		biPhase = 0;
		// Codes below 16 are stage items and get only a "Confirm" button. fixItem is cleared only
		// when sw is 2 or less.
		if (orgItem < 16) {
			if (sw <= 2) {
				fixItem = 0;
			}
			mesBuffer = new string[2];
			mesBuffer[0] = "";
			mesBuffer[1] = "確認";
		} else if (sw == 1 || sw == 3) {
			mesBuffer = new string[2];
			mesBuffer[1] = "確認";
			if (sw == 1) {
				fixItem = 0;
				mesBuffer[0] = "通信対戦中は、購入できません。";
			} else {
				mesBuffer[0] = "";
			}
		} else if (checkItemMax(orgItem)) {
			fixItem = 1;
			int sj = getItemIndex(orgItem);
			mesBuffer = new string[3];
			mesBuffer[1] = "購入する";
			mesBuffer[2] = "戻る";
			mesBuffer[0] = bbPrice[sj][0] + "円 (" + bbVolm[sj][0] + "個)";
		} else {
			fixItem = 0;
			mesBuffer = new string[2];
			mesBuffer[1] = "確認";
			mesBuffer[0] = "購入できません。(上限" + getItemLimit(orgItem) + "個)";
		}
		// makeItemDialog returns an actor index. The frame and icon are parented to its slot 1 at
		// a scale of 1.7 (the icon is drawn 153 pixels wide).
		int ita = gma.makeItemDialog(mesBuffer, CAM_SIZE, z, 400, 100, 130, ix, 0);
		exg.drawZoomImage(matbox[1 * 3], -200, -45, -1, 100, 0, 1 * 96, 1 * 96, 0xc08a, 1 * 96 * 1.7f, 1 * 96 * 1.7f, AW_DROID[ita][1], AW_DROID[ita], 10);
		int hj = gsb.calBICode(useItem) - 1;
		exg.drawZoomImage(matbox[1 * 3], -200, -45, -2, eda.DTBL_ITEM_LIST[hj * 8], eda.DTBL_ITEM_LIST[hj * 8 + 1], 100, 100, 0xc08a, 153, 153, AW_DROID[ita][1], AW_DROID[ita], 11);
		exg.drawText(getItemName(orgItem), 120, 508, z - 4, 100, 0x8002, 1 * 32, 1 * 32, 1 * 32, 0x604000, uicame, AW_DROID[ita], 12);
		exg.drawText(getItemShopStr(useItem), 205, 362, z - 4, 0x8000, 25, 28, 36, 0x806000, uicame, AW_DROID[ita], 13);
		exg.drawText(AW_STRING[ita][0], 580, 506, z - 4, 375, 0x8001, 28, 28, 36, 0x806000, uicame, AW_DROID[ita], 14);
	}
	// ねここん、ショップから任意アイテム購入実行
	public int fixGaiItem(bool sw) {
		// Returns -1 while the dialog is in progress and 0 once finished. Case 512 stays finished
		// until makeGaiItemDialog resets biPhase.
		switch (biPhase) {
		case 0:
			// Waits while dipaAct is above 0. With nothing to buy, or when dipaRet equals 2, the
			// dialog ends without the buy dialog.
			if (dipaAct > 0) {
				return -1;
			}
			if (fixItem == 0 || dipaRet == 2) {
				biPhase = 2 * 256;
				return 0;
			}
			gma.makeBuyDialog(320, CAM_SIZE, 70, orgItem, -1);
			biPhase = 2 * 16;
			return -1;
		case 2 * 16:
			if (dipaAct > 0) {
				return -1;
			}
			// After the buy dialog closes, sw rebuilds the item panel so the shown counts can
			// change.
			if (sw) {
				makeRescB();
			}
			biPhase = 2 * 256;
			return 0;
		case 2 * 256:
			return 0;
		default:
			return -1;
		}
	}
	// 結果ＢＧ作製
	private void drawResultBack(bool sw) {
		// Creates the result actor with 128 slots and a root object at depth 140; every other
		// method draws under that root.
		resultAct = makeAct(RESULT_DROID, 5, 0);
		AW_ASTS[resultAct] |= 0x10000;
		AW_DROID[resultAct] = new GameObject[64 * 2];
		AW_DROID[resultAct][0] = new GameObject("ITA");
		setObjectPos(AW_DROID[resultAct][0], 0, 0, 140);
		exg.drawZoomImage(matbox[6 * 1], -40, reoffy - 320 / 2, 0, 0, 0, 720, 1280, 0xc000, 720, 1280, AW_DROID[resultAct][0], AW_DROID[resultAct], 1);
		exg.drawZoomImage(matbox[6 * 1], -40, reoffy - 320 / 2, -10, 0 + 724, 0, 720, 132 * 2, 0xc000, 720, 132 * 2, AW_DROID[resultAct][0], AW_DROID[resultAct], 2);
		exg.drawZoomImage(matbox[6 * 1], -40, 1078 + reoffy - 320 / 2, -10, 0 + 724, 134 * 2, 720, 101 * 2, 0xc000, 720, 101 * 2, AW_DROID[resultAct][0], AW_DROID[resultAct], 3);
		exg.drawZoomImage(matbox[6 * 1], -40, 212 + reoffy - 320 / 2, -1, 1 * 1449, 0 * 68, 1 * 22, 1 * 48 * 2, 0xc000, 720, 1 * 48 * 2, AW_DROID[resultAct][0], AW_DROID[resultAct], 4);
		exg.drawZoomImage(matbox[6 * 1], -40, 1056 + reoffy - 320 / 2, -1, 1 * 1449, 134 * 2, 1 * 22, 1 * 48 * 2, 0xc000, 720, 22, AW_DROID[resultAct][0], AW_DROID[resultAct], 5);
		exg.makeFreeWindow(135, 320, 258 + reoffy - 320 / 2 + 31, -4, 276, 62, 0xc08a, AW_DROID[resultAct][0], AW_DROID[resultAct], 6);
		exg.drawZoomImage(matbox[6 * 1], 460, 260 + reoffy - 320 / 2, -3, 0 + 184, 839 * 2, 220, 124, 0xc000, 244, 124, AW_DROID[resultAct][0], AW_DROID[resultAct], 7);
		exg.drawZoomImage(matbox[6 * 1], 488, 263 + reoffy - 320 / 2, -3, 0 + 263 * 2, 949 * 2, 196, 1 * 20 * 2, 0xc000, 240, 1 * 20 * 2, AW_DROID[resultAct][0], AW_DROID[resultAct], 8);
	}
	// 結果、ステージ情報
	private void drawResultStage(int zst) {
		// zst is packed the same way as rescStage.
		int s = zst >> 16;
		int d = zst & 0xFFFF;
		exg.preSetNumber(matbox[6 * 1], 0xc000, AW_DROID[resultAct][0], AW_DROID[resultAct], 17, (s != 0 ? OTB_SENJOU2 : OTB_SENJOU));
		// Shows d+1. With s of 0, x is 345 for d below 9, 335 for d below 99 and 320 otherwise;
		// for example d=12 shows 13 at x=335.
		exg.drawImageNumber((s != 0 ? 355 : d < 1 * 99 ? d < 9 * 1 ? 345 : 335 : 320) + 0, 268 + reoffy - 320 / 2, -5, 515, d + 1, 1908, 0x1c0024, 0x1c0024, 0, -4, 0xc000, AW_DROID[resultAct], 17);
		// When SEB[9] is above 0, prints the calBanCourse fields. The size comes from the bytes of
		// pLv[0], and s chooses which byte of pLv[8] and pLv[9] is shown.
		if (SEB[9] > 0) {
			short[] pLv = ply.calBanCourse(s, d);
			exg.drawText((pLv[0] >> 8) + "x" + (pLv[0] & 0xff) + " " + STB_TIKEI[pLv[6] & 0xff] + "の" + STB_TENKI[pLv[6] >> 8] + " 遅延" + pLv[7] + " " + gma.calAIType((pLv[8] >> (s != 0 ? 0 : 8) & 0xff)) + "-呆け" + (pLv[9] >> (s != 0 ? 0 : 8) & 0xff), 320, 160 + reoffy, -6, 0xc002, 24, 24, 28, 0, AW_DROID[resultAct][0], AW_DROID[resultAct], 19);
		}
	}
	// 結果、星草
	private void drawResultStar(int vo, bool sw) {
		// With sw set, draws a single image and returns.
		if (sw) {
			exg.drawZoomImage(matbox[6 * 1], 320, CAM_SIZE + reoffy, -1, 324, 1826, 30 * 9, 17 * 4, 0xc08a, 30 * 9, 17 * 4, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 34);
			return;
		}
		exg.drawZoomImage(matbox[6 * 1], 232, CAM_SIZE + reoffy, -1, 362, 1916, 1 * 26 * 3, 1 * 26 * 3, 0xc08a, 78, 78, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 34);
		exg.drawZoomImage(matbox[6 * 1], 320, 475 + reoffy, -1, 362, 1916, 1 * 26 * 3, 1 * 26 * 3, 0xc08a, 78, 78, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 35);
		exg.drawZoomImage(matbox[6 * 1], 408, CAM_SIZE + reoffy, -1, 362, 1916, 1 * 26 * 3, 1 * 26 * 3, 0xc08a, 78, 78, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 36);
		// Clears the filled-star slots 57-59 before adding a child star on each of the first vo
		// bases.
		killDroid(AW_DROID[resultAct], 57, 1 * 3);
		if (vo >= 1) {
			exg.drawZoomImage(matbox[6 * 1], 0, 0, -1, 1 * 111 * 4, 1916, 1 * 26 * 3, 1 * 26 * 3, 0xc08a, 78, 78, AW_DROID[resultAct][20 + 34], AW_DROID[resultAct], 20 + 37);
		}
		if (vo >= 2) {
			exg.drawZoomImage(matbox[6 * 1], 0, 0, -1, 1 * 111 * 4, 1916, 1 * 26 * 3, 1 * 26 * 3, 0xc08a, 78, 78, AW_DROID[resultAct][20 + 35], AW_DROID[resultAct], 20 + 38);
		}
		if (vo >= 3) {
			exg.drawZoomImage(matbox[6 * 1], 0, 0, -1, 1 * 111 * 4, 1916, 1 * 26 * 3, 1 * 26 * 3, 0xc08a, 78, 78, AW_DROID[resultAct][20 + 36], AW_DROID[resultAct], 20 + 39);
		}
		// Tilts the outer two bases by ±5 degrees; their filled stars follow because they are
		// children.
		AW_DROID[resultAct][20 + 34].transform.rotation = Quaternion.Euler(0, 0, 5);
		AW_DROID[resultAct][20 + 36].transform.rotation = Quaternion.Euler(0, 0, -5);
	}
	// リザルトＶＳ
	private void drawResultVS(bool sw) {
		exg.setupWall(-1, 1);
		exg.drawZoomImage(matbox[6 * 1], 116, 414 + reoffy, -8, 216, 1284, 26 * 12, 13 * 6, 0xc08a, 26 * 12, 13 * 6, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 10);
		exg.drawText(rescName[0], 110, 422 + reoffy, -10, 200, 0xc01a, 32, 32, 32, 0xffffff, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 12);
		exg.drawZoomImage(matbox[6 * 1 + 4], 132, 275 + reoffy, -7, 0, 0, 20 * 10, 17 * 10, 0xc08a, 320, 272, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 14);
		exg.drawZoomImage(matbox[6 * 1], 524, 414 + reoffy, -8, 216, 1284, 26 * 12, 13 * 6, 0xc08a + 16, 26 * 12, 13 * 6, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 11);
		exg.drawText(rescName[1], 530, 422 + reoffy, -10, 200, 0xc01a, 32, 32, 32, 0xffffff, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 13);
		// The right portrait uses texture 4+rescBuf.
		exg.drawZoomImage(matbox[6 * 1 + 4 + rescBuf], 508, 275 + reoffy, -7, 0, 0, 20 * 10, 17 * 10, 0xc08a, 320, 272, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 15);
		// Slot 44 is drawn when sw is set and removed otherwise.
		if (sw) {
			exg.drawZoomImage(matbox[6 * 1], 444, (398 - 2) + reoffy, -11, 1718, 179 * 2 * 2, 128, 20 * 2, 0xc08a, 128, 20 * 2, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 24);
		} else {
			killDroid(AW_DROID[resultAct], 44, 1);
		}
	}
	// リザルト、よんだ？
	public void ready2P(int res) {
		// Acts only for res 1 after the result actor exists; it starts a 25-frame slide for slot
		// 37.
		if (res == 1 && resultAct != 0) {
			exg.drawZoomImage(matbox[6 * 1], 850, 482 + reoffy, -11, 1602, 191 * 4, 77 * 2 * 2, 78, 0xc08a, 77 * 2 * 2, 78, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 17);
			zdexStep3 = 25;
		}
	}
	// リザルト、ラインおいこ
	public void susumuPiko() {
		if (resultAct == 0 || AW_DROID[resultAct][20 + 17] == null) {
			return;
		}
		// The argument runs from π to 2π every 30 frames, so the offset moves between 0 and -20.
		// For example dTiming%30=15 gives -20.
		osc.offsetSkey(1 * 1, 2, 0, Mathf.Sin((dTiming % 30 + 30) * Mathf.PI / 30) * 20, 0);
		if (zdexStep3 > 0) {
			zdexStep3--;
			// Each frame places slot 37 at 530 plus 320 times calVeroDev of the remaining step
			// count.
			overObjectPos(AW_DROID[resultAct][20 + 17], 6 * 2, 530 + gsb.calVeroDev(0, 1, zdexStep3, 25) * 320, 0, 0);
		}
	}
	// リザルト、つぶやき君挨拶
	public void tubuyaPiko() {
		// tubuKeyJ is a state counter. At 0 it creates the sprite on a pivot. From 1 to 99 it
		// counts down while the pivot rotates. Then it waits from 100 to 130, and from 300 it
		// loops.
		if (softData[5] == 0) {
			return;
		}
		if (tubuKeyJ == 0) {
			// When the low byte of softData[5] is 25, the sprite uses another source rectangle
			// drawn at 80×63.
			bool tsubo = ((softData[5] & 0xff) == 25);
			exg.drawZoomImage(matbox [6 * 1], 680 + via.offx, 700 + reoffy, -60, !tsubo ? 1406 : 1330, 496, !tsubo ? 66 : 72, 58, 0xc08a, !tsubo ? 66 : 80, !tsubo ? 58 : 63, AW_DROID [resultAct] [0], AW_DROID [resultAct], 20 + 9);
			AW_DROID[resultAct][20 + 18] = new GameObject("ITA");
			AW_DROID[resultAct][20 + 18].transform.parent = AW_DROID[resultAct][0].transform;
			setObjectPosSlave(AW_DROID[resultAct][20 + 18], 680 + via.offx, 780 + reoffy, -2);
			AW_DROID[resultAct][20 + 9].transform.parent = AW_DROID [resultAct] [20 + 18].transform;
			tubuKeyJ = 30;
			return;
		}
		if (tubuKeyJ < 100) {
			tubuKeyJ--;
			AW_DROID[resultAct][20 + 18].transform.rotation = Quaternion.Euler(0, 0, 40 - gsb.calVero(-2, 0.3f, tubuKeyJ));
			if (tubuKeyJ == 0) {
				// Moves the sprite back under the root before the pivot in slot 38 is killed.
				AW_DROID[resultAct][20 + 9].transform.parent = AW_DROID[resultAct][0].transform;
				killDroid(AW_DROID[resultAct], 20 + 18, 1);
				tubuKeyJ = 100;
			}
			return;
		}
		if (tubuKeyJ < 300) {
			if ((++tubuKeyJ) < 130) return;
			osc.moveSkey(1 * 5, 2 * 3 + 1, 575 + via.offx, 640 + reoffy, 2 * 4 * 10);
			tubuKeyJ = 300;
			return;
		}
		// Cycles 300 to 329: 329 becomes 300 and 300 becomes 301. The bob offset goes from 0 to
		// -10 and back over 30 frames.
		tubuKeyJ = (tubuKeyJ + 1) % (1 * 30) + 1 * 300;
		osc.offsetSkey(1 * 5, 2, 0, -Mathf.Sin((tubuKeyJ) % (1 * 30) * Mathf.PI / (1 * 30)) * 10, 0);
	}
	// リザルト、手番描画
	public void drawResultTeban(int side, int cir, bool sw) {
		// side 1 swaps the two panels between x 132 and x 508 and the markers between x 264 and x
		// 376. Slots 24 and 25 are also used by drawResultStone.
		exg.drawZoomImage(matbox[6 * 1], side != 1 ? 508 : 132, 336 + reoffy, -6, 0, 1392, 282, 282, 0xc08a, 282, 282, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 0);
		exg.drawZoomImage(matbox[6 * 1], side == 1 ? 508 : 132, 336 + reoffy, -6, 286, 1392, 282, 282, 0xc08a, 282, 282, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 1);
		exg.drawZoomImage(matbox[6 * 1], side != 1 ? 376 : 264, 354 + reoffy, -9, 0, 1284, 52 * 2, 52 * 2, 0xc08a, 52 * 2, 52 * 2, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 2);
		exg.drawZoomImage(matbox[6 * 1], side == 1 ? 376 : 264, 354 + reoffy, -9, 108, 1284, 52 * 2, 52 * 2, 0xc08a, 52 * 2, 52 * 2, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 3);
		exg.drawZoomImage(matbox[6 * 1], 0, -5, -1, 572, 1284, 100, 100, 0xc08a + (side != 1 ? 16 : 0), 100, 100, AW_DROID[resultAct][20 + 2], AW_DROID[resultAct], 20 + 4);
		exg.drawZoomImage(matbox[6 * 1], 0, -5, -1, 572, 1388, 100, 100, 0xc08a + (side != 1 ? 16 : 0), 100, 100, AW_DROID[resultAct][20 + 3], AW_DROID[resultAct], 20 + 5);
	}
	// リザルト、待ち駒
	private void drawResultStone(int v1, int v2) {
		exg.preSetNumber(matbox[1 * 3], 0xc002, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 4, null);
		// v1 is always at x 264 and v2 at x 376, whatever the side; vsColor chooses the colour
		// value.
		exg.drawImageNumber(264, 354 + reoffy, -10, 515, v1, (vsColor[0] != 0 ? 0x3ca : 0x16803ca), 0x200030, 0x200030, 4, -4, 0xc00a, AW_DROID[resultAct], 20 + 4);
		exg.preSetNumber(matbox[1 * 3], 0xc002, AW_DROID[resultAct][0], AW_DROID[resultAct], 20 + 5, null);
		exg.drawImageNumber(376, 354 + reoffy, -10, 515, v2, (vsColor[1] != 0 ? 0x3ca : 0x16803ca), 0x200030, 0x200030, 4, -4, 0xc00a, AW_DROID[resultAct], 20 + 5);
	}
	// 戦勲計算
	public int calSenyu(int dt) {
		// The low byte is m and the next byte is n, and the result is the integer percentage
		// m*100/(m+n). For example m=3, n=1 gives 75, and m=0 gives 0 even when n=0.
		int m = dt & 0xff;
		int n = (dt >> 8) & 0xff;
		if (m == 0) {
			return 0;
		}
		if (n == 0) {
			return 100;
		}
		return m * 100 / (m + n);
	}
	// スターの個数
	public int calStar(int dt) {
		// When the stone counts are equal it is a draw: 0 stars in the 12288 game types, 1 star
		// otherwise.
		if (komaVolm[0] == komaVolm[1]) {
			if ((gameType & 12288) > 0) {
				return 0;
			}
			return 1;
		}
		// 100 gives 4, 85-99 gives 3, 70-84 gives 2 and 50-69 gives 1. 31-49 gives -1, 21-30 gives
		// -2, 1-20 gives -3, and 0 or less gives -4. Zero is returned only for a draw.
		return (dt != 100 ? dt < 85 ? dt < 70 ? dt < 50 ? dt <= 30 ? dt <= 20 ? dt <= 0 ? -4 : -3 : -2 : -1 : 1 : 2 : 3 : 4);
	}
	// 結果におけるつぶやコインの現在値が
	private bool resultHart(int sw) {
		int m = gma.chargeHart();
		int i = gma.checkGenTad(false);
		// Reports a change when sw is above 0, the charge differs from chargeWork, or checkGenTad
		// is non-zero. A negative sw reports the change but neither redraws nor updates
		// chargeWork.
		if (sw > 0 || chargeWork != m || i != 0) {
			if (sw >= 0) {
				drawHart(droidOya, droNazu, 0, m, 1);
				chargeWork = m;
			}
			return true;
		}
		return false;
	}
}
