/*
 * Runs a lobby as a per-frame state machine. Each call runs the step for phase ph, and each step
 * either changes the slot's phase in AW_PHASE[ix] or leaves it to be polled again on the next
 * frame. Mode 768 adds password matching and the suspended-data check. Mode 769 adds the request
 * list and the ID entry phase. Both modes share the friend list taps, friend management and friend
 * battles. Dialog answers come back through dipaAct and dipaRet, and network replies through
 * coseqAct, comuResult and the con_ fields. Phase 480 is the common return point: it waits for
 * dialogs and tutorials to close, then rebuilds the main screen at 512.
 */
using UnityEngine;

public partial class gameMain : ascPre
{
//======================================================
	public	void	procLobby( int ix , int pmode , int ph ){
		// Only modes 768 and 769 are handled, and any other mode returns at once. ix selects this
		// slot's entries in the AW_ arrays. Steps inside this method also call procLobby with a
		// target phase, so that step runs in the same frame instead of the next.
		if( pmode != 768 && pmode != 769 ) return;

		// Skeys 2 and 3 are offset by b when bits 4 and 8 of AW_CHSTS[ix] are set, and reset to 0
		// otherwise. b swings between -10 and 10 over 30 ticks. For example, dTiming%30 of 15
		// gives sin(45π/30) = sin(1.5π) = -1, so b = -10, while 0 gives sin(π) ≈ 0. The +30 keeps
		// the angle non-negative if the remainder is negative. Phase 0 is excluded because
		// AW_CHSTS is only reset there.
		if( ph > 0 && pmode == 768 && ascPre.sob[8] != null ) {
			float b = Mathf.Sin( ( ascPre.dTiming %30 +30 ) *Mathf.PI /30f ) *10f;
			ascPre.osc.offsetSkey( 2 , 2 , 0 , ( ascPre.AW_CHSTS[ix] & 4 ) != 0 ? b : 0 , 0 );
			ascPre.osc.offsetSkey( 3 , 2 , 0 , ( ascPre.AW_CHSTS[ix] & 8 ) != 0 ? b : 0 , 0 );
		}

		switch( ph ){
//----------------------------------
		case 0 :
			// First call: clears matchWait, records this slot in contAct, clears the AW_CHSTS bits
			// and queues the lobby resources with filoSetArray. Phase 1 then polls checkLoad until
			// they are ready.
			ascPre.matchWait = 0;
			ascPre.contAct = ix;
			ascPre.AW_CHSTS[ix] = 0;
			filoSetArray( ascPre.gma.RLT_LOBBY );
			ascPre.AW_PHASE[ix] ++;
			break;
		case 1 :
			// The slot stays in phase 1, retrying every frame, until loading finishes.
			if( !checkLoad() ) break;
			setImageColor( ascPre.matbox[17] , 0x606060 , 255 , true );
			mamoCommand( 256 );
			ascPre.matbox[19] = new Material( Shader.Find( "Particles/Alpha Blended" ) );
			setMonoColor( ascPre.matbox[19] , 0 , 192 );
			ascPre.matype[19] = 1;
			ascPre.ply.loadImageBusyo( 0 , ascPre.recordData[30] );
			ascPre.osc.scaClip( CLICAM_X , 0 , 350 , 680 , 532 );
			ascPre.AW_COUNT4[ix] = 0;
			// In mode 768, battlePass holds the password, read from 24 record entries starting at
			// index 128, the same place 2052 stores it. Mode 769 starts it empty and uses it for
			// the typed ID instead.
			if( pmode == 768 ) {
				battlePass = ascPre.gsb.loadName( ascPre.recordData , 128 , 24 );
			} else {
				battlePass = "";
			}
			// All three type fields start at 147. The friend-battle and password paths later set
			// them to 211 where their rules need it.
			ascPre.gameType = ascPre.overType = ascPre.gorgType = 147;
			chargeHart();
			cleanAite();
			makeLobbyScreen( pmode , 0 );
			setFade( 1 , 256 , 0 , -1 );
			// The default next phase is the main loop. The tutorial branches below replace it with
			// 480, so the main screen is rebuilt only after the tutorial message closes.
			ascPre.AW_PHASE[ix] = 512;
			if( pmode == 768 ) {
				if( ascPre.netFriend == 0 ) {
					ascPre.osc.pauseMegaPanel( 0 );
					ascPre.tut.setTutoMes( null , 5 , -1 , CAM_SIZE , -1 , 0 , 275 );
					ascPre.AW_PHASE[ix] = 480;
				} else if( ascPre.ncouOF > 0 && ascPre.tut.checkTuto( 2 , 8 , false ) ) {
					ascPre.tut.setTutoMes( null , 6 , -1 , CAM_SIZE , -1 , 0 , 276 );
					ascPre.AW_PHASE[ix] = 480;
				}
			}
			break;
//----------------------------------
		case 480 :
			// The phase is set explicitly because other steps jump here through a recursive call.
			// If a tutorial or dialog is still open, the slot stays in 480 and polls again next
			// frame.
			ascPre.AW_PHASE[ix] = 480;
			if( ascPre.tutoAct > 0 || ascPre.dipaAct > 0 ) break;
			ascPre.vsMode = 67;
			// Runs 496 in this same frame rather than a tick later.
			procLobby( ix , pmode , 496 );
			break;
//----------------------------------
		case 496 :
			// Resumes the panel paused by whichever step left the main loop and redraws the lobby
			// with second argument 1. Every return path uses that form; only phase 1 builds with
			// 0.
			ascPre.osc.resumeMegaPanel( 0 );
			makeLobbyScreen( pmode , 1 );
			ascPre.AW_PHASE[ix] = 512;
			break;
//----------------------------------
		case 512 :
			// The main loop is polled every frame. The button checks are exclusive: the first
			// match handles the press and breaks, so the friend list below is only scrolled or
			// tapped when no button fired.
			chargeHart();
			if( checkST( 0 ) ){	//戻る
				playSE( 3 , 0 , -1 );
				ascPre.vsMode = 0;

				setFade( 129 , 512 , 0 , -1 );
				mamoCommand( 0 );

				pushProc( 268435978 );
				nextProcess( GAME_ESCAPE_S );
				break;

			} else if( checkST( 1 ) ){	//ランキング
				playSE( 4 , 0 , -1 );
				makeComuSeq( null , 5 , 13312 );
				ascPre.AW_PHASE[ix] = 520;
				break;

			} else if( pmode == 768 ) {
				if( checkST( 3 ) ){	//戦場
					playSE( 4 , 0 , -1 );
					// A nonzero recordData[5] means suspended battle data exists, and any new
					// battle first goes through the discard prompt at 1024. Otherwise needHart(1)
					// chooses between the life purchase prompt (768, when it returns false) and
					// the password search (1792).
					if( ascPre.recordData[5] > 0 ) {
						procLobby( ix , pmode , 1024 );
					} else {
						if( !needHart( 1 ) ) {
							procLobby( ix , pmode , 768 );
						} else {
							procLobby( ix , pmode , 1792 );
						}
					}
					break;

				} else if( checkST( 2 ) || ( ascPre.TAP_TON && ascPre.osc.touchArea( 88 , 222 +ascPre.via.besy-40 , 240 , 80 ) ) ){	//合言葉
					playSE( 4 , 0 , -1 );
					if( ascPre.recordData[5] > 0 ) {
						procLobby( ix , pmode , 1024 );
					} else {
						ascPre.osc.pauseMegaPanel( 0 );
						ascPre.AW_PHASE[ix] = 2048;
					}
					break;
				}
			} else {
				if( checkST( 2 ) ){	//申請一覧
					playSE( 4 , 0 , -1 );
					ascPre.osc.pauseMegaPanel( 0 );
					makeTomoSho( 0 );
					ascPre.AW_PHASE[ix] = 544;
					break;

				} else if( checkST( 3 ) ){	//ID検索
					playSE( 4 , 0 , -1 );
					ascPre.osc.pauseMegaPanel( 0 );
					ascPre.AW_PHASE[ix] = PHP_LOBBY_IDIN;
					break;
				}
			}
			// A friend row counts as tapped only when the release lands on the row that was held,
			// that is, when calGenSelPos equals barHold[0]. A release with tuX from 485 to 585
			// opens the friend management menu (1280); anywhere else on the row starts a friend
			// battle (1536). A hold that ends without such a release is cleared.
			if( ascPre.TAP_UP && ascPre.barHold[0] >= 0 && ascPre.osc.calGenSelPos( 0 ) == ascPre.barHold[0] ) {
				playSE( 4 , 0 , -1 );
				ascPre.osc.pauseMegaPanel( 0 );
				if( ascPre.tuX >= 485 && ascPre.tuX <= 585 ) procLobby( ix , pmode , 1280 );
				else procLobby( ix , pmode , 1536 );
				break;
			} else if( !ascPre.EVT_DOWN && ascPre.barHold[0] >= 0 ) {
				ascPre.osc.changeGenHold( 0 , -1 , false );
			}
			ascPre.osc.moveGenList( 0 , true );
			break;
//----------------------------------
		case 520 :
			// Waits for the ranking sequence. A negative comuResult[1] marks a network failure,
			// which is shown as an error dialog and routed through 480 so the screen is rebuilt
			// after the dialog closes.
			if( ascPre.coseqAct > 0 ) break;
			if( ascPre.cmc.comuResult[1] < 0 ) {
				ascPre.gma.makePlaneDialog( getComuErrorMes() , 320 , CAM_SIZE , 40 , 32,32,48 , -2 , 0 , 2819 );
				ascPre.AW_PHASE[ix] = 480;
				break;
			}
			makeLobbyScreen( pmode , 1 );
			ascPre.AW_PHASE[ix] = 512;
			break;
//----------------------------------
		case 544 :
			// moveTomoSho returns true once the request list is finished. The rest repeats the 480
			// logic inline and leaves the phase at 480 if a dialog or tutorial is still up.
			if( !moveTomoSho() ) break;
			ascPre.AW_PHASE[ix] = 480;
			if( ascPre.tutoAct > 0 || ascPre.dipaAct > 0 ) break;
			ascPre.vsMode = 67;
			procLobby( ix , pmode , 496 );
			break;
//----------------------------------
		case 768 :	//プレイ
			// Builds the life purchase prompt. The price and pack size come from entry 0 of the
			// item index that getItemIndex(14) returns. Only indices 0 to 2 are filled, so dipaRet
			// comes back as 1 for yes and 2 for no, the same index-to-answer mapping every prompt
			// here relies on.
			ascPre.mesBuffer = new string[4];
			int bi = ascPre.ply.getItemIndex( 14 );
			ascPre.mesBuffer[0] = "ライフがないと出陣できません。\n購入しますか？\nライフ " + ascPre.bbPrice[bi][0] + "円 (" + ascPre.bbVolm[bi][0] + "個)";
			ascPre.mesBuffer[1] = "はい";
			ascPre.mesBuffer[2] = "いいえ";
			makePlaneSelect( ascPre.mesBuffer , 320 , CAM_SIZE , 45 , 32,32,40 , 0 , 37635 );
			driveAct( ascPre.dipaAct );
			ascPre.ply.menuHart( 1 );
			ascPre.osc.bannerOn( 1 , 1 );
			ascPre.AW_PHASE[ix] = 769;
			break;
		case 769 :
			// menuHart(0) runs on every frame while the prompt is open, undoing the menuHart(1)
			// from 768. The banner is removed once the prompt closes, whatever the answer was.
			ascPre.ply.menuHart( 0 );
			if( ascPre.dipaAct > 0 ) break;
			ascPre.osc.bannerOff( 1 );
			// Answer 2 returns to the main loop. Any other answer opens the buy dialog, whose
			// closing 770 waits for.
			if( ascPre.dipaRet == 2 ) {
				ascPre.osc.resumeMegaPanel( 0 );
				ascPre.AW_PHASE[ix] = 512;
				break;
			}

			makeBuyDialog( 320 , CAM_SIZE , 70 , 14 , -1 );
			ascPre.AW_PHASE[ix] ++;
			break;
		case 770 :
			if( ascPre.dipaAct > 0 ) break;
			ascPre.osc.resumeMegaPanel( 0 );
			ascPre.AW_PHASE[ix] = 512;
			break;
//----------------------------------
		case 1024 :	//続きから
			// Bit 0 of recordData[5] marks that the backup copy has been made. On the first visit,
			// 512 record entries from REC_SV_BACK are copied to index 2048 and recordData[5] is
			// set to exactly 1, so later visits skip the copy.
			if( (ascPre.recordData[5] &1 ) == 0 ) {
				ascPre.recordData[5] = 1;
				System.Array.Copy( ascPre.recordData , REC_SV_BACK , ascPre.recordData , 2048 , 512 );
			}
			int md = ascPre.recordData[REC_SV_TYPE];
			// When the saved type has any bit of 12288 set and its low five bits equal 17, the low
			// 16 bits of recordData[59] are cleared and its upper bits are kept. Example: md =
			// 0x1011 passes both tests, because 0x1011 & 0x3000 = 0x1000 and 0x1011 & 31 = 17.
			if( ( md & 12288 ) > 0 && ( md &31 ) == 17 ) {
				ascPre.recordData[59] &= ~0xffff;
			}

			ascPre.mesBuffer = new string[4];
			// The warning text depends on needHart(999). The same test in 1032 decides whether a
			// network sequence is sent on discard, so the two must stay in step.
			// getStringSaveData(0) is appended after the question.
			ascPre.mesBuffer[0] = needHart( 999 ) ? "中断データがあるので\n別の対戦はできません。\n中断データを削除しますか？\n（今はライフは減りません）\n\n" : "中断データがあるので\n別の対戦はできません。\n中断データを削除しますか？\n（ライフを１つ失います）\n\n";
			ascPre.mesBuffer[ 0 ] += getStringSaveData( 0 );
			ascPre.mesBuffer[1] = "はい";
			ascPre.mesBuffer[2] = "いいえ";
			makePlaneSelect( ascPre.mesBuffer , 320 , CAM_SIZE , 45 , 32,32,40 , 0 , 268439811 );

			driveAct( ascPre.dipaAct );
			ascPre.ply.menuHart( 1 );
			ascPre.AW_PHASE[ix] = 1028;
			break;
//----------------------------------
		case 1028 :	//続きから 確認
			ascPre.ply.menuHart( 0 );
			// Button 17 keeps the suspended data: the dialog's AW_COUNT1 is set to 1 and the slot
			// returns to 480. Button 16 starts the discard at 1032.
			if( checkST( 17 ) ) {
				playSE( 4 , 0 , -1 );
				ascPre.AW_COUNT1[ascPre.dipaAct] = 1;
				ascPre.AW_PHASE[ix] = 480;
				break;
			}
			if( checkST( 16 ) ) {
				playSE( 4 , 0 , -1 );
				procLobby( ix , pmode , 1032 );
			}
			break;
		case 1032 :
			// Sequence 13 with con_volm 1 is sent only when needHart(999) is false. Otherwise no
			// sequence is started before 1033 polls coseqAct.
			if( !needHart( 999 ) ) {
				ascPre.con_volm = 1;
				ascPre.gma.makeComuSeq( null , 13 , 12288 );
			}
			ascPre.AW_PHASE[ix] = 1033;
			break;
		case 1033 :
			if( ascPre.coseqAct > 0 ) break;
			// After the sequence, disContinue runs and 1034 counts AW_COUNT0 down from 60. The
			// dialog therefore stays up for 60 more ticks before its AW_COUNT1 is set and the slot
			// returns to 480.
			disContinue();
			ascPre.ply.menuHart( 1 );
			playSE( 8 , 2 , -1 );
			ascPre.AW_COUNT0[ix] = 60;
			ascPre.AW_PHASE[ix] ++;
			break;
		case 1034 :
			if( --ascPre.AW_COUNT0[ix] > 0 ) break;
			ascPre.AW_COUNT1[ascPre.dipaAct] = 1;
			ascPre.AW_PHASE[ix] = 480;
			break;
//----------------------------------
		case 1280 :	//チーム操作開始
			// The selected row is copied to intLocal[1], so 1296 acts on the row chosen here
			// rather than on barHold[0].
			ascPre.intLocal[1] = ascPre.barHold[0];
			// A row counts as blocked when its status is 0 or friendBlo is 1 or 3; 1296 repeats
			// this test and the two must match. Each status builds its own option list. An unknown
			// status skips the menu and goes to PHP_LOBBY_MAIN_AGAIN2 without showing a dialog.
			if( ascPre.friendSts[ascPre.intLocal[1]] == 0 || ascPre.friendBlo[ascPre.intLocal[1]] == 1 || ascPre.friendBlo[ascPre.intLocal[1]] == 3 ) {	//ブロック中
				ascPre.mesBuffer = new string[3];
				ascPre.mesBuffer[0] = "この人をブロック中です。";
				ascPre.mesBuffer[1] = "削除する";
				ascPre.mesBuffer[2] = "友達申請する";
			} else {
				switch( ascPre.friendSts[ascPre.intLocal[1]] ) {
				case 1 :
					ascPre.mesBuffer = new string[3];
					ascPre.mesBuffer[0] = "この人に友達申請をしています。";
					ascPre.mesBuffer[1] = "申請を取り消す";
					ascPre.mesBuffer[2] = "ブロックする";
					break;
				case 2 :
					ascPre.mesBuffer = new string[4];
					ascPre.mesBuffer[0] = "この人から友達申請されています。";
					ascPre.mesBuffer[1] = "承認する";
					ascPre.mesBuffer[2] = "拒否する";
					ascPre.mesBuffer[3] = "ブロックする";
					break;
				case 3 :
					ascPre.mesBuffer = new string[3];
					ascPre.mesBuffer[0] = "この人とは友達です。";
					ascPre.mesBuffer[1] = "削除する";
					ascPre.mesBuffer[2] = "ブロックする";
					break;
				default :
					ascPre.AW_PHASE[ix] = PHP_LOBBY_MAIN_AGAIN2;
					return;
				}
			}
			makePlaneSelect( ascPre.mesBuffer , 320 , CAM_SIZE , 45 , 32,32,40 , 0 , 1281 );
			ascPre.AW_PHASE[ix] = 1296;
			break;
		case 1296 :	//操作中
			if( ascPre.dipaAct > 0 ) break;
			// dipaRet is the chosen option's index in mesBuffer, with 0 meaning cancel. Answers
			// map to sequences following the lists built in 1280: 6 approves, 7 withdraws, rejects
			// or deletes, and 8 blocks. Blocked rows send 9 with con_volm 0 for delete and 1 for
			// request.
			if( ascPre.dipaRet == 0 ) {	//キャンセル
				ascPre.osc.resumeMegaPanel( 0 );
				ascPre.AW_PHASE[ix] = 512;
				break;
			}
			ascPre.con_TID = ascPre.friendID[ascPre.intLocal[1]];
			if( ascPre.friendSts[ascPre.intLocal[1]] == 0 || ascPre.friendBlo[ascPre.intLocal[1]] == 1 || ascPre.friendBlo[ascPre.intLocal[1]] == 3 ) {	//ブロック操作
				if( ascPre.dipaRet == 1 ) {
					ascPre.con_volm = 0;
					makeComuSeq( null , 9 , 13312 );
				} else {
					ascPre.con_volm = 1;
					makeComuSeq( null , 9 , 13312 );
				}
			} else {
				switch( ascPre.friendSts[ascPre.intLocal[1]] ) {
				case 1 :
					if( ascPre.dipaRet == 1 ) {	//キャンセル
						makeComuSeq( null , 7 , 13312 );
					} else {
						makeComuSeq( null , 8 , 13312 );
					}
					break;
				case 2 :
					if( ascPre.dipaRet == 1 ) {	//承認
						makeComuSeq( null , 6 , 13312 );
					} else if( ascPre.dipaRet == 2 ){	//拒否
						makeComuSeq( null , 7 , 13312 );
					} else {
						makeComuSeq( null , 8 , 13312 );
					}
					break;
				case 3 :
					if( ascPre.dipaRet == 1 ) {	//削除
						ascPre.mesBuffer = new string[3];
						ascPre.mesBuffer[0] = "本当に友達から削除しますか？";
						ascPre.mesBuffer[1] = "削除する";
						ascPre.mesBuffer[2] = "しない";
						makePlaneSelect( ascPre.mesBuffer , 320 , CAM_SIZE , 45 , 32,32,40 , 0 , 4355 );
						ascPre.AW_PHASE[ix] = 1304;
						// return rather than break, so the 1312 assignment after the switch does
						// not overwrite 1304.
						return;
					} else {
						makeComuSeq( null , 8 , 13312 );
					}
					break;
				default :
					ascPre.AW_PHASE[ix] = PHP_LOBBY_MAIN_AGAIN2;
					return;
				}
			}
			ascPre.AW_PHASE[ix] = 1312;
			break;
		case 1304 :	//削除する
			if( ascPre.dipaAct > 0 ) break;
			if( ascPre.dipaRet != 1 ) {	//やめた
				ascPre.osc.resumeMegaPanel( 0 );
				ascPre.AW_PHASE[ix] = 512;
				break;
			}
			makeComuSeq( null , 7 , 13312 );
			ascPre.AW_PHASE[ix] = 1312;
			break;
		case 1312 : //完了
			// Shared completion step for friend edits and for the search-result actions in 2370.
			// On success the opponent data is cleared with cleanAite and the lobby is rebuilt
			// through 496. On failure an error dialog is shown and the slot routes through 480.
			if( ascPre.coseqAct > 0 ) break;
			if( ascPre.cmc.comuResult[1] < 0 ) {
				ascPre.gma.makePlaneDialog( getComuErrorMes() , 320 , CAM_SIZE , 40 , 32,32,48 , -2 , 0 , 2819 );
				ascPre.AW_PHASE[ix] = 480;
				break;
			}
			cleanAite();
			procLobby( ix , pmode , 496 );
			break;
//----------------------------------
		case 1536 :	//友達対戦開始
			// The phase is set here so that a tap made while a tutorial or dialog is open is
			// retried each frame until they close. The same suspended-data and life checks as the
			// password path come first.
			ascPre.AW_PHASE[ix] = 1536;
			if( ascPre.tutoAct > 0 ) break;
			if( ascPre.dipaAct > 0 ) break;
			if( ascPre.recordData[5] > 0 ) {
				procLobby( ix , pmode , 1024 );
				break;
			}
			if( !needHart( 1 ) ) {
				procLobby( ix , pmode , 768 );
				break;
			}
			// The friend's ID is kept in AW_COUNT2[ix] because the wait loop at 1816 sends it
			// again on each status poll.
			ascPre.AW_COUNT2[ix] = ascPre.friendID[ascPre.barHold[0]];
			ascPre.con_TID = ascPre.AW_COUNT2[ix];
			ascPre.con_TFID = null;
			makeComuSeq( null , 23 , 13312 );
			ascPre.AW_PHASE[ix] = 1538;
			break;
		case 1538 :
			if( ascPre.coseqAct > 0 ) break;
			if( ascPre.cmc.comuResult[1] < 0 ) {
				ascPre.gma.makePlaneDialog( getComuErrorMes() , 320 , CAM_SIZE , 40 , 32,32,48 , -2 , 0 , 2819 );
				ascPre.AW_PHASE[ix] = 480;
				break;
			}
			// The reply refreshes this row's online flags, time and friend status. Once the
			// reported time reaches getTimeVSR for those flags, the friend is treated as offline
			// by zeroing the flags. Setting the row's barManag slot (row modulo barDMax[0]) to -1
			// and calling renewGenList lets the list pick up the new data.
			ascPre.friendOL[ascPre.barHold[0]] = ascPre.con_1line;
			ascPre.friendTim[ascPre.barHold[0]] = ascPre.con_1time;
			ascPre.friendSts[ascPre.barHold[0]] = ascPre.con_1friend;
			if( ascPre.con_1time >= getTimeVSR( ascPre.con_1line , 1 ) ) {
				ascPre.friendOL[ascPre.barHold[0]] = ascPre.con_1line = 0;
			}
			ascPre.barManag[0][ ascPre.barHold[0] %ascPre.barDMax[0] ] = -1;
			ascPre.osc.renewGenList( 0 );

			if( ascPre.friendSts[ascPre.barHold[0]] != 3 ) {
				makePlaneDialog( "友達になっていないと、\n対戦は申し込めません。" , 320 , CAM_SIZE , 40 , 32,32,48 , -2 , 0 , 2819 );
				ascPre.AW_PHASE[ix] = 480;
				break;
			}
			// checkOnLine values below 10 stop the challenge, and makeOfflineMes turns the value
			// into the message text. Values of 10 and above go on to the rule choice.
			int co = checkOnLine( ascPre.con_1line , -1 );
			if( co < 10 ) {
				makePlaneDialog( makeOfflineMes( co ) , 320 , CAM_SIZE , 40 , 32,32,48 , -2 , 0 , 2819 );
				ascPre.AW_PHASE[ix] = 480;
				break;
			}
			// The rule set follows the friend's flags. Both low bits set gives vsMode 67 and type
			// 211 with a three-entry buffer. Otherwise, bit 64 clear gives vsMode 3 and type 147
			// (free items only), and bit 64 set gives 67 and 211 (own items allowed). Example:
			// flags 0x41 fail the first test (0x41 & 3 = 1) and have bit 64, so they get 67/211.
			if( ( ascPre.con_1line & 3 ) == 3 ) {
				ascPre.vsMode = 67;
				ascPre.gorgType = 211;
				ascPre.mesBuffer = new string[3];
				ascPre.mesBuffer[0] = "この友達に対戦を申し込みますか？";
			} else if( ( ascPre.con_1line & 64 ) == 0 ) {
				ascPre.vsMode = 3;
				ascPre.gorgType = 147;
				ascPre.mesBuffer = new string[4];
				ascPre.mesBuffer[0] = "この友達に対戦を申し込みますか？\n\n乱入対戦のルール\n＜無料アイテムのみ＞";
			} else {
				ascPre.vsMode = 67;
				ascPre.gorgType = 211;
				ascPre.mesBuffer = new string[4];
				ascPre.mesBuffer[0] = "この友達に対戦を申し込みますか？\n\n乱入対戦のルール\n＜マイアイテムあり＞";
			}
			ascPre.mesBuffer[1] = "はい";
			ascPre.mesBuffer[2] = "いいえ";
			makePlaneSelect( ascPre.mesBuffer , 320 , CAM_SIZE , 45 , 32,32,40 , 0 , 4355 );
			driveAct( ascPre.dipaAct );

			// The four-entry buffers double as a flag: only the two rule messages get the extra
			// note drawn under the dialog.
			if( ascPre.mesBuffer.Length > 3 ) {
				ascPre.exg.setupWall( -1 , 1 , 0 );
				ascPre.exg.drawText( "※友達に乱入する場合は、友達の\n乱入対戦のルールが適用されます" , 0,140 , -1 , 49178 , 28,28,32 , 0xffffff , ascPre.AW_DROID[ascPre.dipaAct][1] , ascPre.AW_DROID[ascPre.dipaAct] , 10 );
			}
			ascPre.AW_PHASE[ix] = 1568;
			break;
		case 1568 :
			if( ascPre.dipaAct > 0 ) break;
			if( ascPre.dipaRet == 0 || ascPre.dipaRet == 2 ) {	//キャンセル
				ascPre.osc.resumeMegaPanel( 0 );
				ascPre.AW_PHASE[ix] = 512;
				break;
			}
			// Commits the chosen rule to all three type fields. AW_COUNT4[ix] tells 1820 how to
			// judge the friend's status: 2 when both low flag bits are set, 0 otherwise. Password
			// matching uses 1 and never polls.
			ascPre.gameType = ascPre.overType = ascPre.gorgType;
			int lo = ascPre.friendOL[ascPre.barHold[0]];
			if( ( lo & 3 ) == 3 ) {
				ascPre.AW_COUNT4[ix] = 2;	//乱入判定
			} else {
				ascPre.AW_COUNT4[ix] = 0;	//オープン判定
			}
			ascPre.matStage = 0;
			mamoMakeLobby( false );
			mamoCommand( 512 );
			ascPre.mesBuffer = new string[3];
			ascPre.mesBuffer[0] = "この友達と接続しています。\nしばらくお待ちください。";
			ascPre.mesBuffer[1] = "キャンセル";
			makePlaneSelect( ascPre.mesBuffer , 320 , CAM_SIZE , 40 , 32,32,40 , 0 , 259 );
			driveAct( ascPre.dipaAct );
			ascPre.cocoMatch = 0;
			// The wait gives up after 45*60 = 2700 ticks counted in 1816 and 1817. cocoMatch feeds
			// the progress value shown by menuTime.
			ascPre.cocoTime = 45 * 60;
			menuTime( 1 , 0 );
			procLobby( ix , pmode , 1808 );
			break;
//----------------------------------
		case 1792 :	//合言葉で検索
			ascPre.osc.pauseMegaPanel( 0 );
			// An empty password cannot be searched. The notice is followed by 480, so the main
			// screen returns when it closes.
			if( battlePass.Length == 0 ) {
				makePlaneDialog( "合言葉を入力してください。" , 320 , CAM_SIZE , 40 , 32,32,48 , -2 , 0 , 2307 );
				ascPre.AW_PHASE[ix] = 480;
				break;
			}
			// AW_COUNT4[ix] = 1 marks password matching, which makes the wait loop at 1816 skip
			// friend polling.
			ascPre.AW_COUNT4[ix] = 1;
			procLobby( ix , pmode , 1794 );
			break;
		case 1794 :
			ascPre.mesBuffer = new string[3];
			ascPre.mesBuffer[0] = "合言葉で検索中です。\nしばらくお待ちください。";
			ascPre.mesBuffer[1] = "キャンセル";
			makePlaneSelect( ascPre.mesBuffer , 320 , CAM_SIZE , 40 , 32,32,40 , 0 , 259 );
			driveAct( ascPre.dipaAct );
			ascPre.cocoMatch = 0;
			ascPre.cocoTime = 45 * 60;
			menuTime( 1 , 0 );
			ascPre.matStage = 0;
			ascPre.gameType = ascPre.overType = ascPre.gorgType = 211;
			ascPre.vsMode = 67;
			mamoMakeLobby( true );
			mamoCommand( 512 );
			procLobby( ix , pmode , 1808 );
			break;
		case 1808 :	//待ちはじめ
			// Bit 128 is added to vsMode for the wait. Cancelling at 1816 overwrites vsMode with
			// 67, and success in 1832 adds bit 8192 on top. AW_COUNT0 is the 600-tick interval
			// between friend polls.
			ascPre.vsMode |= 128;
			ascPre.AW_COUNT0[ix] = 600;
			ascPre.AW_COUNT1[ix] = 3600;
			ascPre.AW_PHASE[ix] = 1816;
			break;
		case 1816 :	//別の接続を待つ
		case 1817 :
			// The waiting dialog is the cancel control. Once it is gone (dipaAct is 0),
			// mamoCommand(256) is issued, vsMode is reset and the main loop resumes.
			if( ascPre.dipaAct == 0 ) {	//キャンセルした
				mamoCommand( 256 );
				ascPre.osc.resumeMegaPanel( 0 );
				ascPre.vsMode = 67;
				ascPre.AW_PHASE[ix] = 512;
				break;
			}
			// A match is checked before the timeout, so a match arriving on the last tick still
			// counts.
			if( ascPre.cobaResult > 0 ) {
				killAct( ascPre.dipaAct );
				ascPre.cobaAnser = 1;
				procLobby( ix , pmode , 1832 );
				break;
			}
			// cocoTime is decremented on every tick in both 1816 and 1817.
			if( --ascPre.cocoTime <= 0 ) {
				killAct( ascPre.dipaAct );
				mamoCommand( 256 );
				makePlaneDialog( "マッチングできませんでした。" , 320 , CAM_SIZE , 40 , 32,32,48 , 0 , 0 , 2819 );
				ascPre.AW_PHASE[ix] = 480;
				break;
			}
			// cocoMatch rises by 1 each tick and by 100 at each poll interval; divided by 10000 it
			// is the progress value. Example: after the first 600 ticks in 1816 it is 600 + 100 =
			// 700, passed as 0.07.
			menuTime( 0 , ++ascPre.cocoMatch /10000f );
			// In 1816, every 600 ticks the friend's status is requested with ConnectStart(1, 23)
			// and the slot moves to 1817; password matching only counts. In 1817 the slot waits
			// until busyComu(1) is false, returns to 1816 and checks the reply at once through
			// 1820.
			if( ph == 1816 ) {
				if( --ascPre.AW_COUNT0[ix] > 0 ) break;
				ascPre.AW_COUNT0[ix] = 600;
				ascPre.cocoMatch += 100;

				if( ascPre.AW_COUNT4[ix] == 1 ) break;
				ascPre.con_TID = ascPre.AW_COUNT2[ix];
				ascPre.con_TFID = null;
				ascPre.cmc.ConnectStart( 1 , 23 );
				ascPre.AW_PHASE[ix] = 1817;
				break;
			}
			if( ascPre.cmc.busyComu( 1 ) ) break;
			ascPre.AW_PHASE[ix] = 1816;
			procLobby( ix , pmode , 1820 );
			break;
		case 1820 :
			// 1820 is reached only from 1817, with AW_PHASE already back at 1816, so every break
			// here keeps the wait going.
			if( ascPre.cmc.comuResult[1] < 0 ) {
				ascPre.gma.makePlaneDialog( getComuErrorMes() , 320 , CAM_SIZE , 40 , 32,32,48 , -2 , 0 , 2819 );
				ascPre.AW_PHASE[ix] = 480;
				break;
			}
			ascPre.friendOL[ascPre.barHold[0]] = ascPre.con_1line;
			ascPre.friendTim[ascPre.barHold[0]] = ascPre.con_1time;
			ascPre.friendSts[ascPre.barHold[0]] = ascPre.con_1friend;
			// lo is declared in case 1568. All cases share the switch block's scope, so lo is
			// assigned here before it is read.
			lo = ascPre.friendOL[ascPre.barHold[0]];
			if( ascPre.friendTim[ascPre.barHold[0]] >= getTimeVSR( lo , 1 ) ) {
				ascPre.friendOL[ascPre.barHold[0]] = lo = 0;
				ascPre.barManag[0][ ascPre.barHold[0] %ascPre.barDMax[0] ] = -1;
			}
			// Open matching keeps waiting only while checkOnLine reports 11; intrusion matching
			// keeps waiting while it reports 10 or more. Any other value ends the wait with the
			// offline message for that value.
			if( ascPre.AW_COUNT4[ix] == 0 && checkOnLine( lo , ascPre.con_1time ) == 11 ) break;	//オープン判定
			if( ascPre.AW_COUNT4[ix] == 2 && checkOnLine( lo , ascPre.con_1time ) >= 10 ) break;	//乱入判定

			int bus = checkOnLine( lo , ascPre.con_1time );
			makePlaneDialog( makeOfflineMes( bus ) , 320 , CAM_SIZE , 40 , 32,32,48 , -2 , 0 , 2819 );
			ascPre.AW_PHASE[ix] = 480;
			break;
		case 1832 :	//マッチング成功
			playSE( 7 , 1 , -1 );
			// Bit 8192 is added on top of the bit 128 set in 1808.
			ascPre.vsMode |= 8192;
			if( ascPre.AW_COUNT4[ix] != 1 ) {	//合言葉じゃないとき
				ascPre.tut.checkTuto( 2 , 8 , true );	//友達チュートリアルが窓開いていたら消す
			}
			// Unless the opponent is already in the friend list, sequence 6 is sent with the
			// opponent's ID. 1833 waits for it without checking its result before the battle setup
			// at 1840.
			if( checkFriendID( ascPre.aiteID ) ) {
				procLobby( ix , pmode , 1840 );
				break;
			}
			ascPre.con_TID = ascPre.aiteID;	//更新のみ
			makeComuSeq( null , 6 , 13312 );
			ascPre.AW_PHASE[ix] = 1833;
			break;
		case 1833 :
			if( ascPre.coseqAct > 0 ) break;
			procLobby( ix , pmode , 1840 );
			break;

		case 1840 :	//レフェリー起動
			// ranSeed takes cobaSeed from the matching result before makeComuBattle runs. 1841
			// then waits for the prompt dialog to close.
			ascPre.ranSeed = ascPre.cobaSeed;
			ascPre.ply.makeComuBattle( 0 , 1 );
			ascPre.gameMode = 1;
			makeModeDisp( 0 );
			ascPre.gma.makePlaneDialog( "「出陣」をタッチしましょう！" , 320 , CAM_SIZE , 40 , 32,32,48 , 300 , 0 , 2307 );
			ascPre.AW_PHASE[ix] = 1841;
			break;
		case 1841 :
			if( ascPre.dipaAct > 0 ) break;
			procLobby( ix , pmode , 1856 );
			break;
		case 1856 :	//バトル開始
			// makeComuTeam reads the messages by index: 0 while waiting, 1 on own cancel, 3 when
			// the opponent leaves and 4 on a network error. Index 2 is left null. The same layout
			// is reused for the second exchange in 1872.
			ascPre.mesBuffer = new string[5];
			ascPre.mesBuffer[0] = "相手の返答を待っています。";
			ascPre.mesBuffer[1] = "対戦をキャンセルしました。";
			ascPre.mesBuffer[2] = null;
			ascPre.mesBuffer[3] = "相手が退散しました。";
			ascPre.mesBuffer[4] = "通信エラーです。\nマッチングできませんでした。";
			makeCountDown( 540 , 855 +ascPre.reoffy , 65 , 61 , 1 );
			makeComuTeam( 16 , ascPre.mesBuffer , 1 , 0 , null , ascPre.ply.ready2P );
			ascPre.intLocal[0] = 0;
			makeAct( WATCH_MAP , 0x0305 , 0 );

			ascPre.AW_PHASE[ix] = 1872;
			break;
		case 1872 :	//戻閲
			// cteamRes carries the outcome of the current makeComuTeam: 0 while it runs, negative
			// on failure, 1 on agreement. Any other positive value is handled as a cancel at 1936.
			// While the gauge runs, a touched item moves the slot to 1880, but only while the
			// countdown act exists.
			ascPre.ply.susumuPiko();
			if( ascPre.cteamRes == 0 ) {	//ゲージ中
				if( ascPre.codAct > 0 && ascPre.ply.touchGaiItem( 1 ) ) ascPre.AW_PHASE[ix] = 1880;
				break;
			}
			if( ascPre.cteamRes < 0 ) {	//防衛失敗
				procLobby( ix , pmode , 1952 );
				break;
			}
			if( ascPre.cteamRes == 1 ) {
				// On agreement, intLocal[0] becomes 1 and a second exchange with key 24 asks both
				// sides to confirm the battlefield. Its outcome is read in 1884.
				ascPre.intLocal[0] = 1;

				skeyReset();
				ascPre.mesBuffer = new string[3];
				ascPre.mesBuffer[0] = "この戦場で戦いますか？\n\n\n";
				ascPre.mesBuffer[1] = "対戦する";
				ascPre.mesBuffer[2] = "キャンセル";
				makePlaneSelect( ascPre.mesBuffer , 320 , 430+100 , 45 , 32,32,40 , 0 , 268439554 );

				ascPre.mesBuffer = new string[5];
				ascPre.mesBuffer[0] = "相手の返答を待っています";
				ascPre.mesBuffer[1] = "キャンセルしました。";
				ascPre.mesBuffer[2] = null;
				ascPre.mesBuffer[3] = "相手がキャンセルしました。";
				ascPre.mesBuffer[4] = "通信エラーです。\n対戦できませんでした。";
				makeCountDown( 320 , 430+85 , 40 , 61 , 1 );
				makeComuTeam( 24 , ascPre.mesBuffer , 16 , 17 , null , null );
				ascPre.AW_PHASE[ix] = 1884;
				break;
			}
			procLobby( ix , pmode , 1936 );
			break;
		case 1880 :	//アイテム固定
			// If the countdown act has ended, the item dialog is killed. Otherwise fixGaiItem is
			// polled until it returns a non-negative value. Both paths return to 1872.
			if( ascPre.codAct == 0 ) {	//中断された
				killAct( ascPre.dipaAct );
			} else if( ascPre.ply.fixGaiItem( true ) < 0 ) break;
			ascPre.AW_PHASE[ix] = 1872;
			break;
		case 1884 :	//防衛戻閲
			if( ascPre.cteamRes == 0 ) break;
			// Besides a nonzero cteamRes, intLocal[0] must be at least 2. A result other than
			// failure or agreement kills the result act, rebuilds the battle with
			// makeComuBattle(2,1) and repeats the exchange from 1856.
			if( ascPre.intLocal[0] < 2 ) break;
			if( ascPre.cteamRes < 0 ) {
				skeyReset();
				procLobby( ix , pmode , 1952 );
				break;
			}
			if( ascPre.cteamRes == 1 ){
				skeyReset();
				getMatchResult();
				ascPre.recordData[10] = -1;
				procLobby( ix , pmode , 1920 );
				break;
			}
			killAct( ascPre.resultAct );
			ascPre.ply.makeComuBattle( 2 , 1 );
			makeModeDisp( 1 );
			procLobby( ix , pmode , 1856 );
			break;
		case 1936 :	//防衛キャンセル
			// 1936 and 1952 do the same teardown: clear the mode display, kill the result act,
			// issue mamoCommand(256) and return through 480.
			makeModeDisp( -1 );
			killAct( ascPre.resultAct );
			mamoCommand( 256 );
			ascPre.AW_PHASE[ix] = 480;
			break;
		case 1952 :	//マッチング失敗
			makeModeDisp( -1 );
			killAct( ascPre.resultAct );
			mamoCommand( 256 );
			ascPre.AW_PHASE[ix] = 480;
			break;
		case 1920 :	//スタート
			skeyReset();
			// intLocal[0] is set to 1 alongside the EFFECT_TURN act, and 1921 waits until it has
			// dropped to 0 or below.
			ascPre.intLocal[0] = 1;
			makeAct( EFFECT_TURN , 0x0305 , 0 );
			ascPre.AW_PHASE[ix] = 1921;
			break;
		case 1921 :	//マッチング結果表示．
			if( ascPre.intLocal[0] > 0 ) break;
			ascPre.cobaAnser = 16;
			makePlaneDialog( "あなたの" +ascPre.ply.getSenKou( true )+ "で対戦をはじめます。" , 320 , CAM_SIZE , 40 , 32,32,48 , 120 , 0 , 259 );
			ascPre.AW_PHASE[ix] = 1922;
			break;
		case 1922 :	//エスケープ
			if( ascPre.dipaAct > 0 ) break;
			// Leaves the lobby once the start dialog closes, using the same fade, pushProc and
			// nextProcess order as the back button in 512.
			setFade( 129 , 256 , 0 , -1 );
			pushProc( 268444160 );
			nextProcess( GAME_ESCAPE_S );
			break;

//----------------------------------
		case 2048 :	//合言葉１
			// Presetting dipaRet to 1 lets 2049 go straight to key entry when no dialog is open.
			// 2049 is also where the re-entry prompt from 2056 returns, and there answer 2
			// abandons entry.
			ascPre.dipaRet = 1;
			ascPre.AW_PHASE[ix] = 2049;
			break;
		case 2049 :	//合言葉決定待ち
			if( ascPre.dipaAct > 0 ) break;
			if( ascPre.dipaRet == 2 ) {	//やめた
				ascPre.AW_PHASE[ix] = 480;
				break;
			}
			initKeyIn( battlePass );
			ascPre.AW_PHASE[ix] = 2052;
			break;
		case 2052 :	//合言葉実際の入力
			// moveKeyIn returns 0 while typing continues. Empty input is accepted and clears the
			// password. Text longer than 12 characters, flagged with mojiError, measured taller
			// than 32 or measured zero wide opens the re-entry prompt.
			int st = moveKeyIn();
			if( st == 0 ) break;

			if( 0 < ascPre.intext.Length ) {
				if( ascPre.intext.Length > 12 ) {
					ascPre.mesBuffer = new string[3];
					ascPre.mesBuffer[0] = "1～12文字で入力してください。\n再入力しますか？";
					procLobby( ix , pmode , 2056 );
					break;
				}
				ascPre.exg.getSizeString( ascPre.intext , 32 , 32 , 48 , null );
				if( ascPre.mojiError || ascPre.mesvec2.y > 32 || ascPre.mesvec2.x == 0 ) {
					ascPre.mesBuffer = new string[3];
					ascPre.mesBuffer[0] = "使えない文字が混じっています。\n再入力しますか？";
					procLobby( ix , pmode , 2056 );
					break;
				}
			}
			// Accepted text is stored at the same 24 entries that phase 1 reads and is saved with
			// saveRecord.
			battlePass = ascPre.intext;
			ascPre.gsb.storeName( battlePass , ascPre.recordData , 128 , 24 );
			ascPre.osc.saveRecord();
			ascPre.osc.resumeMegaPanel( 0 );
			makeLobbyScreen( pmode , 1 );
			ascPre.AW_PHASE[ix] = 512;
			break;
		case 2056 :	//合言葉再入力確認
			// 2056 and 2328 finish a prompt whose caller has already created a three-entry buffer
			// and set mesBuffer[0]. They fill in the two answers and send the slot back to its
			// wait phase: 2049 here, 2320 for IDs.
			ascPre.mesBuffer[1] = "入れる";
			ascPre.mesBuffer[2] = "やめる";
			ascPre.gma.makePlaneSelect( ascPre.mesBuffer , 320 , CAM_SIZE , 40 , 32,32,40 , 0 , 4355 );
			ascPre.AW_PHASE[ix] = 2049;
			break;

//----------------------------------
		case 2304 :	//友達を増やすための新規潰し
			// Builds the search panel only after the previous dialog has closed, then moves to
			// 2308 for input.
			if( ascPre.dipaAct > 0 ) break;
			ascPre.mesBuffer = new string[7];
			ascPre.mesBuffer[0] = "友達申請するプレイヤーを\n検索します。";
			makePlaneSelect( ascPre.mesBuffer , 320 , DEFD_WIDTH , 40 , 32,32,40 , 0 , 268502274 );
			ascPre.AW_COUNT1[ascPre.dipaAct] = 40;
			driveAct( ascPre.dipaAct );

			ascPre.osc.offsetSkey( ascPre.skeyArea +1 , 2 , 0 , -20 , 0 );	//検索側へ
			ascPre.osc.offsetSkey( ascPre.skeyArea +2 , 2 , 0 , -20 , 0 );
			// The typed ID in battlePass is zero-padded to nine digits for con_TFID and shown in
			// groups of three. Example: "12345" becomes "00000000012345", whose last nine
			// characters "000012345" are shown as "000 012 345". An empty battlePass shows the
			// placeholder label instead.
			ascPre.con_TFID = "000000000" +battlePass;
			ascPre.con_TFID = ascPre.con_TFID.Substring( ascPre.con_TFID.Length -9 );
			skeySetM( ascPre.skeyArea+1 , 13 , ( battlePass.Length != 0 ) ? ascPre.con_TFID.Substring(0,3)+" "+ascPre.con_TFID.Substring(3,3)+" "+ascPre.con_TFID.Substring(6) : "ID入力" , 32,32,32 , ( battlePass.Length != 0 ) ? 0x8040 : 0x808080 , DBUT_COLOR_P , 240 );
			ascPre.osc.skeyAddSet( ascPre.skeyArea+1 , 0 , 0 );
			skeySetM( ascPre.skeyArea+2 , 3 , "検索" , 28,28,32 , DBUT_COLOR_N , DBUT_COLOR_P , 280 );
			ascPre.exg.drawZoomImage( ascPre.matbox[16] , ascPre.soft_CX[ ascPre.skeyArea+1 ] -140 -32 , ascPre.soft_CY[ ascPre.skeyArea+1 ] , 36 , 1020,402 , 64,78 , 32906 , 64,78 , ascPre.gacame , ascPre.AW_DROID[ascPre.dipaAct] , 10 );
			ascPre.exg.drawZoomImage( ascPre.matbox[16] , ascPre.soft_CX[ ascPre.skeyArea+1 ] +140 +32 , ascPre.soft_CY[ ascPre.skeyArea+1 ] , 36 , 1020,402 , 64,78 , 32922 , 64,78 , ascPre.gacame , ascPre.AW_DROID[ascPre.dipaAct] , 11 );
			ascPre.exg.drawZoomImage( ascPre.matbox[3] , 0 , -50 , -4 , 420,646 , 88,2 , 49290 , 528,2 , ascPre.AW_DROID[ascPre.dipaAct][1] , ascPre.AW_DROID[ascPre.dipaAct] , 14 );

			ascPre.exg.setupWall( -1 , 1 , 0 );
			ascPre.exg.drawText( "最近対戦したプレイヤーに友達申請します。" , 0,-10 , -4 , 49178 , 28,28,36 , 0xffffff , ascPre.AW_DROID[ascPre.dipaAct][1] , ascPre.AW_DROID[ascPre.dipaAct] , 15 );

			// Eight history slots are laid out four per row. x = (i%4)*140-210 gives -210, -70, 70
			// and 210, and y = (i/4)*150+100 gives 100 and 250. Each slot uses AW_DROID entries
			// 16+i*3 to 16+i*3+2, which 2308 reads back for hit testing. Slots below
			// recordData[REC_FKEEPV] show the stored record: six entries from REC_FKEEP+i*6, with
			// the character at +1 and a 12-entry name at +3.
			for( int i=0;i<8;i++ ) {
				float uu , uv;
				uu = ( i %4 ) *140 -210;
				uv = ( i /4 ) *150 +100;
				ascPre.exg.drawZoomImage( ascPre.matbox[3] , uu ,uv, -4 , 384,666 , 146,146 , 49290 , 100,100 , ascPre.AW_DROID[ascPre.dipaAct][1] , ascPre.AW_DROID[ascPre.dipaAct] , 16+i*3 );
				if( i < ascPre.recordData[REC_FKEEPV] ) {
					ascPre.exg.drawZoomImage( ascPre.ply.materialBusyo(ascPre.recordData[REC_FKEEP+i*6+1]) , uu ,uv, -5 , 25,20 , 150,150 , 49290 , 92.46575f , 92.46575f , ascPre.AW_DROID[ascPre.dipaAct][1] , ascPre.AW_DROID[ascPre.dipaAct] , 16+i*3 +1 );
					ascPre.exg.drawText( ascPre.gsb.loadName( ascPre.recordData , REC_FKEEP+i*6+3 , 12 ) , uu ,uv +65, -4 , 100 , 49178 , 24,24,32 , 0xffffff , ascPre.AW_DROID[ascPre.dipaAct][1] , ascPre.AW_DROID[ascPre.dipaAct] , 16+i*3 +2 );
				} else {
					ascPre.exg.drawText( "------" , uu ,uv +65, -4 , 100 , 49178 , 24,24,32 , 0xffffff , ascPre.AW_DROID[ascPre.dipaAct][1] , ascPre.AW_DROID[ascPre.dipaAct] , 16+i*3 +2 );
				}
			}
			ascPre.AW_PHASE[ix] = 2308;
			break;
		case 2308 :	//友達を増やすための新規やってる
			// A tap is tested against a 100 by 110 area around each filled slot's screen position.
			// The hit slot's index goes to AW_COUNT4[ix] so 2368 can rewrite that history record,
			// and its stored ID at offset +0 is searched with con_TFID cleared. return skips the
			// button checks for this frame.
			if( ascPre.TAP_TON ) {
				for( int i=0;i<ascPre.recordData[REC_FKEEPV];i++ ) {
					ascPre.mesvec3 = ascPre.AW_DROID[ascPre.dipaAct][16+i*3].transform.position;
					ascPre.mesvec3 = ascPre.gsb.transGamePos( ascPre.mesvec3 );
					if( ascPre.osc.touchArea( ascPre.mesvec3.x -50 , ascPre.mesvec3.y -50 , 100 , 110 ) ) {
						ascPre.AW_COUNT4[ix] = i;
						ascPre.con_TID = ascPre.recordData[REC_FKEEP+i*6+0];
						ascPre.con_TFID = null;
						makeComuSeq( null , 23 , 13312 );
						ascPre.AW_PHASE[ix] = 2368;
						ascPre.AW_COUNT1[ascPre.dipaAct] = 1;
						return;
					}
				}
			}
			if( checkST( 15 ) ) {	//戻る
				playSE( 3 , 0 , -1 );
				ascPre.AW_COUNT1[ascPre.dipaAct] = 1;
				procLobby( ix , pmode , 480 );
				break;

			} else if( checkST( 16 ) ) {	//入力
				playSE( 4 , 0 , -1 );
				ascPre.dipaRet = 1;
				ascPre.AW_PHASE[ix] = 2322;
				break;

			} else if( checkST( 17 ) ) {	//検索
				playSE( 4 , 0 , -1 );
				killAct( ascPre.dipaAct );
				if( battlePass.Length == 0 ) {
					makePlaneDialog( "IDを入力してください。" , 320 , CAM_SIZE , 40 , 32,32,48 , -2 , 0 , 2307 );
					ascPre.AW_PHASE[ix] = PHP_LOBBY_IDIN;
					break;
				}
				makeComuSeq( null , 23 , 13312 );
				ascPre.AW_COUNT4[ix] = -1;
				ascPre.AW_PHASE[ix] = 2368;
				break;
			}
			break;
		case 2320 :	//ID再入力確認待ち
			if( ascPre.dipaAct > 0 ) break;
			if( ascPre.dipaRet == 2 ) {	//やめた
				ascPre.AW_PHASE[ix] = PHP_LOBBY_IDIN;
				break;
			}
			procLobby( ix , pmode , 2322 );
			break;
		case 2322 :	//ID実際の入力
			initKeyIn( battlePass , true );
			ascPre.AW_PHASE[ix] = 2324;
			break;
		case 2324 :
			// Accepts empty input, or up to nine characters that are all digits. The loop stops n
			// at the first non-digit, so n below the length means one was found; for "12a4" n
			// stops at 2. The search dialog is killed before any re-entry prompt.
			int kst = moveKeyIn();
			if( kst == 0 ) break;

			if( 0 < ascPre.intext.Length ) {
				if( ascPre.intext.Length > 9 ) {
					killAct( ascPre.dipaAct );
					ascPre.mesBuffer = new string[3];
					ascPre.mesBuffer[0] = "1～9文字で入力してください。\n再入力しますか？";
					procLobby( ix , pmode , 2328 );
					break;
				}
				int n;
				for( n=0;n<ascPre.intext.Length;n++ ) {
					if( ascPre.intext[n] < '0' || ascPre.intext[n] > '9' ) break;
				}
				if( n < ascPre.intext.Length ) {
					killAct( ascPre.dipaAct );
					ascPre.mesBuffer = new string[3];
					ascPre.mesBuffer[0] = "数字以外が混じっています。\n再入力しますか？";
					procLobby( ix , pmode , 2328 );
					break;
				}
			}
			killAct( ascPre.dipaAct );
			// The ID is kept in battlePass, the same field that password mode uses, and the slot
			// returns to PHP_LOBBY_IDIN.
			battlePass = ascPre.intext;
			ascPre.AW_PHASE[ix] = PHP_LOBBY_IDIN;
			break;
		case 2328 :
			ascPre.mesBuffer[1] = "入れる";
			ascPre.mesBuffer[2] = "やめる";
			ascPre.gma.makePlaneSelect( ascPre.mesBuffer , 320 , CAM_SIZE , 40 , 32,32,40 , 0 , 4355 );
			ascPre.AW_PHASE[ix] = 2320;
			break;

		case 2368 :	//友達を増やすための新規検索結果
			if( ascPre.coseqAct > 0 ) break;
			if( ascPre.cmc.comuResult[1] < 0 ) {
				ascPre.gma.makePlaneDialog( getComuErrorMes() , 320 , CAM_SIZE , 40 , 32,32,48 , -2 , 0 , 771 );
				ascPre.AW_PHASE[ix] = PHP_LOBBY_IDIN;
				break;
			}

			//履歴の上書き
			if( ascPre.AW_COUNT4[ix] >= 0 ) {
				// When a history index was recorded, that record's character and name are
				// overwritten from the reply and saved with saveRecord.
				ascPre.recordData[ REC_FKEEP +ascPre.AW_COUNT4[ix] *6 +1 ] = ascPre.con_1chara;
				ascPre.gsb.storeName( ascPre.con_1name , ascPre.recordData , REC_FKEEP +ascPre.AW_COUNT4[ix] *6 +3 , 12 );
				ascPre.osc.saveRecord();
			}

			// Status 3 is the friend status also tested in 1280 and 1538, so an existing friend
			// ends the search with a notice.
			if( ascPre.con_1friend == 3 ) {
				makePlaneDialog( "このプレイヤーは\n既に友達です。" , 320 , CAM_SIZE , 40 , 32,32,48 , -2 , 0 , 2307 );
				ascPre.AW_PHASE[ix] = PHP_LOBBY_IDIN;
				break;
			}

			ascPre.mesBuffer = new string[3];
			// con_TFID is non-null only for a typed-ID search, and that chooses the wording. The
			// answers are 1 for block and 2 for request.
			ascPre.mesBuffer[0] = ascPre.con_TFID != null ? "検索されたIDのプレイヤーが\n見つかりました。\n友達申請をしますか？\n\n\n\n" : "指定したプレイヤーが\n見つかりました。\n友達申請をしますか？\n\n\n\n";
			ascPre.mesBuffer[1] = "ブロック";
			ascPre.mesBuffer[2] = "友達申請";
			makePlaneSelect( ascPre.mesBuffer , 320 , CAM_SIZE , 45 , 32,32,40 , 0 , 5378 );
			driveAct( ascPre.dipaAct );

			ascPre.exg.drawZoomImage( ascPre.matbox[3] , -180 , 10 , -4 , 384,666 , 146,146 , 49290 , 146,146 , ascPre.AW_DROID[ascPre.dipaAct][1] , ascPre.AW_DROID[ascPre.dipaAct] , 10 );
			ascPre.exg.drawZoomImage( ascPre.ply.materialBusyo(ascPre.con_1chara) , -180 , 10 , -5 , 25,20 , 150,150 , 49290 , 135,135 , ascPre.AW_DROID[ascPre.dipaAct][1] , ascPre.AW_DROID[ascPre.dipaAct] , 11 );

			ascPre.exg.setupWall( -1 , 1 , 0 );
			ascPre.exg.drawText( "名前：\nID\u3000："	, -90,2,-4 , 49176 , 32,32,40 , 0xffffff , ascPre.AW_DROID[ascPre.dipaAct][1] , ascPre.AW_DROID[ascPre.dipaAct] , 12 );
			ascPre.exg.drawText( ascPre.con_1name + "\n" + ascPre.gsb.makeIDString( ascPre.con_1FID , false) , 7,2,-4 , 49176 , 32,32,40 , 0xffffff , ascPre.AW_DROID[ascPre.dipaAct][1] , ascPre.AW_DROID[ascPre.dipaAct] , 13 );

			ascPre.AW_PHASE[ix] = 2370;
			break;
		case 2370 :	//友達を増やすための新規検索応答
			// Answer 0 rebuilds the search screen at 2304. Block sends sequence 8 and request
			// sends 6 against con_1ID, and both finish at 1312, which returns to the lobby.
			if( ascPre.dipaAct > 0 ) break;
			if( ascPre.dipaRet == 0 ) {	//やめた
				procLobby( ix , pmode , 2304 );
				break;
			}
			if( ascPre.dipaRet == 1 ) {	//ブロック
				ascPre.con_TID = ascPre.con_1ID;
				makeComuSeq( "ブロック中" , 8 , 13312 );
				ascPre.AW_PHASE[ix] = 1312;
				break;
			}
			ascPre.con_TID = ascPre.con_1ID;
			makeComuSeq( "承認中" , 6 , 13312 );
			ascPre.AW_PHASE[ix] = 1312;
			break;
		}
	}
//======================================================
}
