/*
 * Drives the board screen of a match for the player class. It animates the scattered pieces of a
 * crushed gun, the turn countdown, the texture scrolling, and rain, snow and pulsing sprites each
 * frame, reading per-object state from the AW_* arrays and the drobal and tenko object slots. It
 * also sets up who the opponent is, steps the packed stage index, and handles a placed move, a
 * pass or an item use. At battle end it sends the online result and writes the packed per-stage
 * record. Mode checks throughout test bits of gameType: 31 selects the mode, 0x1000 and 0x2000
 * mark online play, and 0x100 marks a mode that skips stage records.
 */
using UnityEngine;

public partial class player : ascPre {
	
	// そのほか処理
	private bool drawGun(int ix, float x, float y, float z, int tbs){
		// Each of the 14 pieces of actor ix has a table pair of angle and speed. The angle counts
		// 1024 units to a full turn, since it is multiplied by PI/512, and the speed is scaled by
		// 1/96. The method returns true while any piece is still waiting or still on screen.
		int[] tblPos = TBL_CRUSH_GUN_DIR[tbs];
		int len = 14;
		bool endSw = false;
		for(int lp = 0; lp < len; lp++){
			if(AW_DROID[ix][lp] == null) continue;
			int data;
			// The post-increment advances the piece's frame counter on every call. A negative
			// value is a start delay, so the piece keeps the effect alive but is not drawn yet.
			if((data = AW_ARRAY[ix][lp]++) < 0){
				endSw = true;
				continue;
			}
			float dx, dy;
			float xx = tblPos[lp * 2] * Mathf.PI / 512f;
			dx = Mathf.Cos(xx) * tblPos[lp * 2 + 1] / 96f;
			dy = Mathf.Sin(xx) * tblPos[lp * 2 + 1] / 96f;
			dx = x + dx * data + AW_FARRAY[ix][lp];
			// Vertical motion adds gravity of 0.8 per frame squared: at data=10 the term is
			// 0.8*100/2 = 40. The AW_FARRAY offsets are used as follows: lp is the x offset, lp+14
			// the y offset, lp+56 the extra y speed, lp+70 the current scale and lp+84 the target
			// scale.
			dy = y + (dy + AW_FARRAY[ix][lp + 56]) * data + 0.8f * data * data / 2 + AW_FARRAY[ix][lp + 14];
			// The cut-off is 430 screen units converted to camera space. A piece that passes it is
			// destroyed and does not count toward keeping the effect alive.
			if(dy >= 430f * gaOrtho / CAM_SIZE - gacame.transform.position.y){
				killDroid(AW_DROID[ix], lp, 1);
				continue;
			}
			endSw = true;
			overObjectPos(AW_DROID[ix][lp], len, dx, dy, 0f);
			// For the first 20 counts of AW_COUNT1 the scale moves from 1 toward the lp+84 target
			// through calVeroDev. After that the last stored scale is reused.
			if(AW_COUNT1[ix] <= 20) AW_FARRAY[ix][lp + 70] = gsb.calVeroDev(0f, 2f, AW_COUNT1[ix], 20f) * (AW_FARRAY[ix][lp + 84] - 1f) + 1f;
			mesvec3.x = mesvec3.y = AW_FARRAY[ix][lp + 70];
			mesvec3.z = 1f;
			AW_DROID[ix][lp].transform.localScale = mesvec3;
			if(data > 5){
				mesvec3.x = mesvec3.y = 0f;
				// After 5 frames each piece spins 4 degrees per call, odd-indexed pieces one way
				// and even ones the other.
				mesvec3.z = (lp & 1) != 0 ? -4f : 4f;
				AW_DROID[ix][lp].transform.Rotate(mesvec3);
			}
		}
		return endSw;
	}
	// ステージ移動
	public bool moveStage(int dt){
		// rescStage packs the course in its high 16 bits and the stage in its low 16 bits.
		// codeZstage turns that into one linear sequence whose last index is limStage[3]-1. Only a
		// backward step that actually moves returns true.
		int sSeq = gma.codeZstage(rescStage >> 16, rescStage & 0xFFFF);
		int mSeq = limStage[3] - 1;
		if(dt < 0){
			if(sSeq == 0) return false;
			if((sSeq = sSeq + dt) <= 0){
				// Clamping at the start writes 0 directly, which is course 0, stage 0 in the
				// packed form.
				rescStage = 0;
				return true;
			}
			rescStage = gma.decodeZstage(limStage, sSeq);
			return true;
		}else{
			if(sSeq == mSeq) return false;
			if((sSeq = sSeq + dt) > mSeq) sSeq = mSeq;
			rescStage = gma.decodeZstage(limStage, sSeq);
			return false;
		}
	}
	
	// ステージコンストラクト
	private void initField(){
		// The board is 12x12, giving 144 cells indexed row*12+column. Only slot 6 of boardObject
		// is allocated here.
		boardObject = new GameObject[7][];
		boardObject[6] = new GameObject[144];
		coliObject = new GameObject[144];
		backBoard = new int[144];
		komaBoard = new int[144];
		checkBoard = new int[144];
		backData = new int[144];
		settiData = new int[144];
		futidata = new int[144];
	}
	/// <summary>
	/// With sw true the opponent and side come from the current selection. With sw false the state
	/// of an interrupted battle is restored from the REC_SV_* record slots.
	/// </summary>
	private void calField(bool sw){
		vsChara[0] = recordData[30];
		vsName[0] = userName;
		ecoMode = (gameType & 4096) != 0;
		useSide = recordData[11];
		if(sw){
			if((gameType & 12288) > 0){
				// The two online peers get opposite sides: with cobaSide 0 the master gets side 1
				// and the other peer gets side 2.
				stSide = !vsMaster ? 2 - cobaSide : cobaSide + 1;
				seleStage = rescStage & 0xFFFF;
				seleCourse = (int)(rescStage >> 16);
			}else{
				stSide = useSide + 1;
				if((gameType & 31) == 16){
					vsChara[1] = gateChara;
					vsName[1] = eda.STB_GATE_NAME[gateName];
				}else if(checkVSGenDou(-1)){
					vsChara[1] = recordData[REC_GENDOU_ID];
					vsName[1] = getGloBusyoName(vsChara[1]);
				}else{
					// The stage key packs the course times 65536 plus the stage, the same layout
					// as rescStage.
					vsChara[1] = calStageChara(seleStage + seleCourse * 65536);
					vsName[1] = calStageName(seleStage + seleCourse * 65536);
					// A retry is counted only when the chosen stage is at or past the progress
					// stored for the course in recordData[16+course].
					if(seleStage >= recordData[16 + seleCourse]) plusRetry();
				}
			}
			calTikei(seleStage);
		}else{
			rescName[0] = userName;
			stSide = recordData[REC_SV_STSIDE];
			seleStage = recordData[REC_SV_STAGE] & 0xFFFF;
			vsChara[1] = recordData[REC_SV_CHARA];
			rescName[1] = vsName[1] = gsb.loadName(recordData, REC_SV_NAME, 16);
			// The terrain record holds the background in its low byte and the weather above it.
			stgBack = recordData[REC_SV_TIKEI] & 0xff;
			stgTenki = recordData[REC_SV_TIKEI] >> 8;
			stgDelay = recordData[REC_SV_DELAY];
		}
		// The colours and banrot follow the side: side 1 takes colour 1 and leaves banrot false.
		vsColor[0] = stSide == 1 ? 1 : 0;
		vsColor[1] = stSide == 1 ? 0 : 1;
		banrot = !(stSide == 1);
	}
	private void againOffBattle(){
		rescChara[1] = vsChara[1] = recordData[REC_SV_CHARA];
		rescName[1] = vsName[1] = gsb.loadName(recordData, REC_SV_NAME, 16);
	}
	// ステージ完了判定
	private void comuBattleEnd(){
		// ロビー関連
		coseqAct = 0;
		// The BA_BREAK flag, set at the end of this method, makes it run only once per battle.
		if((aevFlag & BA_BREAK) != 0) return;
		// The stage code is stage+1+course*1000. For example, course 2, stage 4 gives 2005.
		con_stage = seleStage + 1 + seleCourse * 1000;
		con_1P = komaVolm[0];
		con_2P = komaVolm[1];
		con_volm = rescShare;
		con_item = rescStar;
		if((gameType & 31) == 16 || (gameType & 0x100) != 0){
			// In gate mode or with bit 0x100, a message goes out only when no stars were earned,
			// and con_volm is then forced to 1.
			if(rescStar <= 0){
				con_volm = 1;
				gma.makeComuSeq(null, 13, 12288);
			}
		}else if((gameType & 12288) > 0){
			con_TID = aiteID;
			con_comu = (gameType & 0x2000) != 0 ? 0 : 1;
			gma.makeComuSeq(null, 11, 12288);
		}else gma.makeComuSeq(null, 4, 12288);
		aevFlag |= BA_BREAK;
	}
	private int getAiteStatus(int id){
		if(netFriend == 0) return 0;
		for(int ix = 0; ix < netFriend; ix++){
			if(friendID[ix] == id) return friendSts[ix];
		}
		return 0;
	}
	// ステージ完了判定
	private void ketSave(){
		// Broken-off battles and modes with any of bits 0x100, 0x1000 or 0x2000 save the record
		// without touching the per-stage entry.
		if((aevFlag & BA_FIRE) != 0){
			osc.saveRecord();
			return;
		}
		if((gameType & 12544) != 0){
			osc.saveRecord();
			return;
		}
		// A per-stage entry sits at 0x400 + course*256 + stage. Its low byte holds the 1P pieces
		// and the next byte the 2P pieces. Bits 16-28 are kept as they are, and the bits from 29
		// up hold the stars.
		int sData = recordData[0x400 + seleCourse * 256 + seleStage];
		int s1P = calSenyu(sData & 0xFFFF);
		int s2P = calSenyu(komaVolm[0] + (komaVolm[1] << 8));
		int s3P = rescStar >= 0 ? rescStar : 0;
		// The entry is replaced only when the new calSenyu score matches or beats the stored one.
		if(s2P >= s1P){
			sData = (sData & 0x1fff0000) | s3P << 29 | komaVolm[0] | komaVolm[1] << 8;
			// Every fourth stage (index%4 == 3) closes a group of four, whose data sits at offset
			// course*60 + stage/4.
			if(seleStage % 4 == 3) recordData[REC_END_DAY + seleCourse * 60 + seleStage / 4] = gsb.getDDTime();
		}
		if(seleStage % 4 == 3){
			int snd = recordData[REC_END_BAT + seleCourse * 60 + seleStage / 4];
			// The group's battle counter in the low 16 bits stops at 0xFFFF.
			if((snd & 0xFFFF) < 0xFFFF) snd++;
			recordData[REC_END_BAT + seleCourse * 60 + seleStage / 4] = snd;
		}
		recordData[0x400 + seleCourse * 256 + seleStage] = sData;
		osc.saveRecord();
	}
	private void stopCTime(){
		mdAction &= ~0x01;
		// When the time has run out, the time-out image is shown. Otherwise only the countdown
		// popup in slot 69 is removed.
		if(wait1P == 0) drawCTout();
		else killDroid(drobal, 69, 3);
	}
	private void resetCTime(bool sw){
		// The countdown restarts from the full WAIT_COMUP, and the gauge is redrawn at full width.
		wait1P = WAIT_COMUP;
		mdAction &= ~0x01;
		if(playComu(plSide)){
			killDroid(drobal, 69, 3);
			drawTimeGauge();
		}else if(sw && plSide == 2) drawRensyo(1, true);
	}
	private void plusRetry(){
		// Bits 16-22 of the stage entry count retries, which stop at 100 (0x64).
		int cse = seleCourse * 256 + seleStage;
		int stt = recordData[0x400 + cse];
		int tst = stt & 0x7f0000;
		if(tst >= 0x640000) return;
		tst += 0x010000;
		stt += 0x010000;
		recordData[0x400 + cse] = stt;
		// recordData[60] and [61] keep the highest retry count and the stage it belongs to. If any
		// scanned stage already has more retries, nothing is recorded. If [60] is 0, the current
		// stage is stored without scanning.
		if(recordData[60] > 0){
			for(int lp = 0; lp < 512; lp++){
				// On reaching index 240 of each 256-entry course, the loop jumps to 255 and the
				// increment takes it to the next course, so entries 240-255 are never compared.
				if((lp & 255) == 255 - 15){
					lp += 15;
					continue;
				}
				if((recordData[0x400 + lp] & 0x7f0000) > tst) return;
			}
		}
		// For example, after the increment a retry field of 0x050000 stores 5.
		recordData[60] = tst >> 16;
		recordData[61] = seleStage + seleCourse * 65536;
	}
	
	// 移動位置・全体演出等メイン分
	private void moveDetail(int md){
		// Bit 1 of md runs the online turn timer, which counts down one per call, with 60 counts
		// to a second.
		if((md & 1) != 0 && retryAnser <= 0){
			if(playComu(plSide)){
				if(wait1P > 0){
					if((wait1P = wait1P - 1) == 0) killDroid(drobal, 69, 3);
					killDroid(drobal, 71, 1);
					drawTimeGauge();
					if(wait1P == 600) vibOn();
					int sec = wait1P / 60;
					// The countdown popup is rebuilt once per second, on the first frame below a
					// second boundary, or when its anchor coudPos changes.
					if(wait1P % 60 == 59 || coudPos != coudPosBK){
						coudPosBK = coudPos;
						float x, y, z;
						bool f = false;
						switch(coudPos){
						case 0x00:
							x = 180f;
							y = 24f;
							z = -55f;
							break;
						case 0x01:
							x = 571f;
							y = 116f;
							z = -75f;
							break;
						case 0x02: case 0x03: case 0x04:
							// Positions 2-4 follow the active actor dipaAct and fall back to the
							// default spot when there is none.
							if(dipaAct == 0) goto default;
							x = coudPos < 0x03 ? -AW_DX[dipaAct] / 2f + 73 : -255;
							y = -AW_SCX[dipaAct] / 2f + (coudPos >= 0x04 ? 0f : 64f);
							z = -5f;
							f = true;
							break;
						default:
							x = 180f;
							y = 24f;
							z = -55f;
							break;
						}
						// The seconds come from integer division, so wait1P=359 shows 5. The popup
						// appears at 20 and 10 seconds and from 5 down.
						if(sec == 20 || sec == 10 || sec <= 5){
							exg.drawZoomImage(matbox[16], x, y, z, 666f, 536f, 120f, 100f, 0xc08a, 120f, 100f, !f ? drobal[55] : AW_DROID[dipaAct][1], drobal, 69);
							exg.preSetNumber(matbox[16], 0, drobal[69], drobal, 70, null, 0f, 0f);
							exg.drawImageNumber(0f, -5f, -1f, 514, sec, 536, 0x1e002c, 0x1e002c, 4f, -2f, 0xc00a, drobal, 70);
							mesvec3.x = mesvec3.y = 1.2f;
							mesvec3.z = 1f;
							drobal[69].transform.localScale = mesvec3;
						}else killDroid(drobal, 69, 3);
					}
					if(drobal[69] != null && (sec == 20 || sec == 10 || sec <= 5)){
						// tx counts the frames already spent in the current second, from 0 to 59.
						// For the first 10 frames the scale is 1.4. After that it follows a
						// triangle wave with a period of 20: at tx=15, sec folds to 4 and
						// rat=1.16, and at tx=25 the smaller 0.2 step gives 1.1.
						int tx = 59 - wait1P % 60;
						float rat = 1.4f;
						if(tx >= 10){
							sec = tx % 20;
							if(sec > 10) sec = 19 - sec;
							rat = sec * (tx >= 20 ? 0.2f : 0.4f) / 10 + 1f;
						}
						mesvec3.x = mesvec3.y = rat;
						mesvec3.z = 1f;
						drobal[69].transform.localScale = mesvec3;
					}
				}
			}else drawRensyo(1, false);
		}
		switch(talkTP){
		case 0:
			if(talkSide == 2){
				// While the opponent thinks, the dots change every 40 frames, cycling through none
				// to three.
				if(talkWA % 40 == 0){
					int sft = talkWA / 40 % 4;
					exg.drawText(sft == 0 ? "" : sft == 1 ? "・" : sft == 2 ? "・・" : "・・・", 
							147f, 11f, -56f, 80f, 0xc008, 20f, 24f, 24f, DIMO_COLOR, drobal[30], drobal, 45);
				}
				talkWA++;
			}else drawRensyo(2, false);
			break;
		case 2: case 3:
			if(talkSide == 1) overObjectPos(drobal[45], 0x0c, 176f + vive(4, 0x02), 0f, 0f);
			else overObjectPos(drobal[45], 0x0a, 0f, 15f + vive(4, 0x02), 0f);
			break;
		}
		
		if((md & 2) != 0) actionMoveArea();
		// Bit 256 of fikeysw suspends these field animations.
		if((fikeysw & 256) == 0 && riverLine > 0) actionRiver();
		if((md & 4) != 0 && (fikeysw & 256) == 0) actionBitan();
		// 模様
		if((md & 8) != 0 && (fikeysw & 256) == 0 && matbox[20] != null){
			// The scroll offsets come from dTiming/4. The first steps through eight offsets of
			// 1/8. The second takes 0, 1/8, 1/4 or 3/8 from bits 3-4. The third steps through
			// sixteen offsets of 1/16.
			float ofs = (dTiming >> 2 & 0x7) * 128 / 1024f;
			matbox[20].SetFloat("_OffX", ofs);
			ofs = (dTiming >> 2 & 0x18) * 16 / 1024f;
			matbox[20].SetFloat("_OffY", ofs);
			ofs = (dTiming >> 2 & 0xf) * 64 / 1024f;
			matbox[21].SetFloat("_OffX", ofs);
			matbox[24].SetFloat("_OffX", ofs);
		}
		// 天下砦砲台
		if((fikeysw & 256) == 0 && boardObject != null && boardObject[3] != null && boardObject[3][1] != null)
			overObjectPos(boardObject[3][1], 0x0a, 0f, Mathf.Sin((dTiming % 90) * Mathf.PI / 45) * 4 - 35, 0f);
		// 井楼・櫓の移動
		if((md & 0x10) != 0 && drobal[40] != null){
			moveILArrow(1);
			moveILArrow(2);
			if(checkNinRock(1) >= 2)
				overObjectPos(drobal[60], 0x0a, 0f, 
					Mathf.Sin(((dTiming % 30) + 30) * Mathf.PI / 30) * 10 - 5 + 10, 0f);
		}
		// 天候処理
		if((md & 0x20) != 0){
			// 雨処理
			if(stgTenki == 1){
				// There are 12 rain streaks, each falling 25 per frame. Streaks 0-7 wrap by 600
				// after passing 600. Streaks 8-11 wrap by 800 at staggered limits of -600, -400,
				// -200 and 0.
				for(int lp = 0; lp < 12; lp++){
					if(lp < 8){
						if((tenkoPos[lp] = tenkoPos[lp] + 25) > 600){
							tenkoPos[lp] -= 600f;
							tenkoCont[lp] = 1;
						}
					}else{
						if((tenkoPos[lp] = tenkoPos[lp] + 25) > -600 + (lp - 8) * 200){
							tenkoPos[lp] -= 800f;
							tenkoCont[lp] = 1;
						}
					}
					// When a streak's counter runs out, it is moved to a new random x and gets a
					// new random hold time. Otherwise only its y is updated.
					if(--tenkoCont[lp] <= 0){
						tenkoCont[lp] = makeRandomInt(8) + 3;
						overObjectPos(tenkoObject[lp + 1], 0x0e, makeRandom(100f) + 50, tenkoPos[lp], 0f);
					}else overObjectPos(tenkoObject[lp + 1], 0x0a, 0f, tenkoPos[lp], 0f);
				}
			}else if(stgTenki == 2){
				// 雪
				for(int lp = 0; lp < 20; lp++){
					if(tenkoObject[lp + 1] != null){
						// Snow uses tenkoPos[lp] as its y and tenkoPos[lp+100] as its fall speed.
						// A flake that passes 900 is lifted by 1200 plus a random amount and gets
						// new sway values.
						if((tenkoPos[lp] = tenkoPos[lp] + tenkoPos[lp + 100]) > 900){
							tenkoPos[lp] -= 1200 + makeRandom(100);
							initYuki(lp);
						}
						overObjectPos(tenkoObject[lp + 1], 0x0e, moveYuki(lp), tenkoPos[lp], 0f);
					}
				}
			}
			if(taimane != null){
				// 妙案
				int pos = dTiming;
				for(int lp = 0; lp < 30; lp++){
					// lpp folds to a triangle from 0 to 6, so the scale pulses between 72/76 and
					// 90/76.
					int lpp = (pos + lp * 17) % 12;
					lpp = lpp >= 6 ? 12 - lpp : lpp;
					mesvec3.x = mesvec3.y = mesvec3.z = (72 + lpp * 3) / 76f;
					taimane[lp].transform.localScale = mesvec3;
				}
			}
		}
	}
	// 雪の降り方
	private void initYuki(int lp){
		// The sway data are laid out as follows: +20 is the x base, +40 the sway phase, +60 the
		// sway width, +80 the drift per frame and +100 the fall speed. Flakes with a lower index
		// fall faster.
		tenkoPos[lp + 20] = makeRandom(100f) - 50;	// x
		tenkoPos[lp + 40] = makeRandom(100f);	// y
		tenkoPos[lp + 60] = makeRandom(6f) + 12;	// y
		tenkoPos[lp + 80] = makeRandom(1f) / 3f;	// 移動量
		tenkoPos[lp + 100] = makeRandom(1f) + 1 + (15 - lp) * 0.1f;		// スライドスピード
	}
	private float moveYuki(int lp){
		// The phase advances 0.2 per call within 0-100, and the sine period is 100 units, so one
		// sway takes 500 calls.
		tenkoPos[lp + 40] = Mathf.Repeat(tenkoPos[lp + 40] + 0.2f, 100f);
		tenkoPos[lp + 20] += tenkoPos[lp + 80];
		return tenkoPos[lp + 20] + Mathf.Sin(tenkoPos[lp + 40] * Mathf.PI / 50) * tenkoPos[lp + 60];
	}
	// 打った
	private void utute(int ix, bool sw){
		stopCTime();
		// A pass is sent as position -1. A board position decodes as X = pos%12 and Y = pos/12.
		if(passCase) tePoint = -1;
		if(sw) sendCVData(256, tePoint, 0, 0);
		killAct(dipaAct);		// CPU台詞消去＆エフェクト再生
		exg.resetDialog();
		if(passCase){
			if(TESTSW) blogTemp = "\u3000パスした。";
			setSkeyField(4);
			talkCPU(plSide, 1);
			AW_PHASE[ix] = 0x1100;
		}else{
			if(TESTSW) blogTemp += "\u3000位置:" + tePoint + "\u3000(X:" + tePoint % 12 + "\u3000Y:" + tePoint / 12 + ")に打った。";
			isEffect = 16;
			setSkeyField(6);
			drawMoveArea(false);
			if(boardKomaDet > 0){
				// A move onto boardOnPos marks bit 0x100 on boardKomaDet, and any other move
				// closes that detail.
				if(tePoint == boardOnPos){
					boardKomaDet |= 0x100;
				}else closeDet(0);
			}
			// fixPoint must be set before powerBitan, which looks it up.
			fixPoint = tePoint;	// 位置を確定
			talkCPU(plSide, powerBitan(true));
			AW_COUNT0[ix] = 12;
			AW_PHASE[ix] = 0x1800;
		}
	}
	// 必殺使用
	private int powerBitan(bool sw){
		// The special rating is 2 when startBitan reaches 5 or fixPoint is among the positions
		// from makeIIPos. Otherwise it is 1. The result is also kept in konote.
		int ct = startBitan(true) >= 5 ? 2 : 1;
		if(ct == 1){
			int[] idx = new int[40];
			int cs = makeIIPos(idx, 3);
			for(ct = 0; ct < cs; ct++)
				if(idx[ct] == fixPoint) break;
			if(cs > 0 && ct < cs) ct = 2;
			else ct = 1;
		}
		konote = ct;
		return ct;
	}
	// アイテム使用
	private void tukauItem(int ix, bool sw){
		talkCPU(plSide, 3);
		if(plSide == 1) aevFlag |= BA_KOMA;
		if(sw) sendCVData(320, tePoint, orgItem, 0);
		fixPoint = tePoint;
		killAct(dipaAct);		// CPU台詞消去＆エフェクト再生
		exg.resetDialog();
		// Item 31 returns early after consuming the item: the timer keeps running and the actor
		// phase is not changed here.
		if(orgItem == 31){
			// 鍵は左クリしたかどうかでコントロールの消去をかけるタイミングが異なる
			if(TESTSW){
				blog[blogCount++] = (bturn + 1) + "手目に鍵をアイテムで解除。";
				if(blogCount >= 200) blogCount = 199;
			}
			decBItem(plSide, orgItem);
			return;
		}
		if(TESTSW) blogTemp += "\u3000位置:" + tePoint + "\u3000(X:" + tePoint % 12 + "\u3000Y:" + tePoint / 12 + ")に" + getItemName(orgItem) + "を使用。";
		isEffect = 160;
		setSkeyField(!passCase ? 6 : 4);
		stopCTime();
		makeAct(BIMOVE_MAIN, 5, 0);
		biPhase = 0;
		AW_PHASE[ix] = 0x1500;
		decBItem(plSide, orgItem);
		drawILSolo(plSide, orgItem);
	}
	
	// ステージコンストラクト COMU編
	private void comuStage(int pmode){
		coseqAct = 0;
		// Only mode 0x2200 sends the stage start. Bit 8192 picks the message that carries the
		// opponent id.
		if(pmode == 0x2200){
			con_stage = seleStage + 1 + seleCourse * 1000;
			con_CID = vsChara[0];
			if((gameType & 8192) > 0){
				con_TID = aiteID;
				gma.makeComuSeq(null, 10, 5120);
			}else gma.makeComuSeq(null, 3, 5120);
		}
	}
	// 片手時間制限についての処理
	private bool playComu(int side){
		// The turn limit applies only to side 1 in modes with bit 0x1000 or 0x2000.
		return side == 1 && (gameType & 12288) > 0;
	}
	// 心折判定
	public void lostHart(bool sw){
		if(gma.needHart(999)) return;
		// recordData[33] is stored through encoInt/decoInt. When the value before the decrement is
		// at or above haFolder, the current time goes into [34]. The value never drops below 0.
		int v = decoInt(recordData[33]);
		if(v >= haFolder) recordData[34] = gsb.getNowSec();
		if(v > 0) recordData[33] = encoInt(--v);
		if(sw) osc.saveRecord();
	}
	// 台詞カウント
	private int checkDaba(){
		int b, c;
		// The board is scanned row by row, and the index of the first cell is returned. That cell
		// must have type 0x50, no event bits in 0xf00, and a type 0x40 neighbour above, below,
		// left or right. The bounds checks stop the left and right tests from wrapping into the
		// next row. If no cell qualifies, the method returns -1.
		for(b = 0; b < 12; b++) for(c = 0; c < 12; c++){
			int y = b * 12 + c;
			int ay = backBoard[y];
			if(((ay & 0xf0) != 0x50) || ((ay & 0xf00) != 0)) continue;
			if(c > 0 && (backBoard[y - 1] & 0xf0) == 0x40) return y;
			if(c < 12 - 1 && (backBoard[y + 1] & 0xf0) == 0x40) return y;
			if(b > 0 && (backBoard[y - 12] & 0xf0) == 0x40) return y;
			if(b < 12 - 1 && (backBoard[y + 12] & 0xf0) == 0x40) return y;
		}
		return -1;
	}
	// イベントチェック(petit)
	private void checkEventPoint(){
		int pnt = backBoard[fixPoint];
		int fon = pnt & 0x1f0000;
		int evt = pnt & 0xf00;
		// Type 0x50 cells and cells with event bits other than 0 or 0x700 yield no event.
		if(((pnt & 0xf0) == 0x50) || (evt != 0 && evt != 0x700)){
			serEvent = -1;	// スタート地点移動及び演出無効
			return;
		}
		// Bits 16-20 give the event code. The value 0x1f maps to event 15, and codes from BOV_EVE
		// to 0x1e map to a stored event slot.
		if(fon == 0x1f0000){
			// 汎用アイコン(ゲーム破棄)
			serEvent = 15;	// ゲーム破棄要素(難所)
			efeEvent = 0x0b;	// 金ドクロ
		}else if(fon >= BOV_EVE && fon <= 0x1e0000){
			// 地方設置イベントオブジェクト
			serEvent = (fon - BOV_EVE) / 65536;
			efeEvent = recordData[REC_SV_EVENT + serEvent] & 0xFFFF;
		}else{
			serEvent = -1;	// スタート地点移動及び演出無効
			return;
		}
		// The event is removed from the cell before the board is redrawn, so it cannot trigger
		// twice. The jump actor keeps the cell in AW_COUNT3.
		backBoard[fixPoint] &= ~0x1f0000;	// 該当イベントは消す
		drawAllBack(2, -1);
		int z = makeAct(EVENT_JUMP, 5, 0);
		AW_COUNT3[z] = fixPoint;
		eventAct = z;
		goEvent = 0;
	}
	private void drawCTout(){
		if(!playComu(plSide)) return;
		exg.drawZoomImage(matbox[16], 180f, 24f, -55f, 666f, 536f, 120f, 100f, 0xc08a, 120f, 100f, drobal[55], drobal, 69);
		exg.drawZoomImage(matbox[16], 0f, -4f, -1f, 870f, 618f, 72f, 54f, 0xc08a, 72f, 54f, drobal[69], drobal, 70);
		mesvec3.x = mesvec3.y = 1.3f;
		mesvec3.z = 1f;
		drobal[69].transform.localScale = mesvec3;
		killDroid(drobal, 71, 1);
	}
	private void drawTimeGauge(){
		// The gauge width is proportional to the remaining time: half of WAIT_COMUP gives 177.
		float lp = 354f * wait1P / WAIT_COMUP;
		exg.makeFreeWindow(60, 192f, -8f, -1f, lp, 10f, 0xc000, drobal[55], drobal, 73);
	}
	
	private void drawRensyo(int side, bool sw){
		// Side 1 hangs from slot 55 and side 2 from slot 30. The frame goes in slot +14 and its
		// parts in the next two slots, so side 1 shares slot 69 with the countdown popup. The high
		// 16 bits of ren hold the rank and the low 16 bits the level.
		int ix = side - 1;
		int ren, lv, rot, bi;
		if(side == 1){
			ren = (gameType & 2) != 0 ? kottiRenF : kottiRenZ;
			bi = 55;
		}else{
			ren = (gameType & 2) != 0 ? aiteRenF : (aiteMode & 2) != 0 ? aiteRenT : aiteRenZ;
			bi = 30;
		}
		int adx = bi + 14;
		lv = ren & 0xFFFF;
		rot = ren >> 16;
		// 初回表示
		if((gameType & 12288) == 0){
			killDroid(drobal, adx, 3);
			return;
		}
		if(sw){
			// When both level and rank are set, the display alternates between them every 300
			// calls. When only one is set, it stays fixed on that one.
			if(lv > 0 && rot > 0){
				drenTurn[ix] = 2;
				drenPhase[ix] = 1;
				drenCount[ix] = 300; //60 * 5;
			}else if(lv > 0 || rot > 0){
				drenTurn[ix] = 1;
				drenPhase[ix] = lv > 0 ? 0 : 1;
			}else{
				drenTurn[ix] = 0;
				killDroid(drobal, adx, 3);
				return;
			}
			// フレーム
			if(rot == 0)
				exg.drawZoomImage(matbox[16], 180f, 24f, -55f, 790, 530, 112f, 84f, 0xc08a, 112f, 84f, drobal[bi], drobal, adx);
			else
				exg.drawZoomImage(matbox[16], 180f, 24f, -55f, eda.TBL_REN_CLASS[rot] * 116f, 584f, 112f, 84f, 0xc08a, 112f, 84f, drobal[bi], drobal, adx);
		}else{
			// Later calls change nothing unless the display alternates and its counter has just
			// expired.
			if(drenTurn[ix] < 2) return;
			if(--drenCount[ix] <= 0){
				drenCount[ix] = 300; //60 * 5;
				drenPhase[ix] ^= 1;
			}else return;
		}
		// ピンチ・回数
		if(drenPhase[ix] == 0){
			if(lv == 1) exg.drawZoomImage(matbox[16], 12f, 18f, -1f, 946, 610, 66f, 30f, 0xc08a, 48f, 22f, drobal[adx], drobal, adx + 1);
			else exg.drawZoomImage(matbox[16], 12f, 18f, -1f, 946, 644, 78f, 30f, 0xc08a, 56f, 22f, drobal[adx], drobal, adx + 1);
			exg.preSetNumber(matbox[16], 0, drobal[adx], drobal, adx + 2, null, 0f, 0f);
			exg.drawImageNumber(-4f, -34f, -1f, 515, lv, 22282776, 0x180024, lv <= 99 ? 2162738 : 1769522, 4f, -5f, 0xc002, drobal, adx + 2);
		}else{
			// Ranks below 10 use a 44-wide cell at (rot-1)*44 plus a second image. Higher ranks
			// use a single 88-wide cell at (rot-10)*88 and clear the second part.
			if(rot < 10){
				exg.drawZoomImage(matbox[16], -14f, -6f, -1f, (rot - 1) * 44, 672, 40f, 44f, 0xc08a, 44f, 48f, drobal[adx], drobal, adx + 1);
				exg.drawZoomImage(matbox[16], 26f, 11f, -1f, 396, 672, 40f, 44f, 0xc08a, 30f, 33f, drobal[adx], drobal, adx + 2);
			}else{
				exg.drawZoomImage(matbox[16], 0f, 0f, -1f, (rot - 10) * 88, 720, 84f, 44f, 0xc08a, 76f, 48f, drobal[adx], drobal, adx + 1);
				killDroid(drobal, adx + 2, 1);
			}
		}
	}
}
