using UnityEngine;

public partial class gameMain : ascPre {

#region 定数

	// Phase numbers, each the case label it has to reach.
	const int PHP_RANK_SBASE        = 272;
	const int PHP_LOBBY_MAIN_AGAIN2 = 496;
	const int PHP_SETE_INITB        = 576;
	const int PHP_GMAP_BEGIN        = 384;
	const int PHP_GMAP_BASE         = 1344;
	const int PHP_LOBBY_IDIN        = 2304;
	const int PHP_COBBY_CONNECT     = 0x1400;
	const int PHP_COBBY_WAIT        = 0x1600;
	const int PHP_COBOOM_JOIN       = 0x2100;
	const int PHP_COBOOM_CHECK      = 0x2300;
	/// <summary>
	/// Also the network bits of a game type (0x1000|0x2000) and the sequence window flags
	/// COSEQW_MARU|COSEQW_SHADOW.
	/// </summary>
	const int PHP_COBOOM_RETRY      = 0x3000;

	// Answers of the two-player challenge exchange (holdAns[0]).
	const int COMUBAT_YES = 1;
	const int COMUBAT_NO  = 2;

	const float drawP1 = -1f;
	const float drawP4 = -4f;
	const int   white  = 0xFFFFFF;

	/// <summary>
	/// The map area starts at this y; points on a page are measured from it.
	/// </summary>
	const int POS_GMAP_Y = 120;
	const int SEKI_CPU_COUNT = 3;		// gate visits without an opponent before the computer steps in
	const int SEKI_QUICK     = 60;		// minutes a battle takes off the gate's opening time

	/// <summary>
	/// Load requests: LOAD_IMAGE + slot&lt;&lt;12 + material number (REM_*), with an optional
	/// OVS_* shader; LOAD_TABLE reads the font table, BASE_SOUND all shared sounds, LOAD_SOUND +
	/// slot&lt;&lt;12 + music number fills a music buffer.
	/// </summary>
	public int[] RLT_INIT = {
		LOAD_IMAGE + (MAB_TFONT << 12) + REM_TFONT,
		LOAD_IMAGE + (MAB_ITCOMO << 12) + REM_ITCOMO,
		LOAD_IMAGE + (MAB_ADDCOMO << 12) + REM_ADDCOMO,
		LOAD_TABLE,
		BASE_SOUND
	};
	public int[] RLT_TITLE = {
		LOAD_IMAGE + (16 << 12) + REM_GMAP1,
		LOAD_IMAGE + (18 << 12) + REM_TITLE,
		LOAD_IMAGE + (19 << 12) + REM_TSEL,
		LOAD_SOUND + (44 << 12) + (BGM_TITLE & SF_DATA_MASK)
	};
	// Slot 17 holds the same sheet as 16; the lobby darkens it for pressed rows. 6 is the result sheet
	// the online match's battle panel is drawn on.
	public int[] RLT_LOBBY = {
		LOAD_IMAGE + (16 << 12) + REM_GMAP1,
		LOAD_IMAGE + (17 << 12) + REM_GMAP1,
		LOAD_IMAGE + (MAB_RESULT << 12) + REM_RESULT
	};
	// 18 is a darkened copy for locked points, 19 the additive glow, 6 the stage panel, 21/22 the
	// result text and its shadow.
	public int[] RLT_GMAP = {
		LOAD_IMAGE + (MAB_GMAP << 12) + REM_GMAP1,
		LOAD_IMAGE + (17 << 12) + REM_GMAP2,
		LOAD_IMAGE + (18 << 12) + REM_GMAP1,
		LOAD_IMAGE + (19 << 12) + REM_GMAP1,
		LOAD_IMAGE + (MAB_RESULT << 12) + REM_RESULT,
		LOAD_IMAGE + (21 << 12) + REM_RESULT,
		LOAD_IMAGE + (22 << 12) + REM_RESULT
	};
	// The pieces (20, 21, 24) use the animation shader; the board items (22, 23, 25, 26) share one
	// sheet that the field gives its own shaders.
	public int[] RLT_FIELD = {
		LOAD_IMAGE + (MAB_RESULT << 12) + REM_RESULT,
		LOAD_IMAGE + (MAB_FIELD << 12) + REM_GAMEUI,
		LOAD_IMAGE + (18 << 12) + REM_FLIGHT,
		LOAD_IMAGE + (19 << 12) + REM_BLIGHT,
		LOAD_IMAGE + OVS_ANIME + (MAB_BANIME << 12) + REM_HEI_A,
		LOAD_IMAGE + OVS_ANIME + (21 << 12) + REM_HEI2_A,
		LOAD_IMAGE + (22 << 12) + REM_BI_ANIME2,
		LOAD_IMAGE + (23 << 12) + REM_BI_ANIME2,
		LOAD_IMAGE + OVS_ANIME + (24 << 12) + REM_ISHI_A,
		LOAD_IMAGE + (25 << 12) + REM_BI_ANIME2,
		LOAD_IMAGE + (26 << 12) + REM_BI_ANIME2
	};

	// Room properties the lobby lists: name, ID and mode.
	string[] TBL_ENABLE_PRO = { PROP_KEY_PLAYER_NAME, PROP_KEY_PLAYER_ID, PROP_KEY_PLAY_MODE };
	// The six items of the present campaigns.
	int[] TBL_RERESULT = { BI_FIRE, BI_NEGA, BI_KAYA, BI_USI, BI_SAKU, BI_GAKI };
	// Result text (u, v) per star count + 4.
	int[] TBL_REMOJI = {
		0, 1400, 0, 1400, 0, 1400, 0, 1400,
		0, 1400, 300, 1400, 0, 1550, 300, 1550,
		0, 1700
	};
	// Petal kinds 1..7: source u, v, w, h and drawn w, h.
	int[] TBL_SIZE_BIRA = {
		960, 0, 48, 48, 48, 48,
		1012, 0, 48, 48, 48, 48,
		960, 52, 48, 48, 48, 48,
		1012, 52, 48, 48, 48, 48,
		960, 104, 48, 48, 56, 56,
		1012, 104, 48, 48, 56, 56,
		100, 0, 96, 96, 80, 80
	};
	// Three stars, each an empty and a filled quad: x, y, z, incline, u, v, w, h, drawn w, h.
	float[] DTB_GMAP_STAR = {
		-22, 0, 0, 0, 1020, 568, 40, 40, 24, 24,
		-22, 0, 0, 0, 1064, 568, 40, 40, 24, 24,
		0, -6, 0, 0, 1020, 568, 40, 40, 24, 24,
		0, -6, 0, 0, 1064, 568, 40, 40, 24, 24,
		22, 0, 0, 0, 1020, 568, 40, 40, 24, 24,
		22, 0, 0, 0, 1064, 568, 40, 40, 24, 24
	};
	// The map keys: back and shop.
	int[] SOFTBL_POS_GMAP = { 60, 937, 580, 937 };
	// The 13 points of a map page (x from the page's left edge, y from POS_GMAP_Y). Point 0 is
	// the gate from the previous page, point i the stage page*12+i-1.
	float[] TBL_GMAP_POS = {
		80, 330, 150, 520, 240, 620, 330, 520, 260, 380, 170, 250, 260, 130,
		380, 200, 470, 300, 560, 420, 470, 540, 560, 640, 660, 500
	};

#endregion

#region ワーク

	bool first;
	int kidopyu, kidosub;
	string battlePass = string.Empty;
	bool needSave, winDemo, tomoFirst, gendouFirst, sekiFirst;
	int tomoPhase;
	int nicoPhase;
	WebViewObject webview;
	int buyBusy;
	int fuyoCount;
	bool hoConnect;

	int gmapAct, gmapCur = -1, gmapCurWait, gmapTelop, gmapTouch, gmapTouchPos = -1;
	int bujump, dojump;
	float[] bposBuf = new float[13];
	bool ghartChange;
	int oldGhart;
	int hanaAct, hanaMode, hanaRet, henbanRet, hanaPowa, hanaChange, hanaBuwa, hanaType, hanaHane;

	int hartSpan = 1800;		// seconds for one life to come back
	int[] dataList;				// the rows of a data list (generals, catalogue rows)
	int rankSel;				// the ranking row whose records are shown

#endregion

#region データ画面

	/// <summary>
	/// Group ACTNO_STAT: no act of this group is made anywhere in the game, so there is nothing to
	/// run.
	/// </summary>
	public void procStat(int ix, int pmode, int ph) {
	}

	/// <summary>
	/// The data screens, each the base act opened through GAME_ESCAPE_S (phase 0 after BASE_CLEAR),
	/// and the new-general dialog, a slave act the map or the generals list waits on.
	/// </summary>
	public void procData(int ix, int pmode, int ph) {
		int i, n;
		if (pmode == BUSYO_SELDIA) {
			// AW_COUNT3 is the general, AW_COUNT2 -1 when the map has just won it.
			switch (ph) {
			case 0:
				i = AW_COUNT3[ix];
				mesBuffer = new string[3];
				mesBuffer[0] = "\n\n\n\n" + (AW_COUNT2[ix] < 0 ? "新しい武将\n" : "") + ply.getGloBusyoName(i) + "\n" + ply.getGloBusyoData(i, 0) + "\n\nこの武将で戦いますか？";
				mesBuffer[1] = "はい";
				mesBuffer[2] = "いいえ";
				makePlaneSelect(mesBuffer, 320, CAM_SIZE, 40, 32, 32, 40, ix, 4355);
				n = AW_SLAVE[ix];
				driveAct(n);
				exg.drawZoomImage(ply.materialBusyo(i), 0, -150, -5, 25, 20, 150, 150, 49290, 135, 135, AW_DROID[n][1], AW_DROID[n], 10);
				AW_PHASE[ix] = 1;
				break;
			case 1:
				if (AW_SLAVE[ix] > 0) break;
				// "はい" makes it the player's general.
				if (AW_SHARE[ix] == 1 && recordData[REC_MYCHARA] != AW_COUNT3[ix]) {
					recordData[REC_MYCHARA] = AW_COUNT3[ix];
					osc.saveRecord();
				}
				AW_SLAVE[AW_MASTOR[ix]] = 0;
				killAct(ix);
				break;
			}
		} else if (pmode == BUSYO_LIST) {
			switch (ph) {
			case 0:
				n = 0;
				dataList = new int[SIZEOF_BUSYO_REC];
				for (i = 0; i < SIZEOF_BUSYO_REC; i++) {
					if (pullBusyo(i) != 0) dataList[n++] = convIDXToBID(i);
				}
				makeDataScreen("武将一覧", SKEY_DATA_MODORU);
				makeDataList(n, 140f, CUB_BUSYOS);
				setFade(1, 256, 0, -1);
				AW_PHASE[ix] = 1;
				break;
			case 1:
				if (checkST(0)) {
					playSE(3, 0, -1);
					// Leaving the list, the new generals count as seen (the title's mark goes).
					for (i = 0; i < SIZEOF_BUSYO_REC; i++) {
						if ((pullBusyo(i) & 2) != 0) pushBusyo(i, pullBusyo(i) & ~2);
					}
					recordData[REC_EVENTBIT] &= ~(1 << BIT_EVENT_BGET);
					osc.saveRecord();
					setFade(129, 256, 0, -1);
					nextProcess(GAME_ESCAPE_S);
					break;
				}
				i = selectDataList();
				if (i < 0) break;
				playSE(4, 0, -1);
				osc.pauseMegaPanel(0);
				AW_SLAVE[ix] = makeAct(BUSYO_SELDIA, 0, ix);
				AW_COUNT2[AW_SLAVE[ix]] = i;
				AW_COUNT3[AW_SLAVE[ix]] = dataList[i];
				AW_PHASE[ix] = 2;
				break;
			case 2:
				if (AW_SLAVE[ix] > 0) break;
				// The rows are drawn again (the mark of the general in use), then the list goes on.
				fillArray(barManag[0], -1);
				osc.renewGenList(0);
				osc.resumeMegaPanel(0);
				AW_PHASE[ix] = 1;
				break;
			}
		} else if (pmode == SHOP_MAIN) {
			switch (ph) {
			case 0:
				// The rows of the catalogue the server sent that the shop sells (type 1).
				n = 0;
				dataList = new int[bbType != null ? bbType.Length : 0];
				for (i = 0; i < dataList.Length; i++) {
					if (bbType[i] == 1) dataList[n++] = i;
				}
				makeDataScreen("ショップ", SKEY_DATA_MODORU);
				makeDataList(n, 140f, -1);
				setFade(1, 256, 0, -1);
				AW_PHASE[ix] = 1;
				break;
			case 1:
				if (checkST(0)) {
					playSE(3, 0, -1);
					setFade(129, 256, 0, -1);
					nextProcess(GAME_ESCAPE_S);
					break;
				}
				i = selectDataList();
				if (i < 0) break;
				playSE(4, 0, -1);
				osc.pauseMegaPanel(0);
				if (SEB[SEB_CHILD] != 0) {
					makePlaneDialog("チャイルドロックがかかっています。\n保護者の方に設定をはずして\nもらわないと買い物はできません。",
						320, CAM_SIZE, 70, 32, 32, 48, 0, 0, 2819);
				} else {
					// An item is bought into the player's own stock (OFFSET_TEMP up).
					i = bbItem[dataList[i]];
					makeBuyDialog(320, CAM_SIZE, 70, i < 1000 ? i + OFFSET_TEMP : i, -1);
				}
				AW_PHASE[ix] = 2;
				break;
			case 2:
				if (dipaAct > 0) break;
				fillArray(barManag[0], -1);
				osc.renewGenList(0);
				osc.resumeMegaPanel(0);
				AW_PHASE[ix] = 1;
				break;
			}
		} else if (pmode == SENSEKI_LIST || pmode == SENSEKI_TANIN) {
			// The player's own records, or those of the player chosen in the ranking.
			if (ph == 0) {
				n = CUB[CUB_RANKPAGE];
				makeDataScreen((pmode == SENSEKI_LIST ? userName : rankidName[n][rankSel]) + "の戦績", SKEY_DATA_MODORU);
				exg.drawZoomImage(ply.materialBusyo(pmode == SENSEKI_LIST ? recordData[REC_MYCHARA] : rankidCID[n][rankSel]),
					100f, 190f, 460f, 25f, 20f, 150f, 150f, 32906, 120f, 120f, gacame, drobal, 2);
				exg.drawText(makeSenseki(pmode == SENSEKI_LIST), 40f, 280f, 460f, 32768, 28f, 40f, DIMO_COLOR, gacame, drobal, 3);
				setFade(1, 256, 0, -1);
				AW_PHASE[ix] = 1;
			} else if (checkST(0)) {
				playSE(3, 0, -1);
				setFade(129, 256, 0, -1);
				nextProcess(GAME_ESCAPE_S);
			}
		} else if (pmode == FIRST_CHARA) {
			switch (ph) {
			case 0:
				// The five first generals (all owned from the start).
				makeDataScreen("最初の武将を選んでください", 0);
				for (i = 0; i < 5; i++) {
					exg.drawZoomImage(ply.materialBusyo(i), 140f, 200f + i * 140f, 460f, 25f, 20f, 150f, 150f, 32906, 120f, 120f, gacame, drobal, 2 + i);
					skeySetM(i + 1, SKEY_DBUT_MID, ply.getGloBusyoName(i), 32f, 32f, 32f, DBUT_COLOR_N, DBUT_COLOR_P);
					osc.moveSkey(i + 1, 6, 420f, 200f + i * 140f, 0f);
				}
				setFade(1, 256, 0, -1);
				AW_PHASE[ix] = 1;
				break;
			case 1:
				for (i = 0; i < 5; i++) {
					if (checkST(i + 1)) break;
				}
				if (i == 5) break;
				playSE(4, 0, -1);
				AW_COUNT1[ix] = i;
				mesBuffer = new string[3];
				mesBuffer[0] = "「" + ply.getGloBusyoName(i) + "」で始めますか？";
				mesBuffer[1] = "はい";
				mesBuffer[2] = "いいえ";
				makePlaneSelect(mesBuffer, 320, CAM_SIZE, 40, 32, 32, 40, 0, 4355);
				AW_PHASE[ix] = 2;
				break;
			case 2:
				if (dipaAct > 0) break;
				if (dipaRet != 1) {
					AW_PHASE[ix] = 1;
					break;
				}
				// The new player is made on the server with this general; the reply gives the ID.
				recordData[REC_MYCHARA] = con_CID = AW_COUNT1[ix];
				makeComuSeq(null, CON_MAKE_USER, 12288);
				AW_PHASE[ix] = 3;
				break;
			case 3:
				if (coseqAct > 0) break;
				if (cmc.comuResult[1] < 0) {
					makePlaneDialog(getComuErrorMes(), 320, CAM_SIZE, 40, 32, 32, 48, -2, 0, 2819);
					AW_PHASE[ix] = 4;
					break;
				}
				recordData[REC_USERID] = userID;
				osc.saveRecord();
				setFade(129, 256, 0, -1);
				pushProc(BASE_CLEAR | ACT_DELETE | TITLE_MAIN);
				nextProcess(GAME_ESCAPE_S);
				break;
			case 4:
				if (dipaAct > 0) break;
				AW_PHASE[ix] = 1;
				break;
			}
		} else if (pmode == RANKING_MAIN || pmode == RANKING_RETURN) {
			// The two lists of the ranking reply (request 30); back from a player's records
			// (RANKING_RETURN) the page and the scroll are kept.
			switch (ph) {
			case 0:
				if (pmode == RANKING_MAIN) {
					CUB[CUB_RANKPAGE] = CUB[CUB_RANKPOS] = 0;
				}
				makeDataScreen("ランキング", SKEY_DATA_MODORU);
				skeySet(1, SKEY_RANK_TIME);
				osc.moveSkey(1, 6, 180f, 150f, 0f);
				skeySet(2, SKEY_RANK_WORLD);
				osc.moveSkey(2, 6, 460f, 150f, 0f);
				exg.drawText(getDayString(rankidNew) + "集計　あなたは" + rankidPart + "位", 320f, 100f, 465f, 32778, 24f, 24f, DIMO_COLOR, gacame, drobal, 2);
				makeDataList(rankidVolm != null ? rankidVolm[CUB[CUB_RANKPAGE]] : 0, 210f, CUB_RANKPOS);
				setFade(1, 256, 0, -1);
				AW_PHASE[ix] = 1;
				break;
			case 1:
				if (checkST(0)) {
					playSE(3, 0, -1);
					setFade(129, 256, 0, -1);
					nextProcess(GAME_ESCAPE_S);
					break;
				}
				for (i = 0; i < 2; i++) {
					if (checkST(i + 1)) break;
				}
				if (i < 2) {
					playSE(4, 0, -1);
					CUB[CUB_RANKPAGE] = i;
					CUB[CUB_RANKPOS] = 0;
					makeDataList(rankidVolm != null ? rankidVolm[i] : 0, 210f, CUB_RANKPOS);
					break;
				}
				i = selectDataList();
				if (i < 0) break;
				playSE(20, 0, -1);
				rankSel = i;
				setFade(129, 256, 0, -1);
				pushProc(BASE_CLEAR | ACT_DELETE | RANKING_RETURN);
				pushProc(BASE_CLEAR | ACT_DELETE | SENSEKI_TANIN);
				nextProcess(GAME_ESCAPE_S);
				break;
			}
		} else if (pmode == ENDING_MAIN) {
			// The course's 60 lords roll by with their ending words; the key sends the credit and
			// goes to the title (which tells of a course newly opened).
			switch (ph) {
			case 0:
				makeDataScreen(eda.STB_COURSE_NAME[seleCourse], SKEY_END_RETURN);
				makeDataList(60, 140f, -1);
				setFade(1, 256, 0, -1);
				AW_PHASE[ix] = 1;
				break;
			case 1:
				if (checkST(0)) {
					playSE(20, 0, -1);
					con_rtype = seleCourse;
					makeComuSeq(null, CON_SND_ENDING, 12288);
					setFade(129, 256, 0, -1);
					pushProc(BASE_CLEAR | ACT_DELETE | TITLE_MAIN);
					nextProcess(GAME_ESCAPE_S);
					break;
				}
				if (!EVT_DOWN && megaY[0] > megaUnLimY[0]) {
					megaY[0] -= 1f;
				}
				osc.renewGenList(0);
				break;
			}
		}
	}

	/// <summary>
	/// The settings (SETTEI_MAIN) and the transfer code (TAKIRO_MAIN). The title and the field
	/// open them with setePhase 0 (seteMode 128 from a match) and keep their own phase in
	/// AW_PHASE, so the phase here is setePhase.
	/// </summary>
	public void procConf(int ix, int pmode, int ph) {
		int i;
		switch (setePhase) {
		case 0:
			// The screen that opened it is cleared away (its acts too; the field comes back from
			// its own phase).
			seniFix(true, false, false);
			if (pmode == TAKIRO_MAIN) goto case 16;
			makeDataScreen("設定", SKEY_DATA_MODORU);
			for (i = 1; i <= 7; i++) {
				osc.moveSkey(i, 6, 320f, 120f + i * 100f, 0f);
			}
			setSeteKey();
			setFade(1, 256, 0, -1);
			setePhase = 1;
			break;
		case 1:
			if (checkST(0)) {
				playSE(3, 0, -1);
				osc.saveRecord();
				setFade(129, 256, 0, -1);
				nextProcess(GAME_ESCAPE_S);
				break;
			}
			for (i = 1; i <= 7; i++) {
				if (checkST(i)) break;
			}
			if (i > 7) break;
			playSE(4, 0, -1);
			switch (i) {
			case 1:
				SEB[SEB_SOUND_VOLM] = (SEB[SEB_SOUND_VOLM] + 1) % 6;
				osc.syncSaveData();
				break;
			case 2:
				SEB[SEB_SE_VOLM] = (SEB[SEB_SE_VOLM] + 1) % 6;
				osc.syncSaveData();
				break;
			case 3:
				SEB[SEB_VIB] ^= 1;
				break;
			case 4:
				SEB[SEB_QUICK] ^= 1;
				break;
			case 5:
				SEB[SEB_CHILD] ^= 1;
				break;
			case 6:
				// Set, a game starts with no intrusion and is not asked about it.
				recordData[REC_EVENTBIT] ^= OVS_TRDF;
				break;
			default:
				osc.saveRecord();
				setFade(129, 256, 0, -1);
				setePhase = 2;
				return;
			}
			setSeteKey();
			break;
		case 2:
			// Between the two pages.
			if (!checkFade(false)) break;
			nextProcess(pmode == SETTEI_MAIN ? TAKIRO_MAIN : SETTEI_MAIN);
			setePhase = 0;
			break;
		case 16:
			// The save goes up to the server, which answers the code that moves it to another
			// device (the title's 引っ越し).
			makeDataScreen("引っ越しコード", SKEY_DATA_MODORU);
			recordData[REC_SVTIME] = gsb.getNowMin();
			con_tag = 0;
			con_list = null;
			makeComuSeq(null, CON_SV_SAVE, 12288);
			setFade(1, 256, 0, -1);
			setePhase = 17;
			break;
		case 17:
			if (coseqAct > 0) break;
			if (cmc.comuResult[1] < 0) {
				makePlaneDialog(getComuErrorMes(), 320, CAM_SIZE, 40, 32, 32, 48, -2, 0, 2819);
			} else {
				osc.saveRecord();
				exg.drawText("あなたの引っ越しコード\n\n" + con_acode + "\n\n新しい端末のタイトル画面で\n「引っ越し」を選び\nこのコードを入れてください。",
					320f, 420f, 460f, 32778, 32f, 44f, DIMO_COLOR, gacame, drobal, 2);
			}
			setePhase = 18;
			break;
		case 18:
			if (!checkST(0)) break;
			playSE(3, 0, -1);
			setFade(129, 256, 0, -1);
			setePhase = 2;
			break;
		}
	}

	// The setting keys 1-7 with the values they hold; the transfer code only from the title.
	void setSeteKey() {
		string[] s = {
			"BGM　" + SEB[SEB_SOUND_VOLM],
			"効果音　" + SEB[SEB_SE_VOLM],
			"振動　" + (SEB[SEB_VIB] != 0 ? "あり" : "なし"),
			"対戦演出　" + (SEB[SEB_QUICK] != 0 ? "短い" : "通常"),
			"チャイルドロック　" + (SEB[SEB_CHILD] != 0 ? "あり" : "なし"),
			"乱入対戦の確認　" + ((recordData[REC_EVENTBIT] & OVS_TRDF) != 0 ? "しない" : "する"),
			"引っ越しコード"
		};
		for (int i = 0; i < s.Length; i++) {
			skeySetM(i + 1, (i < 6 || (seteMode == 0 && userID > 0)) ? SKEY_DBUT_WIDE : 0, s[i], 32f, 32f, 32f, DBUT_COLOR_N, DBUT_COLOR_P);
		}
	}

	// The backing of a data screen: a window over the screen, its title and the key 0 (none for 0).
	void makeDataScreen(string tit, int key) {
		exg.makeFreeWindow(DBOX_DATASC_MAKIB, 0f, 0f, 480f, 640f, GAMESC_SIZEY, 32768, gacame, drobal, 0);
		exg.drawText(tit, 320f, 50f, 465f, 32778, 36f, 36f, DIMO_COLOR, gacame, drobal, 1);
		skeyReset();
		osc.skeySetVolm(null, 0, 10);
		skeySet(0, key);
		osc.moveSkey(0, 6, 60f, 1000f - via.besy, 0f);
	}

	/// <summary>
	/// The list of a data screen on mega panel 0: vol rows of 100 from y down to above the keys,
	/// the scroll kept in CUB[cub] (none for -1). The parts of a row hang under droList[slot*10].
	/// </summary>
	void makeDataList(int vol, float y, int cub) {
		float h = 948f - via.besy - y;
		barDMax[0] = (int)((h + 99f) / 100f) + 1;
		osc.initMegaPanel(0, 10f, y, 620f, h, 0.4f, 80f, 0.2f);
		if (droList != null) killDroid(droList);
		droList = new GameObject[barDMax[0] * 10];
		for (int i = 0; i < barDMax[0]; i++) {
			exg.makeFreeWindow(DBOX_DATASC_SHOPBAR, 320f, 1500f, 470f, 600f, 92f, 32906, gacame, droList, i * 10);
		}
		osc.initBarList(0, vol, barDMax[0], null, 0, null, 0, cub);
		osc.initBarList2(0, 100f, 0f, 100f, 10f, 0, 0);
		osc.setUnderMega(0, true, cub >= 0 ? CUB[cub] : 0f, 0f, 0f, 0f, 0f);
		barOver[0] = overDataLine;
		osc.renewGenList(0);
	}

	// The row tapped (the finger lifted on the row it went down on), else -1. Scrolls the list.
	int selectDataList() {
		int i = -1;
		if (TAP_UP && barHold[0] >= 0 && osc.calGenSelPos(0) == barHold[0]) {
			i = barHold[0];
			osc.changeGenHold(0, -1, false);
		} else if (!EVT_DOWN && barHold[0] >= 0) {
			osc.changeGenHold(0, -1, false);
		}
		osc.moveGenList(0, true);
		return i;
	}

	// barOver of the data lists: row ofs into slot ofd (mod 1), placed at its y (mod -1 hides it).
	void overDataLine(int page, int mod, int ofd, int ofs) {
		GameObject[] dr = droList;
		GameObject o = dr[ofd * 10];
		int st = ofd * 10, i, p;
		if (mod > 0) {
			killDroid(dr, st + 1, 9);
			switch (AW_ACTNO[baseAct]) {
			case BUSYO_LIST:
				i = dataList[ofs];
				p = pullBusyo(convBIDToIDX(i));
				exg.drawZoomImage(ply.materialBusyo(i), -240f, 0f, -2f, 25f, 20f, 150f, 150f, 49290, 80f, 80f, o, dr, st + 1);
				exg.drawText(ply.getGloBusyoName(i), -180f, -20f, -4f, 49160, 32f, 32f, DIMO_COLOR, o, dr, st + 2);
				exg.drawText(ply.getGloBusyoData(i, 0), -180f, 22f, -4f, 49160, 24f, 24f, DIMO_COLOR, o, dr, st + 3);
				if (i == recordData[REC_MYCHARA] || (p & 2) != 0) {
					exg.drawText(i == recordData[REC_MYCHARA] ? "使用中" : "NEW", 250f, 0f, -4f, 49162, 24f, 24f, 0xC00000, o, dr, st + 4);
				}
				break;
			case SHOP_MAIN:
				p = dataList[ofs];
				i = bbItem[p];
				if (i < 1000) {
					int c = gsb.calBICode(i) - 1;
					exg.drawZoomImage(matbox[3], -240f, 0f, -2f, eda.DTBL_ITEM_LIST[c * 8], eda.DTBL_ITEM_LIST[c * 8 + 1], 100f, 100f, 49290, 80f, 80f, o, dr, st + 1);
					exg.drawText("所持 " + ply.getItemVolm(i + OFFSET_TEMP) + "/" + ply.getItemLimit(i), -180f, 22f, -4f, 49160, 24f, 24f, DIMO_COLOR, o, dr, st + 3);
				}
				exg.drawText(ply.getItemName(i), -180f, -20f, -4f, 49160, 32f, 32f, DIMO_COLOR, o, dr, st + 2);
				exg.drawText(bbPrice[p][0] + "円～", 280f, 0f, -4f, 49161, 28f, 28f, DIMO_COLOR, o, dr, st + 4);
				break;
			case ENDING_MAIN:
				i = 256 + seleCourse * 60 + ofs;
				p = seleCourse * 60 + ofs;
				exg.drawZoomImage(ply.materialBusyo(i), -240f, 0f, -2f, 25f, 20f, 150f, 150f, 49290, 80f, 80f, o, dr, st + 1);
				exg.drawText(ply.getGloBusyoName(i), -180f, -20f, -4f, 49160, 32f, 32f, DIMO_COLOR, o, dr, st + 2);
				exg.drawText(ply.getGloBusyoData(i, 1), -180f, 22f, -4f, 49160, 24f, 24f, DIMO_COLOR, o, dr, st + 3);
				exg.drawText(getDayString(recordData[REC_END_DAY + p]) + "\n" + (recordData[REC_END_BAT + p] & 0xFFFF) + "戦", 280f, 0f, -4f, 49161, 20f, 24f, DIMO_COLOR, o, dr, st + 4);
				break;
			default:
				p = CUB[CUB_RANKPAGE];
				exg.drawText(rankidRank[p][ofs] + "位", -250f, 0f, -4f, 49162, 32f, 32f, rankidID[p][ofs] == userID ? 0xC00000 : DIMO_COLOR, o, dr, st + 2);
				exg.drawZoomImage(ply.materialBusyo(rankidCID[p][ofs]), -160f, 0f, -2f, 25f, 20f, 150f, 150f, 49290, 80f, 80f, o, dr, st + 1);
				exg.drawText(rankidName[p][ofs], -100f, 0f, -4f, 49160, 32f, 32f, DIMO_COLOR, o, dr, st + 3);
				exg.drawText(rankidScore[p][ofs] + "点", 280f, 0f, -4f, 49161, 28f, 28f, DIMO_COLOR, o, dr, st + 4);
				break;
			}
		}
		overObjectPos(o, 2, 0f, mod < 0 ? 1500f : mesvec2.y + barDev[page] / 2f, 0f);
	}

	/// <summary>
	/// The records screen's text: the player's own records as player.sensekiTas and ketSave keep
	/// them (draws are the plays neither won nor lost), or for the player chosen in the ranking
	/// the rank, the score and the matches against them when a friend.
	/// </summary>
	string makeSenseki(bool own) {
		int[] r = recordData;
		string s;
		int i, p = CUB[CUB_RANKPAGE];
		if (!own) {
			s = "順位 " + rankidRank[p][rankSel] + "位　" + rankidScore[p][rankSel] + "点";
			for (i = 0; i < netFriend; i++) {
				if (friendID[i] == rankidID[p][rankSel]) {
					s += "\n\nこの人との対戦\n" + friendWin[i] + "勝 " + friendLose[i] + "敗 " + friendDrawn[i] + "分";
				}
			}
			return s;
		}
		s = "段位 " + eda.STB_REN_TITLE[r[REC_CBAT_REN] >> 16] + "　最多連勝 " + (r[REC_CBAT_REN] & 0xFFFF) + "　連勝中 " + r[REC_BEGIREN];
		if (rankidVolm != null) {
			s += "\nランキング " + rankidPart + "位";
		}
		string[] t = { "一人で対戦", "乱入対戦", "友達対戦" };
		for (i = 0; i < 3; i++) {
			p = REC_COU_PLY + i * 16;
			s += "\n\n【" + t[i] + "】\n" + r[p] + "戦 " + r[p + 8] + "勝 " + r[p + 9] + "敗 " + (r[p] - r[p + 8] - r[p + 9]) + "分"
				+ "\n完勝 " + r[p + 4] + "回　最短勝利 " + r[p + 6] + "手";
		}
		return s + "\n一人で勝つまで 最長" + r[REC_TIME_LONG] + "分 最短" + r[REC_TIME_SHORT] + "分 合計" + r[REC_TIME_TOTAL] + "分"
			+ "\n\n【関所】\n" + r[REC_GATE_COU] + "戦 " + r[REC_GATE_WIN] + "勝 " + r[REC_GATE_LOSE] + "敗";
	}

	// A day code (yyyymmdd) as text, "----/--/--" for none.
	string getDayString(int d) {
		return d <= 0 ? "----/--/--" : ((d & 127) + 2000) + "/" + gsb.getNumString((d >> 7) & 15, 18) + "/" + gsb.getNumString((d >> 11) & 31, 18);
	}

#endregion

#region ライフ

	/// <summary>
	/// True when vol lives are there. During a free period (REC_GENTAD_*) battles cost nothing,
	/// so then any count is there: needHart(999) tells that case apart.
	/// </summary>
	public bool needHart(int vol) {
		if (recordData[REC_GENTAD_DEND] != 0 && gsb.getNowSec() < recordData[REC_GENTAD_END]) {
			return true;
		}
		chargeHart();
		return decoInt(recordData[REC_HART]) >= vol;
	}

	/// <summary>
	/// Below haFolder a life comes back every hartSpan seconds, counted from REC_HARTIME and
	/// shortened by the petal bonus not yet sent. Returns the seconds to the next life, or -1 when
	/// the lives are full.
	/// </summary>
	public int chargeHart() {
		int v = decoInt(recordData[REC_HART]);
		if (v >= haFolder) {
			return -1;
		}
		int el = gsb.getNowSec() - recordData[REC_HARTIME] + decoInt(tbonus);
		if (el >= hartSpan) {
			int add = el / hartSpan;
			v = (v + add >= haFolder) ? haFolder : v + add;
			recordData[REC_HARTIME] += add * hartSpan;
			recordData[REC_HART] = encoInt(v);
			if (v >= haFolder) {
				return -1;
			}
			el -= add * hartSpan;
		}
		return hartSpan - el;
	}

	/// <summary>
	/// The lives the server keeps: count, the number that refills (haFolder), the seconds to the
	/// next life (while below haFolder), the seconds a life takes, and how many it has just added
	/// (already in the count). The refill start is set back from now, so the two clocks need not
	/// agree.
	/// </summary>
	public void setHartData(int hart, int hafo, int wait, int span, int add) {
		haFolder = hafo;
		if (span > 0) {
			hartSpan = span;
		}
		recordData[REC_HART] = encoInt(hart);
		if (hart < hafo) {
			recordData[REC_HARTIME] = gsb.getNowSec() - (hartSpan - wait);
		}
		chargeHart();
	}

#endregion

#region 同期

	/// <summary>
	/// Runs every tick on channel 3: sends the petal bonus once tbtime has run out (taking it off
	/// the local refill time), else vsMode whenever it differs from the last one sent, at most
	/// every SYNCOU ticks. vsCount below 0 keeps the mode off until the title has made contact.
	/// </summary>
	public void syncVSMODE() {
		if (!normalComu || userID == 0 || cmc.busyComu(3)) {
			return;
		}
		if (tbtime > 0 && --tbtime == 0) {
			con_tbonus = decoInt(tbonus);
			recordData[REC_HARTIME] -= con_tbonus;
			tbonus = encoInt(0);
			cmc.ConnectStart(3, CON_SND_TBONUS);
			return;
		}
		if (vsCount < 0) {
			return;
		}
		if (vsCount > 0) {
			vsCount--;
			return;
		}
		if (vsMode == vsBack) {
			return;
		}
		vsBack = vsMode;
		vsCount = SYNCOU;
		cmc.ConnectStart(3, CON_SND_VSMODE);
	}

	/// <summary>
	/// Save-data consistency at boot: the lead general must be owned, and with no animal general
	/// its stage reads as none.
	/// </summary>
	public void seigousei() {
		if (pullBusyo(convBIDToIDX(recordData[REC_MYCHARA])) == 0) {
			recordData[REC_MYCHARA] = 0;
		}
		if (recordData[REC_GENDOU_DEND] <= 0) {
			recordData[REC_GENDOU_STAGE] = -1;
		}
	}

	// The mode sent to the server: the match bits of the game type.
	public void calVsMode() {
		vsMode = gameType & MASK_CMBMAKE;
	}

	// Clears the online battle state.
	public void initCoba() {
		cobaMode = COBA_NONE;
		cobaResult = cobaAnser = cobaSeed = cobaSide = 0;
		retryMode = retryAnser = retryPoint = aiteRetry = 0;
		matchMode = matchPhase = matchWait = 0;
		cocoMatch = cocoTime = 0;
		hoConnect = false;
	}

	/// <summary>
	/// Tells procComu what to do: 0 nothing, 256 report in and stop, 512 look for an opponent,
	/// 1280 report in and then look.
	/// </summary>
	public void mamoCommand(int cmd) {
		matchMode = cmd;
	}

	// Matching on the map: the type is the match bits of the game type, the option the stage.
	public void mamoMake() {
		con_mamo_type = gameType & MASK_CMBMAKE;
		con_mamo_opt = matStage;
	}

	// Matching in the lobby: by passphrase (sw) or with the friend in con_TID.
	public void mamoMakeLobby(bool sw) {
		con_mamo_type = sw ? CMB_FRIEND + 1 : CMB_FRIEND;
		con_mamo_opt = matStage;
		if (sw) {
			con_pass = battlePass;
		}
	}

	/// <summary>
	/// Seconds since a friend's last report for which the state ol still holds: longer while in
	/// a battle than while waiting for one. sw 0 gives the looser limit used for showing.
	/// </summary>
	public int getTimeVSR(int ol, int sw) {
		int lim = ((ol & (8192 | 16384)) != 0) ? 1200 : 300;
		return (sw != 0) ? lim : lim * 2;
	}

	/// <summary>
	/// After the intruder went away: once (BIT_TUTO_AWAY) while intrusion is on, says so; with sw
	/// it asks whether to go on alone, answer 1 meaning yes. False when nothing was shown.
	/// </summary>
	public bool makeAwayDialog(bool sw) {
		if ((gameType & 128) == 0 || !tut.checkTuto(REC_TUTOBIT, BIT_TUTO_AWAY, true)) {
			return false;
		}
		if (sw) {
			mesBuffer = new string[3];
			mesBuffer[0] = "乱入してきた相手がいなくなりました。\n乱入対戦をやめて\nひとりで遊びますか？";
			mesBuffer[1] = "はい";
			mesBuffer[2] = "いいえ";
			makePlaneSelect(mesBuffer, 320, CAM_SIZE, 45, 32, 32, 40, 0, 4355);
		} else {
			makePlaneDialog("乱入してきた相手がいなくなりました。\n乱入対戦はタイトルの「乱入切替」で\n変えられます。", 320, CAM_SIZE, 40, 32, 32, 48, -2, 0, 2307);
		}
		return true;
	}

#endregion

#region 思考

	// A debug setting (0..) to a computer level: 1..10, then the quick "munou" level.
	public int calSatoAI(int sel) {
		return (sel < 10) ? sel + 1 : AI_MUNOU;
	}

	public string calAIType(int lev) {
		return (lev == AI_MUNOU) ? "無能" : "Lv" + lev;
	}

	// Like tutofix.checkTuto, but on the bits kept only for this run (powerTuto).
	public bool checkPowerTuto(int bt, bool sw) {
		if ((powerTuto & (1 << bt)) == 0) {
			if (sw) {
				powerTuto |= (1 << bt);
			}
			return true;
		}
		return false;
	}

#endregion

#region 武将記録

	/// <summary>
	/// Record index (IDX) of a general ID (BID): BIDs 0..4 and the half generals 128+ (16 a course)
	/// share IDX 0..19, famous generals 256+ start at OFFSET_YUMEI, animals 512+ at OFFSET_DOUBUTU.
	/// </summary>
	public int convBIDToIDX(int bid) {
		if (bid >= 512) {
			return OFFSET_DOUBUTU + bid - 512;
		}
		if (bid >= 256) {
			return OFFSET_YUMEI + bid - 256;
		}
		if (bid >= 128) {
			return (bid - 128) / 16 * 6 + 5 + bid % 16;
		}
		return bid;
	}

	public int convIDXToBID(int idx) {
		if (idx >= OFFSET_DOUBUTU) {
			return 512 + idx - OFFSET_DOUBUTU;
		}
		if (idx >= OFFSET_YUMEI) {
			return 256 + idx - OFFSET_YUMEI;
		}
		if (idx >= 5) {
			return 128 + (idx - 5) / 6 * 16 + (idx - 5) % 6;
		}
		return idx;
	}

	// One scrambled int per general at REC_BUSYO+IDX; 0 means not owned.
	public void pushBusyo(int idx, int dt) {
		recordData[REC_BUSYO + idx] = encoInt(dt);
	}

	public int pullBusyo(int idx) {
		return decoInt(recordData[REC_BUSYO + idx]);
	}

#endregion

#region アイテム

	/// <summary>
	/// Adds vol of item id on side 1 or 2: below 16 the stock for the match, 16 and up an owned
	/// item, 14 either way lives; 1000 and up are record items the callers keep. A nonzero sw then
	/// backs the record up on the server with sw as its tag.
	/// </summary>
	public void addBItem(int side, int id, int vol, int sw) {
		if (id < 1000) {
			int pt = ((id & MASKOF_BITEM) == 14) ? REC_HART : ((side != 1) ? REC_BITEM_2 : REC_BITEM_1) + id;
			int v = decoInt(recordData[pt]) + vol;
			int lim = ply.getItemLimit(id);
			recordData[pt] = encoInt(lim > 0 && v > lim ? lim : v);
		}
		if (sw != 0) {
			recordData[REC_SVTIME] = gsb.getNowMin();
			con_tag = sw;
			makeComuSeq(null, CON_SV_SAVE, 12288);
		}
	}

	/// <summary>
	/// Lists a present for the server as "id:vol" entries. With sw the count is cut to what can
	/// still be held.
	/// </summary>
	public void addItemConList(int id, int vol, bool sw = true) {
		if (sw && id < 1000) {
			int hav = ((id & MASKOF_BITEM) == 14) ? decoInt(recordData[REC_HART]) : decoInt(recordData[REC_BITEM_1 + OFFSET_TEMP + id]);
			int lim = ply.getItemLimit(id);
			if (lim > 0 && hav + vol > lim) {
				vol = lim - hav;
			}
		}
		if (vol <= 0) {
			return;
		}
		con_list = ((con_list == null || con_list.Length == 0) ? "" : con_list + ",") + id + ":" + vol;
	}

#endregion

#region 関所

	int gateRec(int cor, int ofs) {
		return REC_GOPEN + cor * SIZEOF_GOPEN + ofs;
	}

	// A gate stands in front of the player on the course (recordData[3] bit 2+course).
	public bool onSekisyo(int cor) {
		return cor >= 0 && cor < 2 && (recordData[REC_EVENTBIT] & (1 << (2 + cor))) != 0;
	}

	// The player has chosen to fight through the gate against other players.
	public bool activeSekisyo(int cor) {
		return onSekisyo(cor) && (recordData[gateRec(cor, GOPEN_COMU)] & 1) != 0;
	}

	// The gate's opening time has come.
	public bool checkSekiTime(int cor) {
		return onSekisyo(cor) && gsb.getNowMin() >= recordData[gateRec(cor, GOPEN_TIME)];
	}

	/// <summary>
	/// Counts the map visits at an active gate without an opponent; after SEKI_CPU_COUNT the
	/// computer takes the opponent's place (the count is cleared when one comes).
	/// </summary>
	public bool checkSekiCPU(int cor) {
		if (!activeSekisyo(cor)) {
			return false;
		}
		return ++recordData[gateRec(cor, GOPEN_CPU)] >= SEKI_CPU_COUNT;
	}

	// Bit 1: the gate is being fought, bit 2: with the player's own items.
	public int expSekisyo(int cor) {
		return activeSekisyo(cor) ? recordData[gateRec(cor, GOPEN_COMU)] & 3 : 0;
	}

	/// <summary>
	/// Records the opponent just beaten at the gate and returns how many are beaten now, never
	/// more than the gate asks for.
	/// </summary>
	public int addSekisyo(int cor) {
		int nk = recordData[gateRec(cor, GOPEN_NORMA)];
		int ki = recordData[gateRec(cor, GOPEN_VOL)];
		if (ki < nk && GOPEN_DATA + (ki + 1) * SIZEOF_GODATA <= SIZEOF_GOPEN) {
			int pt = gateRec(cor, GOPEN_DATA + ki * SIZEOF_GODATA);
			recordData[pt + GODATA_CID] = aiteChara;
			gsb.storeName(aiteName, recordData, pt + GODATA_NAME, 12);
			recordData[gateRec(cor, GOPEN_VOL)] = ++ki;
		}
		return ki;
	}

	// Each battle played while a gate waits brings its opening nearer.
	public void quickSekisyo(int cor) {
		if (onSekisyo(cor)) {
			recordData[gateRec(cor, GOPEN_TIME)] -= SEKI_QUICK;
		}
	}

#endregion

#region 期間イベント

	/// <summary>
	/// The free period (lives cost nothing) from the server's list: starts or ends it in the
	/// record (REC_GENTAD_DISP asks for the notice) and returns 1 when it changed, else 0. sw
	/// also saves the change.
	/// </summary>
	public int checkGenTad(bool sw) {
		int now = gsb.getNowSec();
		int act = -1;
		for (int i = 0; i < genTadVolm; i++) {
			if (genTadTimeS[i] <= now && now < genTadTimeE[i]) {
				act = i;
				break;
			}
		}
		if (act >= 0) {
			if (recordData[REC_GENTAD_DEND] != 0 && recordData[REC_GENTAD_SER] == genTadSer[act]) {
				return 0;
			}
			recordData[REC_GENTAD_SER] = genTadSer[act];
			recordData[REC_GENTAD_STA] = genTadTimeS[act];
			recordData[REC_GENTAD_END] = genTadTimeE[act];
			recordData[REC_GENTAD_DEND] = genTadDDE[act];
		} else {
			if (recordData[REC_GENTAD_DEND] == 0 || now < recordData[REC_GENTAD_END]) {
				return 0;
			}
			recordData[REC_GENTAD_DEND] = 0;
		}
		recordData[REC_GENTAD_DISP] = 1;
		if (sw) {
			osc.saveRecord();
		}
		return 1;
	}

	/// <summary>
	/// The animal general: one whose time is over leaves; with sw a new one from the server's list
	/// (not met before) takes a stage already reached on the course (cor, or the chosen course).
	/// REC_GENDOU_DISP asks for the notice either way.
	/// </summary>
	public void checkGenDou(int cor, bool sw) {
		int now = gsb.getNowSec();
		if (recordData[REC_GENDOU_DEND] > 0) {
			if (now < recordData[REC_GENDOU_END]) {
				return;
			}
			recordData[REC_GENDOU_DEND] = 0;
			recordData[REC_GENDOU_STAGE] = -1;
			recordData[REC_GENDOU_DISP] = 1;
		}
		if (!sw) {
			return;
		}
		for (int i = 0; i < genDouVolm; i++) {
			if (genDouTimeS[i] > now || now >= genDouTimeE[i] || genDouSer[i] == recordData[REC_GENDOU_SER]) {
				continue;
			}
			if (cor < 0) {
				cor = seleCourse;
			}
			int st = makeRandomInt(getMaxStage(cor) + 1);
			// Boss stages keep their own general.
			if (st % 4 == 3) {
				st--;
			}
			recordData[REC_GENDOU_DEND] = genDouDDE[i] > 0 ? genDouDDE[i] : 1;
			recordData[REC_GENDOU_SER] = genDouSer[i];
			recordData[REC_GENDOU_ID] = genDouID[i];
			recordData[REC_GENDOU_AI] = genDouAI[i];
			recordData[REC_GENDOU_HOU] = genDouHou[i];
			recordData[REC_GENDOU_WIN] = recordData[REC_GENDOU_LOSE] = 0;
			recordData[REC_GENDOU_START] = genDouTimeS[i];
			recordData[REC_GENDOU_END] = genDouTimeE[i];
			recordData[REC_GENDOU_STAGE] = (cor << 16) + st;
			recordData[REC_GENDOU_DISP] = 1;
			return;
		}
	}

	// The animal general of serial ser leaves: beaten (sw) or fled.
	public void awayGenDou(int ser, bool sw) {
		if (recordData[REC_GENDOU_SER] != ser) {
			return;
		}
		recordData[sw ? REC_GENDOU_WIN : REC_GENDOU_LOSE]++;
		recordData[REC_GENDOU_DEND] = 0;
		recordData[REC_GENDOU_STAGE] = -1;
	}

	// After the server's event list was read: an animal general whose event is gone leaves.
	public void checkOverEvent() {
		if (!nowGenDou()) {
			return;
		}
		for (int i = 0; i < genDouVolm; i++) {
			if (genDouSer[i] == recordData[REC_GENDOU_SER]) {
				return;
			}
		}
		recordData[REC_GENDOU_DEND] = 0;
		recordData[REC_GENDOU_STAGE] = -1;
		recordData[REC_GENDOU_DISP] = 1;
	}

#endregion

#region 入力・メール

	// Text entry through the device keyboard; moveKeyIn gives 0 while typing.
	public void initKeyIn(string str, bool numeric = false) {
		intext = str;
		keyboard = TouchScreenKeyboard.Open(str, numeric ? TouchScreenKeyboardType.NumberPad : TouchScreenKeyboardType.Default);
	}

	/// <summary>
	/// 1 when the text is in intext, -1 when the entry was given up (intext keeps what it was),
	/// 0 while typing.
	/// </summary>
	public int moveKeyIn() {
		if (keyboard == null) {
			return -1;
		}
		if (keyboard.done) {
			intext = keyboard.text;
			keyboard = null;
			return 1;
		}
		if (keyboard.wasCanceled || !keyboard.active) {
			keyboard = null;
			return -1;
		}
		return 0;
	}

	public void MailTo(string adr, string sub, string body) {
		Application.OpenURL("mailto:" + adr + "?subject=" + System.Uri.EscapeDataString(sub) + "&body=" + System.Uri.EscapeDataString(body));
	}

#endregion

#region マップ

	/// <summary>
	/// Builds the previous, current and next page (page slot = page % 3, kept in AW_ARRAY of the
	/// map actor). Only slots whose page changed are rebuilt, all three with sw. A slot keeps its
	/// holder [0], so the pieces standing on it survive a rebuild of the same page.
	/// </summary>
	public void makeGmapPanel(bool sw) {
		int id = contAct;
		int cor = seleCourse;
		int mp = maxStage / 12;
		for (int inp = 0; inp < 3; inp++) {
			int im = CUB[1] + inp - 1;
			int st = (im + 3) % 3;
			if (!sw && AW_ARRAY[id][st] == im) {
				continue;
			}
			GameObject[] dr = AW_DRORAY[gmapAct][st];
			if (dr == null) {
				dr = AW_DRORAY[gmapAct][st] = new GameObject[133];
				dr[0] = new GameObject("GMAP");
				dr[0].transform.parent = droidOya.transform;
				setObjectPos(dr[0], calGmapX(inp), POS_GMAP_Y, 465, false);
			} else {
				killDroid(dr, 1, dr.Length - 1);
				if (AW_ARRAY[id][st] != im) {
					if (drobal[11] != null && drobal[11].transform.parent == dr[0].transform) killDroid(drobal, 11, 3);
					if (drobal[14] != null && drobal[14].transform.parent == dr[0].transform) killDroid(drobal, 14, 3);
				}
			}
			AW_ARRAY[id][st] = im;
			fillArray(AW_WARRAY[gmapAct][st], 0);
			fillArray(AW_WFARRAY[gmapAct][st], 0f);
			if (im < 0 || im >= 20) {
				continue;
			}
			if (im == mp) {
				gmapCur = -1;
			}
			for (int i = 0; i < 13; i++) {
				float x = TBL_GMAP_POS[i * 2];
				float y = TBL_GMAP_POS[i * 2 + 1];
				int ii = i * 10 + 3;
				AW_FARRAY[gmapAct][st * 26 + i * 2] = x;
				AW_FARRAY[gmapAct][st * 26 + i * 2 + 1] = y;
				makeGmapPath(st, i);
				if (i == 0) {
					if (im > 0) makeGmapGate(dr, im, x, y);
					continue;
				}
				int s = im * 12 + i - 1;
				exg.drawZoomImage(checkBlight(im, i) ? matbox[16] : matbox[18], x, y, -1, 1020, 484, 80, 80, 16522, 72, 72, dr[0], dr, ii + 1);
				exg.drawText("" + (s + 1), x, y, -2, 0xc00a, 24, 24, 24, white, dr[0], dr, ii + 2);
				if (s < maxStage) {
					int j = recordData[1024 + cor * 256 + s] >> 29 & 7;
					exg.drawFreeMesh(matbox[16], x, y + 13, -4, DTB_GMAP_STAR, -1,
						j == 0 ? 21 : (j == 1 ? 22 : (j == 2 ? 26 : 42)), 16384, dr[0], dr, ii + 3);
				} else if (s % 4 == 3) {
					// The boss of the stage waits above its point until beaten.
					dr[ii + 4] = new GameObject("BOSS");
					dr[ii + 4].transform.parent = dr[0].transform;
					setObjectPosSlave(dr[ii + 4], x, y - 60, -6);
					AW_WARRAY[gmapAct][st][i * 2 + 1] = 1000 + (int)(y - 60);
					exg.drawZoomImage(matbox[3], 0, 0, 0, 384, 666, 146, 146, 16522, 64, 64, dr[ii + 4], dr, ii + 5);
					exg.drawZoomImage(ply.materialBusyo(ply.calStageChara(s + cor * 65536)), 0, 0, -1, 25, 20, 150, 150, 16522, 58, 58, dr[ii + 4], dr, ii + 6);
				}
			}
			if (im == mp) {
				int j = !onSekisyo(cor) ? maxStage % 12 + 1 : 0;
				// The guide blinks over the point to go to next (contGmapPanel shows it).
				exg.drawZoomImage(matbox[16], TBL_GMAP_POS[j * 2], TBL_GMAP_POS[j * 2 + 1] - 70, -7, 1020, 402, 64, 78, 16522, 48, 58, dr[0], dr, j * 10 + 3);
				dr[j * 10 + 3].SetActive(false);
				if (drobal[11] == null) {
					makeGmapCursor(im, j, TBL_GMAP_POS[j * 2], TBL_GMAP_POS[j * 2 + 1], 11, 0);
				}
			}
			if (drobal[14] == null) {
				makeGenDouCursor();
			}
		}
	}

	// The three waypoints of each step (x stored negated, y as 320-y, as procGame reads them):
	// point i to i+1, and for 12 the two leaving this page plus the last one before point 0.
	void makeGmapPath(int st, int i) {
		float x1, y1, x2, y2;
		if (i < 12) {
			x1 = TBL_GMAP_POS[i * 2]; y1 = TBL_GMAP_POS[i * 2 + 1];
			x2 = TBL_GMAP_POS[i * 2 + 2]; y2 = TBL_GMAP_POS[i * 2 + 3];
		} else {
			x1 = TBL_GMAP_POS[24]; y1 = TBL_GMAP_POS[25];
			x2 = TBL_GMAP_POS[0] + 720; y2 = TBL_GMAP_POS[1];
		}
		for (int k = 1; k <= 3; k++) {
			float wx = x1 + (x2 - x1) * k / 4;
			if (i == 12 && k == 3) wx -= 720;
			AW_WFARRAY[gmapAct][st][i * 6 + k * 2 - 2] = -wx;
			AW_WFARRAY[gmapAct][st][i * 6 + k * 2 - 1] = 320 - (y1 + (y2 - y1) * k / 4);
		}
	}

	// Point 0: the gate button ([2], "button_000" with its on and clear states) and, while the
	// gate is shut, the fortress ([4], [5]).
	void makeGmapGate(GameObject[] dr, int im, float x, float y) {
		bool shut = onSekisyo(seleCourse) && im == maxStage / 12 && im > recordData[20 + seleCourse];
		dr[2] = new GameObject("GATE");
		dr[2].transform.parent = dr[0].transform;
		setObjectPosSlave(dr[2], x, y, -1);
		GameObject[] bt = new GameObject[3];
		bt[0] = new GameObject("button_000");
		bt[0].transform.parent = dr[2].transform;
		setObjectPosSlave(bt[0], 0, 0, 0);
		exg.drawZoomImage(matbox[16], 0, 0, 0, 1020, 484, 80, 80, 16522, 80, 80, bt[0], bt, 1);
		exg.drawZoomImage(matbox[16], 0, 0, -1, 1104, 484, 80, 80, 16522, 80, 80, bt[0], bt, 2);
		bt[1].name = "button_000_on";
		bt[2].name = "button_000_clear";
		bt[1].SetActive(shut);
		bt[2].SetActive(!shut);
		if (shut) {
			exg.drawZoomImage(matbox[16], x, y - 40, -3, 868, 180, 150, 140, 16522, 120, 112, dr[0], dr, 4);
			exg.drawZoomImage(matbox[16], x + 30, y - 90, -4, 868, 330, 60, 60, 16522, 48, 48, dr[0], dr, 5);
		}
	}

	// The point of a page in mesvec2, relative to its page: mode 1 the mark, mode 2 where a piece
	// stands.
	public void getBushOfs(int page, int pos, int mode) {
		int ix = (page % 3) * 26 + pos * 2;
		mesvec2.x = AW_FARRAY[gmapAct][ix];
		mesvec2.y = AW_FARRAY[gmapAct][ix + 1] - (mode == 1 ? 16 : 0);
	}

	/// <summary>
	/// A piece in drobal[st..st+2] on point pos of page: [st] stands on the point, [st+1] is the
	/// portrait that jumps (gmapJump), [st+2] its frame. mode 0 is the player's general (slot 10),
	/// 1 the animal general.
	/// </summary>
	public void makeGmapCursor(int page, int pos, float x, float y, int st, int mode) {
		killDroid(drobal, st, 3);
		drobal[st] = new GameObject("CURSOR");
		drobal[st].transform.parent = AW_DRORAY[gmapAct][page % 3][0].transform;
		setObjectPosSlave(drobal[st], x, y, -8);
		exg.drawZoomImage(mode != 0 ? ply.materialBusyo(recordData[REC_GENDOU_ID]) : matbox[10], 0, -40, -1, 25, 20, 150, 150, 16522, 60, 60, drobal[st], drobal, st + 1);
		exg.drawZoomImage(matbox[3], 0, 0, 1, 384, 666, 146, 146, 16522, 66, 66, drobal[st + 1], drobal, st + 2);
	}

	// The animal general's piece, when it is on this course and its page is built.
	public void makeGenDouCursor() {
		killDroid(drobal, 14, 3);
		if (!nowGenDou() || (recordData[REC_GENDOU_STAGE] >> 16) != seleCourse) {
			return;
		}
		int s = recordData[REC_GENDOU_STAGE] & 0xFFFF;
		int page = s / 12;
		if (AW_ARRAY[contAct][page % 3] != page) {
			return;
		}
		int pos = s % 12 + 1;
		makeGmapCursor(page, pos, AW_FARRAY[gmapAct][page % 3 * 26 + pos * 2], AW_FARRAY[gmapAct][page % 3 * 26 + pos * 2 + 1], 14, 1);
	}

	/// <summary>
	/// One frame of the portrait jump of the piece at drobal[st]: bounces while cnt counts down,
	/// and returns the new count.
	/// </summary>
	public int gmapJump(int cnt, int st) {
		if (drobal[st + 1] == null) {
			return 0;
		}
		float h = 0;
		if (cnt > 0) {
			cnt--;
			h = Mathf.Abs(Mathf.Sin(cnt * Mathf.PI / 25)) * 24;
		}
		overObjectPos(drobal[st + 1], 10, 0, -40 - h, 0);
		return cnt;
	}

	// Both pieces back on their feet.
	public void resetCjump() {
		bujump = gmapJump(0, 11);
		dojump = gmapJump(0, 14);
	}

#endregion

#region ロビー部品

	// The backing of the lobby: header (pushed down by ofs, shorter in the friend lobby) and
	// bottom bar.
	public void makeDasUpDown(GameObject[] droray, float ofs, bool sw) {
		float h = sw ? 200f : 300f;
		exg.drawZoomImage(matbox[16], -40f, ofs + via.besy - 300f + h, 480f, 0f, 0f, 720f, h, 32768, 720f, h, gacame, droray, 0);
		exg.drawZoomImage(matbox[16], -40f, GAMESC_SIZEY - 136f - via.besy, 480f, 0f, 304f, 720f, 136f, 32768, 720f, 136f, gacame, droray, 1);
	}

	// The wide top roll of a scroll window.
	public void makimonoA(float y, float z, int st) {
		exg.drawZoomImage(matbox[3], 0f, y, z, 0f, 816f, 640f, 74f, 32768, 640f, 74f, gacame, drobal, st);
	}

	// The thin bottom roll.
	public void makimonoC(float y, float z, int st) {
		exg.drawZoomImage(matbox[3], 3f, y, z, 0f, 942f, 634f, 24f, 32768, 634f, 24f, gacame, drobal, st);
	}

	// The player's own card in the friend lobby: portrait, name and (sw 2) the ID friends search.
	public void makeKojin(int sw, int x, int y) {
		float py = 200f + y + via.besy;
		exg.drawZoomImage(matbox[3], 90f + x, py, 455f, 384f, 666f, 146f, 146f, 32906, 120f, 120f, gacame, drobal, 20);
		exg.drawZoomImage(matbox[10], 90f + x, py, 454f, 25f, 20f, 150f, 150f, 32906, 110f, 110f, gacame, drobal, 21);
		exg.drawText(userName, 170f + x, py - 24f, 454f, 32776, 32f, 32f, 32f, DIMO_COLOR, gacame, drobal, 22);
		if (sw >= 2) {
			exg.drawText(gsb.makeIDString(userFID, false), 170f + x, py + 24f, 454f, 32776, 28f, 28f, 28f, DIMO_COLOR, gacame, drobal, 23);
		}
	}

#endregion
}
