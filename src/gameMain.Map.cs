/*
 * Runs the game map as a per-frame state machine for one actor `ix`, with `ph` as that actor's
 * current phase and `pmode` choosing one of four behaviours. The map controller covers three of
 * the modes. It handles entry, the result of the last battle, stage and gate progression, and save
 * sync. It also runs the idle touch loop, stage selection, ad rewards and intruder matchmaking.
 * GMAP_HANA spawns drifting petals that can be touched, GMAP_REMOJI plays a result label and then
 * signals its master, and GMAP_KUMO scrolls clouds. A phase either breaks to wait for the next
 * frame or uses `goto case` to continue at once. State is kept in the per-actor AW_* arrays and
 * the shared `recordData` save array, and dialogs and comm sequences are polled through
 * `dipaAct`/`dipaRet` and `coseqAct`.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public partial class gameMain : ascPre {
	/// <summary>
	/// Called once per frame for actor `ix`; each call runs only the code for `ph`, and the next
	/// phase is chosen by writing AW_PHASE[ix].
	/// </summary>
	public void procGame(int ix, int pmode, int ph) {
		int i = 0, j = 0;
		int renCount, renBest, renTitle;
		int starTotal, star;
		int f1, f2;
		int[] txaarr;
		float dx, dy, ang;
		int kuk, heal, charge;
		string telop;
		GameObject buttonCon, fortressCon;
		
		// End of action takes priority over every mode: the actor is remembered in `contAct` and
		// the map is torn down before any phase code runs.
		if (ph == PHP_ACTEND) {
			contAct = ix;
			endGmap();
			return;
		}
		
		// Map controller; the GMAP_MAIN and GMAP_TITLE checks inside decide which entry steps run.
		if (pmode == 8202 || pmode == 8204 || pmode == GMAP_ENDGAME) {
			switch (ph) {
			  case 0:
				// Entry resets. `scanPause` is armed for every mode except end-game so the idle
				// loop later runs a comm sequence once.
				needSave = false;
				gendouFirst = false;
				if (pmode != GMAP_ENDGAME) {
					scanPause = true;
				}
				winDemo = false;
				if (pmode != GMAP_MAIN) {
					gmapTelop = 0;
				}
				// After filoSetArray the phase moves to 1, which waits for loading to finish.
				filoSetArray(gma.RLT_GMAP);
				AW_PHASE[ix]++;
				break;
			  case 1:
				// Stays in phase 1 on every frame until checkLoad reports true.
				if (!checkLoad()) {
					break;
				}

				setImageColor(matbox[18], 0x303030, 255, true);
				matbox[19].shader = Shader.Find("Particles/~Additive-Multiply");
				setImageColor(matbox[22], 0x303030, 254, false);
				
				contAct = ix;
				AW_ASTS[ix] |= 0x10000;
				catchPause = false;
				gamePhase = 128;
				gameMode = 0;
				maxStage = getMaxStage(seleCourse);
				// The low 16 bits of recordData[40+seleCourse] hold the selected stage and the
				// high 16 bits hold a pending result code that phase 408 reads. Example:
				// 0x00020017 gives stage 23 with code 2.
				seleStage = recordData[40+seleCourse] & 0xFFFF;
				vsChara[0] = recordData[30];
				ply.loadImageBusyo(0, vsChara[0]);
				checkGenDou(seleCourse, true);
				checkGenTad(true);
				if (pmode != GMAP_MAIN) {
					hanaPowa = 60;
					setHanaType(true);
				}
				
				if (pmode == GMAP_TITLE) {
					if (SEB[11] != 0) {
						if (onSekisyo(seleCourse)) {
							// Bits 2+c, 4+c and 6+c of recordData[3] are this course's gate flags.
							// They are cleared once the gate counter recordData[20+c] reaches the
							// panel of maxStage (maxStage/12, e.g. 47/12 = 3) or the course is
							// complete at 240. When the course is off a gate, the counter is
							// raised to that panel instead.
							if (maxStage == 240 || recordData[20+seleCourse] >= maxStage/12) {
								recordData[3] &= ~((1<<(2+seleCourse))
												  | (1<<(4+seleCourse))
												  | (1<<(6+seleCourse)));
							}
						} else if (maxStage < 240 && recordData[20+seleCourse] < maxStage/12) {
							recordData[20+seleCourse] = maxStage/12;
						}
					}

					// Bit 6+c marks a pending gate; phase 944 and the title scroll setup below
					// both test it.
					if (onSekisyo(seleCourse)) {
						recordData[3] |= (1<<(6+seleCourse));
					}
				} else if (pmode == GMAP_ENDGAME && (gameType&31) == 16) {
					seleStage = maxStage;
				}
				changeComuGate(onSekisyo(seleCourse));
				
				// makeFreeArea fills a four-element array, and its last entry minus one picks the
				// stage decoded into `matStage`.
				txaarr = new int[4];
				makeFreeArea(txaarr, 1);
				matStage = decodeZstage(txaarr, txaarr[3]-1);
				
				// With game type bit 128 set and no pending gate, mamoMake/mamoCommand(512) are
				// started.
				if ((gameType&128) != 0 && (recordData[3] & (1<<(6+seleCourse))) == 0) {
					mamoMake();
					mamoCommand(512);
				}
				
				AW_PX[ix] = 0;
				AW_PHASE[ix] = PHP_GMAP_BEGIN;
				// On the first title entry the map starts 400 px to the right in phase 256 so it
				// can scroll in. The panel is built with seleStage forced to 0, then the saved
				// stage is restored. If there is no pending result code and a gate is active or
				// pending, maxStage is used instead.
				if (pmode == GMAP_TITLE && gmapFirst) {
					AW_PX[ix] = 400;
					AW_PHASE[ix] = 256;
					
					// スクロールするために仮にゼロ
					i = seleStage; seleStage = 0;
					makeGmapScreen();
					if (recordData[40+seleCourse]>>16 == 0
					 && (onSekisyo(seleCourse)
					  || (recordData[3] & (1<<(6+seleCourse))) != 0)) {
						seleStage = maxStage;
					} else {
						seleStage = i;
					}
				} else {
					makeGmapScreen();
				}
				calVsMode();
				
				// A non-title BGM is faded out here; phases 256 and 384 restart the title BGM once
				// renTime reaches 12.
				if (BGM_Now != BGM_TITLE) {
					setBGMFO(-0.06666667f);
				}
				
				gmapTouch = 0;
				gmapTouchPos = -1;
				contGmapPanel(true);
				renTime = 0;
				// Control returns to the phase set above once the fade has started.
				setFade(1, 256, 0, -1);
				break;
			  case 256:
				// Waits 12 frames of renTime, then starts scrolling at -30 px per frame.
				// intLocal[0] = 0 tells phase 273 to continue with the result handling in 392.
				gmapHart();
				resetCjump();
				if (renTime < 12) {
					break;
				}
				playBGM(BGM_TITLE, 0);
				
				intLocal[0] = 0;
				AW_DX[ix] = -30;
				AW_PHASE[ix] = PHP_RANK_SBASE;
				break;
			  case 272:
				gmapHart();
				// The scroll speed grows by 1 px per frame and is capped at -60. On the target
				// panel (CUB[1] == seleStage/12) scrolling hands over to easing at 240 px. On
				// earlier panels, each time x passes -360 the next panel is built and x is shifted
				// by the 720 px panel width.
				if (--AW_DX[ix] < -60) {
					AW_DX[ix] = -60;
				}
				AW_PX[ix] += AW_DX[ix];
				if (CUB[1] == seleStage/12) {
					if (AW_PX[ix] <= 240) {
						contGmapPanel(true);
						AW_PHASE[ix]++;
						break;
					}
				} else if (AW_PX[ix] <= -360) {
					CUB[1]++;
					AW_PX[ix] += 720;
					makeGmapPanel(false);
					break;
				}
				contGmapPanel(true);
				break;
			  case 273:
				gmapHart();
				// Eases x toward 0 by chuPos with factor 0.1 and snaps below 2 px. intLocal[0]
				// then decides between result handling (392) and a gate action queued by phase
				// 1024 (1040).
				AW_PX[ix] = chuPos(AW_PX[ix], 0, 0.1f);
				if (AW_PX[ix] < 2) {
					AW_PX[ix] = 0;
				}
				contGmapPanel(true);
				if (AW_PX[ix] != 0) {
					break;
				}
				
				if (intLocal[0] == 0) {
					goto case 392;
				}
				goto case 1040;
			  case 384:
				// Same 12-frame wait as 256, for entries that do not scroll.
				gmapHart();
				resetCjump();
				contGmapPanel(true);
				if (renTime < 12) {
					break;
				}
				playBGM(BGM_TITLE, 0);
				goto case 392;
			  case 392:
				// recordData[18] is the current streak and recordData[59] packs the best streak in
				// its low 16 bits and the title in its high 16 bits. Example: 0x0002000A gives
				// title 2 and best 10.
				renCount = recordData[18];
				renBest = recordData[59];
				renTitle = renBest >> 16;
				renBest &= 0xFFFF;
				// A lost streak of at least 3 that beats the best is offered for saving by buying
				// EI_RENSYO, except with OTAMESI or SEB[17] set. Any other nonzero streak is
				// simply zeroed.
				if (renCount >= 3 && renCount > renBest && !OTAMESI && SEB[17] == 0) {
					i = ply.getItemIndex(EI_RENSYO);
					mesBuffer = new string[3];
					mesBuffer[0] = "乱入対戦で敗北したため\n今までの連勝記録が途切れます。\nよろしいですか？\n\n\n";
					mesBuffer[1] = "はい";
					mesBuffer[2] = ply.getItemName(EI_RENSYO)+" "+bbPrice[i][0]+"円";
					makePlaneSelect(mesBuffer, 320, CAM_SIZE, 45, 32, 32, 40, 0, 4867);
					driveAct(dipaAct);
					// nextTitle returns a negative value when no higher title exists. The first
					// line then moves down to y 10 and the "wins to next title" line is not drawn.
					i = ply.nextTitle();
					exg.drawText(renCount+"連勝 → "+(renBest != 0 ? renBest+"連勝" : "連勝なし"), 0, i >= 0 ? -13 : 10, -4, 49178, 40, 40, 0xffffff, AW_DROID[dipaAct][1], AW_DROID[dipaAct], 10);
					if (i >= 0) {
						exg.drawText("あと "+(i-renCount)+"連勝 で "+eda.STB_REN_TITLE[renTitle+1]+" に昇格！", 0, 38, -4, 49178, 28, 28, 0xffffff, AW_DROID[dipaAct][1], AW_DROID[dipaAct], 11);
					}
					AW_PHASE[ix] = 400;
					break;
				}
				if (renCount > 0) {
					recordData[18] = 0;
				}
				goto case 408;
			  case 400:
				if (dipaAct > 0) {
					break;
				}
				
				// Choice 1 accepts the loss and zeroes the streak; any other choice opens the
				// EI_RENSYO purchase.
				if (dipaRet == 1) {
					recordData[18] = 0;
					goto case 408;
				}
				makeBuyDialog(320, CAM_SIZE, 70, EI_RENSYO, -1);
				AW_PHASE[ix] = 404;
				break;
			  case 404:
				if (dipaAct > 0) {
					break;
				}
				if (dipaRet == 1) {
					needSave = true;
					// After a purchase the streak is merged into the best-streak field (title bits
					// kept, count replaced) through checkRenTitle before it is zeroed.
					recordData[59] = ply.checkRenTitle((recordData[59]&~0xffff)+recordData[18], true);
					recordData[18] = 0;
					goto case 408;
				}
				
				// A declined or failed purchase leaves the map through a fade and the process
				// stack.
				setFade(129, 256, 0, -1);
				pushProc(268435978);
				nextProcess(GAME_ESCAPE_S);
				break;
			  case 408:
				// Dispatch on the result code. 0 means none, 1/2 is a win animation, 33/34 is a
				// loss animation and 18 is a gendou notice. Any other code is dropped by storing
				// seleStage, whose high bits are zero, back into the record.
				i = recordData[40+seleCourse]>>16;
				if (i == 0) {
					osc.saveRecord();
					goto case 896;
				}
				if (i == 1 || i == 2) {
					needSave = true;
					goto case 512;
				}
				if (i == 33 || i == 34) {
					needSave = true;
					goto case 640;
				}
				if (i == 18) {
					needSave = true;
					recordData[40+seleCourse] = seleStage;
					makeGenDouKokuti(2, recordData[44]);
					awayGenDou(recordData[45], false);
					killDroid(drobal, 14, 3);
					gendouFirst = true;
					osc.saveRecord();
					AW_PHASE[ix] = 448;
					break;
				}
				recordData[40+seleCourse] = seleStage;
				osc.saveRecord();
				goto case 896;
			  case 448:
				gmapHart();
				contGmapPanel(true);
				if (dipaAct > 0) {
					break;
				}
				goto case 896;
			  case 512:
				gendouFirst = true;
				offCursor();
				
				// Win effect. On every fourth stage (stage%4 == 3) the map object at child index
				// (stage%12+1)*10+7 is removed, e.g. stage 7 gives 87.
				bujump = gmapJump(100, 11);
				dojump = gmapJump(100, 14);
				
				i = CUB[1]%3;
				if (seleStage%4 == 3) {
					killDroid(AW_DRORAY[gmapAct][i], ((seleStage%12)+1)*10+3+4, 4);
				}
				getBushOfs(CUB[1], seleStage%12+1, 1);
				vibOn();
				playSE(10, 2, -1);
				exg.makeModel("prefab/CFX_GroundExplosion_win", mesvec2.x, mesvec2.y, -15, 
					16384, AW_DRORAY[gmapAct][i][0], drobal, 24, 1, quazero);
				
				// Spawns a GMAP_REMOJI child; AW_SHARE[ix] is cleared so phase 513 can wait for
				// the child to set it to 1.
				j = makeAct(GMAP_REMOJI, 5, ix);
				AW_SHARE[ix] = 0;
				
				// The star rank sits in bits 29–31 of the per-stage record at
				// 1024+course*256+stage; ranks 0, 1, 2 and 3+ map to sprite ids 21, 22, 26 and 42.
				j = recordData[1024+seleCourse*256+seleStage]>>29&7;
				exg.drawFreeMesh(matbox[16], mesvec2.x, mesvec2.y+13, -4, DTB_GMAP_STAR, -1,
						j == 0 ? 21 : (j == 1 ? 22 : (j == 2 ? 26 : 42)), 16384, 
						AW_DRORAY[gmapAct][CUB[1]%3][0], AW_DRORAY[gmapAct][CUB[1]%3], ((seleStage%12)+1)*10+3+3);
				AW_COUNT0[ix] = 0;
				AW_PHASE[ix] = 513;
				break;
			  case 513:
				gmapHart();
				contGmapPanel(false);
				AW_COUNT0[ix]++;
				// The cursor bounces for 40 frames with a falling height, but only when the won
				// stage equals recordData[16+seleCourse], the newest stage set by phase 552.
				if (seleStage == recordData[16+seleCourse] && AW_COUNT0[ix] < 40) {
					gmapJump(50-AW_COUNT0[ix], 11);
				}
				if (AW_SHARE[ix] == 0) {
					break;
				}
				
				i = recordData[40+seleCourse]>>16;
				// Code 2 is a gendou win. With recordData[42+c] at 3 or more the gendou character
				// is kept in intLocal[0] for a possible award; otherwise only a notice is shown.
				// intLocal[1] = 1 makes phase 524 run comm sequence 32 after the award.
				if (i == 2) {
					onCursor();
					if (recordData[42+seleCourse] >= 3) {
						awayGenDou(recordData[45], true);
						intLocal[0] = recordData[44];
					} else {
						makeGenDouKokuti(1, recordData[44]);
						awayGenDou(recordData[45], false);
						intLocal[0] = -1;
					}
					killDroid(drobal, 14, 3);
					if (intLocal[0] >= 0 && pullBusyo(convBIDToIDX(intLocal[0])) == 0) {
						intLocal[1] = 1;
						goto case 522;
					}
					recordData[40+seleCourse] = seleStage;
					osc.saveRecord();
					if (dipaAct == 0) {
						goto case 896;
					}
					AW_PHASE[ix] = 448;
					break;
				}
				// With SEB[14] clear, replaying an older stage only saves. If recordData[35] is at
				// least 3, stars over all 240 stages are summed with ranks 4–7 counted as 3, and
				// 720 (every stage at three stars) goes to the ending in 538. Stage 239 also goes
				// there.
				if (SEB[14] == 0) {
					if (seleStage != recordData[16+seleCourse]) {
						recordData[40+seleCourse] = seleStage;
						osc.saveRecord();
						if (recordData[35] >= 3) {
							starTotal = 0;
							for (i = 0; i < 240; i++) {
								star = recordData[1024+seleCourse*256+i]>>29&7;
								starTotal += star >= 4 ? 3 : star;
							}
							if (starTotal >= 720) {
								goto case 538;
							}
						}
						if (seleStage == 239) {
							goto case 538;
						}
						goto case 896;
					}
					// A win on the newest stage while a gate blocks the course only saves; no
					// advance happens.
					if (onSekisyo(seleCourse)) {
						osc.saveRecord();
						goto case 896;
					}
				}
				// A new stage's character is awarded on every fourth stage if pullBusyo reports it
				// is not yet owned; intLocal[1] = 0 skips the later comm sequence.
				intLocal[0] = ply.calStageChara(seleStage+seleCourse*65536);
				if (seleStage%4 == 3 && pullBusyo(convBIDToIDX(intLocal[0])) == 0) {
					intLocal[1] = 0;
					goto case 522;
				}
				goto case 528;
			  case 522:
				getBusyo(intLocal[0], 3);
				ply.loadImageBusyo(3, intLocal[0]);
				makePlaneDialog("新たな武将を手に入れました！", 320, 400, 40, 32, 32, 48, -2, 0, 2307);
				AW_PHASE[ix] = 523;
				break;
			  case 523:
				gmapHart();
				contGmapPanel(true);
				if (dipaAct > 0) {
					return;
				}
				AW_COUNT0[ix] = recordData[30];
				// Opens the BUSYO_SELDIA child with the new character in its AW_COUNT3. The
				// previous selection is kept in AW_COUNT0 so phase 524 can tell whether it
				// changed.
				AW_SLAVE[ix] = makeAct(BUSYO_SELDIA, 0, ix);
				AW_COUNT2[AW_SLAVE[ix]] = -1;
				AW_COUNT3[AW_SLAVE[ix]] = intLocal[0];
				AW_PHASE[ix] = 524;
				break;
			  case 524:
				gmapHart();
				contGmapPanel(true);
				if (AW_SLAVE[ix] > 0) {
					break;
				}
				
				/* 武将ドロイド生成 */
				if (recordData[30] != AW_COUNT0[ix] && drobal[11] != null) {
					killDroid(drobal, 11, 3);
					ply.loadImageBusyo(0, recordData[30]);
					i = maxStage/12;
					j = !onSekisyo(seleCourse) ? maxStage%12+1 : 0;
					makeGmapCursor(i, j, AW_FARRAY[gmapAct][i%3*26+j*2], AW_FARRAY[gmapAct][i%3*26+j*2+1], 11, 0);
				}

				if (intLocal[1] != 0) {
					con_list = string.Concat("", intLocal[0]);
					gma.makeComuSeq(null, 32, 12288);
					AW_PHASE[ix] = 526;
					break;
				}
				goto case 528;
			  case 526:
				if (coseqAct > 0) {
					break;
				}
				osc.saveRecord();
				goto case 896;
			  case 528:
				i = 0;
				// A review prompt is shown at most once per `reviewVer`. It needs OTAMESI off,
				// stage 7 or later on a fourth stage, and a stored version in recordData[36] lower
				// than reviewVer.
				if (!OTAMESI
				 && seleStage >= 7 && (seleStage%4) == 3
				 && reviewVer >= 100 && recordData[36] < reviewVer) {
					i++;
				}
				
				if (i == 0) {
					goto case 532;
				}
				dipaAct = makeAct(DIALOG_REVIEW, 768, 0);
				AW_PHASE[ix] = 529;
				break;
			  case 529:
				gmapHart();
				contGmapPanel(true);
				if (dipaAct > 0) {
					break;
				}
				goto case 532;
			  case 532:
				i = 0;
				// The same rule applies to `tokushoVer` from stage 15. recordData[23] is written
				// and saved before the screen opens, so it is not shown again for that version.
				if (seleStage >= 15 && (seleStage%4) == 3
				 && tokushoVer >= 100 && recordData[23] < tokushoVer) {
					i++;
				}
				
				if (i == 0) {
					goto case 536;
				}
				recordData[23] = tokushoVer;
				osc.saveRecord();
				
				makeTomoSho(2);
				AW_PHASE[ix] = 533;
				break;
			  case 533:
				gmapHart();
				contGmapPanel(true);
				if (!moveTomoSho()) {
					break;
				}
				goto case 536;
			  case 536:
				// Before the last stage a win normally walks the cursor to the next stage (544).
				// With OTAMESI set, stage 3 and beyond stops advancing and only saves.
				if (SEB[14] == 0 && seleStage < 239) {
					if (seleStage >= 3 && OTAMESI) {
						recordData[40+seleCourse] = seleStage;
						osc.saveRecord();
						goto case 896;
					}
					
					winDemo = true;
					intLocal[0] = 0;
					AW_PHASE[ix] = 544;
					AW_COUNT0[ix] = 30;
					break;
				}
				goto case 538;
			  case 538:
				// Ending: BGM and fade out, then phase 540 marks the course finished.
				setBGMFO(-0.033333335f);
				mamoCommand(256);
				setFade(129, 128, 0, -1);
				AW_PHASE[ix] = 540;
				break;
			  case 540:
				gmapHart();
				contGmapPanel(true);
				if (!checkFade(false)) {
					return;
				}
				recordData[40+seleCourse] = seleStage;
				// Once the fade completes, the stage is stored and recordData[16+c] is set to 240.
				// Without SEB[14] this is saved before leaving through the process stack.
				if (seleCourse < 1 && recordData[15] < 1+seleCourse) {
					recordData[3] |= 1;
				}
				
				if (SEB[14] == 0) {
					recordData[16+seleCourse] = 240;
					osc.saveRecord();
				}
				
				pushProc(805315634);
				nextProcess(GAME_ESCAPE_S);
				break;
			  case 544:
				gmapHart();
				contGmapPanel(false);

				// After a 30-frame pause, a five-point path is built in bposBuf: start (0,1),
				// three waypoints (2..7) and end (8,9). j is the slot the cursor stands on: slot 0
				// when leaving a gate, otherwise stage%12+1. Example: stage 13 walks from slot 2
				// to slot 3.
				if (--AW_COUNT0[ix] > 0) {
					break;
				}
				
				i = CUB[1];
				j = seleStage%12;
				j = intLocal[0] != 0 ? 0 : j+1;
				getBushOfs(i, j, 2);
				bposBuf[0] = mesvec2.x;
				bposBuf[1] = mesvec2.y;
				AW_PHASE[ix]++;
				// Inside a panel the phase advances by two to 546. From slot 12 the end is slot 0
				// of the next panel shifted by +720, and phase 545 allows the panel scroll.
				if (j < 12) {
					getBushOfs(i, j+1, 2);
					bposBuf[8] = mesvec2.x;
					bposBuf[9] = mesvec2.y;
					AW_PHASE[ix]++;
				} else {
					getBushOfs(i+1, 0, 2);
					bposBuf[8] = mesvec2.x+720;
					bposBuf[9] = mesvec2.y;
				}
				// Waypoints come from the panel's AW_WFARRAY table with x negated and y mirrored
				// as 320 minus the value.
				bposBuf[2] = -AW_WFARRAY[gmapAct][i%3][j*6]; bposBuf[3] = 320-AW_WFARRAY[gmapAct][i%3][j*6+1];
				bposBuf[4] = -AW_WFARRAY[gmapAct][i%3][j*6+2]; bposBuf[5] = 320-AW_WFARRAY[gmapAct][i%3][j*6+3];
				if (j < 12) {
					bposBuf[6] = -AW_WFARRAY[gmapAct][i%3][j*6+4]; bposBuf[7] = 320-AW_WFARRAY[gmapAct][i%3][j*6+5];
				} else if (AW_WFARRAY[gmapAct][(i+1)%3][6] == 0) {
					bposBuf[6] = bposBuf[0]+(bposBuf[8]-bposBuf[0])*3/4;
					bposBuf[7] = bposBuf[1]+(bposBuf[9]-bposBuf[1])*3/4;
				} else {
					bposBuf[6] = -AW_WFARRAY[gmapAct][(i+1)%3][j*6+4]+720; bposBuf[7] = 320-AW_WFARRAY[gmapAct][(i+1)%3][j*6+5];
				}
				float w1 = Mathf.Sqrt((bposBuf[2]-bposBuf[0])*(bposBuf[2]-bposBuf[0])+(bposBuf[3]-bposBuf[1])*(bposBuf[3]-bposBuf[1]));
				float w2 = Mathf.Sqrt((bposBuf[4]-bposBuf[2])*(bposBuf[4]-bposBuf[2])+(bposBuf[5]-bposBuf[3])*(bposBuf[5]-bposBuf[3]));
				float w3 = Mathf.Sqrt((bposBuf[6]-bposBuf[4])*(bposBuf[6]-bposBuf[4])+(bposBuf[7]-bposBuf[5])*(bposBuf[7]-bposBuf[5]));
				float w4 = Mathf.Sqrt((bposBuf[8]-bposBuf[6])*(bposBuf[8]-bposBuf[6])+(bposBuf[9]-bposBuf[7])*(bposBuf[9]-bposBuf[7]));
				// The segment lengths are normalised so the four add up to 4. Example: lengths 10,
				// 30, 40 and 20 give 0.4, 1.2 and 1.6, leaving 0.8 for the last segment.
				bposBuf[10] = w1*4/(w1+w2+w3+w4);
				bposBuf[11] = w2*4/(w1+w2+w3+w4);
				bposBuf[12] = w3*4/(w1+w2+w3+w4);
				zdexStep1 = 60;
				break;
			  case 545:
			  case 546:
				bool exall = false;
				
				gmapHart();
				contGmapPanel(false);
				// zdexStep1 counts down from 60, and calVeroDev turns it into path progress `posi`
				// in the same units as bposBuf[10..12]. The segment whose cumulative length covers
				// posi is interpolated linearly.
				if (zdexStep1 > 0) {
					zdexStep1--;
				}
				
				float posi = (1-gsb.calVeroDev(0, 2, zdexStep1, 60))*4;
				if (posi <= bposBuf[10]) {
					mesvec2.x = bposBuf[0]+(bposBuf[2]-bposBuf[0])*posi/bposBuf[10];
					mesvec2.y = bposBuf[1]+(bposBuf[3]-bposBuf[1])*posi/bposBuf[10];
					traceObject(drobal[11], 14, mesvec2.x, mesvec2.y, 2, 0.1f);
				} else if (posi <= bposBuf[10]+bposBuf[11]) {
					mesvec2.x = bposBuf[2]+(bposBuf[4]-bposBuf[2])*(posi-bposBuf[10])/bposBuf[11];
					mesvec2.y = bposBuf[3]+(bposBuf[5]-bposBuf[3])*(posi-bposBuf[10])/bposBuf[11];
					traceObject(drobal[11], 14, mesvec2.x, mesvec2.y, 2, 0.1f);
				} else if (posi <= bposBuf[10]+bposBuf[11]+bposBuf[12]) {
					mesvec2.x = bposBuf[4]+(bposBuf[6]-bposBuf[4])*(posi-bposBuf[10]-bposBuf[11])/bposBuf[12];
					mesvec2.y = bposBuf[5]+(bposBuf[7]-bposBuf[5])*(posi-bposBuf[10]-bposBuf[11])/bposBuf[12];
					traceObject(drobal[11], 14, mesvec2.x, mesvec2.y, 2, 0.1f);
					// Only in phase 545, and only for the stage before a panel edge, does the
					// third segment hand over to the panel scroll in 548.
					if (ph == 545 && seleStage%12 == 11) {
						AW_PHASE[ix] = 548;
						goto case 548;
					}
				} else {
					mesvec2.x = bposBuf[6]+(bposBuf[8]-bposBuf[6])*(posi-bposBuf[10]-bposBuf[11]-bposBuf[12])/(4-bposBuf[10]-bposBuf[11]-bposBuf[12]);
					mesvec2.y = bposBuf[7]+(bposBuf[9]-bposBuf[7])*(posi-bposBuf[10]-bposBuf[11]-bposBuf[12])/(4-bposBuf[10]-bposBuf[11]-bposBuf[12]);
					exall = traceObject(drobal[11], 14, mesvec2.x, mesvec2.y, 2, 0.1f);
					// The last segment waits until the countdown is zero and traceObject reports
					// the cursor has arrived.
					if (zdexStep1 != 0) {
						break;
					}
					if (exall != true) {
						break;
					}
					goto case 552;
				}
				break;
			  case 548:
				// Scrolls 20 px per frame to -720, then builds the next panel, shifts x back by
				// 720 and resumes the walk in 546 so the scroll is not triggered again.
				AW_PX[ix] -= 20;
				if (AW_PX[ix] <= -720) {
					AW_PX[ix] = -720;
				}
				contGmapPanel(false);
				if (AW_PX[ix] > -720) {
					break;
				}
				
				CUB[1]++;
				AW_PX[ix] += 720;
				makeGmapPanel(true);
				AW_PHASE[ix] = 546;
				break;
			  case 552:
				gmapCurWait = 0;
				
				// A nonzero intLocal[0] means the walk started from an opened gate, so 1168
				// records the gate as cleared instead of adding a stage.
				if (intLocal[0] != 0) {
					goto case 1168;
				}
				// maxStage grows by one and becomes both the newest and the selected stage.
				recordData[16+seleCourse] = seleStage = ++maxStage;
				recordData[40+seleCourse] = seleStage;
				// On course 0, reaching stage 4 (or later, when OVS_TRDF is set) opens
				// TITLE_SELECT with mode 1. Phase 554 reads its answer from AW_SHARE.
				if (seleCourse == 0
				 && (recordData[16] == 4 || (recordData[16] > 4 && (recordData[3] & OVS_TRDF) != 0))) {
					recordData[3] &= ~0x200000;
					AW_SLAVE[ix] = makeAct(TITLE_SELECT, 6, ix);
					AW_COUNT2[AW_SLAVE[ix]] = 1;
					AW_PHASE[ix] = 554;
					break;
				}
				goto case 576;
			  case 554:
				contGmapPanel(true);
				if (AW_SLAVE[ix] > 0) {
					break;
				}
				
				// The low two bits of AW_SHARE pick gorgType: 1 gives 146, 2 gives 145 and 3 gives
				// 18, while 0 keeps the current value. Bits 2–3 equal to 1 add flag 64.
				switch (AW_SHARE[ix]&3) {
				  case 1:  gorgType = 146; break;
				  case 3:  gorgType = 18; break;
				  case 2:  gorgType = 145; break;
				}
				if (((AW_SHARE[ix]>>2)&3) == 1) {
					gorgType |= 64;
				}
				gameType = overType = gorgType;
				calVsMode();
				vsMaster = true;

				if ((gameType & 128) != 0) {
					mamoMake();
					mamoCommand(512);
				}
				goto case 576;
			  case 576:
				// A new stage that starts a panel (stage%12 == 0) reaches a gate. The course's
				// 96-int block at REC_GOPEN is initialised with slot 1 set to getNowMin() plus
				// 1440 for course 0's first gate at stage 12, and plus 4320 otherwise. Slot 5 is
				// the decoded norm for index (stage+course*240)/12, e.g. course 1, stage 24 gives
				// 22.
				if ((seleStage%12) == 0) {
					recordData[3] |= (1 << (2+seleCourse));
					recordData[REC_GOPEN+seleCourse*96] = 0;
					recordData[REC_GOPEN+seleCourse*96+1] = gsb.getNowMin()
															+ (seleCourse == 0 && seleStage == 12 ? 1440 : 4320);
					recordData[REC_GOPEN+seleCourse*96+2] = 0;
					recordData[REC_GOPEN+seleCourse*96+3] = 0;
					recordData[REC_GOPEN+seleCourse*96+5] = decoInt(sekiNorma[(seleStage+seleCourse*240)/12]);

					sekiFirst = true;
					mamoCommand(256);
				}
				recordData[40+seleCourse] = seleStage;
				osc.saveRecord();
				
				makeGmapPanel(true);
				goto case 896;
			  case 640:
				// Loss animation: the cursor jumps out as in a win, then phase 641 animates it.
				offCursor();
				bujump = gmapJump(100, 11);
				dojump = gmapJump(100, 14);
				AW_COUNT0[ix] = 0;
				AW_PHASE[ix] = 641;
				break;
			  case 641:
				AW_COUNT0[ix]++;
				gmapHart();
				contGmapPanel(false);
				getBushOfs(CUB[1], seleStage%12+1, 2);
				// For the first 12 frames on the newest stage the cursor shakes, flipping sides
				// every two frames with amplitude (16-count)*0.8.
				if (seleStage == recordData[16+seleCourse] && AW_COUNT0[ix] <= 12) {
					overObjectPos(drobal[11], 12, mesvec2.x+((AW_COUNT0[ix]&2) != 0 ? -1 : 1)*(16-AW_COUNT0[ix])*0.8f, 0, 0);
				}
				
				if (AW_COUNT0[ix] == 16) {
					exg.makeModel("prefab/CFXM_SmokeTrail_lose", mesvec2.x, mesvec2.y+10, -20, 
						16384, AW_DRORAY[gmapAct][CUB[1]%3][0], drobal, 24, 1, quazero);
				}
				
				// The smoke effect and REMOJI child both start on frame 16, and the phase waits
				// until the child sets AW_SHARE.
				if (AW_COUNT0[ix] == 16) {
					j = makeAct(GMAP_REMOJI, 5, ix);
					AW_SHARE[ix] = 0;
				}
				
				if (AW_COUNT0[ix] < 16
				 || AW_SHARE[ix] == 0) {
					break;
				}
				
				i = recordData[40+seleCourse]>>16;
				recordData[40+seleCourse] = seleStage;
				// Code 34 is a gendou loss and shows the gendou notice before phase 448 waits on
				// it.
				if (i == 34) {
					makeGenDouKokuti(2, recordData[44]);
					awayGenDou(recordData[45], false);
					killDroid(drobal, 14, 3);
					gendouFirst = true;
					osc.saveRecord();
					AW_PHASE[ix] = 448;
					break;
				}
				osc.saveRecord();
				goto case 896;
			  case 896:
				onCursor();
				hanaMode = 0;

				// recordData[31] holds the getNowMin() value stamped in phase 1280. If it is more
				// than 120 older than now, a save and a comm scan are forced.
				if (recordData[31] < gsb.getNowMin()-120) {
					needSave = true;
					scanPause = true;
				}
				if (makeOsirase()) {
					AW_PHASE[ix] = 930;
					break;
				}
				goto case 932;
			  case 930:
				if (dipaAct > 0) {
					return;
				}
											
				// After the notice, a positive fuyoCount leaves the map through the process stack
				// instead of continuing.
				if (fuyoCount > 0) {
					mamoCommand(256);
					setFade(129, 256, 0, -1);
					pushProc(268435978);
					nextProcess(GAME_ESCAPE_S);
					return;
				}
				goto case 932;
			  case 932:
				// When checkTuto(3, 20, false) returns false, the title promotion dialog is shown.
				// recordData[51] supplies the old title and the high bits of recordData[59] the
				// new one, which is then copied into recordData[51]. TBL_REN_NORMA is indexed with
				// new title minus one.
				if (!tut.checkTuto(3, 20, false)) {
					setBGMFO(-0.025f);
					f1 = recordData[51];
					f2 = recordData[59]>>16;
					
					makePlaneDialog("\n\n\n\nおめでとうございます！\n"+userName+"は "+eda.STB_REN_TITLE[f2]+" に上がりました！\n\n\n\n\n\n\n\n\n段位は乱入対戦で連勝すると上がるよ！", 320, 520, 40, 32, 32, 40, -2, 0, 2307);
					driveAct(dipaAct);
					exg.drawZoomImage(matbox[3], 0, 20, -4, 384, 666, 146, 146, 49290, 146, 146, 
						AW_DROID[dipaAct][1], AW_DROID[dipaAct], 10);
					exg.drawZoomImage(matbox[10], 0, 20, -5, 25, 20, 150, 150, 49290, 135, 135, 
						AW_DROID[dipaAct][1], AW_DROID[dipaAct], 11);
					exg.drawText(userName, 0, 115, -4, 49178, 32, 32, 0xffffff, AW_DROID[dipaAct][1], AW_DROID[dipaAct], 12);
					exg.drawText(eda.STB_REN_TITLE[f1]+" →", -60, 194, -4, 49177, 32, 32, 0xffffff, AW_DROID[dipaAct][1], AW_DROID[dipaAct], 13);
					exg.drawText(eda.STB_REN_TITLE[f2], 0, 190, -4, 49178, 48, 48, 0xffffff, AW_DROID[dipaAct][1], AW_DROID[dipaAct], 14);
					exg.drawZoomImage(matbox[16], 0, -254, -4, 468, 444, 162, 98, 49290, 162, 98, 
						AW_DROID[dipaAct][1], AW_DROID[dipaAct], 15);
					exg.drawText("  乱入対戦 "+eda.TBL_REN_NORMA[f2-1]+" 連勝！", 0, -186, -4, 49178, 40, 40, 0xffffff, AW_DROID[dipaAct][1], AW_DROID[dipaAct], 16);

					AW_PHASE[ix] = 934;
					recordData[3] &= ~0x100000;
					recordData[51] = recordData[59]>>16;
					break;
				}
				goto case 944;
			  case 934:
				// The sound effect waits for the BGM fade-out to finish, and BGM fades back in
				// once the effect has ended.
				if (foVolm > 0) {
					break;
				}
				playSE(1, 2, -1);
				AW_PHASE[ix] = 935;
				break;
			  case 935:
				if (SE_Phase[2] > 0) {
					break;
				}
				setBGMFO(0.05f);
				AW_PHASE[ix] = 936;
				break;
			  case 936:
				if (dipaAct > 0) {
					return;
				}
				goto case 944;
			  case 944:
				// Picks the gate action into intLocal[0]: 1 for bit 4+c, 3 when checkSekiTime is
				// true, and 2 for the first gate visit (sekiFirst) or a pending gate (bit 6+c). It
				// picks 4 for a CPU fallback when a life is available and checkSekiCPU is true.
				if ((recordData[3] & (1<<(4+seleCourse))) != 0) {
					intLocal[0] = 1;
					goto case 1024;
				}
				if (onSekisyo(seleCourse)) {
					if (checkSekiTime(seleCourse)) {
						intLocal[0] = 3;
						goto case 1024;
					} else if (sekiFirst) {
						// 初回のみ
						intLocal[0] = 2;
						goto case 1024;
					} else if (needHart(1) && checkSekiCPU(seleCourse)) {
						intLocal[0] = 4;
						goto case 1024;
					}
				}
				if ((recordData[3] & (1<<(6+seleCourse))) != 0) {
					intLocal[0] = 2;
					goto case 1024;
				}
				// With no gate action, gmapTelop only selects the ticker text in phase 1312: 3 for
				// an active gate and 2 for one still waiting.
				if (onSekisyo(seleCourse)) {
					gmapTelop = activeSekisyo(seleCourse) ? 3 : 2;
				} else {
					gmapTelop = 0;
				}
				goto case 960;
			  case 960:
				i = decoInt(recordData[33]);
				// The petal hint is shown once the tutorial allows it, while
				// decoInt(recordData[33]) is below 2. Setting recordData[46] to 5 makes the fifth
				// petal spawned in GMAP_HANA the special kind 7.
				if (!needHart(999) && i < 2 && tut.checkTuto(2, 18, true)) {
					makePlaneDialog("画面をたまに流れる落ち葉や花びらに\nタッチするとライフの補給までの\n時間が少しだけ短くなります！\u3000\n激ムズですが、お暇ならどうぞ！", 320, CAM_SIZE, 40, 32, 32, 48, 0, 0, 2307);
					recordData[46] = 5;
					AW_PHASE[ix] = 961;
					break;
				}
				goto case 1280;
			  case 961:
				if (dipaAct > 0) {
					return;
				}
				goto case 1280;
			  case 1024:
				winDemo = false;
				// The gate is on the newest panel. If that panel is shown, handling continues
				// directly. If the view is beyond it, the view jumps back without scrolling;
				// otherwise it scrolls forward and phase 273 resumes at 1040 because intLocal[0]
				// is nonzero.
				if (maxStage/12 == CUB[1]) {
					goto case 1040;
				} else if (maxStage/12 < CUB[1]) {
					seleStage = maxStage;
					CUB[1] = maxStage/12;
					makeGmapPanel(true);
					goto case 1040;
				}
				seleStage = maxStage;
				AW_DX[ix] = -30;
				AW_PHASE[ix] = PHP_RANK_SBASE;
				break;
			  case 1040:
				// Action 1 starts comm type 3 and action 3 starts type 1. Action 2 clears the
				// pending gate flag and opens the gate dialog, and any other value offers the CPU
				// opponent.
				seleStage = CUB[1]*12;
				
				if (intLocal[0] == 1) {
					con_stype = 3;
					AW_PHASE[ix] = 1152;
					break;
				} else if (intLocal[0] == 2) {
					sekiFirst = false;
				} else if (intLocal[0] == 3) {
					con_stype = 1;
					AW_PHASE[ix] = 1152;
					break;
				} else {
					makePlaneDialog("関所の対戦相手が見つかりにくい状態の\nようです。\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\n代わりにコンピューターがお相手します。", 320, CAM_SIZE, 40, 32, 32, 48, 600, 0, 2307);
					AW_PHASE[ix] = 1120;
					break;
				}
				goto case 1056;
			  case 1056:
				sekiFirst = false;
				/* 関所の記録を消す */
				recordData[3] &= ~(1<<(6+seleCourse));
				goto case 1057;
			  case 1057:
				mamoCommand(256);
				makeSekisyoDialog();
				// The gate dialog stores the gate stage without a result code so a restart returns
				// to it.
				recordData[40+seleCourse] = CUB[1]*12;
				AW_PHASE[ix] = 1060;
				break;
			  case 1060:
				gmapHart();
				contGmapPanel(true);
				// While the gate dialog is open, its message changes every 300 frames, alternating
				// between two texts in a 600-frame cycle.
				if (dipaAct > 0) {
					if (AW_DROID[dipaAct][1] != null) {
						AW_COUNT0[dipaAct] = (AW_COUNT0[dipaAct]+1)%600;
						if (AW_COUNT0[dipaAct]%300 == 0) {
							drawSekiDiaMes(AW_COUNT0[dipaAct]/300);
						}
					}
					break;
				}
				
				// Choice 2 buys a gate pass unless SEB[17] blocks purchases. Choice 3 waits and
				// returns to practice with telop 2, and any other choice starts searching for an
				// opponent.
				if (dipaRet == 2) {
					if (SEB[17] != 0) {
						makePlaneDialog("チャイルドロックがかかっています。\n保護者の方に設定をはずして\nもらわないと買い物はできません。", 320, CAM_SIZE, 70, 32, 32, 48, 0, 0, 2819);
						AW_PHASE[ix] = 1062;
					} else {
						makeBuyDialog(320, CAM_SIZE, 70, EI_SEKISYO, -1);
						AW_PHASE[ix] = 1072;
					}
					break;
				} else if (dipaRet == 3) {
					gmapTelop = 2;
					selectComuGate(false);
					if (tut.checkTuto(2, 11, true)) {
						tut.getTutoMes(11);
						makePlaneDialog(mesBuffer[0], 320, CAM_SIZE, 40, 32, 32, 48, 0, 0, 2307);
						AW_PHASE[ix] = 1069;
					} else {
						AW_PHASE[ix] = 896;
					}
					break;
				}
				goto case 1064;
			  case 1062:
				if (dipaAct > 0) {
					break;
				}
				goto case 1057;
			  case 1064:
				gmapTelop = 3;

				// With gorgType bit 128 set, the match type selection is skipped.
				if ((gorgType & 128) != 0) {
					goto case 1068;
				}

				AW_SLAVE[ix] = makeAct(TITLE_SELECT, 6, ix);
				AW_COUNT2[AW_SLAVE[ix]] = 2;
				AW_PHASE[ix] = 1066;
				break;
			  case 1066:
				if (AW_SLAVE[ix] > 0) {
					break;
				}
				
				// A negative answer from TITLE_SELECT returns to the gate dialog. Otherwise bit 1
				// of gate slot 3 records whether bits 2–3 of the answer were 1.
				if (AW_SHARE[ix] < 0) {
					AW_PHASE[ix] = 1057;
					break;
				}
				if ((AW_SHARE[ix]>>2&3) == 1) {
					recordData[REC_GOPEN+seleCourse*96+3] |= 2;
				} else {
					recordData[REC_GOPEN+seleCourse*96+3] &= ~2;
				}
				goto case 1068;
			  case 1068:
				selectComuGate(true);
				if (tut.checkTuto(2, 10, true)) {
					tut.getTutoMes(10);
					makePlaneDialog(mesBuffer[0], 320, CAM_SIZE, 40, 32, 32, 48, 0, 0, 2307);
					AW_PHASE[ix] = 1069;
				} else {
					AW_PHASE[ix] = 896;
				}
				break;
			  case 1069:
				gmapHart();
				contGmapPanel(true);
				if (dipaAct > 0) {
					break;
				}
				AW_PHASE[ix] = 896;
				break;
			  case 1072:
				gmapHart();
				contGmapPanel(true);
				if (dipaAct > 0) {
					break;
				}
				// A successful pass purchase opens the gate at once through comm type 2.
				if (dipaRet == 1) {
					con_stype = 2;
					gmapTelop = 0;
					intLocal[0] = 2;
					AW_PHASE[ix] = 1152;
					break;
				}
				goto case 1057;
			  case 1120:
				gmapHart();
				contGmapPanel(true);
				if (dipaAct > 0) {
					break;
				}
				// The CPU fallback clears gate slot 2 and goes straight to stage selection with a
				// gate CPU opponent.
				recordData[REC_GOPEN+seleCourse*96+2] = 0;
				osc.saveRecord();
				
				setTypeGateCPU();
				AW_PHASE[ix] = 1536;
				break;
			  case 1152:
				winDemo = recordData[5] == 0;
				needSave = true;
				gmapTelop = 0;
				con_sopen = 1;
				// The comm world id is panel + 1 + course*1000, e.g. course 1, panel 3 gives 1004.
				// winDemo is armed only when there is no suspended game.
				con_world = CUB[1]+1+seleCourse*1000;
				makeComuSeq(null, 34, 12288);
				AW_PHASE[ix] = 1153;
				break;
			  case 1153:
				if (coseqAct > 0) {
					break;
				}
				hanaBuwa = 120;
				offCursor();
				bujump = gmapJump(100, 11);
				dojump = gmapJump(100, 14);
				vibOn();
				playSE(10, 2, -1);
				i = CUB[1]%3;
				getBushOfs(CUB[1], 0, 1);
				exg.makeModel("prefab/CFX_GroundExplosion_win", mesvec2.x, mesvec2.y, -15, 
					16384, AW_DRORAY[gmapAct][i][0], drobal, 25, 1, quazero);
				exg.makeModel("prefab/fortress_clear_effect", mesvec2.x, mesvec2.y, -15, 
					16384, AW_DRORAY[gmapAct][i][0], drobal, 24, 1, quazero);
				// The panel's button and marker objects are moved under nodes of the
				// fortress_clear_effect prefab so they animate with it.
				buttonCon = drobal[24].transform.Find("button_con").gameObject;
				fortressCon = drobal[24].transform.Find("fortress_root/fortress_con").gameObject;
				AW_DRORAY[gmapAct][i][2].transform.Find("button_000/button_000_on").gameObject.transform.parent = buttonCon.transform;
				AW_DRORAY[gmapAct][i][4].transform.parent = buttonCon.transform;
				AW_DRORAY[gmapAct][i][5].transform.parent = fortressCon.transform;
				AW_COUNT0[ix] = 0;
				AW_PHASE[ix] = 1155;
				break;
			  case 1155:
				AW_COUNT0[ix]++;
				if (AW_COUNT0[ix] <= 50) {
					// For 50 frames the cursor's y follows a rise of (50-j)*0.75 minus a sine hump
					// of height 60 while j is 10 or more. The jump height shrinks with j.
					j = 50-AW_COUNT0[ix];
					if (j >= 10) {
						getBushOfs(CUB[1], 0, 2);
						overObjectPos(drobal[11], 10, 0, mesvec2.y+(50-j)*30f/40-Mathf.Sin((j-10)*3.1415927f/40)*60, 0);
					}
					gmapJump(j+1, 11);
				}
				// At frame 30 the gate marker is removed. On every panel after the first, the
				// button swaps to its clear variant at scale 0.6.
				if (AW_COUNT0[ix] == 30) {
					killDroid(AW_DRORAY[gmapAct][CUB[1]%3], 4, 2);
					i = CUB[1]%3;
					mesvec3.x = mesvec3.y = mesvec3.z = 0.6f;
					if (CUB[1] > 0) {
						AW_DRORAY[gmapAct][i][2].transform.Find("button_000/button_000_clear").gameObject.transform.localScale = mesvec3;
						AW_DRORAY[gmapAct][i][2].transform.Find("button_000/button_000_clear").gameObject.SetActive(true);
						drobal[24].transform.Find("button_con/button_000_on").gameObject.SetActive(false);
					}
				}
				if (AW_COUNT0[ix] < 90) {
					break;
				}
				makePlaneDialog("関所が開かれました。\n次の戦場へ進みましょう！", 320, CAM_SIZE, 40, 32, 32, 48, 300, 0, 2307);
				AW_PHASE[ix] = 1164;
				break;
			  case 1164:
				gmapHart();
				contGmapPanel(true);
				if (dipaAct > 0) {
					break;
				}
				
				// After the "gate opened" dialog the cursor walks from gate slot 0 to slot 1.
				// intLocal[0] is still nonzero, so phase 552 ends in 1168.
				seleStage = CUB[1]*12;
				AW_PHASE[ix] = 544;
				AW_COUNT0[ix] = 30;
				break;
			  case 1168:
				// The gate counter advances to this panel and the course's three gate flags are
				// cleared.
				recordData[20+seleCourse] = CUB[1];
				// 関門クリア認識
				recordData[3] &= ~((1<<(2+seleCourse))|(1<<(4+seleCourse))|(1<<(6+seleCourse)));
				rebootComuGate(false);
				osc.saveRecord();
				
				makeGmapPanel(true);
				goto case 896;
			  case 1280:
				gmapFirst = false;
				sekiFirst = false;
				// needSave triggers a sync through comm sequence 18 after stamping recordData[31].
				// Phase 1282 saves and clears needSave only if cmc.comuResult[1] is positive, so a
				// failed sync keeps needSave set.
				if (needSave) {
					recordData[31] = gsb.getNowMin();
					con_tag = 0;
					makeComuSeq(null, 18, 13312);
					AW_PHASE[ix] = 1282;
					break;
				}
				goto case 1286;
			  case 1282:
				if (coseqAct > 0) {
					break;
				}
				if (cmc.comuResult[1] > 0) {
					osc.saveRecord();
					needSave = false;
				}
				goto case 1286;
			  case 1286:
				// The actor number is switched to GMAP_MAIN, so later entries through this method
				// take the main-mode branches.
				AW_ACTNO[ix] = GMAP_MAIN;
				makeModeDisp(0);
				
				if (winDemo) {
					winDemo = false;
					
					// After a win walk, the next stage selection starts by itself after 6 frames
					// if a life is available. This is skipped when a gendou display is pending
					// while nowGenDou() holds.
					if (!(recordData[REC_GENDOU_DISP] > 0 && nowGenDou()) && needHart(1)) {
						AW_PHASE[ix] = 1288;
						AW_COUNT0[ix] = 6;
						break;
					}
				}
				goto case 1296;
			  case 1288:
				gmapHart();
				contGmapScroll();
				if (--AW_COUNT0[ix] > 0) {
					break;
				}
				osc.saveRecord();
				setTypeNormalCPU(true);
				offAreaTouch(true);
				AW_PHASE[ix] = 1536;
				break;
			  case 1294:
				gmapHart();
				contGmapScroll();
				if (dipaAct > 0) {
					return;
				}
				goto case 1296;
			  case 1296:
				setSkeyGmap();
				goto case 1312;
			  case 1312:
				// Ticker priority runs in this order: no life, gate waiting, gate searching, few
				// lives, no battle flag 128, intruder type 17, then friend intruders.
				if (!needHart(1)) {
					telop = "ときどき流れる落ち葉や花びらにタッチするとライフの補給までの時間が少しだけ短くなるよ！\u3000さくらの花びら（"+getHealMes(1)+"）\u3000青葉（"+getHealMes(2)+"）\u3000もみじ（"+getHealMes(3)+"）\u3000雪の華（"+getHealMes(4)+"）\u3000そらいろの羽根（"+getHealMes(5)+"）\u3000金色の羽根（"+getHealMes(6)+"）\u3000\u3000激ムズだけど、お暇ならどうぞ！\u3000（でも、本当の気持ちは、商店でライフを買ってほしいなあ…）";
				} else if (gmapTelop == 2) {
					telop = "関所が開くまで、以前クリアした戦場でウデをみがこう！\u3000さあ、戦いたい戦場にタッチして、いざ出陣だ！\u3000たまに流れる落ち葉や花びらにタッチするとライフの補給までの時間が少しだけ短くなるよ！";
				} else if (gmapTelop == 3) {
					telop = "対戦相手を探しているよ！相手が見つかるまで以前にクリアした戦場でウデをみがこう！ さあ、戦いたい戦場にタッチして、いざ出陣だ！\u3000たまに流れる落ち葉や花びらにタッチするとライフの補給までの時間が少しだけ短くなるよ！";
				} else if (!needHart(2)) {
					telop = "さあ、戦いたい戦場にタッチして、いざ出陣だ！\u3000ときどき流れる落ち葉や花びらにタッチするとライフの補給までの時間が少しだけ短くなるよ！！\u3000さくらの花びら（"+getHealMes(1)+"）\u3000青葉（"+getHealMes(2)+"）\u3000もみじ（"+getHealMes(3)+"）\u3000雪の華（"+getHealMes(4)+"）\u3000そらいろの羽根（"+getHealMes(5)+"）\u3000金色の羽根（"+getHealMes(6)+"）\u3000\u3000激ムズだけど、お暇ならどうぞ！\u3000（でも、本当の気持ちは、商店でライフを買ってほしいなあ…）";
				} else if ((gameType & 128) == 0) {
					telop = "さあ、白黒つける決戦の時！！\u3000戦いたい戦場にタッチしていざ出陣だ！";
				} else if ((gameType & 31) == 17) {
					telop = "さあ、戦いたい戦場にタッチして、いざ出陣だ！\u3000ひとりで遊んでいると、突然 知らないツワモノが乱入してくることがあるよ。 そんな時は、あせらず、さわがず、でも思いっきり白黒つけちゃってくださいな！";
				} else {
					telop = "さあ、戦いたい戦場にタッチして、いざ出陣だ！\u3000ひとりで遊んでいると、以前に友達になったプレイヤーが乱入してくることがあるよ。 そんな時は、あせらず、さわがず、でも思いっきり白黒つけちゃってくださいな！";
				}
				makeTelop(telop, 680, 124, 375, 24, 24, 0xffffff, 0, 0, 0);
				
				ghartChange = false;
				hanaMode = 2;
				// A nonzero recordData[5] marks a suspended game, which is resumed through phase
				// 1328 instead of entering the idle loop.
				if (recordData[5] == 0) {
					AW_PHASE[ix] = PHP_GMAP_BASE;
					break;
				}
				goto case 1328;
			  case 1328:
				// The first resume copies 512 ints from REC_SV_BACK to offset 2048 and sets
				// recordData[5] to 1, so later resumes do not copy again.
				if (recordData[5] != 1) {
					recordData[5] = 1;
					Array.Copy(recordData, REC_SV_BACK, recordData, 2048, 512);
				}
				recordData[REC_SV_TYPE] = recordData[REC_SV_GOVER] = recordData[REC_SV_GORG];
				// The type is the original type with the 64 flag added.
				recordData[REC_SV_TYPE] |= 64;
				mesBuffer = new string[2];
				mesBuffer[0] = "中断データから再開します。\n\n"+gma.getStringSaveData(0);
				mesBuffer[1] = "確認";
				makePlaneSelect(mesBuffer, 320, CAM_SIZE, 40, 32, 32, 40, 0, 259);
				AW_PHASE[ix] = 1329;
				break;
			  case 1329:
				gmapHart();
				if (dipaAct > 0) {
					break;
				}
				
				ply.continueData(false);
				calVsMode();
				
				setFade(129, 256, 0, -1);
				pushProc(268444165);
				nextProcess(GAME_ESCAPE_S);
				break;
			  case 1344:
				gmapHart();
				// Idle loop, run every frame. Its checks go in order: gendou display, a touched
				// special petal (henbanRet 1), back, shop, intruder (cobaResult), map touch,
				// pending scan, life change.
				checkGenDou(seleCourse, gendouFirst);
				gendouFirst = false;
				if (recordData[REC_GENDOU_DISP] > 0) {
					recordData[REC_GENDOU_DISP] = 0;
					osc.saveRecord();
					if (nowGenDou()) {
						hanaMode = 0;
						makeGenDouKokuti(0, -1);
						makeGenDouCursor();
						AW_PHASE[ix] = 1294;
						break;
					}
					killDroid(drobal, 14, 3);
					break;
				}
				if (henbanRet == 1) {
					hanaMode = 0;
					AW_PHASE[ix] = 1408;
					break;
				}
				if (checkST(0)) {
					playSE(3, 0, -1);
					mamoCommand(256);
					osc.saveRecord();
					hanaMode = 1;
					setFade(129, 256, 0, -1);
					pushProc(268435978);
					nextProcess(GAME_ESCAPE_S);
					break;
				}
				// The shop only opens when no touched petal is still flying to the counter
				// (hanaRet == 0).
				if (checkST(1) && hanaRet == 0) {
					playSE(20, 0, -1);
					if (SEB[17] != 0) {
						hanaMode = 0;
						AW_COUNT1[telopAct] = 1;
						makePlaneDialog("チャイルドロックがかかっています。\n保護者の方に設定をはずして\nもらわないと買い物はできません。", 320, CAM_SIZE, 70, 32, 32, 48, 0, 0, 2819);
						AW_PHASE[ix] = 1352;
						break;
					}
					osc.saveRecord();
					hanaMode = 1;
					setFade(129, 256, 0, -1);
					pushProc(805314570);
					pushProc(805315604);
					nextProcess(GAME_ESCAPE_S);
					break;
				}
				if (cobaResult > 0) {
					hanaMode = 0;
					cobaAnser = 1;
					goto case 1792;
				}
				// contGmapScroll returns the touched slot: 0 for the gate, 1–12 for stages and
				// negative for none. Example: slot 5 on panel 2 gives stage 2*12+4 = 28. Stages
				// past maxStage are allowed only with SEB[8].
				i = contGmapScroll();
				j = i-1+CUB[1]*12;
				if (i >= 0 && (i == 0 || j <= maxStage || SEB[8] > 0)) {
					// On the newest panel of a gated course, a touch on the gate reopens the gate
					// handling and stage slots are ignored unless SEB[8] is set.
					if (onSekisyo(seleCourse) && CUB[1] == maxStage/12) {
						if (i == 0) {
							seleStage = CUB[1]*12;
							hanaMode = 0;
							playSE(4, 0, -1);
							offAreaTouch(true);
							if (checkSekiTime(seleCourse)) {
								intLocal[0] = 3;
								goto case 1024;
							}
							goto case 1057;
						}
						if (SEB[8] == 0) {
							break;
						}
					}
					if (i == 0) {
						break;
					}
					// With a life available the touched stage is saved and stage selection starts;
					// otherwise a life purchase is offered.
					if (needHart(1)) {
						playSE(4, 0, -1);
						setTypeNormalCPU(true);
						seleStage = j;
						recordData[40+seleCourse] = seleStage;
						hanaMode = 0;
						osc.saveRecord();
						AW_PHASE[ix] = 1536;
						offAreaTouch(true);
						break;
					}
					playSE(4, 0, -1);
					hanaMode = 0;
					i = ply.getItemIndex(14);
					mesBuffer = new string[3];
					mesBuffer[0] = "ライフがないと出陣できません。\n購入しますか？\nライフ "+bbPrice[i][0]+"円 ("+bbVolm[i][0]+"個)";
					mesBuffer[1] = "はい";
					mesBuffer[2] = "いいえ";
					makePlaneSelect(mesBuffer, 320, CAM_SIZE, 45, 32, 32, 40, 0, 37635);
					osc.bannerOn(1, 1);
					AW_PHASE[ix] = 1360;
					break;
				}
				// The pending scan runs only once, and only with a user id: after 60 frames comm
				// sequence 1 runs, then control returns to 896 to recheck notices and gates.
				if (scanPause) {
					scanPause = false;
					if (userID > 0) {
						hanaMode = 0;
						suspTime = true;
						svsWait = 60;
						AW_PHASE[ix] = 1346;
						break;
					}
				}
				if (ghartChange) {
					AW_PHASE[ix] = 1312;
				}
				break;
			  case 1346:
				gmapHart();
				if (--svsWait > 0) {
					break;
				}
				makeComuSeq(null, 1, 4096);
				AW_PHASE[ix]++;
				break;
			  case 1347:
				gmapHart();
				if (coseqAct > 0) {
					break;
				}
				suspTime = false;
				AW_PHASE[ix] = 896;
				break;
			  case 1352:
				gmapHart();
				contGmapPanel(true);
				if (dipaAct > 0) {
					break;
				}
				
				hanaMode = 2;
				AW_COUNT1[telopAct] = 0;
				AW_PHASE[ix] = PHP_GMAP_BASE;
				break;
			  case 1360:
				gmapHart();
				contGmapPanel(true);
				if (dipaAct > 0) {
					break;
				}
				osc.bannerOff(1);
				
				// Choice 2 ("いいえ") returns to the idle loop; any other choice opens the purchase
				// for item 14.
				if (dipaRet == 2) {
					hanaMode = 2;
					AW_PHASE[ix] = PHP_GMAP_BASE;
				} else {
					makeBuyDialog(320, CAM_SIZE, 70, 14, -1);
					AW_PHASE[ix]++;
				}
				break;
			  case 1361:
				gmapHart();
				contGmapPanel(true);
				if (dipaAct > 0) {
					break;
				}
				AW_PHASE[ix] = 1312;
				break;
			  case 1408:
				// Ad reward flow, started by the special petal. An empty movieTable fails at once
				// with henbanRet 3. The flow also waits while moviePhase is above 256 with
				// movieFlag equal to 256.
				if (movieTable == null || movieTable[0] == 0) {
					movieRetry = 1800;
					movieFlag = moviePhase = 0;
					henbanRet = 3;
					goto case 1420;
				}
				if (moviePhase > 256 && movieFlag == 256) {
					break;
				}
				// movieRetry is set back to 7200 on every frame of this flow.
				movieRetry = 7200;
				osc.saveRecord();
				makeComuSeq(null, 46, 12288);
				AW_PHASE[ix] = 1410;
				break;
			  case 1410:
				movieRetry = 7200;
				checkST(0);
				checkST(1);
				gmapHart();
				contGmapPanel(true);
				if (coseqAct > 0) {
					break;
				}
				if (movieTable == null || movieTable[0] == 0) {
					movieRetry = 1800;
					movieFlag = moviePhase = 0;
					henbanRet = 3;
					goto case 1420;
				}
				getMovieResult(false, 0, 45);
				AW_PHASE[ix] = 1412;
				break;
			  case 1412:
				gmapHart();
				contGmapPanel(true);
				movieRetry = 7200;
				if (dipaAct > 0) {
					break;
				}
				if (dipaRet != 1) {
					henbanRet = 3;
					goto case 1420;
				}
				startMovie();
				AW_PHASE[ix] = 1416;
				break;
			  case 1416:
				movieRetry = 7200;
				// With movieSelect 1, the flow waits while Advertisement.isShowing; otherwise it
				// waits for con_movResult to become nonzero.
				if (movieSelect == 1) {
					if (Advertisement.isShowing) {
						break;
					}
				} else if (con_movResult == 0) {
					break;
				}
				// A watched ad grants item (movieItem & 0xFFFF)+16 unless the low bits are 14. The
				// GMAP_HANA slot handles 14 itself through henbanRet 2.
				if (con_movResult == 1 && (movieItem & 0xFFFF) != 14) {
					addBItem(1, (movieItem & 0xFFFF)+16, 1, 0);
					osc.saveRecord();
				}
				makeComuSeq(null, 47, 12288);
				AW_PHASE[ix] = 1417;
				break;
			  case 1417:
				movieRetry = 7200;
				gmapHart();
				contGmapPanel(true);
				if (coseqAct > 0) {
					break;
				}
				// henbanRet 2 reports success and 3 failure; GMAP_HANA phase 4353 reads it and
				// resets it to 0.
				if (movieTable == null || movieTable[0] == 0) {
					movieRetry = 1800;
					movieFlag = moviePhase = 0;
					henbanRet = 3;
				} else {
					henbanRet = 2;
				}
				goto case 1420;
			  case 1420:
				hanaMode = 2;
				AW_PHASE[ix] = PHP_GMAP_BASE;
				break;
			  case 1536:
				osc.killHamon();
				killAct(telopAct);
				
				// Stage selection screen; the tutorial hint pauses the ticker through AW_COUNT1
				// until it closes.
				ply.makeGmapSelect();
				gameMode = 1;
				makeModeDisp(1);
				
				if (tut.checkTuto(2, 16, true)) {
					tut.setTutoMes(null, 7, -1, CAM_SIZE, -1, 0, 275);
					
					if (telopAct > 0) AW_COUNT1[telopAct] = 1;
					
					AW_PHASE[ix] = 1540;
				} else {
					AW_PHASE[ix] = 1544;
				}
				break;
			  case 1540:
				gmapHart();
				// Soft key 2 bobs with a sine of period 30 frames and amplitude 20.
				osc.offsetSkey(2, 2, 0, Mathf.Sin((dTiming%30+30)*3.1415927f/30)*20, 0);
				if (tutoAct > 0) {
					break;
				}
				if (telopAct > 0) AW_COUNT1[telopAct] = 0;
				
				AW_PHASE[ix] = 1544;
				break;
			  case 1544:
				gmapHart();
				osc.offsetSkey(2, 2, 0, Mathf.Sin((dTiming%30+30)*3.1415927f/30)*20, 0);
				// Key 0 cancels back to the map, key 1 starts the battle and key 2 toggles useSide
				// between 0 and 1. rescSide follows it as 1 or 2.
				if (checkST(0)) {
					playSE(3, 0, -1);
					killAct(resultAct);
					killAct(telopAct);
					osc.killHamon();
					
					gameMode = 0;
					makeModeDisp(1);
					setTypeNormalCPU(false);
					goto case 1296;
				}
				if (checkST(1)) {
					playSE(20, 0, -1);
					goto case 1600;
				}
				if (checkST(2)) {
					playSE(4, 0, -1);
					useSide ^= 1;
					recordData[11] = useSide;
					rescSide = useSide+1;
					ply.setTurnButton(false);
					ply.drawResultTeban(rescSide, 0, true);
				}
				if (ply.touchGaiItem(0)) {
					playSE(4, 0, -1);
					AW_PHASE[ix] = 1548;
				}
				break;
			  case 1548:
				gmapHart();
				if (ply.fixGaiItem(true) < 0) {
					break;
				}
				AW_PHASE[ix] = 1544;
				break;
			  case 1600:
				intLocal[0] = 2;
				// recordData[10] packs the course in its high 16 bits with 1000 below.
				recordData[10] = seleCourse*65536+1000;
				
				// Type 16 or a gendou battle drops flag 128, which turns off intrusion.
				if ((gameType&31) == 16 || ply.checkVSGenDou(-1)) {
					gameType &= ~128;
					mamoCommand(256);
				}
				
				skeyReset();
				makeAct(EFFECT_TURN, 0x0305, 0);
				AW_PHASE[ix] = 1601;
				break;
			  case 1601:
				gmapHart();
				// Waits until the EFFECT_TURN effect brings intLocal[0] down to 0 or below.
				if (intLocal[0] > 0) {
					break;
				}

				calVsMode();
				// A gendou battle adds flag 16384 to vsMode.
				if (ply.checkVSGenDou(gameType)) {
					vsMode |= 16384;
				}
				
				setFade(129, 256, 0, -1);
				pushProc(268444160);
				nextProcess(GAME_ESCAPE_S);
				break;
			  case 1792:
				playSE(7, 1, -1);
				gma.makePlaneDialog("対戦相手が現れました！", 320, CAM_SIZE, 40, 32, 32, 48, 60, 0, 259);
				// An intruder appeared; vsMode flag 8192 is cleared again in 1920.
				vsMode |= 8192;
				AW_PHASE[ix] = 1793;
				break;
			  case 1793:
				gmapHart();
				contGmapPanel(true);
				if (dipaAct > 0) {
					break;
				}
				// While a gate is active, gate slot 2 is cleared before the opponent is recorded.
				if (activeSekisyo(seleCourse)) {
					recordData[REC_GOPEN+seleCourse*96+2] = 0;
				}
				addAite(aiteID, aiteChara, aiteName);
				osc.saveRecord();
				ranSeed = cobaSeed;
				gameMode = 1;
				ply.makeComuBattle(0, 1);
				gma.makePlaneDialog("「出陣」をタッチしましょう！", 320, CAM_SIZE, 40, 32, 32, 48, 300, 0, 2307);
				AW_PHASE[ix] = 1796;
				break;
			  case 1796:
				if (dipaAct > 0) {
					break;
				}
				goto case 1808;
			  case 1808:
				mesBuffer = new string[5];
				mesBuffer[0] = "相手の返答を待っています";
				mesBuffer[1] = "対戦をキャンセルしました。";
				mesBuffer[2] = null;
				mesBuffer[3] = "相手が退散しました。";
				mesBuffer[4] = "通信エラーです。\nマッチングできませんでした。";
				// Matchmaking: mesBuffer supplies the texts for waiting, cancelled, opponent gone
				// and comm error, with index 2 left null.
				makeCountDown(540, 855+reoffy, 65, 61, 1);
				makeComuTeam(0, mesBuffer, 1, 0, null, new ascPre.cteamFunc(ply.ready2P));
				intLocal[0] = 0;
				makeAct(WATCH_MAP, 0x0305, 0);
				AW_PHASE[ix] = 1824;
				break;
			  case 1824:
				ply.susumuPiko();
				// cteamRes is 0 while waiting, negative on failure (which cleans up), and 1 on a
				// match (which asks to confirm the stage). Other values try the away dialog.
				if (cteamRes == 0) {
					if (codAct > 0 && ply.touchGaiItem(1)) {
						AW_PHASE[ix] = 1832;
					}
					break;
				}
				if (cteamRes < 0) {
					AW_PHASE[ix] = 1920;
					break;
				}
				if (cteamRes == 1) {
					intLocal[0] = 1;
					skeyReset();
					mesBuffer = new string[3];
					mesBuffer[0] = "この戦場で戦いますか？\n\n\n";
					mesBuffer[1] = "対戦する";
					mesBuffer[2] = "キャンセル";
					makePlaneSelect(mesBuffer, 320, 530, 45, 32, 32, 40, 0, 268439554);
					mesBuffer = new string[5];
					mesBuffer[0] = "相手の返答を待っています";
					mesBuffer[1] = "キャンセルしました。";
					mesBuffer[2] = null;
					mesBuffer[3] = "相手がキャンセルしました。";
					mesBuffer[4] = "通信エラーです。\n対戦できませんでした。";
					makeCountDown(320, 515, 40, 61, 1);
					makeComuTeam(8, mesBuffer, 16, 17, null, null);
					AW_PHASE[ix] = 1836;
					break;
				}
				if (makeAwayDialog(true)) {
					AW_PHASE[ix] = 1828;
					break;
				}
				AW_PHASE[ix] = 1920;
				break;
			  case 1828:
				if (dipaAct > 0) {
					break;
				}
				// Choice 1 clears the battle flags from all three type fields before the away
				// message.
				if (dipaRet == 1) {
					gorgType = offTaisen(gorgType);
					overType = offTaisen(overType);
					gameType = offTaisen(gameType);
					offTaisenVs();
					makePlaneDialog(eda.STR_COMU_AWAY, 320, CAM_SIZE, 40, 32, 32, 48, -2, 0, 2307);
					AW_PHASE[ix]++;
					break;
				}
				AW_PHASE[ix] = 1920;
				break;
			  case 1829:
				if (dipaAct > 0) {
					break;
				}
				AW_PHASE[ix] = 1920;
				break;
			  case 1832:
				// If the countdown has ended, the item dialog is closed; otherwise the item change
				// is first confirmed.
				if (codAct == 0) {
					killAct(dipaAct);
				} else if (ply.fixGaiItem(true) < 0) {
					break;
				}
				AW_PHASE[ix] = 1824;
				break;
			  case 1836:
				if (cteamRes == 0) {
					break;
				}
				// The confirmation waits for both cteamRes and intLocal[0] reaching 2. Outcomes
				// other than success or failure rebuild the battle screen and restart matchmaking.
				if (intLocal[0] < 2) {
					break;
				}
				if (cteamRes < 0) {
					AW_PHASE[ix] = 1920;
					break;
				}
				if (cteamRes == 1) {
					skeyReset();
					goto case 1840;
				}
				killAct(resultAct);
				ply.makeComuBattle(2, 1);
				makeModeDisp(1);
				goto case 1808;
			  case 1840:
				recordData[10] = seleCourse*65536+1000;
				getMatchResult();
				intLocal[0] = 1;
				makeAct(EFFECT_TURN, 0x0305, 0);
				AW_PHASE[ix] = 1841;
				break;
			  case 1841:
				if (intLocal[0] > 0) {
					break;
				}
				cobaAnser = 16;
				// cobaAnser 16 is set before showing which side starts; phase 1842 then starts the
				// battle.
				makePlaneDialog("あなたの"+ply.getSenKou(true)+"で対戦をはじめます。", 320, CAM_SIZE, 40, 32, 32, 48, 120, 0, 259);
				AW_PHASE[ix] = 1842;
				break;
			  case 1842:
				if (dipaAct > 0) {
					break;
				}
				setBegiRen();
				setFade(129, 256, 0, -1);
				pushProc(268444160);
				nextProcess(GAME_ESCAPE_S);
				break;
			  case 1920:
				killAct(resultAct);
				makeModeDisp(-1);
				// Cleanup after a cancelled intrusion restores the normal CPU type and, if flag
				// 128 is still set, restarts intrusion watching.
				vsMode &= ~8192;
				setTypeNormalCPU(false);
				if ((gameType & 128) != 0) {
					mamoMake();
					mamoCommand(1280);
				} else {
					mamoCommand(256);
				}
				gameMode = 0;
				makeModeDisp(0);
				goto case 1296;
			}
		} else if (pmode == GMAP_HANA) {
			switch (ph) {
			  case 0:
				// Twenty petal slots. AW_WARRAY rows hold state, a counter and the kind.
				// AW_WFARRAY rows hold x, y, velocity (later scale), touch size, angle, turn rate
				// and spin.
				hanaRet = 0;
				henbanRet = 0;
				AW_COUNT1[ix] = 0;
				AW_DROID[ix] = new GameObject[20];
				AW_WFARRAY[ix] = new float[10][];
				for (i = 0; i < 10; i++) {
					AW_WFARRAY[ix][i] = new float[20];
				}
				AW_WARRAY[ix] = new int[3][];
				
				AW_WARRAY[ix][0] = new int[20];
				AW_WARRAY[ix][1] = new int[20];
				AW_WARRAY[ix][2] = new int[20];
				
				AW_PHASE[ix] = 128;
				break;
			  case 128:
				// Shows or hides the petal objects when hanaMode changes; hanaMode 0 stops
				// spawning and touches.
				if (AW_COUNT1[ix] != hanaMode) {
					if (hanaMode == 0) {
						eneOff(AW_DROID[ix], 0, 20);
					} else if (AW_COUNT1[ix] == 0) {
						eneOn(AW_DROID[ix], 0, 20);
					}
					AW_COUNT1[ix] = hanaMode;
				}
				if (hanaMode == 0) {
					break;
				}
				// hanaPowa is the spawn timer. It reloads to (makeRandomInt(10)+30)*60 frames once
				// decoInt(recordData[33]) reaches hanaHeal[hanaMas], and to
				// (makeRandomInt(4)+8)*60 frames below it.
				if (hanaPowa == 0) {
					kuk = decoInt(recordData[33]);
					hanaPowa = kuk >= hanaHeal[hanaMas] ? (makeRandomInt(10)+30)*60 : (makeRandomInt(4)+8)*60;
				} else if (--hanaPowa == 0) {
					kuk = decoInt(recordData[33]);
					if (!needHart(999) && kuk < haFolder) {
						if (kuk < hanaHeal[hanaMas]) {
							createBira(ix, makeRandomInt(100) >= 50 ? 3 : 2, makeRandomInt(30)+60);
						} else {
							createBira(ix, makeRandomInt(3)+1, makeRandomInt(60)+120);
						}
					}
				}
				// hanaBuwa is a longer timer of (makeRandomInt(4)+7)*3600 frames for kinds 9–11.
				if (hanaBuwa == 0) {
					hanaBuwa = (makeRandomInt(4)+7)*60*60;
				} else if (--hanaBuwa == 0) {
					kuk = decoInt(recordData[33]);
					if (!needHart(999) && kuk < hanaHeal[hanaMas]) {
						createBira(ix, makeRandomInt(3)+9, makeRandomInt(30)+60);
					}
				}
				for (i = 0; i < 20; i++) {
				  switch (AW_WARRAY[ix][0][i]) {
					case 4096:
					  // A touched special petal (kind 7) skips the flight and hands over to the ad
					  // flow.
					  if (AW_WARRAY[ix][2][i] == 7) {
						  AW_WFARRAY[ix][7][i] = 1.1f;
						  AW_WARRAY[ix][0][i] = 4352;
						  goto case 4352;
					  }
					  AW_WFARRAY[ix][2][i] = AW_WFARRAY[ix][0][i];
					  AW_WFARRAY[ix][3][i] = AW_WFARRAY[ix][1][i];
					  AW_WARRAY[ix][1][i] = 180;
					  AW_WARRAY[ix][0][i] = 4097;
					  continue;
					case 4097:
					  // The counter is decreased here and again below, so the 180-step flight
					  // lasts 90 frames. x moves from the touch point to 430 plus an arc of height
					  // 160, and y eases toward 874.
					  AW_WARRAY[ix][1][i]--;
					  AW_WFARRAY[ix][0][i] = (AW_WFARRAY[ix][2][i]-430)*AW_WARRAY[ix][1][i]/180+430
					   + Mathf.Sin(AW_WARRAY[ix][1][i]*3.1415927f/180)*160;
					  AW_WFARRAY[ix][1][i] = (874-AW_WFARRAY[ix][3][i])*gsb.calVeroDev(-2, 0.1f, 180-AW_WARRAY[ix][1][i], 180)+AW_WFARRAY[ix][3][i];
					  overObjectPos(AW_DROID[ix][i], 6, AW_WFARRAY[ix][0][i], AW_WFARRAY[ix][1][i], 0);
					  mesvec3.x = mesvec3.y = 0; mesvec3.z = -10;
					  AW_DROID[ix][i].transform.Rotate(mesvec3);
					  if (--AW_WARRAY[ix][1][i] > 0) {
						  continue;
					  }
					  hanaRet--; playSE(29, 1, -1);
					  // Arrival counts the kind in recordData[112+kind-1]. A non-positive heal
					  // value instead charges a life with chargeHart, clamped to 900 when the
					  // result is negative or above 900.
					  recordData[112+AW_WARRAY[ix][2][i]-1]++;
					  heal = decoInt(hanaHeal[AW_WARRAY[ix][2][i]-1]);
					  exg.setupWall(-1, 1, 0xffc080);
					  if (heal > 0) {
						  exg.drawText("-"+heal, AW_WFARRAY[ix][0][i], AW_WFARRAY[ix][1][i], 140, 32794, 28, 24, 24, 3940352, droidOya, AW_DROID[ix], i);
					  } else {
						  exg.drawText("ライフ+1", AW_WFARRAY[ix][0][i], AW_WFARRAY[ix][1][i], 140, 32794, 20, 24, 24, 3940352, droidOya, AW_DROID[ix], i);
						  heal = chargeHart();
						  if (heal < 0 || heal > 900) {
							  heal = 900;
						  }
					  }
					  // The heal is added to the encoded tbonus only while the life counter is
					  // below haFolder; tbtime starts at 300 if it was 0.
					  if (decoInt(recordData[33]) < haFolder) {
						  j = decoInt(tbonus);
						  tbonus = encoInt(j+heal);
						  if (tbtime == 0) {
							tbtime = 5*60;
						  }
					  }
					  AW_WFARRAY[ix][2][i] = 1;
					  AW_WARRAY[ix][1][i] = 40;
					  AW_WARRAY[ix][0][i] = 4098;
					  continue;
					case 4098:
					case 4354:
					  // Fade: rises 0.5 px per frame for 40 frames, then shrinks by 0.03 scale per
					  // frame until it is removed.
					  AW_WFARRAY[ix][1][i] -= 0.5f;
					  overObjectPos(AW_DROID[ix][i], 2, 0, AW_WFARRAY[ix][1][i], 0);
					  if (AW_WARRAY[ix][1][i] > 0) {
						  AW_WARRAY[ix][1][i]--;
						  continue;
					  }
					  AW_WFARRAY[ix][2][i] -= 0.03f;
					  if (AW_WFARRAY[ix][2][i] <= 0) {
						  killDroid(AW_DROID[ix], i, 1); AW_WARRAY[ix][0][i] = 0;
					  } else {
						  mesvec3.x = mesvec3.y = AW_WFARRAY[ix][2][i];
						  mesvec3.z = 1;
						  AW_DROID[ix][i].transform.localScale = mesvec3;
					  }
					  continue;
					case 4352:
					  henbanRet = 1;
					  killDroid(AW_DROID[ix], i, 1); AW_WARRAY[ix][0][i] = 4353;
					  continue;
					case 4353:
					  // Waits until the ad flow writes henbanRet. A failure, or a reward other
					  // than item 14, frees the slot; item 14 shows the time reduction and fades.
					  if (henbanRet == 1) {
						  continue;
					  }
					  hanaRet--;
					  if (henbanRet == 3 || (henbanRet == 2 && (movieItem & 0xFFFF) != 14)) {
						  henbanRet = 0;
						  AW_WARRAY[ix][0][i] = 0;
						  continue;
					  }
					  henbanRet = 0;
					  AW_WFARRAY[ix][0][i] = 430;
					  AW_WFARRAY[ix][1][i] = 874;
					  exg.drawText("-"+getMovieTime(), AW_WFARRAY[ix][0][i], AW_WFARRAY[ix][1][i], 140, 32794, 28, 24, 24, 3940352, droidOya, AW_DROID[ix], i);
					  AW_WFARRAY[ix][2][i] = 1;
					  AW_WARRAY[ix][1][i] = 40;
					  AW_WARRAY[ix][0][i] = 4354;
					  continue;
					case 256:
					  j = AW_WARRAY[ix][2][i];
					  // Kind 7 moves straight at speed 5. Other kinds turn by their rate each
					  // frame, move at speed 18 (kind 6), 15 (kind 5) or 10, and spin. A slot is
					  // freed once x reaches -120.
					  if (j == 7) {
						  ang = AW_WFARRAY[ix][6][i];
						  AW_WFARRAY[ix][3][i] = dy = Mathf.Sin(ang*3.1415927f/180)*5;
						  AW_WFARRAY[ix][2][i] = dx = Mathf.Cos(ang*3.1415927f/180)*5;
						  AW_WFARRAY[ix][0][i] += dx;
						  AW_WFARRAY[ix][1][i] += dy;
						  overObjectPos(AW_DROID[ix][i], 6, AW_WFARRAY[ix][0][i], AW_WFARRAY[ix][1][i], 0);
					  } else {
						  AW_WFARRAY[ix][6][i] += AW_WFARRAY[ix][7][i];
						  ang = AW_WFARRAY[ix][6][i];
						  AW_WFARRAY[ix][3][i] = dy = Mathf.Sin(ang*3.1415927f/180)*(j == 6 ? 18 : (j == 5 ? 15 : 10));
						  AW_WFARRAY[ix][2][i] = dx = Mathf.Cos(ang*3.1415927f/180)*(j == 6 ? 18 : (j == 5 ? 15 : 10));
						  AW_WFARRAY[ix][0][i] += dx;
						  AW_WFARRAY[ix][1][i] += dy;
						  overObjectPos(AW_DROID[ix][i], 6, AW_WFARRAY[ix][0][i], AW_WFARRAY[ix][1][i], 0);
						  mesvec3.x = mesvec3.y = 0; mesvec3.z = AW_WFARRAY[ix][8][i];
						  AW_DROID[ix][i].transform.Rotate(mesvec3);
					  }
					  if (AW_WFARRAY[ix][0][i] <= -120) {
						  /* 左端に到着 */
						  killDroid(AW_DROID[ix], i, 1); AW_WARRAY[ix][0][i] = 0;
					  }
					  continue;
					case 16:
					  if (--AW_WARRAY[ix][1][i] > 0) {
						  continue;
					  }
					  
					  // Chooses the kind for a new petal. recordData[46] is a countdown to the
					  // special kind 7, reloaded to makeRandomInt(movieTable[1]/5) + 90% of
					  // movieTable[1], e.g. 50 gives makeRandomInt(10)+45.
					  setHanaType(false);
					  
					  j = hanaType;
					  if (recordData[46] == 0) {
						  if (movieTable != null && movieFlag >= 256) {
							  recordData[46] = makeRandomInt(movieTable[1]/5)+movieTable[1]*9/10;
						  }
					  } else if (movieTable != null && movieFlag >= 256
								 && --recordData[46] == 0 && totalBI()) {
						  j = 7;
						  goto case 20;
					  }
					  // Every makeRandomInt(6)+17 spawns a feather (kind 5) appears. It becomes
					  // kind 6 with a 10-in-50 chance when the life counter is zero and chargeHart
					  // returns 0–900.
					  if (hanaHane == 0) {
						  hanaHane = makeRandomInt(6)+17;
					  } else if (--hanaHane == 0) {
						  j = 5;
						  if (recordData[33] == encoInt(0)) {
							  charge = chargeHart();
							  if (charge >= 0 && charge <= 900 && makeRandom(50) < 10) {
								  j = 6;
							  }
						  }
					  }
					  goto case 20;
					case 20:
					  AW_WARRAY[ix][2][i] = j;
					  AW_WARRAY[ix][0][i] = 256;
					  // Starts just off the right edge at a random height. The sprite rectangle is
					  // read from six TBL_SIZE_BIRA values per kind starting at (kind-1)*6, e.g.
					  // kind 3 uses 12–17.
					  AW_WFARRAY[ix][0][i] = makeRandom(100)+720+40;
					  AW_WFARRAY[ix][1][i] = makeRandom(DEFD_WIDTH);
					  exg.drawZoomImage(matbox[j != 7 ? 17 : 3], AW_WFARRAY[ix][0][i], AW_WFARRAY[ix][1][i], 140, TBL_SIZE_BIRA[j*6-6], TBL_SIZE_BIRA[j*6-5], TBL_SIZE_BIRA[j*6-4], TBL_SIZE_BIRA[j*6-3], 32906, 
							TBL_SIZE_BIRA[j*6-2], TBL_SIZE_BIRA[j*6-1], droidOya, AW_DROID[ix], i);
					  
					  // Touch box: 80×70 for kind 7 and above, 52×52 otherwise.
					  AW_WFARRAY[ix][4][i] = j >= 7 ? 80 : 52;
					  AW_WFARRAY[ix][5][i] = j >= 7 ? 70 : 52;
					  
					  AW_WFARRAY[ix][6][i] = ang = 152+makeRandom(6);
					  if (j == 7) {
						  AW_WFARRAY[ix][7][i] = 0;
					  } else {
						  // Non-special kinds turn by ±0.2 or ±0.25 per frame and spin by 2–4 or
						  // -4 to -2. j has been reused, so the kind is read back from the array,
						  // and feathers (kind 5+) spin five times slower.
						  AW_DROID[ix][i].transform.rotation = Quaternion.Euler(0, 0, 136-ang);
						  j = makeRandomInt(4);
						  AW_WFARRAY[ix][7][i] = j == 0 ? -0.25f : (j == 1 ? -0.2f : (j == 2 ? 0.2f : 0.25f));
						  j = makeRandomInt(6);
						  AW_WFARRAY[ix][8][i] = j >= 3 ? (j-1)*1f : (j-4)*1f;
						  if (AW_WARRAY[ix][2][i] >= 5) {
							  AW_WFARRAY[ix][8][i] /= 5;
						  }
					  }
					  continue;
				  }
				}

				if (hanaMode < 2) {
					break;
				}
				if (!EVT_DROP) {
					break;
				}
				for (i = 0; i < 20; i++) {
				  // Only drifting slots (states 256–4095) can be touched. The hit box is shifted
				  // back by five frames of velocity, and at most one petal is taken per frame.
				  if (AW_WARRAY[ix][0][i] < 256 || AW_WARRAY[ix][0][i] >= 4096) {
					  continue;
				  }
				
				  dx = AW_WFARRAY[ix][4][i];
				  dy = AW_WFARRAY[ix][5][i];
				  if (osc.touchArea(AW_WFARRAY[ix][0][i]-dx/2-AW_WFARRAY[ix][2][i]*5, AW_WFARRAY[ix][1][i]-dy/2-AW_WFARRAY[ix][3][i]*5, dx, dy)) {
					  playSE(28, 0, -1);
					  AW_WARRAY[ix][0][i] = 4096;
					  // hanaRet counts petals in flight and is decreased on arrival; the idle loop
					  // blocks the shop while it is nonzero.
					  hanaRet++;
					  return;
				  }
				}
				break;
			}
		} else if (pmode == GMAP_REMOJI) {
			switch (ph) {
			  case 0:
				AW_DROID[ix] = new GameObject[2];

				// Result label at the bush of the stage. The sprite pair is read from TBL_REMOJI
				// at index recordData[42+seleCourse]+4, and a shadow copy is drawn 3 px offset
				// behind it.
				getBushOfs(CUB[1], seleStage%12+1, 1);
				AW_PX[ix] = mesvec2.x;
				AW_PY[ix] = mesvec2.y;
				AW_PZ[ix] = -15;
				AW_SDY[ix] = 24;
				
				j = recordData[42+seleCourse]+4;
				exg.drawZoomImage(matbox[22], AW_PX[ix]+3, AW_PY[ix]+AW_SDY[ix]+3, AW_PZ[ix]-40, TBL_REMOJI[j*2], TBL_REMOJI[j*2+1], 298, 148, 16522, 99, 49, AW_DRORAY[gmapAct][CUB[1]%3][0], AW_DROID[ix], 0);
				exg.drawZoomImage(matbox[21], AW_PX[ix], AW_PY[ix]+AW_SDY[ix], AW_PZ[ix]-41, TBL_REMOJI[j*2], TBL_REMOJI[j*2+1], 298, 148, 16522, 99, 49, AW_DRORAY[gmapAct][CUB[1]%3][0], AW_DROID[ix], 1);
				
				AW_COUNT0[ix] = 0;
				AW_PHASE[ix] = 16;
				break;
			  case 16:
				// Drops the label over 80 frames. After 120 frames it sets its master's AW_SHARE
				// to 1, which phases 513 and 641 wait on, and removes itself.
				if (++AW_COUNT0[ix] <= 80) {
					AW_SDY[ix] = gsb.calVeroDev(0, 0.1f, 80-AW_COUNT0[ix], 80)*100-76;
					overObjectPos(AW_DROID[ix][0], 10, 0, AW_PY[ix]+AW_SDY[ix]+3, 0);
					overObjectPos(AW_DROID[ix][1], 10, 0, AW_PY[ix]+AW_SDY[ix], 0);
				}
				
				if (AW_COUNT0[ix] < 120) {
					break;
				}
				AW_SHARE[AW_MASTOR[ix]] = 1;
				
				killAct(ix);
				break;
			}
		} else if (pmode == GMAP_KUMO) {
			switch (ph) {
			  case 0:
				AW_DROID[ix] = new GameObject[1];

				// Cloud layer by AW_MASTOR: higher layers sit lower and move faster (0.35 to 0.55
				// px per frame), and 3 or more use the last setting. A random jitter is added to
				// the speed.
				AW_PX[ix] = makeRandom(800)-320;
				AW_DY[ix] = makeRandom(0.1f);
				switch (AW_MASTOR[ix]) {
				  case 0:
					AW_DX[ix] = 0.35f; AW_PY[ix] = 50;
					exg.drawZoomImage(matbox[16], AW_PX[ix], AW_PY[ix], 474, 492, 892, 144, 70, 138, 72, 35, droidOya, AW_DROID[ix], 0);
					break;
				  case 1:
					AW_DX[ix] = 0.40f; AW_PY[ix] = 58;
					exg.drawZoomImage(matbox[16], AW_PX[ix], AW_PY[ix], 474, 640, 892, 140, 80, 138, 84, 48, droidOya, AW_DROID[ix], 0);
					break;
				  case 2:
					AW_DX[ix] = 0.45f; AW_PY[ix] = 66;
					exg.drawZoomImage(matbox[16], AW_PX[ix], AW_PY[ix], 474, 492, 892, 144, 70, 138, 100.8f, 49, droidOya, AW_DROID[ix], 0);
					break;
				  default:
					AW_DX[ix] = 0.55f; AW_PY[ix] = 74;
					exg.drawZoomImage(matbox[16], AW_PX[ix], AW_PY[ix], 474, 640, 892, 140, 80, 138, 84, 48, droidOya, AW_DROID[ix], 0);
					break;
				}
				
				AW_PHASE[ix]++;
				break;
			  case 1:
				AW_PX[ix] -= AW_DX[ix]+AW_DY[ix];
				// A cloud passing x -70 wraps to 710 plus a random offset of up to 300, with new
				// jitter.
				if (AW_PX[ix] < -70) {
					AW_PX[ix] = makeRandom(300)+640+70;
					AW_DY[ix] = makeRandom(0.1f);
				}
				overObjectPos(AW_DROID[ix][0], 4, AW_PX[ix], 0, 0);
				break;
			}
		}
	}
}
