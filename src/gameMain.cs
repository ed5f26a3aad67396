/*
 * Runs the boot, title-screen and title-menu flow as a per-frame state machine. Each call runs one
 * step for actor slot ix: pmode picks the process, ph is its current phase, and most steps either
 * set AW_PHASE[ix] for the next call or continue at once with goto case. Mode 512 fades in a logo,
 * spawns a DOWNLOAD_RES actor to sync resource files, then signs in; the TITLE_MAIN modes run the
 * title menu, account transfer, renaming, error notices and resuming or deleting a saved game.
 * TITLE_SELECT and DOWNLOAD_RES run as child actors: the parent waits on AW_SLAVE or dipaAct and
 * reads the answer from AW_SHARE. Dialog steps break while dipaAct is positive and then read
 * dipaRet; communication steps break while coseqAct is positive and treat a negative
 * cmc.comuResult[1] as failure.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.IO;

public partial class gameMain : ascPre {

	/// <summary>
	/// ix indexes the AW_* per-actor arrays. ph is a copy of the phase taken before the call, so
	/// after a step changes AW_PHASE[ix] and jumps with goto case, ph still names the phase that
	/// was entered; the 545/609 and 768 steps rely on this. The locals a, g and y are scratch
	/// values reused by unrelated cases.
	/// </summary>
	public void procTitle( int ix, int pmode, 
		int ph ) {
		int a, g, y;
		float x;
		int[] z;
		Material mtr;
		// One-time boot sequence, ending with nextProcess at phase 80.
		if( pmode == 512 ) {
			switch( ph ) {	
			case 0:
				kidopyu = 0;
				// PhotonNetwork.sendRate and sendRateOnSerialize are set to 3 per second, and any
				// open Photon connection is dropped before sign-in.
				PhotonNetwork.sendRate = 3;
				PhotonNetwork.sendRateOnSerialize = 3;
				PhotonNetwork.Disconnect();
				initCoba();
				movieWait = 0;
				movieFlag = 0;
				moviePhase = 0;
				// Unity Ads precaching is enabled only where ads are supported, and movieRetry is
				// set only in that branch.
				if( Advertisement.isSupported ) {
					Advertisement.allowPrecache = true;
					movieAds = true;
					movieRetry = 240;
				} else {
					movieAds = false;
				}
				first = true;
				gmapFirst = true;
				sekiFirst = true;
				geoMode = 2;
				skeyDrawD = gsb.SOFTBL_DRAW_GLOBAL;
				// Materials from Resources are shared assets, so each renderQueue set here applies
				// to every renderer using them for the rest of the session. The values are offsets
				// from 2500: grass at 2970 draws after the backgrounds at 2955, and the torch
				// (3410) and fire set (3450) draw after Unity's Transparent queue of 3000.
				mtr = Resources.Load( "banmen/Materials/stage_grass_tx", typeof( Material ) ) as Material;
				mtr.renderQueue = 2500+470;
				mtr = Resources.Load( "sekai/Materials/BG_cutout_mt", typeof( Material ) ) as Material;
				mtr.renderQueue = 2500+455;
				mtr = Resources.Load( "sekai/Materials/BG_opacity_mt", typeof( Material ) ) as Material;
				mtr.renderQueue = 2500+455;
				mtr = Resources.Load( "sekai/Materials/BG_transparent_mt", typeof( Material ) ) as Material;
				mtr.renderQueue = 2500+455;
				mtr = Resources.Load( "yamaki/Materials/add_torch_mt", typeof( Material ) ) as Material;
				mtr.renderQueue = 2500+910;
				mtr = Resources.Load( "Materials/fire/Materials/Burn", typeof( Material ) ) as Material;
				mtr.renderQueue = 2500+950;
				mtr = Resources.Load( "Materials/fire/Materials/fire", typeof( Material ) ) as Material;
				mtr.renderQueue = 2500+950;
				mtr = Resources.Load( "Materials/fire/Materials/Glow", typeof( Material ) ) as Material;
				mtr.renderQueue = 2500+950;
				mtr = Resources.Load( "Materials/fire/Materials/Smoke", typeof( Material ) ) as Material;
				mtr.renderQueue = 2500+950;
				// The logo material is built at runtime and starts at alpha 0 through
				// setImageColor; phase 1 fades it in.
				mtr = new Material( Shader.Find( "Unlit/Transparent" ) );
				mtr.mainTexture = Resources.Load( "zensatra_logo", typeof( Texture ) ) as Texture;
				setImageColor( mtr, 0x808080, 0 );
				exg.drawZoomImage( mtr, 320.0f, CAM_SIZE, 40.0f, 0.0f, 0.0f, 640.0f, GAMESC_SIZEY,
					138, 640.0f, GAMESC_SIZEY,
					droidOya, droNazu, 0 );
				// reoffy scales 48 by besy/88: besy 88 gives 48 and besy 44 gives 24. baoffy is
				// how far besy exceeds 48, clamped at zero: besy 88 gives 40 and besy 30 gives 0.
				reoffy = 48.0f * via.besy / 88.0f;
				baoffy = (via.besy >= 48.0f ? via.besy-48.0f : 0.0f);
				banVer = gsb.floadBanmem();
				// When TESTSW is set, a stored banVer above 1000 is reset to 0.
				if( TESTSW && banVer > 1000 ) banVer = 0;
				nicoPhase = 0;
				nicoPosX = 60.0f;
				nicoPosY = 80.0f-via.offy;
				nicoPosZ = 15.0f;
				filoSetArray( RLT_INIT );
				// Phase 0 runs once; AW_COUNT1 then serves as the logo alpha.
				++AW_PHASE[ix];
				AW_COUNT1[ix] = 0;
				break;
			case 1:	// フェード
				// Alpha rises 4 per frame from 0 and reaches 256 on the 64th call, where it is
				// clamped to 255, so the fade lasts 64 frames. The step stays here until the fade
				// is full and checkLoad reports ready.
				if( (AW_COUNT1[ix] += 4) > 255 ) AW_COUNT1[ix] = 255;
				setImageColor( droNazu[0].renderer.material, 0x808080, AW_COUNT1[ix] );
				if( AW_COUNT1[ix] < 255 ) break;
				if( !checkLoad() ) break;
				// Here dipaAct holds the download actor's handle, not a dialog. DOWNLOAD_RES sets
				// it back to 0 when it finishes, which releases phase 2.
				dipaAct = makeAct( DOWNLOAD_RES, 768, 0 );
				AW_PHASE[ix] = 2;
				break;
			case 2:
				if( dipaAct > 0 ) break;
				setFade( 129, 64, 0, -1 );
				filoSetArray( RLT_TITLE );
				AW_PHASE[ix] = 8;
				break;
			case 8:
				// After the fade-out completes, the logo objects are destroyed.
				if( !checkFade( false ) ) break;
				killDroid( droNazu, 0, 1 );
				// When appContact is set, communication 39 runs first and its completion leads to
				// 32. Otherwise a nonzero userID jumps straight to 64 and skips the 32–36 account
				// steps.
				if( appContact ) {
					makeComuSeq( null, 39, 4096 ); 
					AW_PHASE[ix] = 16;
					break;
				}
				if( userID != 0 ) goto case 64;
				goto case 32;
			case 16:
				if( coseqAct > 0 ) break;
				goto case 32;
			case 32:
				// Phases 32–36 run communication 40 and then communication 33 with con_TID set to
				// the current userID. A failure in either goes to 80 without an account. A failure
				// at 36 also clears userID, so later title steps act as if the device has no
				// account.
				makeComuSeq( null, 40, 20480 );
				AW_PHASE[ix] = 34;
				break;
			case 34:
				if( coseqAct > 0 ) break;
				if( cmc.comuResult[1] < 0 ) goto case 80;
				con_TID = userID;
				con_volm = 0;
				con_svmode = 0;
				makeComuSeq( null, 33, 20480 );
				AW_PHASE[ix] = 36;
				break;
			case 36:
				if( coseqAct > 0 ) break;
				if( cmc.comuResult[1] < 0 ) {
					checkBootType();
					userID = 0;
					goto case 80;
				}
				// On success the account id comes from recordData[4] and the name from 12 entries
				// at offset 24. appContact is then cleared and the record saved.
				userID = recordData[4];
				userName = gsb.loadName( recordData, 24, 12 );
				appContact = false;
				osc.saveRecord();
				goto case 64;
			case 64:
				// When both TESTSW and EVT_DOWN are set, the request is skipped and success is
				// simulated by writing 0 to comuResult[1], so phase 66 finds no running sequence
				// and proceeds.
				if( !TESTSW || !EVT_DOWN ) {
					makeComuSeq( null, 1, 20480 );
				} else {
					cmc.comuResult[1] = 0;
				}
				AW_PHASE[ix] = 66;
				break;
			case 66:
				if( coseqAct > 0 ) break;
				checkBootType();
				normalComu = true;
				goto case 80;
			case 80:
				// This is set explicitly because 34, 36 and 66 reach this case by goto. Without
				// it, the next frame would rerun the earlier phase instead of waiting here for
				// checkLoad.
				AW_PHASE[ix] = 80;
				if( !checkLoad() ) break;
				setBackColor( 0 );
				gameType = overType = gorgType = 0;
				calVsMode();
				seleStage = 0;
				resumeTime = false;
				timeCheck = true;
				// Game types, stage and timing flags are reset before control passes to the next
				// process.
				nextProcess( 268435979 );
				break;
			}
		} else if( pmode == TITLE_MAIN || pmode == TITLE_MAIN_R || pmode == TITLE_MAIN_U ) {
			switch( ph ) {
			case 0:
				matchWait = 0;
				gamePhase = 16;
				nicoSup = false;
				inTitle = true;
				if( pmode == TITLE_MAIN_R ) goto case 32;
				cutGameSound( true );
				filoSetArray( RLT_TITLE );
				AW_PHASE[ix] = 16;
				break;
			case 16:
				if( !checkLoad() ) break;
				tomoFirst = false;
				// Without an account there is nothing to request, so the screen is built
				// immediately.
				if( userID == 0 ) goto case 32;
				makeComuSeq( null, 1, 20480 );
				AW_PHASE[ix] = 20;
				break;
			case 20:
				if( coseqAct > 0 ) break;
				checkBootType();
				normalComu = true;
				goto case 32;
			case 32:
				vsMode = 0;
				gamePhase = 16;
				// nicoAri is set only when nicoMask is at least 100 and the NicoNico shared
				// instance reports it is enabled.
				if( nicoMask < 100 ) {
					nicoAri = false;
					nicoBaku = 0;
				} else {
					if( NicoNico.SharedInstance.IsEnabled ) {
						nicoAri = true;
						nicoBaku = 1;
					} else {
						nicoAri = false;
						nicoBaku = 0;
					}
				}
				// The first visit builds screen variant 0 with fade speed 64; later visits build
				// variant 1 with 128.
				makeTitleScreen( (first ? 0 : 1), (pmode != TITLE_MAIN_U) );
				if( first ) fade2nd = COL_FADE2;
				setFade( 1, (first ? 64 : 128), 0, -1 );
				if( pmode == TITLE_MAIN_U ) {
					setTitleKey( 2 );
					noTouch = true;
				}
				renTime = 0;
				AW_PHASE[ix] = 264;
				break;
			case 264:
				// Only the first visit plays the intro: a 7-frame delay after the fade, then a
				// sound and the "titleStart" animation.
				if( !first ) goto case 288;
				AW_COUNT0[ix] = 7;
				AW_PHASE[ix] = 266;
				break;
			case 266:
				if( !checkFade( false ) ) break;
				if( (-- AW_COUNT0[ix]) > 0 ) break;
				playSE( 36, 0, -1 );
				exg.goAnime( drobal[1], true, "titleStart" );
				AW_COUNT0[ix] = 0;
				AW_PHASE[ix] = PHP_RANK_SBASE;
				break;
			case 272:
				// Intro timer: sound 14 plays at frame 50, and at frame 90 the title BGM starts
				// and the final screen is built.
				AW_COUNT0[ix] ++;
				if( AW_COUNT0[ix] == 50 ) {
					playSE( 14, 0, -1 );
				}
				if( AW_COUNT0[ix] < 90 ) break;
				playBGM( BGM_TITLE, 0 );
				makeTitleScreen( 2, true );
				osc.bannerInit();
				goto case 288;
			case 288:
				if( !first ) playBGM( BGM_TITLE, 0 );
				// When kidoColor returns true, this step stops for the frame; first is still
				// cleared so the intro is not replayed.
				if( kidoColor(ix) ) { first = false; break; }
				if( userID > 0 ) {
					if( first ) {
						// The getNowMin stamp is written only on the first visit. Phase 1041
						// compares against it to decide when to sync the record.
						recordData[31] = gsb.getNowMin();
						first = false;
					}
					mamoCommand( 256 );
					goto case 1008;
				}
				// Without an account, only the three no-account keys are offered and the loop runs
				// in 304.
				first = false;
				skeyReset();
				setTitleKey( 2 );
				// saveBreak is one-shot: it is cleared before its notice is shown, and phase 292
				// waits for that notice before entering 304.
				if( saveBreak ) {
					saveBreak = false;
					gma.makePlaneDialog( "セーブデータが壊れていました。",
						320.0f, CAM_SIZE, 40.0f, 32.0f, 32.0f, 64.0f, -1, 0, 2819 );
					AW_PHASE[ix] = 292;
					break;
				}
				AW_PHASE[ix] = 304;
				goto case 304;
			case 292:
				drawTitleHart( 0 );
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				if( dipaAct > 0 ) break;
				goto case 304;
			case 304:
				drawTitleHart( 0 );
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				// Key 0 leaves the title through GAME_ESCAPE_S with one queued process code. Key 1
				// starts transfer-code entry with an empty code. Key 2 opens a support mail and
				// stays in this phase.
				if( checkST(0) ) {
					playSE( 20, 0, -1 );
					setFade( 129, 512, 0, -1 );
					pushProc( 805315614 );
					nextProcess( GAME_ESCAPE_S );
				} else if( checkST(1) ) {
					playSE( 4, 0, -1 );
					battlePass = string.Empty;
					AW_PHASE[ix] = 320;
				} else if( checkST(2) ) {
					playSE( 4, 0, -1 );
					MailTo( getSupAdress(), "お問い合わせ（戦国リバーシ）", gsb.getSupportText( 1, string.Empty ));
				}
				break;
			case 320:
				drawTitleHart( 0 );
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				if( dipaAct > 0 ) break;
				// Phase 320 rebuilds the transfer dialog every time it is entered. The field shows
				// the entered code in green or a grey placeholder, and two arrow images sit 172
				// units (140 + 32) left and right of the field's centre.
				mesBuffer = new string[ 3 ];
				mesBuffer[0] = "引っ越しコードを入力してください。";
				gma.makePlaneSelect( mesBuffer,
					320.0f, CAM_SIZE, 40.0f, 32.0f, 32.0f, 40.0f, 0, 1281 );
				driveAct( dipaAct );
				con_TFID = battlePass;
				skeySetM( skeyArea+1, 13, 
					( battlePass.Length != 0 ) ? battlePass : "引っ越しコード入力",
					32.0f, 32.0f, 32.0f,
					( battlePass.Length != 0 ) ? 0x008040 : 0x808080,
					DBUT_COLOR_P, 240.0f );
				osc.skeyAddSet( skeyArea+1, 0, 0.0f );
				skeySetM( skeyArea+2, 3, "引っ越し",
					28.0f, 28.0f, 32.0f,
					DBUT_COLOR_N, DBUT_COLOR_P, 280.0f );
				exg.drawZoomImage( matbox[16],
					soft_CX[skeyArea+1]-140.0f-32.0f, soft_CY[skeyArea+1], 36.0f,
					1020.0f, 402.0f, 64.0f, 78.0f, 
					32906,
					64.0f, 78.0f, gacame, AW_DROID[dipaAct], 10 );
				exg.drawZoomImage( matbox[16],
					soft_CX[skeyArea+1]+140.0f+32.0f, soft_CY[skeyArea+1], 36.0f,
					1020.0f, 402.0f, 64.0f, 78.0f, 
					32922,
					64.0f, 78.0f, gacame, AW_DROID[dipaAct], 11 );
				AW_PHASE[ix] = 324;
				break;
			case 324:
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				if( dipaAct > 0 ) break;
				// dipaRet 0 cancels back to 304, and 1 goes to 336, which finds no dialog open and
				// opens the keyboard. Any other answer submits the code; an empty code gets a
				// warning and the dialog is shown again.
				if( dipaRet == 0 ) {
					AW_PHASE[ix] = 304;
				} else if( dipaRet == 1 ) {
					AW_PHASE[ix] = 336;
				} else {
					if( battlePass.Length == 0 ) {
						makePlaneDialog( "引っ越しコードを入力してください。",
							320.0f, CAM_SIZE, 40.0f, 32.0f, 32.0f, 48.0f, -2, 0, 2307 );
						AW_PHASE[ix] = 320;
					} else {
						con_pass = battlePass;
						con_svmode = 0;
						makeComuSeq( null, 19, 13312 );
						AW_PHASE[ix] = 352;
					}
				}
				break;
			case 336:
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				if( dipaAct > 0 ) break;
				if( dipaRet == 2 ) {
					AW_PHASE[ix] = 320;
				} else {
					initKeyIn( battlePass );
					AW_PHASE[ix] = 340;
				}
				break;
			case 340:
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				// moveKeyIn returns 0 while typing continues. An empty result is accepted and
				// stored as is. A non-empty code shorter than 12 characters asks for re-entry;
				// otherwise the glyph check runs.
				if( moveKeyIn() == 0 ) break;
				if( intext.Length > 0 ) {
					if( intext.Length < 12 ) {
						mesBuffer = new string[ 3 ];
						mesBuffer[0] = "12文字を入力してください。\n再入力しますか？";
						goto case 344;
					} else {
						exg.getSizeString( intext, 32.0f, 32.0f, 48.0f, null );
						// After getSizeString, the text is rejected as unusable if mojiError is
						// set, the measured height exceeds 32 or the width is zero.
						if( mojiError || mesvec2.y > 32.0f || mesvec2.x == 0.0f ) {
							mesBuffer = new string[ 3 ];
							mesBuffer[0] = "使えない文字が混じっています。\n再入力しますか？";
							goto case 344;
						}
					}
				}
				battlePass = intext;
				AW_PHASE[ix] = 320;
				break;
			case 344:
				// Phase 344 adds the two buttons to the message its caller prepared. Phase 336
				// then reads the answer: 2 returns to the transfer dialog, and anything else
				// reopens the keyboard.
				mesBuffer[1] = "入れる";
				mesBuffer[2] = "やめる";
				gma.makePlaneSelect( mesBuffer,
						320.0f, CAM_SIZE, 40.0f, 32.0f, 32.0f, 40.0f, 0, 4355 );
				AW_PHASE[ix] = 336;
				break;
			case 352:
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				if( coseqAct > 0 ) break;
				// A failed transfer request shows the error and returns to 320. On success the
				// account id and name are adopted from recordData and saved, and needSave forces a
				// sync at 1041.
				if( cmc.comuResult[1] < 0 ) {
					gma.makePlaneDialog( getComuErrorMes(),
						320.0f, CAM_SIZE, 40.0f, 32.0f, 32.0f, 48.0f, -2, 0, 2819 );
					AW_PHASE[ix] = 320;
				} else {
					gma.makePlaneDialog( "引っ越しに成功しました！", 
						320.0f, CAM_SIZE, 40.0f, 32.0f, 32.0f, 48.0f, -1, 0, 2307 );
					userID = recordData[4];
					userName = gsb.loadName( recordData, 24, 12 );
					osc.saveRecord();
					needSave = true;
					drawTitleHart( 1 );
					AW_PHASE[ix] = 354;
				}
				break;
			case 354:
				drawTitleHart( 0 );
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				if( dipaAct > 0 ) break;
				// After the success notice closes, a login request runs, and phase 355 leads into
				// the same key slide-in (1036) that TITLE_MAIN_U uses.
				kidopyu = 0;
				makeComuSeq( null, 1, 4096 );
				AW_PHASE[ix] ++;
				break;
			case 355:
				drawTitleHart( 0 );
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				if( coseqAct > 0 ) break;
				checkBootType();
				if( kidoColor(ix) ) break;
				normalComu = true;
				vsCount = 0;
				chargeHart();
				noTouch = true;
				AW_COUNT0[ix] = 0;
				AW_PHASE[ix] = 1036;
				break;
			// Phases 512, 544, 576, 608 and 640 are notice dialogs entered when another step sets
			// the phase. Each waits in the phase one higher, and choosing its second button
			// (dipaRet 2) goes to 768 to send a support mail.
			case 512:
				mesBuffer = new string[3];
				mesBuffer[0] = "利用規約に違反する行為が\n確認されたため、\nアカウントが停止されました。";
				mesBuffer[1] = "アプリ終了";
				mesBuffer[2] = "お問い合わせ";
				makePlaneSelect( mesBuffer,
					320.0f, CAM_SIZE, 45.0f, 32.0f, 32.0f, 40.0f, 0, 4867 );
				AW_PHASE[ix] = 513;
				break;
			case 513:
				if( dipaAct > 0 ) break;
				if( dipaRet == 2 ) goto case 768;
				Application.Quit();
				break;
			case 544:
				mesBuffer = new string[ 3 ];
				mesBuffer[0] = "引っ越ししたため、この端末で\n続きを遊ぶことはできません。\n初期化してください。";
				mesBuffer[1] = "初期化する";
				mesBuffer[2] = "お問い合わせ";
				makePlaneSelect( mesBuffer,
					320.0f, CAM_SIZE, 45.0f, 32.0f, 32.0f, 40.0f, 0, 4867 );
				AW_PHASE[ix] = 545;
				break;
			case 545:
			case 609:
				// 545 and 609 share this code. ph tells them apart: after the error notice of 608,
				// anything but the mail button quits.
				if( dipaAct > 0 ) break;
				if( dipaRet == 2 ) goto case 768;
				if( ph == 609 ) {
					Application.Quit();
					break;
				}
				// Phase 545 asks to confirm the reset. In 546 a yes leads, after 18 frames, to the
				// wipe in 547.
				mesBuffer = new string[3];
				mesBuffer[0] = "設定や記録を初期化します\nよろしいですか？";
				mesBuffer[1] = "はい";
				mesBuffer[2] = "いいえ";
				gma.makePlaneSelect( mesBuffer,
					320.0f, CAM_SIZE, 45.0f, 32.0f, 32.0f, 40.0f, 0, 4867 );
				AW_PHASE[ix] ++;
				break;
			case 546:
			case 610:
				if( dipaAct > 0 ) break;
				if( dipaRet == 2 ) { 
					// Going back two phases turns 546 into 544, so the notice is shown again.
					AW_PHASE[ix] -= 2; break;
				}
				AW_PHASE[ix] = 547;
				AW_COUNT0[ix] = 18;
				break;
			case 547:
				// After an 18-frame delay, settings, scenario and record are reset, saved and
				// synced, in that order.
				if( (--AW_COUNT0[ix]) > 0 ) break;
				osc.initSettingSave();
				osc.initScenarioSave();
				osc.saveRecord();
				osc.syncSaveData();
				gma.makePlaneDialog( "初期化しました",
					320.0f, CAM_SIZE, 45.0f, 32.0f, 32.0f, 48.0f, -1, 0, 2307 );
				AW_PHASE[ix] = 548;
				break;
			case 548:
				if( dipaAct > 0 ) break;
				// After the reset notice closes, the title objects are destroyed and the flow
				// returns to 16, which reloads and logs in again. kidopyu is zeroed as at boot.
				setFade( 129, -1, 0, -1 );
				killDroid( drobal );
				kidopyu = 0;
				AW_PHASE[ix] = 16;
				break;
			case 576:
				mesBuffer = new string[3];
				mesBuffer[0] = "問題となる言葉が使われています。\nすみやかに名前の変更をお願いします。";
				mesBuffer[1] = "名前変更";
				mesBuffer[2] = "お問い合わせ";
				makePlaneSelect( mesBuffer,
					320.0f, CAM_SIZE, 45.0f, 32.0f, 32.0f, 40.0f, 0, 4867 );
				AW_PHASE[ix] = 577;
				break;
			case 577:
				if( dipaAct > 0 ) break;
				if( dipaRet == 2 ) goto case 768;
				goto case 580;
			case 580:
				// Phase 580 prefills the keyboard with the current name. In 582, cancelling goes
				// to PHP_SETE_INITB and confirming opens the keyboard.
				intext = userName;
				mesBuffer = new string[3];
				mesBuffer[0] = "新しい名前を入れてください。\n（最大6文字まで）";
				mesBuffer[1] = "入れる";
				mesBuffer[2] = "やめる";
				gma.makePlaneSelect( mesBuffer,
					320.0f, CAM_SIZE, 40.0f, 32.0f, 32.0f, 40.0f, 0, 4355 );
				AW_PHASE[ix] = 582;
				break;
			case 582:
				if( dipaAct > 0 ) break;
				if( dipaRet == 2 ) { 
					AW_PHASE[ix] = PHP_SETE_INITB;
					break;
				}
				goto case 592;
			case 592:
				initKeyIn( intext );
				AW_PHASE[ix] = 593;
				break;
			case 593:
				if( moveKeyIn() == 0 ) break;
				// A name must be 1 to 6 characters: an empty entry gets the "at least one"
				// message, and 7 characters get the "too long" message.
				if( intext.Length < 1 || intext.Length > 6 ) {
					mesBuffer = new string[3];
					mesBuffer[0] = ( intext.Length == 0 ) ?
							"最低1文字は必要です。\n再入力しますか？" :
							"長すぎます。最大6文字です。\n再入力しますか？" ;
					goto case 600;
				} else {
					exg.getSizeString( intext, 32.0f, 32.0f, 48.0f, null );
					if( mojiError || mesvec2.y > 32.0f || mesvec2.x == 0.0f ) {
						mesBuffer = new string[3];
						mesBuffer[0] = "使えない文字が混じっています。\n再入力しますか？";
						goto case 600;
					}
				}
				// This path reuses the three-entry mesBuffer allocated at 580 for the
				// confirmation.
				mesBuffer[0] = "「" + intext + "」\nこれでいいですか？";
				mesBuffer[1] = "はい";
				mesBuffer[2] = "いいえ";
				gma.makePlaneSelect( mesBuffer,
					320.0f, CAM_SIZE, 40.0f, 32.0f, 32.0f, 40.0f, 0, 4355 );
				AW_PHASE[ix] = 596;
				break;
			case 596:
				if( dipaAct > 0 ) break;
				if( dipaRet == 2 ) {
					AW_PHASE[ix] = 580;
				} else {
					userName = intext;
					// userName already holds the new name when request 25 is sent, with con_CID
					// taken from recordData[30].
					con_CID = recordData[30];
					makeComuSeq( null, 25, 12288 );
					AW_PHASE[ix] = 597;
				}
				break;
			case 597:
				if( coseqAct > 0 ) break;
				if( cmc.comuResult[1] < 0 ) {
					// On failure the old name is reloaded from recordData and a retry is offered
					// through 600. On success the name is written into recordData and the title is
					// refreshed from phase 16.
					userName = gsb.loadName( recordData, 24, 12 );
					mesBuffer = new string[3];
					mesBuffer[0] = getComuErrorMes()+"\n再入力しますか？";
					goto case 600;
				} else {
					gsb.storeName( userName, recordData, 24, 12 );
					needSave = true;
					setFade( 129, -1, 0, -1 );
					killDroid( drobal );
					kidopyu = 0;
					AW_PHASE[ix] = 16;
					break;
				}
			case 600:
				mesBuffer[1] = "はい";
				mesBuffer[2] = "いいえ";
				gma.makePlaneSelect( mesBuffer,
					320.0f, CAM_SIZE, 40.0f, 32.0f, 32.0f, 40.0f, 0, 4867 );
				AW_PHASE[ix] = 601;
				break;
			case 601:
				if( dipaAct > 0 ) {
					break;
				}
				if( dipaRet == 2 ) {
					// Declining the retry leaves through PHP_SETE_INITB, as cancelling at 582
					// does.
					AW_PHASE[ix] = PHP_SETE_INITB;
					break;
				}
				goto case 580;
			case 608:
				mesBuffer = new string[ 3 ];
				// Only TESTSW builds append kidosub to the error message.
				if( !TESTSW ) {
					mesBuffer[0] = "予期せぬエラーが発生しました。\nアプリを終了します。";
				} else {
					mesBuffer[0] = "予期せぬエラーが発生しました。\n(エラー"+kidosub+")\nアプリを終了します。";
				}
				mesBuffer[1] = "アプリ終了";
				mesBuffer[2] = "お問い合わせ";
				makePlaneSelect( mesBuffer,
					320.0f, CAM_SIZE, 45.0f, 32.0f, 32.0f, 40.0f, 0, 4867 );
				AW_PHASE[ix] = 609;
				break;
			case 640:
				mesBuffer = new string[ 3 ];
				mesBuffer[0] = "端末の時間がずれています。\n一度ゲームを終了して、\n時間を修正してください。";
				mesBuffer[1] = "アプリ終了";
				mesBuffer[2] = "お問い合わせ";
				makePlaneSelect( mesBuffer,
					320.0f, CAM_SIZE, 45.0f, 32.0f, 32.0f, 40.0f, 0, 4867 );
				AW_PHASE[ix] = 641;
				break;
			case 641:
				// With TESTSW and TAP_TON set, a tap in the lower screen region clears
				// recordData[134] and saves, before the dialog answer is checked.
				if( TESTSW && TAP_TON && osc.touchArea( 0.0f, 800.0f, 640.0f, GAMESC_SIZEY ) ) {
					recordData[134] = 0;
					osc.saveRecord();
				}
				if( dipaAct > 0 ) break;
				if( dipaRet == 2 ) goto case 768;
				Application.Quit();
				break;
			case 768:
				// The decrement turns 513, 545, 577, 609 or 641 back into 512, 544, 576, 608 or
				// 640, so the same notice is shown again after the mail. ph is still the waiting
				// phase, so only 609 adds kidosub to the mail body.
				AW_PHASE[ix] --;
				MailTo( getSupAdress(), "お問い合わせ（戦国リバーシ）",
					gsb.getSupportText( 0, ( ph != 609 ) ? string.Empty : "\n(内部エラー番号-"+kidosub+")" ) );
				break;
			case 1008:
				// vsCount is reset only after a normal login; the hearts are recharged either way.
				if( normalComu ) vsCount = 0;
				chargeHart();
				goto case 1024;
			case 1024:
				makeOsirase();
				goto case 1032;
			case 1032:
				drawTitleHart( 0 );
				// This is set explicitly because many steps reach 1032 by goto. The step breaks
				// here while any notice dialog is still open.
				AW_PHASE[ix] = 1032;
				if( dipaAct > 0 ) break;
				checkGenDou( -1, true );
				checkGenTad( true );
				// TITLE_MAIN_U turns the actor into plain TITLE_MAIN and plays the key slide-in;
				// the other modes go straight to the menu keys.
				if( pmode == TITLE_MAIN_U ) {
					AW_ACTNO[ix] = TITLE_MAIN;
					AW_COUNT0[ix] = 0;
					AW_PHASE[ix] = 1036;
					break;
				}
				goto case 1056;
			case 1036:
				if( !checkFade( false ) ) break;
				// Phase 1036 runs for 40 frames, moving keys 0–2 vertically by calVeroDev(...) ×
				// 400. It then switches to key set 265 or 268, chosen by whether suspend data
				// exists in recordData[5], and places the keys 400 units off screen.
				AW_COUNT0[ix] ++;
				AW_SDY[ix] = gsb.calVeroDev( -1.0f, 0.1f, AW_COUNT0[ix], 40.0f ) * 400.0f;
				osc.offsetSkey( 0, 2, 0.0f, AW_SDY[ix], 0.0f );
				osc.offsetSkey( 1, 2, 0.0f, AW_SDY[ix], 0.0f );
				osc.offsetSkey( 2, 2, 0.0f, AW_SDY[ix], 0.0f );
				if( AW_COUNT0[ix] < 40 ) break;
				if( recordData[5] > 0 ) {
					setTitleKey( 265 );
				} else {
					setTitleKey( 268 );
				}
				osc.offsetSkey( 0, 38, -400.0f, -400.0f, 0.0f );
				osc.offsetSkey( 1, 38, -400.0f, -400.0f, 0.0f );
				osc.offsetSkey( 2, 38, -400.0f, -400.0f, 0.0f );
				osc.offsetSkey( 3, 38, 400.0f, -400.0f, 0.0f );
				AW_COUNT0[ix] = 40;
				AW_PHASE[ix] = 1037;
				break;
			case 1037:
				AW_COUNT0[ix] --;
				// AW_COUNT0 counts from 40 down to 0 while the keys slide in horizontally, with
				// key 3 moving the opposite way from keys 0–2. Touches are re-enabled when the
				// count reaches zero.
				AW_SDY[ix] = gsb.calVeroDev( 0.0f, 0.1f, AW_COUNT0[ix], 40.0f ) * 400.0f;
				osc.offsetSkey( 0, 4, -AW_SDY[ix], 0.0f, 0.0f );
				osc.offsetSkey( 1, 4, -AW_SDY[ix], 0.0f, 0.0f );
				osc.offsetSkey( 2, 4, -AW_SDY[ix], 0.0f, 0.0f );
				osc.offsetSkey( 3, 4, AW_SDY[ix], 0.0f, 0.0f );
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				if( AW_COUNT0[ix] > 0 ) break;
				noTouch = false;
				makeTitleScreen( 2, true );
				goto case 1056;
			case 1040:
				gamePhase = 18;
				if( recordData[5] != 0 ) {
					// Bit 0 of recordData[5] records that the 512-entry backup from REC_SV_BACK to
					// index 2048 has been taken, so the copy happens only once. Phases 1280 and
					// 1536 repeat the same guard.
					if( (recordData[5] & 1) == 0 ) {
						recordData[5] = 1;
						System.Array.Copy( recordData, REC_SV_BACK, recordData, 2048, 512 );
					}
					a = recordData[REC_SV_TYPE];
					// g is the upper 16 bits of REC_SV_STAGE, where 1088 stores the course
					// (seleCourse × 65536).
					g = recordData[REC_SV_STAGE] >> 16;
					if( (a & 12544) == 0 &&
							(recordData[REC_SV_AEVENT] & BA_FIRE) == 0 &&
							(a & 31) != 16 &&
							activeSekisyo( g ) &&
							(recordData[3] & (1 << (4+g))) != 0 ) {
						// 関所通れない時
						recordData[20+g] = recordData[16+g]/12;
						// When the saved game cannot pass the gate, recordData[20+g] becomes
						// recordData[16+g]/12 and bits 2+g, 4+g and 6+g of recordData[3] are
						// cleared; for g = 1 the mask is 8+32+128 = 168. GOVER is also restored
						// from GORG and the type gets bit 64.
						recordData[3] &= ~((1 << (2+g)) + (1 << (4+g)) + (1 << (6+g)));
						recordData[REC_SV_GOVER] = recordData[REC_SV_GORG];
						recordData[REC_SV_TYPE] = a | 64;
					}
				}
				goto case 1041;
			case 1041:
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				if( normalComu && userID > 0 ) {
					// The record is synced when the stamp is more than 120 getNowMin units old or
					// needSave is set. For example, stamp 1000 with now at 1121 gives 1000 < 1001,
					// so it syncs. The stamp is updated before the request, so a failure does not
					// retry on the next frame.
					if( recordData[31] < gsb.getNowMin()-120 ||
							needSave ) {
						recordData[31] = gsb.getNowMin();
						con_tag = 0;
						makeComuSeq( null, 18, 13312 );
						AW_PHASE[ix] = 1042;
						break;
					}
				}
				AW_PHASE[ix] = 1044;
				break;
			case 1042:
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				drawTitleHart( 0 );
				if( coseqAct > 0 ) break;
				// Only a positive result saves the record and clears needSave. scanPause then
				// makes 1044 schedule a refresh login.
				if( cmc.comuResult[1] > 0 ) {
					osc.saveRecord();
					needSave = false;
					scanPause = true;
				}
				AW_PHASE[ix] = 1044;
				break;
			case 1044:
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				drawTitleHart( 0 );
				if( dipaAct > 0 ) break;
				// While gentadKokutiTitle reports a notice, the menu does not take input.
				if( gentadKokutiTitle() ) {
					drawTitleHart( 1 );
					break;
				}
				checkGenDou( -1, false );
				// REC_GENDOU_DISP is one-shot: it is cleared and saved before its notice is shown.
				if( recordData[REC_GENDOU_DISP] > 0 ) {
					recordData[REC_GENDOU_DISP] = 0;
					osc.saveRecord();
					if( nowGenDou() ) {
						makeGenDouKokuti( 0, -1 );
						titleKeyGenDou( true );
						break;
					}
					titleKeyGenDou( false );
				}
				// On Android, Home, Back or Menu opens a quit confirmation, with a web view loaded
				// from the "rectangle" text asset.
				if( Application.platform == RuntimePlatform.Android ) {
					if( Input.GetKey( KeyCode.Home ) || Input.GetKey( KeyCode.Escape ) || Input.GetKey( KeyCode.Menu ) ) {
						playSE( 4, 0, -1 );
						exg.resetDialog();
						skeyReset();
						int viewW = 300, viewH = 250, pad = 10, lift = 80;
						webview = new WebViewObject();
						webview.Init( null );
						// The view size is given in 320-wide units, scaled to pixels, centred,
						// then raised by lift pixels. For a 1080×1920 screen: scale 3.375, pixW
						// 1046, pixH 877, left 17, top 521, giving margins of 441 on top and 601
						// at the bottom.
						float scale = Screen.width / 320.0f;
						int pixW = (int)((viewW+pad)*scale);
						int pixH = (int)((viewH+pad)*scale);
						int left = (Screen.width - pixW) / 2;
						int top = (Screen.height - pixH) / 2;
						webview.SetMargins( left, Mathf.Max( 0, top-lift ), left, top+lift );
						TextAsset adText = (TextAsset)Resources.Load( "rectangle", typeof( TextAsset ) );
						webview.LoadData( adText.text );
						webview.SetVisibility( true );
						makeWodia( 320.0f, 835.0f, 47.0f, 800.0f, 250.0f, droDia, 0, 256 );
						exg.setupWall( -1, 1.0f, 0 );
						exg.drawText( "アプリを終了します。\nよろしいですか？",
							0.0f, -60.0f, -1.0f, 49178, 32.0f, 32.0f, 40.0f, 0xFFFFFF, droDia[1], droDia, 8 );
						skeyOverStart( 40.0f );
						osc.skeySetVolm( eda.SOFTBL_POS_AEND, skeyArea, 3 );
						skeySetM( skeyArea, 2, "はい", 32.0f, 32.0f, DBUT_COLOR_N, DBUT_COLOR_P );
						skeySetM( skeyArea+2, 2, "いいえ", 32.0f, 32.0f, DBUT_COLOR_N, DBUT_COLOR_P );
						AW_PHASE[ix] = 1144;
						break;
					}
				}
				// Keys 0 and 1 store the course in intLocal[2] and go to 1072. Key 2 opens the
				// suspend-data prompt. Keys 3 and 4 run request 5, and keys 5 and 7 run request
				// 30, each setting intLocal[0] to 0 or 1 first.
				if( checkST(0) ) {
					playSE( 4, 0, -1 );
					intLocal[2] = 0;
					goto case 1072;
				}
				if( checkST(1) ) {
					playSE( 4, 0, -1 );
					intLocal[2] = 1;
					goto case 1072;
				}
				if( checkST(2) ) {
					playSE( 4, 0, -1 );
					goto case 1280;
				}
				if( checkST(3) ) {
					playSE( 20, 0, -1 );
					intLocal[0] = 0;
					goto case 1152;
				}
				if( checkST(4) ) {
					playSE( 20, 0, -1 );
					intLocal[0] = 1;
					goto case 1152;
				}
				if( checkST(5) ) {
					playSE( 20, 0, -1 );
					intLocal[0] = 1;
					goto case 1168;
				}
				if( checkST(6) ) {
					// Keys 6 and 8 queue two process codes and leave through GAME_ESCAPE_S. Key 9
					// fades out to the settings process at 1136. Key 10 calls fixNico and stays on
					// the menu.
					playSE( 20, 0, -1 );
					setFade( 129, 256, 0, -1 );
					pushProc( 805306890 );
					pushProc( 805315584 );
					nextProcess( GAME_ESCAPE_S );
					break;
				}
				if( checkST(7) ) {
					playSE( 20, 0, -1 );
					intLocal[0] = 0;
					goto case 1168;
				}
				if( checkST(8) ) {
					playSE( 20, 0, -1 );
					// When SEB[17] is nonzero, key 8 shows the child-lock notice and does not
					// leave the menu.
					if( SEB[17] != 0 ) {
						makePlaneDialog( "チャイルドロックがかかっています。\n保護者の方に設定をはずして\nもらわないと買い物はできません。",
							320.0f, CAM_SIZE, 70.0f, 32.0f, 32.0f, 48.0f, 0, 0, 2819 );
						break;
					}
					setFade( 129, 256, 0, -1 );
					pushProc( 805306890 );
					pushProc( 805315604 );
					nextProcess( GAME_ESCAPE_S );
					break;
				}
				if( checkST(9) ) {
					playSE( 20, 0, -1 );
					setFade( 129, 512, 0, -1 );
					AW_PHASE[ix] = 1136;
					exg.resetDialog();
					skeyReset();
					break;
				}
				if( checkST(10) ) {
					playSE( 4, 0, -1 );
					fixNico();
				}
				// scanPause, set by a successful sync, schedules a refresh login after a 60-call
				// wait (1048, then 1049), after which the notices from 1024 are shown again.
				// suspTime is set during the wait.
				if( scanPause ) {
					scanPause = false;
					if( normalComu && userID > 0 ) {
						suspTime = true;
						svsWait = 60;
						AW_PHASE[ix] = 1048;
						break;
					}
				}
				break;
			case 1048:
				drawTitleHart( 0 );
				if( (-- svsWait) > 0 ) break;
				if( dipaAct > 0 ) break;
				makeComuSeq( null, 1, 4096 );
				AW_PHASE[ix] = 1049;
				break;
			case 1049:
				drawTitleHart( 0 );
				if( coseqAct > 0 ) break;
				suspTime = false;
				normalComu = true;
				skeyReset();
				goto case 1024;
			case 1056:
				checkGenTad( true );
				// Phase 1056 chooses key layout 9 or 12 depending on suspend data. Bit 0 of
				// recordData[3] triggers a one-shot event announcement first.
				if( recordData[5] > 0 ) {
					setTitleKey( 9 );
				} else {
					setTitleKey( 12 );
				}
				if( (recordData[3] & 1) != 0 ) {
					noTouch = true;
					AW_PHASE[ix] = 1058;
					break;
				}
				goto case 1064;
			case 1058:
				drawTitleHart( 0 );
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				if( !checkFade( false ) ) break;
				mesBuffer = new string[1];
				mesBuffer[0] = "なんと！！\n鬼の「戦国物語」が出現しました！";
				makePlaneDialog( mesBuffer[0],
					320.0f, CAM_SIZE, 40.0f, 32.0f, 32.0f, 40.0f, -2, 0, 2307 );
				AW_PHASE[ix] = 1059;
				break;
			case 1059:
				if( dipaAct > 0 ) break;
				// Once the announcement closes, the flag is cleared, recordData[15] is set, and
				// key 43 is added at scale 0.01.
				recordData[3] &= ~1;
				recordData[15] = 1;
				skeySet( 1, 43 );
				osc.setKeyScale( 43, 4, 0.01f );
				osc.moveSkey( 1, 6, 290.0f, soft_TY[0], 0.0f );
				AW_COUNT0[ix] = 0;
				AW_PHASE[ix] = 1060;
				break;
			case 1060:
				drawTitleHart( 0 );
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				AW_COUNT0[ix] ++;
				// AW_COUNT0 runs from 1 to 20, and x is built from calVeroDev with 20−count. Keys
				// 0 and 2 shift by x×−100 and x×60, and key 42 scales to (210−70x)/210; for
				// example x = 1 gives 140/210 ≈ 0.667.
				x = 1.0f - gsb.calVeroDev( 0.0f, 1.0f, 20-AW_COUNT0[ix], 20.0f );
				osc.offsetSkey( 0, 4, x*-100.0f, 0.0f, 0.0f );
				osc.offsetSkey( 2, 4, x*60.0f, 0.0f, 0.0f );
				osc.setKeyScale( 42, 0, (210.0f - x*70.0f)/210.0f );
				osc.setKeyScale( 43, 4, x );
				if( AW_COUNT0[ix] < 20 ) break;
				skeySet( 0, 61 );
				noTouch = false;
				osc.saveRecord();
				goto case 1064;
			case 1064:
				// The friend notice is shown at most once per title visit, guarded by tomoFirst,
				// and only when ncouOF is nonzero.
				if( ncouOF == 0 || tomoFirst ) {
					AW_PHASE[ix] = 1040;
					break;
				}
				y = 0;
				z = new int[ncouOF];
				// Candidates are friends whose friendSts is 3 and whose checkOnLine result is at
				// least 10. One of them is picked through makeRandomInt(y).
				for( a = 0; a < netFriend; a ++ ) {
					if( friendSts[a] == 3 && checkOnLine( friendOL[a], friendTim[a] ) >= 10 ) {
						z[y++] = a;
					}
				}
				if( y == 0 ) {
					AW_PHASE[ix] = 1040;
					break;
				}
				tomoFirst = true;
				makeFriendKokuti( z[makeRandomInt( y )] );
				AW_PHASE[ix] = 1068;
				break;
			case 1068:
				if( dipaAct > 0 ) break;
				AW_PHASE[ix] = 1040;
				break;
			case 1072:
				drawTitleHart( 0 );
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				titleKeyGenDou( false );
				gamePhase = 19;
				intLocal[0] = 0;
				// When recordData[16] is below 4 or OVS_TRDF is set, the intrusion selection is
				// skipped and intLocal[0] is forced to 3.
				if( recordData[16] < 4 || (recordData[3] & OVS_TRDF) != 0 ) {
					intLocal[0] = 3;
					goto case 1084;
				}
				// Spawns the TITLE_SELECT child with AW_COUNT2 = 0, the full two-dialog form. This
				// phase waits in 1074 until the child clears AW_SLAVE.
				AW_SLAVE[ix] = makeAct( TITLE_SELECT, 6, ix );
				AW_COUNT2[AW_SLAVE[ix]] = 0;
				AW_PHASE[ix] = 1074;
				break;
			case 1074:
				drawTitleHart( 0 );
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				if( AW_SLAVE[ix] > 0 ) break;
				if( AW_SHARE[ix] < 0 ) {
					AW_PHASE[ix] = 1040;
					break;
				}
				// The child's answer packs the first choice into the low 2 bits and the second
				// into the next 2. For example, 7 decodes to 3 and 1, giving gorgType 18|64 = 82;
				// 10 decodes to 2 and 2, giving 145. A negative value means the child was
				// cancelled.
				intLocal[0] = AW_SHARE[ix] & 3;
				intLocal[1] = ( AW_SHARE[ix] >> 2 ) & 3;
				goto case 1084;
			case 1084:
				// Existing suspend data must first be deleted through 1536 before a new game
				// starts.
				if( recordData[5] > 0 ) goto case 1536;
				seleCourse = intLocal[2];
				goto case 1088;
			case 1088:
				// The course is kept in the upper 16 bits: seleCourse 1 stores 65536, which 1040
				// reads back with >> 16.
				recordData[REC_SV_STAGE] = seleCourse * 65536;
				switch( intLocal[0] ) {
				case 1:
					gorgType = 146;
					break;
				case 3:
					gorgType = 18;
					break;
				case 2:
					gorgType = 145;
					break;
				}
				if( intLocal[1] == 1 ) gorgType |= 64;
				goto case 1092;
			case 1092:
				// gameType, overType and gorgType all take the chosen type before calVsMode runs.
				gameType = overType = gorgType;
				calVsMode();
				vsMaster = true;
				setFade( 129, 256, 0, -1 );
				pushProc( 805314572 );
				nextProcess( GAME_ESCAPE_S );
				nicoSup = gma.checkNama();
				break;
			case 1136:
				drawTitleHart( 0 );
				// Phase 1136 waits for the fade, leaves the title and resets AW_PHASE to 0, so
				// re-entry starts from the beginning. The settings phase variables are zeroed.
				if( !checkFade( true ) ) break;
				inTitle = false;
				pushProc( 536871434 );
				AW_PHASE[ix] = 0;
				nextProcess( 9728 );
				setePhase = 0;
				seteMode = 0;
				break;
			case 1144:
				drawTitleHart( 0 );
				// In the quit confirmation, yes quits the application. No closes the overlay,
				// hides and destroys the web view, and returns to 288 to rebuild the keys.
				if( checkST( skeyArea ) ) {
					playSE( 4, 0, -1 );
					exg.resetDialog();
					skeyOverEnd();
					Application.Quit();
					break;
				}
				if( checkST( skeyArea+2 ) ) {
					playSE( 3, 0, -1 );
					exg.resetDialog();
					skeyOverEnd();
					webview.SetVisibility( false );
					UnityEngine.Object.Destroy( webview );
					goto case 288;
				}
				break;
			case 1152:
				seleCourse = 0;
				vsMode = 67;
				makeComuSeq( null, 5, 13312 );
				AW_PHASE[ix] = 1154;
				break;
			case 1154:
				drawTitleHart( 0 );
				if( coseqAct > 0 ) break;
				if( cmc.comuResult[1] < 0 ) {
					gma.makePlaneDialog( getComuErrorMes(),
						320.0f, CAM_SIZE, 40.0f, 32.0f, 32.0f, 48.0f, -2, 0, 2819 );
					AW_PHASE[ix] = 1160;
					break;
				}
				setFade( 129, 256, 0, -1 );
				// Queues 768 or 769, chosen by intLocal[0], with bit 28 (268435456) added.
				pushProc( (intLocal[0] != 0 ? 769 : 768) | 268435456 );
				nextProcess( GAME_ESCAPE_S );
				nicoSup = gma.checkNama();
				break;
			case 1160:
				drawTitleHart( 0 );
				if( dipaAct > 0 ) break;
				// After a communication error dialog closes, 1160 clears the dialog and keys and
				// rebuilds the menu through 288.
				exg.resetDialog();
				skeyReset();
				goto case 288;
			case 1168:
				con_rtype = 0;
				makeComuSeq( null, 30, 13312 );
				AW_PHASE[ix] = 1170;
				break;
			case 1170:
				drawTitleHart( 0 );
				if( coseqAct > 0 ) break;
				if( cmc.comuResult[1] < 0 ) {
					gma.makePlaneDialog( getComuErrorMes(),
						320.0f, CAM_SIZE, 40.0f, 32.0f, 32.0f, 48.0f, -2, 0, 2819 );
					AW_PHASE[ix] = 1160;
					break;
				}
				setFade( 129, 256, 0, -1 );
				pushProc( 805306890 );
				// The second queued process code depends on whether key 7 (intLocal[0] = 0) or key
				// 5 was pressed.
				if( intLocal[0] == 0 ) {
					pushProc( 805315624 );
				} else {
					pushProc( 805315594 );
				}
				nextProcess( GAME_ESCAPE_S );
				break;
			case 1280:
			case 1312:
				if( (recordData[5] & 1) == 0 ) {
					recordData[5] = 1;
					System.Array.Copy( recordData, REC_SV_BACK, recordData, 2048, 512 );
				}
				a = recordData[REC_SV_TYPE];
				// Type bits in 12288 mark a game interrupted during online play. It resumes as a
				// computer match (bit 256, AI 2) with no switch option. When the low 5 bits are
				// 17, the low 16 bits of recordData[59] are also cleared.
				if( (a & 12288) > 0 ) {
					if( (a & 31) == 17 ) recordData[59] &= ~0xFFFF;
					recordData[REC_SV_TYPE] |= 256;
					recordData[REC_SV_AI] = 2;
					mesBuffer = new string[3];
					mesBuffer[0] = "通信対戦中にアプリ終了したようです。\n中断からコンピューター対戦と\nなりますがよろしいですか？\n\n" + getStringSaveData( 0 );
					intLocal[3] = 0;
				} else {
					// Otherwise a third option to switch intrusion is offered, unless the gate is
					// active, the fire event is set, bit 256 is set or the low bits equal 16.
					if( activeSekisyo( recordData[REC_SV_STAGE] >> 16 ) ||
							(recordData[REC_SV_AEVENT] & BA_FIRE) != 0 ||
							(a & 256) != 0 ||
							(a & 31) == 16 ) {
						intLocal[3] = 0;
					} else {
						intLocal[3] = 1;
					}
					// With the extra option the buttons are yes (1), switch (2) and no (3);
					// without it, yes (1) and no (2). The option count also chooses flag 8192 or
					// 4096 in the dialog code.
					mesBuffer = new string[3+intLocal[3]];
					mesBuffer[0] = "中断データがあります。\n再開しますか？\n\n" + getStringSaveData( 0 );
				}
				mesBuffer[1] = "はい";
				mesBuffer[2+intLocal[3]] = "いいえ";
				if( intLocal[3] > 0 ) mesBuffer[2] = "乱入切替";
				makePlaneSelect( mesBuffer,
					320.0f, CAM_SIZE, 45.0f, 32.0f, 32.0f, 40.0f, 0,
					256 + (intLocal[3] != 0 ? 8192 : 4096) + 3 );
				AW_PHASE[ix] = 1313;
				break;
			case 1313:
				drawTitleHart( 0 );
				if( dipaAct > 0 ) break;
				if( dipaRet == 1 || ( intLocal[3] > 0 && dipaRet == 2 ) ) {
					// Resuming clears intLocal[3], so 1324 skips the selection; switching keeps
					// it. When needHart(1) is true play continues, and otherwise a life purchase
					// is offered.
					if( dipaRet == 1 ) intLocal[3] = 0;
					chargeHart();
					if( needHart( 1 ) ) {
						goto case 1324;
					}
					mesBuffer = new string[ 4 ];
					a = ply.getItemIndex( 14 );
					mesBuffer[0] = "ライフがないので再開できません。\n購入しますか？\nライフ "+bbPrice[a][0]+"円 ("+bbVolm[a][0]+"個)";
					mesBuffer[1] = "はい";
					mesBuffer[2] = "いいえ";
					makePlaneSelect( mesBuffer,
							320.0f, CAM_SIZE, 45.0f, 32.0f, 32.0f, 40.0f, 0,
							37635 );
					driveAct( dipaAct );
					ply.menuHart( 1 );
					osc.bannerOn( 1, 1 );
					AW_PHASE[ix] = 1316;
					break;
				}
				mesBuffer = new string[ 4 ];
				// Answering no leads to a deletion confirmation whose text depends on
				// needHart(999).
				mesBuffer[0] = ( !needHart(999) ) ? "中断データを削除して、\nタイトルに戻りますか？\n（ライフを１つ失います）" : "中断データを削除して、\nタイトルに戻りますか？\n（今はライフは減りません）";
				mesBuffer[1] = "はい";
				mesBuffer[2] = "いいえ";
				makePlaneSelect( mesBuffer,
						320.0f, CAM_SIZE, 45.0f, 32.0f, 32.0f,
						40.0f, 0, 268439811 );
				driveAct( dipaAct );
				ply.menuHart( 1 );
				AW_PHASE[ix] = 1314;
				break;
			case 1314:
				drawTitleHart( 0 );
				ply.menuHart( 0 );
				// checkST(17) backs out to the menu at 1032. checkST(16) goes on to delete the
				// suspend data at 1320.
				if( checkST(17) ) {
					playSE( 4, 0, -1 );
					AW_COUNT1[dipaAct] = 1;
					goto case 1032;
				} else if( checkST(16) ) {
					playSE( 4, 0, -1 );
					goto case 1320;
				}
				break;
			case 1316:
				drawTitleHart( 0 );
				ply.menuHart( 0 );
				// The banner stays on while the purchase offer is open. Answering no returns to
				// the menu; otherwise the buy dialog for item 14 opens, and 1317 checks
				// needHart(1) again afterwards.
				if( dipaAct > 0 ) {
					break;
				}
				osc.bannerOff( 1 );
				if( dipaRet == 2 ) goto case 1032;
				makeBuyDialog( 320.0f, CAM_SIZE, 70.0f, 14, -1 );
				AW_PHASE[ix] ++;
				break;
			case 1317:
				drawTitleHart( 0 );
				if( dipaAct > 0 ) break;
				if( !needHart(1) ) goto case 1032;
				goto case 1324;
			case 1320:
				// Request 13 runs only when needHart(999) is false, the case whose message warns
				// that a life is lost. Phase 1321 then calls disContinue and pauses for 60 frames.
				if( !needHart(999) ) {
					con_volm = 1;
					gma.makeComuSeq( null, 13, 12288 ); 
				}
				AW_PHASE[ix] = 1321;
				break;
			case 1321:
				if( coseqAct > 0 ) break;
				disContinue();
				ply.menuHart( 1 );
				playSE( 8, 2, -1 );
				AW_COUNT0[ix] = 60;
				AW_PHASE[ix] ++;
				break;
			case 1322:
				if( (-- AW_COUNT0[ix]) > 0 ) break;
				AW_COUNT1[dipaAct] = 1;
				goto case 1032;
			case 1324:
				// A plain resume skips the TITLE_SELECT child and restores the game directly.
				if( intLocal[3] == 0 ) goto case 1344;
				AW_SLAVE[ix] = makeAct( TITLE_SELECT, 6, ix );
				AW_COUNT2[AW_SLAVE[ix]] = 0;
				AW_PHASE[ix] = 1328;
				break;
			case 1328:
				drawTitleHart( 0 );
				gsb.fuwaSkey( keyfuwa, 0,0,4,5,6,300 );
				if( AW_SLAVE[ix] > 0 ) break;
				if( AW_SHARE[ix] < 0 ) {
					AW_PHASE[ix] = 1040;
					break;
				}
				intLocal[0] = AW_SHARE[ix] & 3;
				intLocal[1] = ( AW_SHARE[ix] >> 2 ) & 3;
				// Uses the same mapping as 1088, except that 146 is the default for first choices
				// 0 and 1. The result is written to GOVER, GORG and, with bit 64, to the type.
				a = 146;
				switch( intLocal[0] ) {
				case 3:
					a = 18;
					break;
				case 2:
					a = 145;
					break;
				}
				if( intLocal[1] == 1 ) a |= 64;
				recordData[REC_SV_GOVER] = recordData[REC_SV_GORG] = a;
				recordData[REC_SV_TYPE] = a | 64;
				goto case 1344;
			case 1344:
				ply.continueData( false );
				calVsMode();
				// The fire event adds bit 16384 to vsMode. The restored game leaves through
				// GAME_ESCAPE rather than GAME_ESCAPE_S.
				if( (recordData[REC_SV_AEVENT] & BA_FIRE) != 0 ) vsMode |= 16384;
				setFade( 129, 256, 0, -1 );
				pushProc( 268444165 );
				nextProcess( GAME_ESCAPE );
				nicoSup = gma.checkNama();
				break;
			case 1536:
				// Deletion before a new game takes the same one-time backup. After deleting, 1568
				// waits for the dialog and re-enters 1084, which checks recordData[5] again.
				if( (recordData[5] & 1) == 0 ) {
					recordData[5] = 1;
					System.Array.Copy( recordData, REC_SV_BACK, recordData, 2048, 512 );
				}
				a = recordData[REC_SV_TYPE];
				if( (a & 12288) > 0 && (a & 31) == 17 ) {
					recordData[59] &= ~0xFFFF;
				}
				mesBuffer = new string[ 4 ];
				mesBuffer[0] = ( !needHart(999) ) ?
					"中断データを削除しますが\nよろしいですか？\n（ライフを１つ失います）\n\n" + getStringSaveData( 0 ) :
					"中断データを削除しますが\nよろしいですか？\n（今はライフは減りません）\n\n" + getStringSaveData( 0 );
				mesBuffer[1] = "はい";
				mesBuffer[2] = "いいえ";
				makePlaneSelect( mesBuffer,
						320.0f, CAM_SIZE, 45.0f, 32.0f, 32.0f,
						40.0f, 0, 268439811 );
				driveAct( dipaAct );
				ply.menuHart( 1 );
				AW_PHASE[ix] = 1540;
				break;
			case 1540:
				ply.menuHart( 0 );
				if( checkST(17) ) {
					playSE( 4, 0, -1 );
					AW_COUNT1[dipaAct] = 1;
					goto case 1032;
				} else if( checkST(16) ) {
					playSE( 4, 0, -1 );
					AW_PHASE[ix] = 1544;
				}
				break;
			case 1544:
				if( !needHart(999) ) {
					con_volm = 1;
					gma.makeComuSeq( null, 13, 12288 ); 
				}
				AW_PHASE[ix] = 1545;
				break;
			case 1545:
				if( coseqAct > 0 ) break;
				disContinue();
				ply.menuHart( 1 );
				playSE( 8, 2, -1 );
				AW_COUNT0[ix] = 60;
				AW_PHASE[ix] ++;
				break;
			case 1546:
				if( (-- AW_COUNT0[ix]) > 0 ) break;
				AW_COUNT1[dipaAct] = 1;
				AW_PHASE[ix] = 1568;
				break;
			case 1568:
				if( dipaAct > 0 ) break;
				goto case 1084;
			}
		} else if( pmode == TITLE_SELECT ) {
			switch( ph ) {
			case 0:
				AW_SHARE[AW_SLAVE[ix]] = 0;
				goto case 256;
			case 256:
				// When AW_COUNT2[ix] is 2, the first dialog is skipped and only the rules dialog
				// is shown. Any nonzero value changes the first dialog's text and positions.
				if( AW_COUNT2[ix] == 2 ) goto case 384;
				makePanDialog( CAM_SIZE, 45.0f, 640.0f,
					( AW_COUNT2[ix] != 0 ? 460.0f : BCAM_BZ ), 0, 262400 + ((AW_COUNT2[ix] != 0) ? 0 : 1024) );
				skeySet( skeyArea+1, ((ncouFriend != 0 ) ? 48 : 4144) );
				osc.moveSkey( skeyArea+1, 6, 320.0f, ((AW_COUNT2[ix] != 0) ? CAM_SIZE : 450.0f ), 0.0f );
				skeySet( skeyArea+2, 49 );
				osc.moveSkey( skeyArea+2, 6, 120.0f, ((AW_COUNT2[ix] != 0) ? CAM_SIZE : 450.0f ), 0.0f );
				skeySet( skeyArea+3, 50 );
				osc.moveSkey( skeyArea+3, 6, 520.0f, ((AW_COUNT2[ix] != 0) ? CAM_SIZE : 450.0f ), 0.0f );
				AW_COUNT2[dipaAct] = 4;
				AW_WARRAY[dipaAct] = new int[1][];
				AW_WARRAY[dipaAct][0] = new int[2];
				AW_ARRAY[dipaAct] = makeSEArray( 4 );
				AW_ARRAY[dipaAct][3] = 20;
				exg.setupWall( -1, 1.0f, 0 );
				exg.drawText( (AW_COUNT2[ix] != 0) ? "乱入対戦ができるようになりました。\n乱入対戦を受け付けますか？" : "乱入対戦を受け付けますか？",
						0.0f, (AW_COUNT2[ix] != 0) ? -200.0f : -190.0f, -1.0f, 450.0f, 49170, 32.0f, 32.0f, 40.0f, 0xFFFFFF, AW_DROID[dipaAct][1], AW_DROID[dipaAct], 8 );
				exg.drawText( "「乱入あり」を選ぶと、プレイ中自動的に\n遊んでいる人と対戦することができます。",
						0.0f, (AW_COUNT2[ix] != 0) ? 120.0f : 100.0f, -1.0f, 600.0f, 49170, 24.0f, 28.0f, 32.0f, 0xFFFFFF, AW_DROID[dipaAct][1], AW_DROID[dipaAct], 10 );
				AW_PHASE[ix] = PHP_RANK_SBASE;
				break;
			case 272:
				// While the dialog is open the keys pulse; with no friends registered, skeyArea+1
				// is left out.
				if( dipaAct > 0 ) {
					if( ncouFriend == 0 ) {
						gsb.fuwaSkey( AW_WARRAY[dipaAct][0], 0, skeyArea+1+1, 2,5,6,300 );
					} else {
						gsb.fuwaSkey( AW_WARRAY[dipaAct][0], 0, skeyArea+1, 3,5,6,300 );
					}
					break;
				}
				if( dipaRet == 0 ) {
					// A cancel reports −1 to the parent.
					AW_SHARE[AW_MASTOR[ix]] = -1;
					AW_SLAVE[AW_MASTOR[ix]] = 0;
					killAct( ix );
					break;
				}
				// The first choice is kept in AW_COUNT1. Choice 1 requires a registered friend.
				// Choice 3 skips the rules dialog with the second answer forced to 1, so the
				// result is 7.
				AW_COUNT1[ix] = dipaRet;
				if( dipaRet == 1 && ncouFriend == 0 ) {
					makePlaneDialog( "友達が登録されていないので\nまだ選べません。",
						320.0f, CAM_SIZE, 45.0f, 32.0f, 32.0f, 48.0f,
						-2, 0, 2819 );
					AW_PHASE[ix] = 320;
					break;
				}
				if( dipaRet == 3 ) {
					dipaRet = 1;
					goto case 512;
				}
				goto case 384;
			case 320:
				if( dipaAct > 0 ) break;
				AW_PHASE[ix] = 256;
				break;
			case 384:
				makePanDialog( 496.0f, 45.0f, 640.0f, 472.0f, 0, 263424 );
				skeySet( skeyArea+1, 52 );
				osc.moveSkey( skeyArea+1, 6, 180.0f, 434.0f, 0.0f );
				skeySet( skeyArea+2, 53 );
				osc.moveSkey( skeyArea+2, 6, 460.0f, 434.0f, 0.0f );
				AW_COUNT2[dipaAct] = 3;
				AW_WARRAY[dipaAct] = new int[1][];
				AW_WARRAY[dipaAct][0] = new int[2];
				AW_ARRAY[dipaAct] = makeSEArray( 3 );
				AW_ARRAY[dipaAct][1] = AW_ARRAY[dipaAct][2] = 20;
				exg.setupWall( -1, 1.0f, 0 );
				exg.drawText( "乱入対戦の時のルールを選んでください",
						0.0f, -206.0f, -1.0f, 450.0f, 49170, 32.0f, 32.0f, 40.0f, 0xFFFFFF, AW_DROID[dipaAct][1], AW_DROID[dipaAct], 8 );
				exg.drawText( "乱入された時のルールです。\n一人で遊んでいるときや他の対戦では\n「無料アイテムのみ」を選択しても\nマイアイテムが使用可能です。",
						0.0f, 64.0f, -1.0f, 600.0f, 49170, 24.0f, 28.0f, 32.0f, 0xFFFFFF, AW_DROID[dipaAct][1], AW_DROID[dipaAct], 10 );
				AW_PHASE[ix] = 400;
				break;
			case 400:
				if( dipaAct > 0 ) {
					gsb.fuwaSkey( AW_WARRAY[dipaAct][0], 0, skeyArea+1, 2,5,6,300 );
					break;
				}
				// Cancelling the rules dialog ends the child with −1 when the first dialog was
				// skipped; otherwise it returns to the first dialog.
				if( dipaRet == 0 ) {
					if( AW_COUNT2[ix] == 2 ) {
						AW_SHARE[AW_MASTOR[ix]] = -1;
						AW_SLAVE[AW_MASTOR[ix]] = 0;
						killAct( ix );
						break;
					}
					AW_PHASE[ix] = 256;
					break;
				}
				goto case 512;
			case 512:
				// The result is (rules answer << 2) + first answer; for example, rules 2 and first
				// 1 give 9.
				AW_SHARE[AW_MASTOR[ix]] = ( dipaRet << 2 ) + AW_COUNT1[ix];
				AW_SLAVE[AW_MASTOR[ix]] = 0;
				killAct( ix );
				break;
			}
		} else if( pmode == DOWNLOAD_RES ) {
			switch( ph ) {
			case 0:
				// AW_COUNT4 is 0 while the list is being fetched and 1 while files are being
				// fetched.
				AW_COUNT4[ix] = 0;
				goto case 4224;
			case 256:
				// Slot 0 holds the local list and slot 1 the server list. The downloaded slist.txt
				// is deleted once loaded.
				loadResList( "rList.txt", 0 );
				loadResList( "slist.txt", 1 );
				File.Delete( basePath+"/slist.txt" );
				// makeFixList(0) yields indices into slot 0. Their files are deleted, their
				// versions zeroed and the list saved before any download, so an interrupted run
				// fetches them again.
				makeFixList( 0 );
				if( resListFix.Length > 0 ) {
					for( a = 0; a < resListFix.Length; a ++ ) {
						if( File.Exists( basePath+"/"+resListName[0][resListFix[a]] ) ) {
							File.Delete( basePath+"/"+resListName[0][resListFix[a]] );
						}
					}
					for( a = 0; a < resListFix.Length; a ++ ) {
						resListVer[0][resListFix[a]] = 0;
					}
					saveResList( "rList.txt", 0 );
				}
				// makeFixList(1) yields pairs: a server index, then a local index or a negative
				// value for a new entry. An empty result finishes at once.
				makeFixList( 1 );
				if( resListFix.Length == 0 ) goto case 2048;
				AW_COUNT1[ix] = 0;
				AW_COUNT4[ix] = 1;
				goto case 4096;
			case 512:
				// Applies one finished download, either appending a new entry or updating the
				// local version. The list is saved after each file so completed files survive an
				// interruption. The loop runs Length/2 times; a length of 6 processes files 0, 1
				// and 2.
				a = resListFix[AW_COUNT1[ix]*2];
				if( resListFix[AW_COUNT1[ix]*2+1] < 0 ) {
					addResList( 0, resListVer[1][a], resListName[1][a] );
				} else {
					resListVer[0][resListFix[AW_COUNT1[ix]*2+1]] 
						= resListVer[1][a];
				}
				saveResList( "rList.txt", 0 );
				if( (++ AW_COUNT1[ix]) < resListFix.Length/2 ) goto case 4096;
				goto case 2048;
			case 2048:
				resListFix = null; resListVer = null; resListName = null;
				// Setting dipaAct back to 0 releases boot phase 2, which is waiting on it.
				dipaAct = 0;
				killAct( ix );
				break;
			case 4096:
				// Each download gets 5 attempts.
				AW_COUNT3[ix] = 5;
				goto case 4112;
			case 4112:
				if( AW_COUNT4[ix] == 0 ) {
					cmc.goDownLoad( "slist.txt" );
				} else {
					cmc.goDownLoad( resListName[1][resListFix[AW_COUNT1[ix]*2]] );
				}
				// ph is updated too, because 4128 shares code with 4144 and tells them apart by
				// ph.
				AW_PHASE[ix] = ph = 4128;
				goto case 4128;
			case 4128:
			case 4144:
				mesvec3.x = mesvec3.y = 0.0f;
				// The spinner turns −6° per frame. comawari stays between −354 and 0 because C#'s
				// % keeps the sign of the dividend: −354−6 = −360 gives 0.
				mesvec3.z = comawari = (comawari-6)%360;
				AW_DROID[ix][1].transform.rotation = Quaternion.Euler( mesvec3 );
				if( ph == 4144 ) {
					// Phase 4144 waits 90 frames (30×3) before retrying.
					if( (-- AW_COUNT0[ix]) > 0 ) break;
					goto case 4112;
				}
				if( cmc.dowBusy > 0 ) break;	// 動作中？
				// A positive result continues with the list (256) or the file (512). −1, a write
				// failure, and −2 or −3, server errors, show a notice and then quit through 4176.
				// Any other result is treated as a timeout and retried.
				if( cmc.dowResult > 0 ) {
					// 返事がきた
					if( AW_COUNT4[ix] == 0 ) {
						goto case 256;
					} else {
						goto case 512;
					}
				} else if( cmc.dowResult == -1 ) {
					// FILE_ERROR 
					killDroid( AW_DROID[ix] );
					mesBuffer = new string[2];
					mesBuffer[0] = "データ書き込みに失敗しました。\n端末の空き容量が不足している\n可能性があります。\n（確認後にアプリを終了します）";
					mesBuffer[1] = "確認";
					makePlaneSelect( mesBuffer,
							320.0f, CAM_SIZE, 9.0f, 32.0f, 32.0f, 40.0f, ix, 771 );
					AW_PHASE[ix] = 4176;
				} else if( cmc.dowResult == -2 || cmc.dowResult == -3 ) {
					killDroid( AW_DROID[ix] );
					mesBuffer = new string[2];
					mesBuffer[0] = "データ受け取りに失敗しました。\nサーバーエラーです。\n（確認後にアプリを終了します）";
					mesBuffer[1] = "確認";
					makePlaneSelect( mesBuffer,
							320.0f, CAM_SIZE, 9.0f, 32.0f, 32.0f, 40.0f, ix, 771 );
					AW_PHASE[ix] = 4176;
				} else {
					// テムアウト
					if( (-- AW_COUNT3[ix]) > 0 ) {
						AW_COUNT0[ix] = 30*3;
						AW_PHASE[ix] = 4144;
					} else {
						killDroid( AW_DROID[ix] );
						mesBuffer = new string[3];
						mesBuffer[0] = "通信に失敗しました。\nやり直しますか？\n（いいえならアプリを終了します）";
						mesBuffer[1] = "はい";
						mesBuffer[2] = "いいえ";
						makePlaneSelect( mesBuffer,
							320.0f, CAM_SIZE, 9.0f, 32.0f, 32.0f, 40.0f, ix, 771 );
						AW_PHASE[ix] = 4160;
					}
				}
				break;
			case 4160:
			case 4176:
				// The dialogs above pass ix to makePlaneSelect; this phase waits on AW_SLAVE[ix]
				// and reads AW_SHARE[ix]. At 4160, an answer of 1 restarts from 4224, which resets
				// the retry count through 4096; any other answer quits.
				if( AW_SLAVE[ix] > 0 ) break;
				if( ph == 4160 && AW_SHARE[ix] == 1 ) {
					goto case 4224;
				}
				Application.Quit();
				break;
			case 4224:
				// Phase 4224 allocates a new 3-slot object array and draws the spinner into slot
				// 1, raised 100 units when banaFlag[1] is set, then starts the download.
				AW_DROID[ix] = new GameObject[3];
				exg.drawZoomImage( matbox[3],
					580.0f, 996.0f-via.besy-(!banaFlag[1] ? 0.0f : 100.0f), 8.0f,
					352.0f, 88.0f, 80.0f, 80.0f, 32906, 80.0f, 80.0f,
					uicame, AW_DROID[ix], 1 );
				goto case 4096;
			}
		}
	}
}
