/*
 * Runs the board-battle field as a phase machine. Each call does one step for actor slot ix,
 * picked by pmode and the current phase ph, and writes the next phase into ascPre.AW_PHASE[ix]
 * before returning. The 8704 / FIELD_CONTINUE branch covers loading and the intro, each side's
 * turn (player taps, CPU thinking, or the peer's packets online), item and event effects, the
 * in-game menu, retreat and retry, the result screen and the online rematch and friend flows.
 * DMODE_MAIN rebuilds a mode caption whenever gameType or gameMode changes and blinks its lines,
 * and HELL_HART animates a sprite run and then releases its master by zeroing the master's
 * AW_SLAVE entry. Waiting steps poll shared actor ids such as dipaAct, coseqAct and tutoAct and
 * return until they reach zero, so a dialog or sequence must be started before the phase that
 * waits on it.
 */
using System;
using UnityEngine;

public partial class player : ascPre
{
	/// <summary>
	/// Steps one actor by one phase. pmode selects one of three switch machines and ph is the phase
	/// last stored in AW_PHASE[ix]. goto case chains let several phases run within a single call,
	/// but every path still ends in a return. Phases not listed do nothing. 65535 is the teardown
	/// phase: endField in the field machine, and clearing modeAct in the caption machine.
	/// </summary>
	public void procField( int ix, int pmode, int ph )
	{
		// Scratch locals shared by many phases. None of them keeps its value between calls, so
		// anything a later call needs is stored in ascPre arrays (AW_COUNT0..4, intLocal,
		// recordData, komaVolm) or in player fields (passCase, isEffect, aevFlag, fixCPU) instead.
		int work;
		int count;
		int state;
		GameObject guide;
		GameObject fadeObj;
		Material fadeMat;
		float shift;
		float shift2;
		int n;
		int evNo;
		float slide;
		float limit;
		int side;
		string telop;
		int nextRen;
		float zoom;
		int course;
		int retryItem;
		int canRetry;
		bool isRandom;
		int dispType;
		string courseName;
		string modeText;
		string itemText;
		bool sekisyo;
		int step;
		float posX;
		float posY;
		// Both pmode values run the same field machine. Later checks on pmode == 8704 choose
		// between the fresh-start path (intro models in 264, the sequence wait in 408) and the
		// continue path (fade in, then a dialog wait).
		if ( pmode == 8704 || pmode == FIELD_CONTINUE )
		{
			// While mdAction is nonzero, moveDetail runs with those flags before the phase step on
			// every call after phase 0. Phase 0 clears it, and the setup phases set it to 48 or
			// 58.
			if ( ph > 0 && mdAction > 0 )
			{
				moveDetail( mdAction );
			}
			switch ( ph )
			{
			// Builds the friend menu from needFriend: 1 or 3 offer a request, 2 offers to withdraw
			// a request, 4 offers removal, and every variant has blocking as its second button.
			// needFriend comes from con_vss in 14608 or from getAiteStatus + 1 in 14744. Any other
			// value shows no menu, yet the phase still moves to 14737, which then waits only on
			// whatever dipaAct already holds.
			case 14736:
				ascPre.con_TID = ascPre.aiteID;
				switch ( ascPre.needFriend )
				{
				case 1:
				case 3:
					// mesBuffer[0] is the prompt and the later entries are the buttons. The pick
					// is read from dipaRet once dipaAct is back to 0, as 14737 does: 1 and 2 are
					// the two buttons and 0 means the menu was closed without a pick.
					ascPre.mesBuffer = new string[3];
					ascPre.mesBuffer[0] = "この人に友達申請しますか？";
					ascPre.mesBuffer[1] = "申請する";
					ascPre.mesBuffer[2] = "ブロックする";
					ascPre.gma.makePlaneSelect( ascPre.mesBuffer, 320f, CAM_SIZE, 45f, 32f, 32f, 40f, 0, 1281 );
					break;
				case 2:
					ascPre.mesBuffer = new string[3];
					ascPre.mesBuffer[0] = "この人に友達申請をしています。";
					ascPre.mesBuffer[1] = "申請を取り消す";
					ascPre.mesBuffer[2] = "ブロックする";
					ascPre.gma.makePlaneSelect( ascPre.mesBuffer, 320f, CAM_SIZE, 45f, 32f, 32f, 40f, 0, 1281 );
					break;
				case 4:
					ascPre.mesBuffer = new string[3];
					ascPre.mesBuffer[0] = "この人とは友達です。";
					ascPre.mesBuffer[1] = "削除する";
					ascPre.mesBuffer[2] = "ブロックする";
					ascPre.gma.makePlaneSelect( ascPre.mesBuffer, 320f, CAM_SIZE, 45f, 32f, 32f, 40f, 0, 1281 );
					break;
				}
				driveAct( ascPre.dipaAct );
				ascPre.AW_PHASE[ix] = 14737;
				return;
			// Routes on the friend-menu answer. 0 goes back to the rematch wait at 14624 and
			// clears the cteam actor's AW_COUNT2, which 14624 set to 1 before opening this menu. 2
			// asks for a block confirmation. Any other answer starts the request, withdraw or
			// remove sequence.
			case 14737:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				if ( ascPre.dipaRet == 0 )
				{
					ascPre.AW_COUNT2[ascPre.cteamAct] = 0;
					ascPre.AW_PHASE[ix] = 14624;
					return;
				}
				if ( ascPre.dipaRet == 2 )
				{
					ascPre.mesBuffer = new string[3];
					ascPre.mesBuffer[0] = "ブロックすると再戦はできません。\nブロックしますか？";
					ascPre.mesBuffer[1] = "はい";
					ascPre.mesBuffer[2] = "いいえ";
					ascPre.gma.makePlaneSelect( ascPre.mesBuffer, 320f, CAM_SIZE, 45f, 32f, 32f, 40f, 0, 4355 );
					ascPre.AW_PHASE[ix] = 14746;
					return;
				}
				switch ( ascPre.needFriend )
				{
				case 1:
				case 3:
					// con_volm is set to 1 only before the request sequence (type 9). Withdrawing
					// and removing both use sequence type 7 without it.
					ascPre.con_volm = 1;
					ascPre.gma.makeComuSeq( null, 9, 13312 );
					break;
				case 2:
					ascPre.gma.makeComuSeq( null, 7, 13312 );
					break;
				case 4:
					ascPre.gma.makeComuSeq( null, 7, 13312 );
					break;
				}
				ascPre.AW_PHASE[ix] = 14740;
				return;
			// Once the sequence ends, a negative comuResult[1] shows the error text and waits in
			// 14742. Success, or an error dialog that has closed, continues at 14744.
			case 14740:
				if ( ascPre.coseqAct > 0 )
				{
					return;
				}
				if ( ascPre.cmc.comuResult[1] < 0 )
				{
					ascPre.gma.makePlaneDialog( ascPre.gma.getComuErrorMes(), 320f, CAM_SIZE, 40f, 32f, 32f, 48f, 120, 0, 771 );
					ascPre.AW_PHASE[ix] = 14742;
					return;
				}
				goto case 14744;
			case 14742:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				goto case 14744;
			// Refreshes the friend state for the next menu. cleanAite runs, needFriend is rebuilt
			// as getAiteStatus(aiteID) + 1, the cteam actor is released, and control returns to
			// the rematch wait.
			case 14744:
				ascPre.gma.cleanAite();
				ascPre.needFriend = getAiteStatus( ascPre.aiteID ) + 1;
				ascPre.AW_COUNT2[ascPre.cteamAct] = 0;
				ascPre.AW_PHASE[ix] = 14624;
				return;
			// dipaRet 2 is the second button of the block confirmation and reopens the friend
			// menu. Any other answer runs the block sequence (type 8).
			case 14746:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				if ( ascPre.dipaRet == 2 )
				{
					goto case 14736;
				}
				ascPre.gma.makeComuSeq( "ブロック中", 8, 13312 );
				ascPre.AW_PHASE[ix] = 14747;
				return;
			// Block result. An error goes to the shared error wait at 14742. On success, while the
			// result screen still exists, the rematch is marked unavailable and the codAct actor's
			// counters are reset before the friend state is refreshed.
			case 14747:
				if ( ascPre.coseqAct > 0 )
				{
					return;
				}
				if ( ascPre.cmc.comuResult[1] < 0 )
				{
					ascPre.gma.makePlaneDialog( ascPre.gma.getComuErrorMes(), 320f, CAM_SIZE, 40f, 32f, 32f, 48f, 120, 0, 771 );
					ascPre.AW_PHASE[ix] = 14742;
					return;
				}
				if ( ascPre.resultAct > 0 )
				{
					// cteamSelY -1 is the same marker that 14608 sets when lives are short. In
					// 14624 it turns a later rematch tap into the refusal path instead of a
					// rematch.
					ascPre.cteamSelY = -1;
					if ( ascPre.codAct > 0 )
					{
						ascPre.AW_COUNT1[ascPre.codAct] = 0;
						ascPre.AW_COUNT0[ascPre.codAct] = 1;
					}
				}
				goto case 14744;
			// Second matching round for a suspended offline game, set up in 16416. cteamRes 0 is
			// still pending. intLocal[0] was set to 1 when the round began and must have been
			// raised to 2 or more before any result is acted on. A negative result resumes offline
			// play at 16512, 1 starts the battle at 16432, and any other value rebuilds the match
			// UI and waits again from 16400.
			case 16428:
				if ( ascPre.cteamRes == 0 )
				{
					return;
				}
				if ( ascPre.intLocal[0] < 2 )
				{
					return;
				}
				if ( ascPre.cteamRes < 0 )
				{
					killAct( ascPre.resultAct );
					ascPre.AW_PHASE[ix] = 16512;
					return;
				}
				if ( ascPre.cteamRes == 1 )
				{
					skeyReset();
					goto case 16432;
				}
				killAct( ascPre.resultAct );
				makeComuBattle( 2, 2 );
				ascPre.gma.makeModeDisp( 1 );
				goto case 16400;
			// Starts the online battle from the suspended game. recordData[10] packs the stage in
			// the low 16 bits and the course in the high 16 bits: stage 5 of course 2 gives 5 +
			// 2*65536 = 131077. The board is saved and recordData[5] becomes 2. Then 512 ints from
			// index 2048 are copied to REC_SV_BACK, and 14849 copies them back when play continues
			// afterwards.
			case 16432:
				ascPre.recordData[10] = ascPre.seleStage + ascPre.seleCourse * 65536;
				saveBanmen();
				ascPre.recordData[5] = 2;
				Array.Copy( ascPre.recordData, 2048, ascPre.recordData, REC_SV_BACK, 512 );
				ascPre.gma.getMatchResult();
				ascPre.gma.setBegiRen();
				// intLocal[0] = 1 is the flag that 16433 polls. It waits until the value is zero
				// or below before showing the first-move dialog.
				ascPre.intLocal[0] = 1;
				makeAct( EFFECT_TURN, 0x0305, 0 );
				ascPre.AW_PHASE[ix] = 16433;
				return;
			case 16433:
				if ( ascPre.intLocal[0] > 0 )
				{
					return;
				}
				ascPre.cobaAnser = 16;
				ascPre.gma.makePlaneDialog( "あなたの" + getSenKou( true ) + "で対戦をはじめます。", 320f, CAM_SIZE, 40f, 32f, 32f, 48f, 120, 0, 259 );
				ascPre.AW_PHASE[ix] = 16434;
				return;
			case 16434:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				// Fade type 129 is the fade-out used before every field exit. 16448 waits for
				// checkFade before endField and seniFix.
				setFade( 129, 256, 0, -1 );
				ascPre.AW_PHASE[ix] = 16448;
				return;
			// Picks one intro message to show before the turn, by priority: a tutorial dialog
			// (work 0), then weather event 12 when stgTenki is 2 and getATYU finds a cell, then
			// the first of 14 saved event slots whose checkTuto test passes. count is 60 when
			// gameType has bit 4096 or 8192. That selects tutorial group 13 instead of 12 and also
			// sets the dialog time to count * 5 = 300.
			case 4112:
				work = -1;
				count = 0;
				if ( ( ascPre.gameType & 12288 ) != 0 )
				{
					count = 60;
					if ( ascPre.gma.checkPowerTuto( 0, true ) )
					{
						ascPre.tut.getTutoMes( 9 );
						ascPre.gma.makePlaneDialog( ascPre.mesBuffer[0], 320f, CAM_SIZE, 40f, 32f, 32f, 48f, count * 5, 0, 2819 );
						work = 0;
					}
				}
				else if ( checkSubTuto( 0, true ) )
				{
					ascPre.tut.setTutoMes( null, 0, -1, CAM_SIZE, -1, 0, 275 );
					work = 0;
				}
				if ( work < 0 )
				{
					if ( ( count == 0 && ascPre.tut.checkTuto( 12, 12, true ) ) || ( count != 0 && ascPre.tut.checkTuto( 13, 12, true ) ) )
					{
						if ( ascPre.stgTenki == 2 && getATYU( false ) >= 0 )
						{
							work = 12;
						}
					}
				}
				if ( work < 0 )
				{
					for ( n = 0; n < 14; n++ )
					{
						// Each event slot keeps a one-based event number in its low 16 bits, and 0
						// means empty. The first slot whose test passes wins: slots holding 0, 7
						// and 3, with 7 passing, give work 7.
						if ( ( evNo = ascPre.recordData[REC_SV_EVENT + n] & 0xFFFF ) > 0 )
						{
							if ( ( count == 0 && ascPre.tut.checkTuto( 12, evNo, true ) ) || ( count != 0 && ascPre.tut.checkTuto( 13, evNo, true ) ) )
							{
								work = evNo;
								break;
							}
						}
					}
				}
				// Only when count is 0 and something will be shown does recordData[13] take on the
				// bits of recordData[12].
				if ( work >= 0 && count == 0 )
				{
					ascPre.recordData[13] |= ascPre.recordData[12];
				}
				// The choice is kept in intLocal[0] for 4116. -1 means nothing is left and jumps
				// to 4128, which ends the intro loop. 0 waits for the tutorial in 4113. An event
				// number first waits 60 calls in 4116.
				ascPre.intLocal[0] = work;
				if ( work < 0 )
				{
					goto case 4128;
				}
				if ( work == 0 )
				{
					ascPre.AW_PHASE[ix] = 4113;
					return;
				}
				ascPre.AW_COUNT0[ix] = 60;
				ascPre.AW_PHASE[ix] = 4116;
				return;
			// Both the tutorial actor and any dialog must be gone before 4112 runs again to look
			// for the next message. The intro loop only ends when 4112 finds nothing to show.
			case 4113:
				if ( ascPre.tutoAct > 0 )
				{
					return;
				}
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				goto case 4112;
			// After the pause, opens the explanation for event work - 1, because slots store
			// one-based numbers. The dialog goes to x 1120 (320 + 800) and the skey row is offset
			// by 800, so that 4117 can slide both back.
			case 4116:
				if ( --ascPre.AW_COUNT0[ix] > 0 )
				{
					return;
				}
				work = ascPre.intLocal[0];
				makeEventDataDialog( work - 1, false );
				overObjectPos( ascPre.AW_DROID[ascPre.dipaAct][1], 6, 1120f, CAM_SIZE, 0f );
				ascPre.osc.offsetSkey( ascPre.skeyArea + 1, 6, 800f, -2000f, 0f );
				// COUNT0 300 is an auto-close timer, counted only when gameType has bit 8192.
				// COUNT1 30 is the length of the slide.
				ascPre.AW_COUNT0[ix] = 300;
				ascPre.AW_COUNT1[ix] = 30;
				ascPre.AW_PHASE[ix]++;
				return;
			// Slides the dialog in over 30 calls. The offset comes from calVero(0, 3, remaining)
			// as COUNT1 counts down, and it is applied both to the dialog (base x 320) and to the
			// skey row.
			case 4117:
				if ( ascPre.AW_COUNT1[ix] > 0 )
				{
					slide = ascPre.gsb.calVero( 0f, 3f, --ascPre.AW_COUNT1[ix] );
					overObjectPos( ascPre.AW_DROID[ascPre.dipaAct][1], 4, 320f + slide, 0f, 0f );
					ascPre.osc.offsetSkey( ascPre.skeyArea + 1, 4, slide, 0f, 0f );
				}
				// While the dialog is open it waits for the player. With gameType bit 8192 set, it
				// is killed after 300 calls instead. When it closes, 4112 looks for the next
				// message.
				if ( ascPre.dipaAct > 0 )
				{
					if ( ( ascPre.gameType & 8192 ) != 0 )
					{
						if ( --ascPre.AW_COUNT0[ix] == 0 )
						{
							killAct( ascPre.dipaAct );
						}
					}
					return;
				}
				goto case 4112;
			// Continue entry after 256: waits for loading, applies fixAddBG, then joins the shared
			// setup at 262.
			case 260:
				if ( !checkLoad() )
				{
					return;
				}
				fixAddBG();
				goto case 262;
			// Sets bit 65536 in AW_ASTS, which 20608 clears before switching process. The phase
			// then runs straight on into 264 in the same call.
			case 262:
				ascPre.AW_ASTS[ix] |= 65536;
				moveDetail( 8 );
				ascPre.AW_PHASE[ix] = 264;
				goto case 264;
			// Builds the field once no communication sequence is running. makeField gets 0 for a
			// fresh start and 1 for a continue. A continue draws all pieces, fades in and waits in
			// 268. A fresh start also sets the ortho size to 2048 and loads the cloud and
			// battle-start models used by the intro in 384.
			case 264:
				if ( ascPre.coseqAct > 0 )
				{
					return;
				}
				makeField( ix, ( pmode == 8704 ) ? 0 : 1 );
				setBGMFO( -0.033333335f );
				ascPre.renTime = 0;
				addField( pmode == 8704 );
				drawNumKoma();
				initIList( pmode == 8704 );
				mdAction = 48;
				if ( pmode != 8704 )
				{
					drawAllKoma();
					setFade( 1, 256, 0, -1 );
					ascPre.AW_PHASE[ix] = 268;
					return;
				}
				setOrtho( 2048f );
				btSync();
				// The cloud model fills drobal slot 8. Its "Take 001" clip is stopped until 385
				// plays it, it is scaled 320 on x and z, its guide child is hidden, and its
				// children are moved to layer 10.
				ascPre.exg.makeModel( "cloud/BG_cloud_model", 0f, 0f, 200f, 16384, ascPre.uicame, ascPre.drobal, 8, 1f, Quaternion.Euler( 90f, -180f, 0f ) );
				ascPre.drobal[8].animation.Stop( "Take 001" );
				ascPre.mesvec3.x = 320f;
				ascPre.mesvec3.y = 1f;
				ascPre.mesvec3.z = 320f;
				ascPre.drobal[8].transform.localScale = ascPre.mesvec3;
				guide = ascPre.drobal[8].transform.Find( "camera_area_guide_cloud" ).gameObject;
				guide.SetActive( false );
				ascPre.exg.setLayerChild( ascPre.drobal[8], 10 );
				// mesvec3 is shared scratch and is set back to 1,1,1 before the next makeModel
				// call. 974 and 2714 also set it before theirs.
				ascPre.mesvec3.x = 1f;
				ascPre.mesvec3.y = 1f;
				ascPre.mesvec3.z = 1f;
				// The battle-start effect fills slot 12 with its animation off. 384 turns the
				// animation on once renTime, cleared above, passes 12.
				ascPre.exg.makeModel( "prefab/battle_start_effect_model", 320f, CAM_SIZE, 150f, 0, ascPre.uicame, ascPre.drobal, 12, 0f, Quaternion.Euler( 0f, 180f, 0f ) );
				ascPre.exg.torAnime( ascPre.drobal[12], false );
				drawAllKoma();
				setFade( 1, 256, 0, -1 );
				ascPre.AW_PHASE[ix] = PHP_MFIELD_INSTAGE;
				return;
			// Entered from 5121 or 4176 when cobaResult > 0 outside online modes. Both callers set
			// retryPoint and cobaAnser first. This phase pauses the panel, sets vsMode bit 8192
			// and announces the opponent for 60 calls.
			case 16384:
				ascPre.osc.pauseMegaPanel();
				ascPre.vsMode |= 8192;
				playSE( 7, 1, -1 );
				setBGMFO( -0.06666667f );
				ascPre.gma.makePlaneDialog( "対戦相手が現れました！", 320f, CAM_SIZE, 40f, 32f, 32f, 48f, 60, 0, 259 );
				ascPre.AW_PHASE[ix] = 16385;
				return;
			// After the announcement, an active gate for the selected course has its saved entry
			// zeroed. The opponent is recorded and the game saved. ranSeed is replaced by
			// cobaSeed, and gameType is switched to overType, with the old value kept in backType
			// for 16512 to restore.
			case 16385:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				if ( ascPre.gma.activeSekisyo( ascPre.seleCourse ) )
				{
					// Each course owns a 96-int block from REC_GOPEN, and the course is taken from
					// recordData[10] >> 16. For course 1 the zeroed entry is REC_GOPEN + 98.
					ascPre.recordData[REC_GOPEN + ( ascPre.recordData[10] >> 16 ) * 96 + 2] = 0;
				}
				ascPre.gma.addAite( ascPre.aiteID, ascPre.aiteChara, ascPre.aiteName );
				ascPre.osc.saveRecord();
				playBGM( BGM_TITLE, 0 );
				ascPre.ranSeed = ascPre.cobaSeed;
				ascPre.gameMode = 1;
				ascPre.backType = ascPre.gameType;
				ascPre.gameType = ascPre.overType;
				makeComuBattle( 0, 2 );
				ascPre.gma.makePlaneDialog( "「出陣」をタッチしましょう！", 320f, CAM_SIZE, 40f, 32f, 32f, 48f, 300, 0, 2307 );
				ascPre.AW_PHASE[ix] = 16388;
				return;
			// Waits for the touch prompt to close, then opens the matching wait at 16400.
			case 16388:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				goto case 16400;
			// Away-dialog answer from 16416. 1 clears the taisen bits from all four type fields
			// via offTaisen, shows STR_COMU_AWAY, and then 16421 resumes offline play. Any other
			// answer resumes offline at once through 16512.
			case 16420:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				if ( ascPre.dipaRet == 1 )
				{
					ascPre.gorgType = ascPre.gma.offTaisen( ascPre.gorgType );
					ascPre.overType = ascPre.gma.offTaisen( ascPre.overType );
					ascPre.gameType = ascPre.gma.offTaisen( ascPre.gameType );
					ascPre.backType = ascPre.gma.offTaisen( ascPre.backType );
					ascPre.gma.offTaisenVs();
					ascPre.gma.makePlaneDialog( eda.STR_COMU_AWAY, 320f, CAM_SIZE, 40f, 32f, 32f, 48f, -2, 0, 2307 );
					ascPre.AW_PHASE[ix]++;
					return;
				}
				killAct( ascPre.resultAct );
				ascPre.AW_PHASE[ix] = 16512;
				return;
			case 16421:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				killAct( ascPre.resultAct );
				ascPre.AW_PHASE[ix] = 16512;
				return;
			// An item was touched on the codAct actor during matching. With no codAct the dialog
			// is killed. Otherwise fixGaiItem(true) is polled until it returns 0 or more. Both
			// paths return to 16416.
			case 16424:
				if ( ascPre.codAct == 0 )
				{
					killAct( ascPre.dipaAct );
				}
				else if ( fixGaiItem( true ) < 0 )
				{
					return;
				}
				ascPre.AW_PHASE[ix] = 16416;
				return;
			// Suspends the game: stops the AI, stores getNowMin in recordData[31] and runs
			// sequence 18. 20489 saves the record only when comuResult[1] > 0, then fades out and
			// switches to GAME_ESCAPE with 805306890 pushed.
			case 20488:
				destroyAI();
				ascPre.recordData[31] = ascPre.gsb.getNowMin();
				ascPre.con_tag = 0;
				ascPre.gma.makeComuSeq( null, 18, 12288 );
				ascPre.AW_PHASE[ix] = 20489;
				return;
			case 20489:
				if ( ascPre.coseqAct > 0 )
				{
					return;
				}
				if ( ascPre.cmc.comuResult[1] > 0 )
				{
					ascPre.osc.saveRecord();
					ascPre.scanPause = true;
				}
				setFade( 129, 256, 0, -1 );
				ascPre.gma.mamoCommand( 256 );
				pushProc( 805306890 );
				nextProcess( GAME_ESCAPE );
				return;
			// Online exit wait after sending a retreat or debug result. It returns while
			// comodeChange(true) holds, and also while gameType has 8192 set with 4096 and 256
			// clear and the low 4 bits of ansBack are still zero.
			case 20492:
				if ( comodeChange( true ) )
				{
					return;
				}
				if ( ( ascPre.gameType & 12544 ) == 8192 && ( ascPre.pho.ansBack & 15 ) == 0 )
				{
					return;
				}
				// winMode 256 or more marks our own retreat (20504 sets 256 or 257). Unless both
				// gameType and aiteMode have bit 2, gameType is rewritten. Without bit 2, 8192 and
				// 16384 are cleared and 4096 set. With bit 2, 8192 is cleared and 4096 | 16384
				// set.
				if ( winMode >= 256 )
				{
					if ( ( ascPre.gameType & 2 ) == 0 || ( ascPre.aiteMode & 2 ) == 0 )
					{
						if ( ( ascPre.gameType & 2 ) == 0 )
						{
							ascPre.gameType = ( ascPre.gameType & -24577 | 4096 );
						}
						else
						{
							ascPre.gameType = ( ascPre.gameType & -8193 | 20480 );
						}
						ascPre.gma.mamoCommand( 256 );
					}
				}
				ascPre.AW_PHASE[ix] = PHP_MFIELD_RYOU;
				return;
			// Retreat confirmation. The text warns that a life will be lost unless needHart(999)
			// holds. coudPos is 3 while this dialog is open and goes back to 0 when it closes.
			case 20496:
				coudPos = 3;
				ascPre.osc.pauseMegaPanel();
				ascPre.mesBuffer = new string[4];
				ascPre.mesBuffer[0] = ( !ascPre.gma.needHart( 999 ) ? "退却するとライフを失いますが\nよろしいですか？" : "本当に退却しますか？" );
				ascPre.mesBuffer[1] = "退却する";
				ascPre.mesBuffer[2] = "キャンセル";
				ascPre.gma.makePlaneSelect( ascPre.mesBuffer, 320f, CAM_SIZE, 70f, 32f, 32f, 40f, 0, 4355 );
				driveAct( ascPre.dipaAct );
				menuHart( 1 );
				ascPre.AW_PHASE[ix] = 20497;
				return;
			// When the CPU plays this side (playComu true and wait1P 0), the dialog is killed and
			// dipaRet forced to 0, which acts as a cancel. A cancel returns to the pass handler at
			// 1088 or to the menu at 20480.
			case 20497:
				ascPre.btime++;
				menuHart( 0 );
				if ( playComu( ascPre.plSide ) && wait1P == 0 )
				{
					coudPos = 0;
					killAct( ascPre.dipaAct );
					ascPre.dipaRet = 0;
				}
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				ascPre.osc.bannerOff( 1 );
				ascPre.osc.resumeMegaPanel();
				// Confirmed retreat. With no effect pending (isEffect & 240 zero) it scores at
				// once. Effect codes 0 to 48 (isEffect & 112) first roll the board back in 20500.
				// Code 64 redraws both piece counts. isEffect is then cleared.
				if ( ascPre.dipaRet == 1 )
				{
					if ( ( isEffect & 240 ) == 0 )
					{
						goto case 20504;
					}
					work = ( isEffect & 112 );
					if ( work <= 48 )
					{
						fikeysw |= 512;
						ascPre.AW_PHASE[ix] = 20500;
						return;
					}
					if ( work == 64 )
					{
						dispKoma( 0, ascPre.komaVolm[0] );
						dispKoma( 1, ascPre.komaVolm[1] );
					}
					isEffect = 0;
					goto case 20504;
				}
				if ( passCase )
				{
					goto case 1088;
				}
				goto case 20480;
			// Undoes a half-played effect: endBitan, back data reloaded by initBackData(3), then
			// back, board, scroll and pieces redrawn before the retreat is scored.
			case 20500:
				endBitan();
				initBackData( 3 );
				drawAllBack();
				initBoardCont();
				boardScroll();
				drawAllKoma();
				drawNumKoma();
				goto case 20504;
			// komaVolm[0] = 0 leaves side 1 with no pieces when the result is counted.
			case 20504:
				ascPre.komaVolm[0] = 0;
				if ( ( ascPre.gameType & 12544 ) == 8192 )
				{
					// Online: 450 tells the peer we retreated; winMode 257, like 256 below, marks
					// the retreat.
					winMode = 257;
					sendCVData( 450, 0, 0, 0 );
					ascPre.AW_PHASE[ix] = 20492;
				}
				else
				{
					winMode = 256;
					ascPre.AW_PHASE[ix] = PHP_MFIELD_RYOU;
				}
				return;
			// An offline retry costs two lives (needHart(2)). When they are missing, a buy offer
			// is shown with the price and count of the item index for id 14, and 20520 handles the
			// answer. Otherwise a confirmation is shown, with a life warning unless needHart(999)
			// holds.
			case 20512:
				ascPre.osc.pauseMegaPanel();
				if ( !ascPre.gma.needHart( 2 ) )
				{
					work = ascPre.ply.getItemIndex( 14 );
					ascPre.mesBuffer = new string[4];
					ascPre.mesBuffer[0] = "ライフが足りないので再戦できません。\n再戦するには退却のためのライフと\n再戦用のライフの合計2つ必要です。\n\n購入しますか？\nライフ " + ascPre.bbPrice[work][0] + "円 (" + ascPre.bbVolm[work][0] + "個)";
					ascPre.mesBuffer[1] = "はい";
					ascPre.mesBuffer[2] = "いいえ";
					ascPre.gma.makePlaneSelect( ascPre.mesBuffer, 320f, CAM_SIZE, 70f, 32f, 32f, 40f, 0, 37635 );
					driveAct( ascPre.dipaAct );
					menuHart( 1 );
					ascPre.AW_PHASE[ix] = 20520;
					return;
				}
				ascPre.mesBuffer = new string[4];
				ascPre.mesBuffer[0] = ( !ascPre.gma.needHart( 999 ) ? "再戦するとライフを失います。\nよろしいですか？" : "本当に再戦しますか？" );
				ascPre.mesBuffer[1] = "再戦する";
				ascPre.mesBuffer[2] = "キャンセル";
				ascPre.gma.makePlaneSelect( ascPre.mesBuffer, 320f, CAM_SIZE, 70f, 32f, 32f, 40f, 0, 268439811 );
				driveAct( ascPre.dipaAct );
				menuHart( 1 );
				ascPre.AW_PHASE[ix] = 20513;
				return;
			// Confirm (skey area + 1): stops the AI and applies quickSekisyo to the stored course,
			// unless gameType's low 5 bits are 16 or recordData[10] is negative. Unless
			// needHart(999) holds, it spends a life with a 60-call animation and sequence 13, then
			// moves to 20516. Cancel (area + 2) resumes play at the pass state or the menu.
			case 20513:
				ascPre.btime++;
				menuHart( 0 );
				if ( checkST( ascPre.skeyArea + 1 ) )
				{
					ascPre.osc.bannerOff( 1 );
					playSE( 4, 0, -1 );
					destroyAI();
					if ( ( ascPre.gameType & 31 ) != 16 && ascPre.recordData[10] >= 0 )
					{
						ascPre.gma.quickSekisyo( ascPre.recordData[10] >> 16 );
					}
					if ( ascPre.gma.needHart( 999 ) )
					{
						ascPre.AW_COUNT0[ix] = 1;
					}
					else
					{
						ascPre.AW_COUNT0[ix] = 60;
						lostHart( false );
						menuHart( 1 );
						playSE( 8, 2, -1 );
						ascPre.con_volm = 1;
						ascPre.gma.makeComuSeq( null, 13, 12288 );
					}
					ascPre.AW_PHASE[ix] = 20516;
					return;
				}
				if ( checkST( ascPre.skeyArea + 2 ) )
				{
					playSE( 4, 0, -1 );
					ascPre.osc.resumeMegaPanel();
					ascPre.AW_COUNT1[ascPre.dipaAct] = 1;
					if ( passCase )
					{
						ascPre.AW_PHASE[ix] = PHP_MFIELD_SIDE_A;
						return;
					}
					ascPre.AW_PHASE[ix] = 20480;
					return;
				}
				return;
			// After the countdown (hearts redrawn at 30) and the sequence, the retry is recorded
			// as a -4 result through sensekiTas. recordData[5] keeps only bit 2, the record is
			// saved, and the field fades to 14368 for a restart.
			case 20516:
				if ( ascPre.AW_COUNT0[ix] > 0 )
				{
					if ( --ascPre.AW_COUNT0[ix] == 30 )
					{
						menuHart( 1 );
					}
					return;
				}
				if ( ascPre.coseqAct > 0 )
				{
					return;
				}
				ascPre.osc.resumeMegaPanel();
				ascPre.AW_COUNT1[ascPre.dipaAct] = 1;
				setSkeyField( 0 );
				ascPre.recordData[5] &= 2;
				ascPre.rescShare = 0;
				sensekiTas( -4 );
				ascPre.osc.saveRecord();
				setFade( 129, 256, 0, -1 );
				ascPre.AW_PHASE[ix] = 14368;
				return;
			// Refusal dialogs, here and in 20540. Both wait in 20537, which then returns to the
			// pass handler or the menu like a cancel.
			case 20536:
				coudPos = 4;
				ascPre.gma.makePlaneDialog( "今は選べません。", 320f, CAM_SIZE, 40f, 32f, 32f, 48f, 300, 0, 2819 );
				ascPre.AW_PHASE[ix] = 20537;
				return;
			case 20537:
				ascPre.btime++;
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				if ( passCase )
				{
					goto case 1088;
				}
				goto case 20480;
			case 20540:
				coudPos = 4;
				ascPre.gma.makePlaneDialog( "通信対戦中は、設定を変えられません。", 320f, CAM_SIZE, 40f, 32f, 32f, 48f, 300, 0, 2819 );
				ascPre.AW_PHASE[ix] = 20537;
				return;
			// Draws one star at x 160 + n*160, where n (AW_COUNT3) counts the stars already shown:
			// 0, 1 and 2 give 160, 320 and 480. The outer stars tilt 5 degrees and sit at y 640,
			// the middle one at 635. The sprite starts at alpha 0 for the zoom in 12578.
			case 12577:
				ascPre.exg.drawZoomImage( ascPre.matbox[3], 1500f, ( ( ascPre.AW_COUNT3[ix] != 1 ) ? 640f : 635f ) - 160f + ascPre.reoffy, -30f, 644f, 856f, 112f, 110f, 49290, 468f, 468f, ascPre.AW_DROID[ascPre.resultAct][0], ascPre.drobal, 14 );
				if ( ascPre.AW_COUNT3[ix] != 1 )
				{
					ascPre.drobal[14].transform.rotation = Quaternion.Euler( 0f, 0f, ( ascPre.AW_COUNT3[ix] >= 1 ) ? -5f : 5f );
				}
				setImageColor( ascPre.drobal[14].renderer.material, 8421504, 0, true );
				overObjectPos( ascPre.drobal[14], 12, 160f + ascPre.AW_COUNT3[ix] * 160f, 0f, 0f );
				ascPre.AW_COUNT0[ix] = 20;
				ascPre.AW_PHASE[ix] = 12578;
				return;
			// Runs a 20-call zoom. The size is 78*(1 + 4*zoom), with zoom = 1 - calVeroDev(-0.5,
			// 0.1, elapsed, 20). The outer stars sit at 320 ± (72*zoom + 88). From COUNT0 19 down
			// to 12 the alpha is 255 - (COUNT0 - 12)*25, which gives 80 at 19 and 255 at 12.
			case 12578:
				ascPre.AW_COUNT0[ix]--;
				zoom = 1f - ascPre.gsb.calVeroDev( -0.5f, 0.1f, 20 - ascPre.AW_COUNT0[ix], 20f );
				setSpriteSize( ascPre.drobal[14], 78f * ( 1f + zoom * 4f ), 78f * ( 1f + zoom * 4f ) );
				if ( ascPre.AW_COUNT3[ix] != 1 )
				{
					overObjectPos( ascPre.drobal[14], 12, 320f + ( 72f * zoom + 88f ) * ( ( ascPre.AW_COUNT3[ix] != 0 ) ? 1 : -1 ), 0f, 0f );
				}
				if ( ascPre.AW_COUNT0[ix] >= 12 )
				{
					setImageColor( ascPre.drobal[14].renderer.material, 8421504, 255 - ( ascPre.AW_COUNT0[ix] - 12 ) * 25, true );
				}
				if ( ascPre.AW_COUNT0[ix] == 8 )
				{
					playSE( 6, 0, -1 );
				}
				if ( ascPre.AW_COUNT0[ix] > 0 )
				{
					return;
				}
				// The finished star is drawn into the result panel and the temporary sprite freed.
				// AW_DIST 3 and angle 0 start the panel shake in 12579.
				drawResultStar( ++ascPre.AW_COUNT3[ix], false );
				killDroid( ascPre.drobal, 14, 1 );
				ascPre.AW_DIST[ix] = 3f;
				ascPre.AW_ANGLE[ix] = 0f;
				ascPre.AW_PHASE[ix]++;
				return;
			// Shakes the result panel on calls where dTiming is odd. The y offset is
			// cos(angle)*dist, and the angle grows by pi each time, so the sign flips: +2.4, -1.8,
			// +1.2... dist drops 0.6 before each use and is clamped at 0.
			case 12579:
				if ( ( ascPre.dTiming & 1 ) == 0 )
				{
					return;
				}
				if ( ( ascPre.AW_DIST[ix] -= 0.6f ) <= 0f )
				{
					ascPre.AW_DIST[ix] = 0f;
				}
				overObjectPos( ascPre.AW_DROID[ascPre.resultAct][0], 2, 0f, Mathf.Cos( ascPre.AW_ANGLE[ix] ) * ascPre.AW_DIST[ix], 0f );
				ascPre.AW_ANGLE[ix] += 3.1415927f;
				if ( ascPre.AW_DIST[ix] > 0f )
				{
					return;
				}
				// Stars are shown up to min(rescStar, 3). After the last one, a 6-call pause in
				// 12580 leads to 12592.
				if ( ascPre.AW_COUNT3[ix] < ascPre.rescStar && ascPre.AW_COUNT3[ix] < 3 )
				{
					goto case 12577;
				}
				ascPre.AW_PHASE[ix]++;
				ascPre.AW_COUNT0[ix] = 6;
				return;
			case 12580:
				if ( --ascPre.AW_COUNT0[ix] > 0 )
				{
					return;
				}
				goto case 12592;
			// Loss path. Unless needHart(999) holds, a HELL_HART actor is made with ix. It clears
			// AW_SLAVE of its AW_MASTOR entry when done, and 13057 waits for that.
			case 13056:
				if ( ascPre.gma.needHart( 999 ) )
				{
					ascPre.AW_SLAVE[ix] = 0;
				}
				else
				{
					ascPre.AW_SLAVE[ix] = makeAct( HELL_HART, 6, ix );
				}
				ascPre.AW_PHASE[ix] = 13057;
				return;
			// Records the course result for games with nanComu 0 that are not type 16:
			// recordData[40 + course] = stage + a status in bits 16 and up, and [42 + course] =
			// rescStar. Under BA_FIRE the status is 2228224 (34 << 16).
			case 13057:
				if ( ascPre.AW_SLAVE[ix] > 0 )
				{
					return;
				}
				ascPre.recordData[5] &= 2;
				if ( nanComu() == 0 && ( ascPre.gameType & 31 ) != 16 )
				{
					if ( ( aevFlag & BA_FIRE ) != 0 )
					{
						ascPre.recordData[40 + ascPre.seleCourse] = ascPre.seleStage + 2228224;
						ascPre.recordData[42 + ascPre.seleCourse] = ascPre.rescStar;
					}
					else
					{
						ascPre.gma.quickSekisyo( ascPre.seleCourse );
						// The loss status (2162688, 33 << 16) is written only when bits 16-23 do
						// not already hold 1, the value 12800 writes on a win. So a loss never
						// replaces a win already recorded for that course.
						if ( ( ascPre.recordData[40 + ascPre.seleCourse] & 16711680 ) != 65536 )
						{
							ascPre.recordData[40 + ascPre.seleCourse] = ascPre.seleStage + 2162688;
							ascPre.recordData[42 + ascPre.seleCourse] = ascPre.rescStar;
						}
					}
				}
				ascPre.con_volm = 1;
				ascPre.gma.makeComuSeq( null, 12, 12288 );
				ascPre.AW_PHASE[ix] = 13059;
				return;
			// nanComu 3 or more goes to the online result flow at 14592. Otherwise the offline
			// buttons are shown from 13088.
			case 13059:
				if ( ascPre.coseqAct > 0 )
				{
					return;
				}
				resultHart( 1 );
				ketSave();
				playDelay( 2.5f, BGM_RESULT_L, 0 );
				if ( nanComu() >= 3 )
				{
					goto case 14592;
				}
				goto case 13088;
			// Fresh-start intro, once renTime passes 12. The battle-start effect plays for 90
			// calls, with its animation off at 60 and on again at 55 and sounds at 42 and 25. Then
			// the cloud clip plays.
			case 384:
				if ( ascPre.renTime <= 12 )
				{
					return;
				}
				ascPre.exg.torAnime( ascPre.drobal[12], true );
				playSE( 38, 3, 99 );
				ascPre.AW_COUNT0[ix] = 90;
				ascPre.AW_PHASE[ix] = 385;
				return;
			case 385:
				if ( ascPre.AW_COUNT0[ix] == 60 )
				{
					ascPre.exg.torAnime( ascPre.drobal[12], false );
				}
				else if ( ascPre.AW_COUNT0[ix] == 55 )
				{
					ascPre.exg.torAnime( ascPre.drobal[12], true );
				}
				if ( ascPre.AW_COUNT0[ix] == 42 )
				{
					playSE( 15, 0, -1 );
				}
				else if ( ascPre.AW_COUNT0[ix] == 25 )
				{
					playSE( 15, 0, -1 );
				}
				if ( --ascPre.AW_COUNT0[ix] > 0 )
				{
					return;
				}
				ascPre.drobal[8].animation.Play( "Take 001" );
				// Zoom length by bocat: 0 gives 70 steps, 1 gives 65, 2 gives 58, anything else
				// 50. zdexStep1 counts down and zdexStep2 keeps the total for the curve.
				work = ( ascPre.bocat == 0 ) ? 70 : ( ( ascPre.bocat == 1 ) ? 65 : ( ( ascPre.bocat == 2 ) ? 58 : 50 ) );
				ascPre.zdexStep1 = work;
				ascPre.zdexStep2 = work;
				playBGM( -1, 0 );
				ascPre.AW_PHASE[ix] = 386;
				goto case 386;
			// The ortho size is bOrtho + (2048 - bOrtho)*f, where f comes from calVeroDevSep over
			// zdexStep1 and zdexStep2. With stgBack 1, the sea fade has alpha zdexStep1*255/40
			// over the last 40 steps (20 gives 127) and is hidden at 0.
			case 386:
				setOrtho( bOrtho + ( 2048f - bOrtho ) * ascPre.gsb.calVeroDevSep( -0.5f, 0.1f, --ascPre.zdexStep1, 20f, 0f, ascPre.zdexStep2 ) );
				btSync();
				if ( ascPre.stgBack == 1 && ascPre.zdexStep1 < 40 )
				{
					fadeObj = ascPre.drobal[0].transform.Find( "BG_sea/BG_sea_fade" ).gameObject;
					if ( ascPre.zdexStep1 == 0 )
					{
						fadeObj.SetActive( false );
					}
					else
					{
						fadeMat = fadeObj.renderer.sharedMaterial;
						setImageColor( fadeMat, 8421504, ascPre.zdexStep1 * 255 / 40 );
					}
				}
				// Below 24 steps the top and bottom UI groups slide by shift (a calVeroDev value
				// times WIPE_SIZEX_H) in opposite directions. Below 30 steps drobal[11] follows
				// its own curve. At 0 the intro models are freed and play starts at 400.
				if ( ascPre.zdexStep1 < 24 )
				{
					shift = ascPre.gsb.calVeroDev( -2f, 1f, ascPre.zdexStep1, 24f ) * WIPE_SIZEX_H;
					overObjectPos( paneko[0], 10, 0f, 4f + shift, 0f );
					overObjectPos( paneko[1], 10, 0f, ascPre.baoffy - 18f - shift, 0f );
					overObjectPos( ascPre.drobal[5], 2, 0f, 860f + shift, 0f );
					overObjectPos( ascPre.drobal[6], 2, 0f, 159f + ascPre.baoffy - shift, 0f );
					overObjectPos( ascPre.drobal[55], 2, 0f, DOWNKEEP + shift, 300f );
					overObjectPos( ascPre.drobal[30], 2, 0f, 100f + ascPre.baoffy - shift, 300f );
				}
				if ( ascPre.zdexStep1 < 30 )
				{
					shift2 = ascPre.gsb.calVeroDevSep( 0f, 2f, ascPre.zdexStep1 - 6, 4f, 0.1f, 24f ) * WIPE_SIZEX_H;
					overObjectPos( ascPre.drobal[11], 2, 0f, 912f + shift2, 0f );
				}
				if ( ascPre.zdexStep1 > 0 )
				{
					return;
				}
				killDroid( ascPre.drobal, 12, 2 );
				killDroid( ascPre.drobal, 8, 1 );
				slimTenko();
				goto case 400;
			// Removes a spent item. AW_SDX shrinks the item from scale 1 by 0.05 per call, about
			// 20 calls, and the item is then freed. With more than 5 items (n), the scroll floor
			// is -(n - 5)*ILSTEP_X; for n = 7 that is -2*ILSTEP_X.
			case 7184:
				work = ascPre.plSide - 1;
				if ( ( ascPre.AW_SDX[ix] -= 0.05f ) <= 0f )
				{
					ascPre.AW_SDX[ix] = 0f;
					killDroid( itemLGO[work], ascPre.AW_COUNT1[ix] * 6, 6 );
				}
				else
				{
					ascPre.mesvec3.x = ascPre.mesvec3.y = ascPre.mesvec3.z = ascPre.AW_SDX[ix];
					itemLGO[work][ascPre.AW_COUNT1[ix] * 6].transform.localScale = ascPre.mesvec3;
				}
				if ( ascPre.AW_SDX[ix] > 0f )
				{
					return;
				}
				ascPre.AW_COUNT0[ix] = 30;
				// If the panel is scrolled past the floor, AW_SDY keeps the excess so that 7186
				// can ease the scroll back. Otherwise AW_SDY is 0 and the scroll is left alone.
				limit = ( itemLMAX[work] - 1 > 4 ) ? ( -( itemLMAX[work] - 5 ) * ILSTEP_X ) : 0f;
				ascPre.AW_SDX[ix] = limit;
				if ( ascPre.megaX[1 + work] < limit )
				{
					ascPre.AW_SDY[ix] = ascPre.megaX[1 + work] - limit;
				}
				else
				{
					ascPre.AW_SDY[ix] = 0f;
				}
				ascPre.AW_PHASE[ix] = 7186;
				return;
			// Over 30 calls, the items after the removed one slide left one slot: their offset
			// COUNT0*ILSTEP_X/30 falls to 0. megaX eases from floor + AW_SDY to the floor, and
			// sprite 56 (side 1) or 31 (side 2) follows at megaX + 280.
			case 7186:
				ascPre.AW_COUNT0[ix]--;
				side = ascPre.plSide - 1;
				if ( ascPre.AW_COUNT1[ix] < itemLMAX[side] - 1 )
				{
					for ( work = ascPre.AW_COUNT1[ix] + 1; work < itemLMAX[side]; work++ )
					{
						overObjectPos( itemLGO[side][work * 6], 12, ( work - 1 ) * ILSTEP_X + ascPre.AW_COUNT0[ix] * ILSTEP_X / 30f, 0f, 0f );
					}
				}
				if ( ascPre.AW_SDY[ix] != 0f )
				{
					ascPre.megaX[1 + side] = ascPre.AW_SDX[ix] + ascPre.AW_SDY[ix] * ascPre.AW_COUNT0[ix] / 30f;
					overObjectPos( ascPre.drobal[( ( ascPre.plSide != 1 ) ? 30 : 55 ) + 1], 4, ascPre.megaX[1 + side] + 230f + 50f, 0f, 0f );
				}
				if ( ascPre.AW_COUNT0[ix] > 0 )
				{
					return;
				}
				// The item's record entry is cleared with encoInt(-1) at 192 + id for side 1 or
				// 224 + id for side 2. Then the list arrays and the display are rebuilt before the
				// turn continues at 7296.
				ascPre.recordData[( ( ascPre.plSide != 1 ) ? 224 : 192 ) + itemLID[side][ascPre.AW_COUNT1[ix]]] = encoInt( -1 );
				makeILArray( ascPre.plSide );
				setIList( ascPre.plSide, true );
				ascPre.osc.resumeMegaPanel( ascPre.plSide );
				setSkeyField( 6 );
				goto case 7296;
			// Battle end. AW_PHASE is set before the dialog check, so an open dialog delays the
			// teardown. The teardown clears keys, talk, the AI and mega panels. When gameType has
			// bit 8192 and this side is vsMaster, 768 is sent to the peer.
			case 12544:
				ascPre.retryMode = 0;
				ascPre.AW_PHASE[ix] = PHP_MFIELD_RYOU;
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				if ( ascPre.sv_refresh != 0 )
				{
					ascPre.osc.bannerRef( 0 );
				}
				mdAction &= -2;
				talkTP = -1;
				killDroid( ascPre.drobal, 69, 3 );
				killDroid( ascPre.drobal, 44, 3 );
				setSkeyField( 0 );
				skeyReset();
				talkCPU( ascPre.plSide, -1 );
				destroyAI();
				ascPre.gma.checkGenTad( true );
				if ( ( ascPre.gameType & 8192 ) > 0 && ascPre.vsMaster )
				{
					sendCVData( 768, 0, 0, 0 );
				}
				ascPre.gma.makeModeDisp( 1 );
				ascPre.osc.pauseMegaPanel();
				ascPre.osc.freeMegaPanel( 0 );
				ascPre.AW_PHASE[ix] = 12545;
				return;
			case 12545:
				actionBoard( false );
				if ( checkBAction() )
				{
					return;
				}
				ascPre.osc.pauseMegaPanel( 0 );
				ascPre.AW_COUNT0[ix] = 0;
				ascPre.AW_PHASE[ix]++;
				return;
			// Result entrance counted up in COUNT0. At 30 the battle-end effect loads and the
			// music stops. At 70 gameMode becomes 3 and the result panel is drawn with both stone
			// counts at 0. At 120 the effect is freed and, after 20 calls, the count-up in 12561
			// starts.
			case 12546:
				work = ++ascPre.AW_COUNT0[ix];
				if ( work == 30 )
				{
					ascPre.mesvec3.x = 1f;
					ascPre.mesvec3.y = 1f;
					ascPre.mesvec3.z = 1f;
					ascPre.exg.makeModel( "prefab/battle_end_effect_model", 320f, CAM_SIZE + ascPre.reoffy, 130f, 0, ascPre.uicame, ascPre.drobal, 12, 0f, Quaternion.Euler( 0f, 180f, 0f ) );
					playBGM( -1, 0 );
					playSE( 37, 3, 99 );
				}
				else if ( work == 70 )
				{
					playSE( 14, 0, -1 );
					ascPre.gameMode = 3;
					ascPre.rescBuf = 1;
					drawResultBack( true );
					drawResultStage( ascPre.seleStage + ( ascPre.seleCourse << 16 ) );
					drawResultStar( 0, false );
					makeRescC( false );
					// The VS mark needs an offline game that is not type 16, plus either a stage
					// whose low 16 bits mod 4 equal 3 (3, 7, 11...) or checkVSGenDou.
					drawResultVS( ( ascPre.gameType & 31 ) != 16 && ( ascPre.gameType & 12544 ) == 0 && ( ( ascPre.seleStage & 0xFFFF ) % 4 == 3 || checkVSGenDou( ascPre.gameType ) ) );
					drawResultTeban( ascPre.stSide, 0, false );
					drawResultStone( 0, 0 );
				}
				if ( work < 120 )
				{
					return;
				}
				playBGM( -1, 0 );
				killDroid( ascPre.drobal, 12, 2 );
				ascPre.AW_COUNT0[ix] = 20;
				ascPre.AW_COUNT1[ix] = 0;
				ascPre.AW_PHASE[ix] = 12561;
				return;
			// Draw path. Unlike 13056 it always spawns HELL_HART, and that actor checks
			// needHart(999) itself. The result is then recorded as in 13057: 1179648 (18 << 16)
			// under BA_FIRE, BOV_EVE otherwise, and never over a recorded win.
			case 12608:
				ascPre.AW_SLAVE[ix] = makeAct( HELL_HART, 6, ix );
				ascPre.AW_PHASE[ix] = 12610;
				return;
			case 12610:
				if ( ascPre.AW_SLAVE[ix] > 0 )
				{
					return;
				}
				ascPre.recordData[5] &= 2;
				playDelay( 2.5f, BGM_RESULT_L, 0 );
				work = nanComu();
				if ( work == 0 && ( ascPre.gameType & 31 ) != 16 )
				{
					if ( ( aevFlag & BA_FIRE ) != 0 )
					{
						ascPre.recordData[40 + ascPre.seleCourse] = ascPre.seleStage + 1179648;
						ascPre.recordData[42 + ascPre.seleCourse] = ascPre.rescStar;
					}
					else
					{
						ascPre.gma.quickSekisyo( ascPre.seleCourse );
						if ( ( ascPre.recordData[40 + ascPre.seleCourse] & 16711680 ) != 65536 )
						{
							ascPre.recordData[40 + ascPre.seleCourse] = ascPre.seleStage + BOV_EVE;
							ascPre.recordData[42 + ascPre.seleCourse] = ascPre.rescStar;
						}
					}
				}
				ascPre.osc.saveRecord();
				if ( work >= 3 )
				{
					goto case 14592;
				}
				goto case 13088;
			// Retry from 13104 without a life: offers to buy item 14, with its price and count,
			// and shows the banner.
			case 12640:
				ascPre.mesBuffer = new string[3];
				work = ascPre.ply.getItemIndex( 14 );
				ascPre.mesBuffer[0] = "ライフがないと出陣できません。\n購入しますか？\nライフ " + ascPre.bbPrice[work][0] + "円 (" + ascPre.bbVolm[work][0] + "個)";
				ascPre.mesBuffer[1] = "はい";
				ascPre.mesBuffer[2] = "いいえ";
				ascPre.gma.makePlaneSelect( ascPre.mesBuffer, 320f, CAM_SIZE, 45f, 32f, 32f, 40f, 0, 37635 );
				ascPre.AW_PHASE[ix] = 12641;
				ascPre.osc.bannerOn( 1, 1 );
				return;
			// "No" (dipaRet 2) returns to the loss buttons. Any other answer opens the shop for
			// item 14, and 12642 returns to 13104 once the shop closes.
			case 12641:
				resultHart( 0 );
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				ascPre.osc.bannerOff( 1 );
				if ( ascPre.dipaRet == 2 )
				{
					ascPre.AW_PHASE[ix] = 13104;
					return;
				}
				ascPre.gma.makeBuyDialog( 320f, CAM_SIZE, 70f, 14, -1 );
				ascPre.AW_PHASE[ix]++;
				return;
			case 12642:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				ascPre.AW_PHASE[ix] = 13104;
				return;
			case 12810:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				goto case 12812;
			case 12812:
				drawRescButton( 1, ascPre.rescStar );
				ketSave();
				ascPre.AW_PHASE[ix] = 12848;
				return;
			// Online result. If a gate course is stored and at least one star was won,
			// breakSekisyo may open a dialog, which 14594 waits on. The record is saved on both
			// paths before the rematch flow at 14608.
			case 14592:
				resultHart( 1 );
				if ( ascPre.recordData[10] >= 0 && ascPre.rescStar > 0 )
				{
					course = ascPre.recordData[10] >> 16;
					if ( breakSekisyo( course ) )
					{
						ascPre.osc.saveRecord();
						ascPre.AW_PHASE[ix] = 14594;
						return;
					}
				}
				ascPre.osc.saveRecord();
				goto case 14608;
			case 14594:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				goto case 14608;
			// Reconnect wait. retryAnser is set to 16 and an error dialog opens. 16641 shows a
			// timer of cocoMatch/10000 until retryAnser falls to 0 or below.
			case 16640:
				ascPre.retryAnser = 16;
				ascPre.osc.pauseMegaPanel();
				ascPre.gma.makePlaneDialog( "通信エラーです（再接続中）\n\n", 320f, CAM_SIZE, 40f, 32f, 32f, 40f, 0, 0, 259 );
				driveAct( ascPre.dipaAct );
				ascPre.gma.menuTime( 1, 0f );
				ascPre.AW_PHASE[ix] = 16641;
				return;
			case 16641:
				if ( ascPre.retryAnser > 0 )
				{
					ascPre.gma.menuTime( 0, ++ascPre.cocoMatch / 10000f );
					return;
				}
				ascPre.AW_COUNT1[ascPre.dipaAct] = 1;
				ascPre.AW_PHASE[ix]++;
				return;
			// Resumes at the step where the retry began, chosen by retryPoint. 0, 1 and 256 redo
			// the turn start into PHP_MFIELD_BASE, 16 waits for the key item in 5217, 32 returns
			// to the turn end, and 288 goes to the side switch at 12320.
			case 16642:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				ascPre.timeShock = 0;
				switch ( ascPre.retryPoint )
				{
				case 0:
				case 1:
				case 256:
					passCase = !checkBitan( ascPre.plSide, false );
					drawMoveArea( ascPre.plSide == 1 );
					if ( passCase )
					{
						startPass( ascPre.plSide, 0 );
					}
					else
					{
						megaField( true );
						setSkeyField( 7 );
					}
					ascPre.AW_PHASE[ix] = PHP_MFIELD_BASE;
					break;
				case 16:
					ascPre.AW_PHASE[ix] = 5217;
					break;
				case 32:
					ascPre.AW_PHASE[ix] = PHP_MFIELD_TEND;
					break;
				case 288:
					ascPre.AW_PHASE[ix] = 12320;
					break;
				}
				// 16641 only passes once retryAnser is 0 or below, so a nonzero value here is
				// negative. Both retry fields are then cleared.
				if ( ascPre.retryAnser != 0 )
				{
					ascPre.retryAnser = 0;
					ascPre.retryMode = 0;
				}
				return;
			// Fresh-start entry. catchPause and mdAction are cleared and the field is computed
			// with calField(pmode == 8704). gamePhase is set to 144, field resources are queued
			// through filoSetArray and addRLT, and phase 1 waits for loading.
			case 0:
				ascPre.catchPause = false;
				mdAction = 0;
				initField();
				calField( pmode == 8704 );
				comuStage( pmode );
				ascPre.gamePhase = 144;
				filoSetArray( ascPre.gma.RLT_FIELD );
				addRLT();
				ascPre.AW_PHASE[ix]++;
				return;
			// Builds the field graphics and both portraits, then joins the shared setup at 262.
			case 1:
				if ( !checkLoad() )
				{
					return;
				}
				graphField();
				loadImageBusyo( 0, ascPre.vsChara[0] );
				loadImageBusyo( 1, ascPre.vsChara[1] );
				goto case 262;
			// Another entry. Like 256, but 321 also loads side 2's portrait after fixAddBG.
			case 320:
				initField();
				calField( true );
				comuStage( pmode );
				addRLT();
				ascPre.AW_PHASE[ix] = 321;
				return;
			case 321:
				if ( !checkLoad() )
				{
					return;
				}
				fixAddBG();
				loadImageBusyo( 1, ascPre.vsChara[1] );
				goto case 262;
			// Waits for the communication sequence on a fresh start, or for a dialog on a
			// continue, then runs 409 in the same call.
			case 408:
				if ( pmode == 8704 )
				{
					if ( ascPre.coseqAct > 0 )
					{
						return;
					}
				}
				else if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				ascPre.AW_PHASE[ix] = 409;
				goto case 409;
			// A continue sets AW_ACTNO to 8704, so from then on the field runs as a fresh-start
			// field. BA_BREAK ends the game at once. A saved mid-effect state resumes it. On a
			// fresh start, bit 8192 turns on retry mode. The normal path starts the turn at 1024.
			case 409:
				ascPre.gma.makeModeDisp( 2 );
				onField( pmode == 8704 );
				if ( pmode != 8704 )
				{
					ascPre.AW_ACTNO[ix] = 8704;
					// Effect codes from isEffect & 112: 16 replays powerBitan and waits in
					// PHP_MFIELD_SETTI; 32 restarts BIMOVE_MAIN and 48 restarts EVMOVE_MAIN, both
					// waiting in PHP_MFIELD_IMOVE; any other flagged code goes to the side switch.
					if ( ( aevFlag & BA_BREAK ) != 0 )
					{
						ascPre.AW_PHASE[ix] = PHP_MFIELD_RYOU;
						return;
					}
					if ( ( isEffect & 240 ) != 0 )
					{
						passCase = !checkBitan( ascPre.plSide, false );
						setSkeyField( !passCase ? 6 : 0 );
						if ( ( isEffect & 128 ) != 0 && ascPre.plSide == 1 )
						{
							aevFlag |= BA_KOMA;
						}
						work = isEffect & 112;
						ascPre.fixPoint = tePoint;
						if ( work == 16 )
						{
							powerBitan( true );
							checkEventPoint();
							ascPre.AW_COUNT0[ix] = 12;
							ascPre.AW_PHASE[ix] = PHP_MFIELD_SETTI;
							return;
						}
						if ( work == 32 || work == 48 )
						{
							makeAct( ( work != 32 ) ? EVMOVE_MAIN : BIMOVE_MAIN, 5, 0 );
							ascPre.biPhase = 0;
							ascPre.AW_PHASE[ix] = PHP_MFIELD_IMOVE;
							return;
						}
						ascPre.AW_PHASE[ix] = 12320;
						return;
					}
				}
				else if ( ( ascPre.gameType & 8192 ) != 0 )
				{
					ascPre.gma.setRetryMode();
				}
				setSkeyField( 6 );
				ascPre.AW_PHASE[ix] = 1024;
				return;
			// No legal move. Side 1 waits 18 calls, while side 2 gets a dialog naming vsName[1].
			case 4352:
				if ( ascPre.plSide == 1 )
				{
					ascPre.AW_COUNT0[ix] = 18;
				}
				else
				{
					playSE( 31, 0, -1 );
					ascPre.gma.makePlaneDialog( ascPre.vsName[1] + "は\n打てるところがありません。", 320f, CAM_SIZE, 40f, 32f, 32f, 48f, 300, 0, 2307 );
				}
				bitanStatus = 0;
				ascPre.AW_PHASE[ix] = 4353;
				return;
			case 4353:
				actionBoard( true );
				if ( ascPre.plSide == 1 )
				{
					if ( --ascPre.AW_COUNT0[ix] > 0 )
					{
						return;
					}
				}
				else if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				// passCount is 1 when the previous turn also had no move (12320 sets it when
				// tePoint < 0). Two passes in a row end the game through 12352 after counting the
				// turn. Otherwise 7168 checks the item list.
				if ( passCount > 0 )
				{
					ascPre.bturn++;
					goto case 12352;
				}
				goto case 7168;
			// Item dialog entry. startIDIA is given the touched list side ilTouch and returns
			// fixItem, the action that 5121 dispatches on.
			case 5120:
				closeDet( -1 );
				ascPre.btime++;
				ascPre.fixItem = startIDIA( ilTouch );
				ascPre.AW_PHASE[ix]++;
				return;
			// Item dialog loop. An offline challenger goes to 16384 and a pending retry to
			// PHP_MFIELD_RETRY, both with retryPoint 1. A CPU side moves through 5152. The confirm
			// key dispatches on fixItem: 3 and 4 open the shop (5184, 5200), 5 uses the key item
			// (5216), and 6 shows the online refusal (5232).
			case 5121:
				actionBoard( true );
				eneActive( ascPre.droDia, 9, 1, ascPre.dTiming % 60 < 40 );
				if ( ( ascPre.gameType & 12544 ) == 0 && ascPre.cobaResult > 0 )
				{
					endIDIA( ascPre.plSide );
					ascPre.retryPoint = 1;
					ascPre.cobaAnser = 1;
					ascPre.AW_PHASE[ix] = 16384;
					return;
				}
				if ( ascPre.retryMode > 0 && ascPre.retryAnser != 0 )
				{
					endIDIA( ascPre.plSide );
					ascPre.retryPoint = 1;
					ascPre.AW_PHASE[ix] = PHP_MFIELD_RETRY;
					return;
				}
				if ( playComu( ascPre.plSide ) && wait1P == 0 )
				{
					goto case 5152;
				}
				if ( checkST( ascPre.skeyArea ) )
				{
					playSE( 4, 0, -1 );
					if ( ascPre.fixItem == 3 )
					{
						ascPre.osc.killHamon();
						endIDIA( ascPre.plSide );
						ascPre.AW_PHASE[ix] = 5184;
						return;
					}
					if ( ascPre.fixItem == 4 )
					{
						ascPre.osc.killHamon();
						endIDIA( ascPre.plSide );
						ascPre.AW_PHASE[ix] = 5200;
						return;
					}
					if ( ascPre.fixItem == 5 )
					{
						ascPre.osc.killHamon();
						endIDIA( ascPre.plSide );
						ascPre.AW_PHASE[ix] = 5216;
						return;
					}
					if ( ascPre.fixItem == 6 )
					{
						ascPre.osc.killHamon();
						endIDIA( ascPre.plSide );
						ascPre.AW_PHASE[ix] = 5232;
						return;
					}
				}
				else if ( checkST( ascPre.skeyArea + 1 ) )
				{
					playSE( 3, 0, -1 );
					ascPre.osc.killHamon();
					endIDIA( ilTouch );
					changeILHold( ilTouch, -1 );
					if ( passCase )
					{
						goto case 1120;
					}
					goto case 1088;
				}
				// work counts a valid board tap: a released tap on a cell with checkBoard > 0
				// while megaFocus is 0. Such a tap applies the item there through tukauItem.
				work = 0;
				if ( ascPre.TAP_UP && ascPre.barHold[0] >= 0 && ascPre.megaFocus == 0 )
				{
					tePoint = ascPre.barHold[0];
					if ( tePoint >= 0 && ascPre.checkBoard[tePoint] > 0 )
					{
						work++;
					}
				}
				if ( work > 0 )
				{
					endIDIA( ascPre.plSide );
					changeILHold( ascPre.plSide, -1 );
					tukauItem( ix, true );
				}
				return;
			// A nonzero SEB[17] sends both shop entries to the lock notice at 5192, which returns
			// like a closed shop. Otherwise the shop opens for orgItem.
			case 5184:
				ascPre.btime++;
				if ( ascPre.SEB[17] != 0 )
				{
					goto case 5192;
				}
				ascPre.gma.makeBuyDialog( 320f, CAM_SIZE, 70f, ascPre.orgItem, -1 );
				ascPre.AW_PHASE[ix] = 5185;
				return;
			case 5185:
				ascPre.btime++;
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				drawILSolo( ascPre.plSide, ascPre.orgItem );
				if ( passCase )
				{
					goto case 1120;
				}
				ascPre.AW_PHASE[ix] = PHP_MFIELD_SIDE_A;
				return;
			case 5192:
				ascPre.gma.makePlaneDialog( "チャイルドロックがかかっています。\n保護者の方に設定をはずして\nもらわないと買い物はできません。", 320f, CAM_SIZE, 70f, 32f, 32f, 48f, 0, 0, 2819 );
				ascPre.AW_PHASE[ix] = 5193;
				return;
			case 5193:
				ascPre.btime++;
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				if ( passCase )
				{
					goto case 1120;
				}
				ascPre.AW_PHASE[ix] = PHP_MFIELD_SIDE_A;
				return;
			case 5200:
				ascPre.btime++;
				if ( ascPre.SEB[17] != 0 )
				{
					goto case 5192;
				}
				ascPre.gma.makeBuyDialog( 320f, CAM_SIZE, 70f, ascPre.orgItem, -1 );
				ascPre.AW_PHASE[ix] = 5201;
				return;
			case 5201:
				ascPre.btime++;
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				setIList( ascPre.plSide, false );
				if ( passCase )
				{
					goto case 1120;
				}
				ascPre.AW_PHASE[ix] = PHP_MFIELD_SIDE_A;
				return;
			// Starts USEKEY_MAIN and clears goEvent. 5217 then waits for goEvent to turn nonzero.
			case 5216:
				ascPre.btime++;
				makeAct( USEKEY_MAIN, 5, 0 );
				ascPre.goEvent = 0;
				tukauItem( ix, true );
				ascPre.AW_PHASE[ix] = 5217;
				return;
			// Once goEvent is set, a pending retry wins (retryPoint 16). Online, the peer
			// handshake must also finish before the item list is unlocked and play resumes.
			case 5217:
				if ( ascPre.goEvent == 0 )
				{
					ascPre.btime++;
					return;
				}
				if ( ascPre.retryMode > 0 && ascPre.retryAnser != 0 )
				{
					ascPre.retryPoint = 16;
					ascPre.AW_PHASE[ix] = PHP_MFIELD_RETRY;
					return;
				}
				if ( ( ascPre.gameType & 8192 ) != 0 )
				{
					if ( comodeChange( true ) )
					{
						return;
					}
					if ( ( ascPre.pho.ansBack & 15 ) == 0 )
					{
						return;
					}
				}
				unlockItem( ascPre.plSide );
				if ( passCase )
				{
					goto case 1120;
				}
				ascPre.AW_PHASE[ix] = PHP_MFIELD_SIDE_A;
				return;
			case 5232:
				ascPre.btime++;
				ascPre.gma.makePlaneDialog( "通信対戦中は購入できません。", 320f, CAM_SIZE, 40f, 32f, 32f, 48f, 300, 0, 2307 );
				ascPre.AW_PHASE[ix] = 5233;
				return;
			case 5233:
				ascPre.btime++;
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				ascPre.AW_PHASE[ix] = PHP_MFIELD_ILIST;
				return;
			// Game over by two passes or a wipe-out. Unless bit 8192 is set with 4096 clear, the
			// result is shown at once. Online, side 2 sends 460. In 12353, side 1 waits for the
			// peer's packet and side 2 for ansBack.
			case 12352:
				if ( ( ascPre.gameType & 12288 ) != 8192 )
				{
					ascPre.AW_PHASE[ix] = PHP_MFIELD_RYOU;
					return;
				}
				if ( ascPre.plSide == 1 )
				{
					ascPre.AW_PHASE[ix] = 12353;
					return;
				}
				sendCVData( 460, 0, 0, 0 );
				ascPre.AW_PHASE[ix] = 12353;
				return;
			case 12353:
				if ( ( ascPre.gameType & 12288 ) == 8192 )
				{
					if ( comodeChange( true ) )
					{
						return;
					}
					if ( ascPre.plSide == 1 )
					{
						if ( !rcvCVData() )
						{
							return;
						}
					}
					else if ( ( ascPre.pho.ansBack & 15 ) == 0 )
					{
						return;
					}
				}
				ascPre.AW_PHASE[ix] = PHP_MFIELD_RYOU;
				return;
			// Hides the result panel at y 2000 and shows a one-key view with a pulsing frame. With
			// TESTSW a second key sends the log. 12625 restores the panel on key 0 and returns to
			// the win or loss buttons by rescStar.
			case 12624:
				skeyReset();
				killDroid( ascPre.droNazu, 0, 7 );
				eneOff( ascPre.drobal, 15, 1 );
				if ( ascPre.telopAct > 0 )
				{
					ascPre.AW_COUNT1[ascPre.telopAct] = 1;
				}
				overObjectPos( ascPre.AW_DROID[ascPre.resultAct][0], 2, 0f, 2000f, 0f );
				ascPre.gameMode = 2;
				initSkeyField();
				skeySet( 0, 38 );
				if ( ascPre.TESTSW )
				{
					skeySetM( 1, 6, "ログ送信", 30f, 30f, 16777215, 16777215 );
				}
				ascPre.osc.getSkeyPos( 0 );
				ascPre.exg.makeFreeWindow( 155, ascPre.mesvec3.x, ascPre.mesvec3.y, ascPre.mesvec3.z - 3f, 204f, 52f, 32906, ascPre.uicame, ascPre.drobal, 17 );
				hikacan = 300;
				ascPre.drobal[17].renderer.material.SetColor( "_TintColor", makeColor( 0, 128 ) );
				ascPre.AW_PHASE[ix] = 12625;
				return;
			case 12625:
				if ( checkST( 0 ) )
				{
					playSE( 3, 0, -1 );
					killDroid( ascPre.drobal, 17, 1 );
					skeyReset();
					ascPre.gameMode = 3;
					overObjectPos( ascPre.AW_DROID[ascPre.resultAct][0], 2, 0f, 0f, 0f );
					if ( ascPre.telopAct > 0 )
					{
						ascPre.AW_COUNT1[ascPre.telopAct] = 0;
					}
					drawRescButton( 1, ascPre.rescStar );
					resultHart( 1 );
					eneOn( ascPre.drobal, 15, 1 );
					if ( ascPre.rescStar > 0 )
					{
						ascPre.AW_PHASE[ix] = 12848;
						return;
					}
					ascPre.AW_PHASE[ix] = 13104;
					return;
				}
				if ( checkST( 1 ) )
				{
					playSE( 4, 0, -1 );
					ascPre.gma.sendLog();
				}
				hikacan = ( hikacan + 1 ) % 600;
				// hikacan loops 0 to 599. Tint from 0 to 4 rises to 102, from 5 to 24 falls from
				// 128 to 67, from 25 to 29 rises again from 0 to 102, from 30 to 69 falls from 128
				// to 3, then stays 0. work*65793 copies the level into all three colour bytes.
				// Example: 10 gives (45 - 10)*128/40 = 112.
				work = ( hikacan >= 5 ) ? ( ( hikacan >= 25 ) ? ( ( hikacan >= 30 ) ? ( ( hikacan >= 70 ) ? 0 : ( ( 70 - hikacan ) * 128 / 40 ) ) : ( ( hikacan - 25 ) * 128 / 5 ) ) : ( ( 45 - hikacan ) * 128 / 40 ) ) : ( hikacan * 128 / 5 );
				ascPre.drobal[17].renderer.material.SetColor( "_TintColor", makeColor( work * 65793, 128 ) );
				return;
			// Opens makeTomoSho. 12657 polls moveTomoSho until it returns true, then shows the
			// result buttons again through 12664.
			case 12656:
				ascPre.gma.makeTomoSho( 0 );
				ascPre.AW_PHASE[ix] = 12657;
				return;
			case 12657:
				if ( !ascPre.gma.moveTomoSho() )
				{
					return;
				}
				goto case 12664;
			// Online end notice. The text depends on winMode (256 or more: we retreated), gameType
			// bit 32768 (the opponent retreated) and nanComu 3 (just disconnected), and mesRebat
			// is added when checkSaveGame holds. batRebat stores needHart(1) for 14848.
			case 14784:
				batRebat = ascPre.gma.needHart( 1 );
				ascPre.gma.makePlaneDialog( ( ( winMode < 256 ) ? ( ( ( ascPre.gameType & 32768 ) == 0 ) ? ( ( nanComu() != 3 ) ? "通信が切れています。\n" : "通信が切れました。\n" ) : "対戦相手が退却しました。\n" ) : "退却しました。\n" ) + ( checkSaveGame() ? mesRebat() : "対戦を終了します。" ), 320f, CAM_SIZE, 70f, 32f, 32f, 48f, -2, 0, 2563 );
				ascPre.AW_PHASE[ix] = 14785;
				return;
			case 14785:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				goto case 14848;
			// Leaves the online flow. A stored stage of 1000, or isBreakSekisyo, re-enters
			// matching for the course in recordData[10]'s high bits through GAME_ESCAPE_S with
			// 805314571. Otherwise vsMode is cleared and the game exits with 805306890.
			case 14848:
				ascPre.gma.makeModeDisp( -1 );
				ascPre.vsMaster = true;
				work = ( ascPre.recordData[10] >= 0 ) ? ( ascPre.recordData[10] & 0xFFFF ) : -1;
				if ( work == 1000 || isBreakSekisyo() )
				{
					ascPre.seleCourse = ascPre.recordData[10] >> 16;
					ascPre.gma.calVsMode();
					ascPre.gma.mamoMake();
					ascPre.gma.mamoCommand( 1280 );
					setFade( 129, 256, 0, -1 );
					ascPre.gma.makeComuSeq( null, 1, 4096 );
					pushProc( 805314571 );
					nextProcess( GAME_ESCAPE_S );
					return;
				}
				// A real stored stage (0 to 999) with a life available (batRebat) continues the
				// suspended game in 14849 instead.
				if ( work >= 0 && work < 1000 && batRebat )
				{
					ascPre.AW_PHASE[ix] = 14849;
					return;
				}
				ascPre.vsMode = 0;
				ascPre.gma.mamoCommand( 1024 );
				setFade( 129, 256, 0, -1 );
				pushProc( 805306890 );
				nextProcess( GAME_ESCAPE_S );
				return;
			// Copies the 512 ints saved at 16432 back to index 2048, sets recordData[5] to 1,
			// rebuilds the game with continueData, and restarts through GAME_ESCAPE with
			// 268444165.
			case 14849:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				ascPre.recordData[5] = 1;
				Array.Copy( ascPre.recordData, REC_SV_BACK, ascPre.recordData, 2048, 512 );
				continueData( true );
				ascPre.gma.calVsMode();
				setFade( 129, 256, 0, -1 );
				pushProc( 268444165 );
				nextProcess( GAME_ESCAPE );
				return;
			// Return from the settings process. 20608 left this phase set and cleared AW_ASTS bit
			// 65536, so the bit is restored here and resources are queued again. 20618 rebuilds
			// the field as type 2, resumes any recorded effect, and reopens the menu.
			case 20617:
				ascPre.AW_ASTS[ix] |= 65536;
				filoSetArray( ascPre.gma.RLT_FIELD );
				addRLT();
				ascPre.AW_PHASE[ix]++;
				return;
			case 20618:
				if ( !checkLoad() )
				{
					return;
				}
				graphField();
				loadImageBusyo( 0, ascPre.vsChara[0] );
				loadImageBusyo( 1, ascPre.vsChara[1] );
				if ( !ascPre.nicoSup )
				{
					ascPre.nicoSup = ascPre.gma.checkNama();
				}
				makeField( ix, 2 );
				moveDetail( 8 );
				drawAllKoma();
				addField( false );
				drawNumKoma();
				initIList( false );
				mdAction = 58;
				drawThinkType();
				setFade( 1, 512, 0, -1 );
				if ( ( isEffect & 128 ) != 0 && ascPre.plSide == 1 )
				{
					aevFlag |= BA_KOMA;
				}
				if ( ( isEffect & 240 ) != 0 )
				{
					work = isEffect & 112;
					ascPre.fixPoint = tePoint;
					if ( work == 16 )
					{
						powerBitan( true );
						checkEventPoint();
					}
					else if ( work == 32 || work == 48 )
					{
						makeAct( ( work != 32 ) ? EVMOVE_MAIN : BIMOVE_MAIN, 5, 0 );
						ascPre.biPhase = 0;
					}
				}
				else
				{
					checkBitan( ascPre.plSide, false );
					drawMoveArea( ascPre.plSide == 1 );
				}
				goto case 20480;
			// Continue entry used after a restart, since 14368 sets phase 256. It queues
			// resources, and 260 waits for them.
			case 256:
				initField();
				calField( true );
				comuStage( pmode );
				addRLT();
				ascPre.AW_PHASE[ix] = 260;
				return;
			// Continue path: waits for renTime to pass 12 before play starts.
			case 268:
				if ( ascPre.renTime <= 12 )
				{
					return;
				}
				goto case 400;
			// Start of play. AI levels come from SEB[6] and SEB[7] through calSatoAI(value - 1),
			// with SEB[18] and SEB[19] as nouhou. Side 1 falls back to level 1 when SEB[6] is 0,
			// while side 2 keeps its earlier noulev. TESTSW logs course, stage, AI type and first
			// side.
			case 400:
				selectBGM();
				ascPre.gameMode = 2;
				noulev[0] = 1;
				if ( ascPre.SEB[6] > 0 )
				{
					noulev[0] = ascPre.gma.calSatoAI( ascPre.SEB[6] - 1 );
					nouhou[0] = ascPre.SEB[18];
				}
				if ( ascPre.SEB[7] > 0 )
				{
					noulev[1] = ascPre.gma.calSatoAI( ascPre.SEB[7] - 1 );
					nouhou[1] = ascPre.SEB[19];
				}
				drawThinkType();
				createAI();
				if ( ascPre.TESTSW )
				{
					ascPre.blog[0] = "「" + eda.STB_COURSE_NAME[ascPre.seleCourse] + "」戦場" + ( ascPre.seleStage + 1 ) + "\u3000思考:" + ascPre.gma.calAIType( noulev[1] ) + "\u3000呆け:" + nouhou[1] + "\u3000先手(黒)は" + ascPre.stSide + "P";
					ascPre.blogCount++;
				}
				ascPre.AW_PHASE[ix] = 408;
				return;
			// Turn start. Level 51 skips setAI, and in 4176 the same level forces an immediate
			// decision instead of polling goThinkN.
			case 1024:
				if ( noulev[ascPre.plSide - 1] != 51 )
				{
					setAI( ascPre.plSide, noulev[ascPre.plSide - 1], nouhou[ascPre.plSide - 1] );
				}
				if ( ascPre.TESTSW )
				{
					ascPre.blogTemp = string.Empty;
				}
				goto case 1088;
			// checkBitan decides whether the side has a legal move. With none, passCase is set and
			// the pass UI starts. Otherwise the move field and key set 7 are shown. The item list
			// is refreshed only on a real turn start (ph 1024).
			case 1088:
				passCase = !checkBitan( ascPre.plSide, false );
				drawMoveArea( ascPre.plSide == 1 );
				if ( passCase )
				{
					startPass( ascPre.plSide, 0 );
				}
				else
				{
					megaField( true );
					setSkeyField( 7 );
				}
				if ( ph == 1024 )
				{
					setIList( ascPre.plSide, false );
				}
				goto case 4096;
			// Reopens the pass UI with mode 1 after an item, shop or key step ends during a pass.
			case 1120:
				checkBitan( ascPre.plSide, false );
				drawMoveArea( ascPre.plSide == 1 );
				startPass( ascPre.plSide, 1 );
				goto case 4096;
			// Per-turn reset. wait2P delays CPU action by 120 calls (18 when passing). overCPU
			// allows 2400 calls of goThinkN before a forced decision, and fixCPU 0 means no
			// decision yet. Only ph 1024 sets isTend and resets the clock. With stgTenki 2,
			// getATYU(true) runs every turn.
			case 4096:
				wait2P = ( !passCase ) ? 120 : 18;
				overCPU = 2400;
				fixCPU = 0;
				talkCPU( ascPre.plSide, 0 );
				if ( ph == 1024 )
				{
					isTend = true;
					resetCTime( true );
				}
				waitItem = 0;
				evTo2P = 0;
				mdAction |= 1;
				if ( ascPre.stgTenki == 2 )
				{
					getATYU( true );
				}
				goto case 4112;
			// End of the intro messages. The timer shock is cleared and the board saved, side 1
			// starts startDet when it has a move, and the turn loop begins.
			case 4128:
				ascPre.timeShock = 0;
				saveBanmen();
				if ( ascPre.plSide == 1 && !passCase )
				{
					startDet();
				}
				ascPre.AW_PHASE[ix] = PHP_MFIELD_BASE;
				return;
			case 4144:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				ascPre.catchPause = false;
				saveBanmen();
				ascPre.AW_PHASE[ix] = PHP_MFIELD_BASE;
				return;
			// A dialog is open during the turn. A CPU side kills it and moves at once; otherwise
			// the turn loop waits for it to close.
			case 4160:
				ascPre.btime++;
				if ( playComu( ascPre.plSide ) && wait1P == 0 )
				{
					killAct( ascPre.dipaAct );
					tePoint = goThink( ix, false );
					utute( ix, true );
					return;
				}
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				ascPre.AW_PHASE[ix] = PHP_MFIELD_BASE;
				return;
			// Main turn loop, run on every call while a side decides. After the tutorial, retry,
			// eco-mode and challenger checks it splits three ways: online side 2 replays the peer,
			// side 1 with SEB[6] 0 reads taps, and every other case runs the CPU. Steps that do
			// not return fall through to the menu key check at 4208.
			case 4176:
				if ( ascPre.tutoAct > 0 )
				{
					ascPre.btime++;
					return;
				}
				if ( ascPre.retryMode > 0 && ascPre.retryAnser != 0 )
				{
					eraseEv2P();
					ascPre.retryPoint = ( ascPre.plSide != 1 ) ? 256 : 0;
					ascPre.AW_PHASE[ix] = PHP_MFIELD_RETRY;
					return;
				}
				// On the first call after gameType gains bit 4096, eco mode starts. With bit 2 a
				// dialog says the CPU takes over and the loop waits in PHP_MFIELD_BASE_ECO.
				// Without bit 2, bit 16384 is set and play goes on.
				if ( !ecoMode && ( ascPre.gameType & 4096 ) != 0 )
				{
					eraseEv2P();
					ecoMode = true;
					drawThinkType();
					if ( ( ascPre.gameType & 2 ) != 0 )
					{
						ascPre.gma.makePlaneDialog( "通信が切れてしまいました。\n代わりにコンピューターがお相手します。", 320f, CAM_SIZE, 40f, 32f, 32f, 48f, 180, 0, 771 );
						ascPre.AW_PHASE[ix] = PHP_MFIELD_BASE_ECO;
						return;
					}
					ascPre.gameType |= 16384;
				}
				actionBoard( true );
				if ( ( ascPre.gameType & 12544 ) == 0 && ascPre.cobaResult > 0 )
				{
					eraseEv2P();
					ascPre.retryPoint = ( ascPre.plSide != 1 ) ? 256 : 0;
					ascPre.cobaAnser = 1;
					ascPre.AW_PHASE[ix] = 16384;
					return;
				}
				if ( wait2P > 0 )
				{
					wait2P--;
				}
				// Online side 2 replays the peer's item use in stages through waitItem. -1 scrolls
				// to the item and begins it. A positive value steps beginItem until it returns
				// false, then applies it. With idxItem negative it waits for goEvent from the key
				// actor. With nothing staged, one packet is read.
				if ( ascPre.plSide == 2 && ( ascPre.gameType & 12288 ) == 8192 )
				{
					syncIList( 1, false );
					syncIList( 2, false );
					if ( comodeChange( true ) )
					{
						return;
					}
					if ( waitItem != 0 )
					{
						if ( waitItem < 0 )
						{
							if ( !scrollItem( ascPre.plSide, idxItem ) )
							{
								return;
							}
							beginItem( ascPre.plSide, idxItem, 0 );
							waitItem = 1;
						}
						else if ( idxItem < 0 )
						{
							if ( ascPre.goEvent == 0 )
							{
								return;
							}
							tukauItem( ix, false );
							unlockItem( ascPre.plSide );
							waitItem = 0;
						}
						else
						{
							if ( beginItem( ascPre.plSide, idxItem, waitItem++ ) )
							{
								return;
							}
							tukauItem( ix, false );
						}
						return;
					}
					if ( !rcvCVData() )
					{
						checkEv2P();
						return;
					}
					eraseEv2P();
					// holdAns[0] is the command. 256 is a move at holdAns[1], mirrored by
					// vsRevPos. 448 and 449 are the peer's debug win and loss from 20484, mirrored
					// so that a peer win leaves side 1 with 0 pieces. Values above 449, which
					// 20504 sends on a retreat, mean the peer left.
					count = ascPre.holdAns[0];
					tePoint = vsRevPos( ascPre.holdAns[1] );
					ascPre.orgItem = ascPre.holdAns[2];
					if ( count == 256 )
					{
						utute( ix, false );
						return;
					}
					if ( count >= 448 )
					{
						if ( count == 448 )
						{
							ascPre.komaVolm[0] = 0;
							ascPre.komaVolm[1] = 64;
						}
						else if ( count == 449 )
						{
							ascPre.komaVolm[0] = 64;
							ascPre.komaVolm[1] = 0;
						}
						else
						{
							// With bit 2 the retreat is announced, bit 32768 is set, and, if
							// aiteMode lacks bit 2, play goes offline. Without bit 2, gameType
							// becomes 4096 | 16384 and nothing else changes, so on the next call
							// the eco-mode check above takes over this side.
							if ( ( ascPre.gameType & 2 ) != 0 )
							{
								ascPre.gameType |= 32768;
								ascPre.komaVolm[1] = 0;
								ascPre.gma.makePlaneDialog( ascPre.vsName[1] + "は\n恐れをなして退却しました。", 320f, CAM_SIZE, 40f, 32f, 32f, 48f, 120, 0, 259 );
								if ( ( ascPre.aiteMode & 2 ) == 0 )
								{
									ascPre.gameType = ( ascPre.gameType & -8193 | 4096 );
									ascPre.gma.mamoCommand( 256 );
								}
								ascPre.AW_PHASE[ix] = PHP_MFIELD_RYOU;
								return;
							}
							ascPre.gameType = ( ascPre.gameType & -8193 | 20480 );
							ascPre.gma.mamoCommand( 256 );
							return;
						}
						ascPre.AW_PHASE[ix] = PHP_MFIELD_RYOU;
						return;
					}
					ascPre.useItem = ascPre.orgItem & 15;
					idxItem = getIdxIList( ascPre.plSide, ascPre.orgItem );
					if ( ascPre.useItem == 15 )
					{
						waitItem = 1;
						ascPre.goEvent = 0;
						makeAct( USEKEY_MAIN, 5, 0 );
					}
					else
					{
						waitItem = -1;
					}
					return;
				}
				// Side 1 with SEB[6] 0. With passCase set and no passItem, the pass dialog is up.
				// While it is open the CPU may answer it, and the rematch key is re-enabled once
				// two lives are available. After it closes, 1 passes, 2 reopens the pass UI, 3
				// retreats, and higher answers retry.
				if ( ascPre.plSide == 1 && ascPre.SEB[6] == 0 )
				{
					if ( passCase && !passItem )
					{
						if ( ascPre.dipaAct > 0 )
						{
							if ( playComu( ascPre.plSide ) && wait1P == 0 )
							{
								coudPos = 0;
								killAct( ascPre.dipaAct );
								utute( ix, true );
								return;
							}
							if ( menuHart( 0 ) && passSaisen > 0 && ( ascPre.softData[passSaisen] & 4096 ) != 0 && ascPre.gma.needHart( 2 ) )
							{
								ascPre.softData[passSaisen] &= -4097;
								ascPre.osc.skeySetDraw( passSaisen, 1 );
							}
							return;
						}
						coudPos = 0;
						// When passMenu is 0 the dialog has one button fewer, so answers above 1
						// are moved up by one: dipaRet 2 becomes 3, which means retreat.
						if ( passMenu == 0 && ascPre.dipaRet > 1 )
						{
							ascPre.dipaRet++;
						}
						if ( ascPre.dipaRet == 1 )
						{
							killAct( ascPre.dipaAct );
							utute( ix, true );
							return;
						}
						if ( ascPre.dipaRet == 2 )
						{
							startPass( ascPre.plSide, 1 );
							return;
						}
						if ( ascPre.dipaRet == 3 )
						{
							goto case 20496;
						}
						goto case 20512;
					}
					// Pass UI without the dialog: key 3 reopens it, and the highlight pulses with
					// the same 600-call pattern as 12625.
					if ( passCase )
					{
						eneActive( ascPre.droDia, ascPre.droDiaIX - 1, 1, ascPre.dTiming % 60 < 40 );
						if ( checkST( 3 ) )
						{
							playSE( 3, 0, -1 );
							startPass( ascPre.plSide, 0 );
							return;
						}
						hikacan = ( hikacan + 1 ) % 600;
						work = ( hikacan >= 5 ) ? ( ( hikacan >= 25 ) ? ( ( hikacan >= 30 ) ? ( ( hikacan >= 70 ) ? 0 : ( ( 70 - hikacan ) * 128 / 40 ) ) : ( ( hikacan - 25 ) * 128 / 5 ) ) : ( ( 45 - hikacan ) * 128 / 40 ) ) : ( hikacan * 128 / 5 );
						ascPre.drobal[17].renderer.material.SetColor( "_TintColor", makeColor( work * 65793, 128 ) );
					}
					// syncIList(1, true) returns the touched item id, or a negative value. A touch
					// counts when biRock[0] is set, or when checkNinRock(1) > 0 and the touch x
					// lies 65 to 155 right of megaAreaX[1]. The item UI then opens with ilTouch 1.
					if ( ( count = syncIList( 1, true ) ) >= 0 )
					{
						if ( ascPre.biRock[0] != 0 || ( checkNinRock( 1 ) > 0 && ascPre.tuX >= ascPre.megaAreaX[1] + 65f && ascPre.tuX < ascPre.megaAreaX[1] + 155f ) )
						{
							playSE( 4, 0, -1 );
							if ( passCase )
							{
								startPass( ascPre.plSide, 2 );
							}
							hanasuIL( ascPre.plSide );
							ascPre.orgItem = count;
							ascPre.useItem = ( count & 15 );
							ilTouch = 1;
							ascPre.osc.killHamon();
							ascPre.AW_PHASE[ix] = PHP_MFIELD_ILIST;
							return;
						}
					}
					syncIList( 2, false );
					// A released tap on a legal cell makes the move. With SEB[5] > 0, a tap on any
					// cell with BA_KOMA set also does.
					if ( !passCase && ascPre.TAP_UP && ascPre.barHold[0] >= 0 && ascPre.megaFocus == 0 )
					{
						tePoint = ascPre.barHold[0];
						if ( tePoint >= 0 )
						{
							count = ascPre.backBoard[tePoint];
							if ( ascPre.checkBoard[tePoint] > 0 || ( ( count & BA_KOMA ) != 0 && ascPre.SEB[5] > 0 ) )
							{
								utute( ix, true );
								return;
							}
							// Event cells hold their slot in bits 16-20 at or above BOV_EVE and
							// must have either no overlay in bits 8-11 or the BOV_ATYU overlay.
							// Slot (value - BOV_EVE)/65536 below 14 maps through
							// recordData[REC_SV_EVENT + slot]. Slot 14 or more shows event 10.
							if ( ( count & 2031616 ) >= BOV_EVE )
							{
								if ( ( count & 3840 ) == 0 || ( count & 3840 ) == BOV_ATYU )
								{
									count = ( ( ascPre.backBoard[tePoint] & 2031616 ) - BOV_EVE ) / 65536;
									if ( count < 14 )
									{
										count = ( ascPre.recordData[REC_SV_EVENT + count] & 0xFFFF ) - 1;
									}
									else
									{
										count = 10;
									}
									playSE( 4, 0, -1 );
									makeEventDataDialog( count, true );
									ascPre.AW_PHASE[ix] = PHP_MFIELD_BASE_SETU;
									return;
								}
							}
						}
					}
					if ( ( ascPre.gameType & 8192 ) > 0 && comodeChange( false ) )
					{
						return;
					}
					// A CPU playing for side 1 passes when passCase is set, and otherwise plays
					// the goThink point.
					if ( playComu( ascPre.plSide ) && wait1P == 0 )
					{
						if ( passCase )
						{
							utute( ix, true );
							return;
						}
						tePoint = goThink( ix, false );
						utute( ix, true );
						return;
					}
				}
				else
				{
					// CPU turn. fixCPU stores the decision: 1 is a move or pass, 2 is an item to
					// scroll to and begin, 3 is an item being stepped. Each is carried out only
					// after wait2P reaches 0, so the CPU never acts sooner than the delay set in
					// 4096.
					syncIList( 1, false );
					syncIList( 2, false );
					if ( fixCPU == 0 )
					{
						checkEv2P();
					}
					else
					{
						eraseEv2P();
					}
					if ( fixCPU > 0 )
					{
						if ( wait2P <= 0 )
						{
							if ( fixCPU == 1 )
							{
								utute( ix, false );
							}
							else if ( fixCPU == 2 )
							{
								if ( !scrollItem( ascPre.plSide, idxItem ) )
								{
									return;
								}
								beginItem( ascPre.plSide, idxItem, 0 );
								fixCPU = 3;
								waitItem = 1;
							}
							else
							{
								if ( beginItem( ascPre.plSide, idxItem, waitItem++ ) )
								{
									return;
								}
								tukauItem( ix, false );
							}
						}
						return;
					}
					// Once overCPU runs out, or at level 51, the decision is made now: pass, an
					// item chosen by thinkItem, or a goThink point. flgCalcGeo is set for a move.
					if ( --overCPU < 0 || noulev[ascPre.plSide - 1] == 51 )
					{
						if ( passCase )
						{
							fixCPU = 1;
						}
						else if ( thinkItem() )
						{
							fixCPU = 2;
							idxItem = getIdxIList( ascPre.plSide, ascPre.orgItem );
						}
						else
						{
							tePoint = goThink( ix, true );
							fixCPU = 1;
							flgCalcGeo = true;
						}
						eraseEv2P();
					}
					else
					{
						// goThinkN is polled. -2 or below means no answer yet. -1 falls back to
						// goThink, or to a pass. A point with ai.isUseItem() at 0 or above becomes
						// an item use at that point.
						tePoint = goThinkN( ascPre.plSide );
						if ( tePoint > -2 )
						{
							eraseEv2P();
							if ( tePoint == -1 )
							{
								fixCPU = 1;
								if ( !passCase )
								{
									tePoint = goThink( ix, true );
									flgCalcGeo = true;
								}
							}
							else if ( ai.isUseItem() >= 0 )
							{
								ascPre.useItem = ascPre.orgItem = ai.isUseItem();
								ascPre.fixPoint = tePoint;
								fixCPU = 2;
								idxItem = getIdxIList( ascPre.plSide, ascPre.orgItem );
							}
							else
							{
								fixCPU = 1;
							}
						}
					}
				}
				goto case 4208;
			// Menu key 0 from any turn step closes the detail view and opens the menu at 20480.
			case 4208:
				if ( checkST( 0 ) )
				{
					playSE( 4, 0, -1 );
					closeDet( -1 );
					setSkeyField( 256 );
					ascPre.AW_PHASE[ix] = 20480;
				}
				return;
			case 5152:
				endIDIA( ascPre.plSide );
				if ( passCase )
				{
					utute( ix, true );
					return;
				}
				tePoint = goThink( ix, false );
				utute( ix, true );
				return;
			// Waits for the move actor while biPhase stays 0 or above. -100 means a power effect
			// follows: effect code 16 is set while bit 128 and the low bits are kept (mask 143),
			// powerBitan runs, and the phase waits in PHP_MFIELD_SETTI. Any other negative
			// continues at 7168.
			case 5376:
				if ( checkST( 0 ) )
				{
					playSE( 4, 0, -1 );
					setSkeyField( 256 );
					ascPre.AW_PHASE[ix] = 20480;
					return;
				}
				actionBoard( true );
				if ( ascPre.biPhase >= 0 )
				{
					return;
				}
				if ( ascPre.biPhase == -100 )
				{
					isEffect = ( isEffect & 143 ) + 16;
					powerBitan( ascPre.useItem != 1 );
					ascPre.AW_COUNT0[ix] = 12;
					ascPre.AW_PHASE[ix] = PHP_MFIELD_SETTI;
					return;
				}
				goto case 7168;
			// Waits until bitanStatus is 0 and COUNT0 has run out, then reads serEvent. Negative
			// means no event. Any value 0 or above also waits for goEvent.
			case 6144:
				checkEventPoint();
				ascPre.AW_PHASE[ix] = 6148;
				goto case 6148;
			case 6148:
				if ( checkST( 0 ) )
				{
					playSE( 4, 0, -1 );
					setSkeyField( 256 );
					ascPre.AW_PHASE[ix] = 20480;
					return;
				}
				if ( ascPre.AW_COUNT0[ix] > 0 )
				{
					ascPre.AW_COUNT0[ix]--;
				}
				actionBoard( true );
				if ( bitanStatus > 0 )
				{
					syncIList( 1, false );
					syncIList( 2, false );
					return;
				}
				if ( ascPre.AW_COUNT0[ix] > 0 )
				{
					return;
				}
				// serEvent 15 is the key pickup, handled in 6160 after an optional tutorial. Other
				// values start an event move with effect code 48.
				if ( ascPre.serEvent >= 0 && ascPre.goEvent == 0 )
				{
					return;
				}
				if ( ascPre.serEvent == 15 )
				{
					if ( ascPre.TESTSW )
					{
						ascPre.blogTemp += " 鍵をゲット！";
					}
					if ( ( ascPre.gameType & 8192 ) == 0 )
					{
						if ( ascPre.plSide == 1 && checkSubTuto( 1, true ) )
						{
							ascPre.tut.setTutoMes( null, 1, -1, CAM_SIZE, -1, 0, 275 );
						}
						else if ( ascPre.plSide == 2 && checkSubTuto( 2, true ) )
						{
							ascPre.tut.setTutoMes( null, 2, -1, CAM_SIZE, -1, 0, 275 );
						}
					}
					ascPre.AW_PHASE[ix] = 6160;
					return;
				}
				if ( ascPre.serEvent >= 0 )
				{
					isEffect = ( isEffect & 143 ) + 48;
					if ( ascPre.TESTSW )
					{
						ascPre.blogTemp = ascPre.blogTemp + " イベント" + eda.STB_EVENT[( ascPre.efeEvent - 1 ) * 2].Substring( 0, 2 ) + "が発動！";
					}
					aiEvent = -1;
					// getEventTarget picks a target only when a CPU decides for this side. That
					// excludes online side 2, side 1 with SEB[6] 0, side 2 with gameType bit 4096,
					// and level 51. Otherwise aiEvent stays -1.
					if ( ( ascPre.plSide != 2 || ( ascPre.gameType & 12288 ) != 8192 ) && ( ascPre.plSide != 1 || ascPre.SEB[6] != 0 ) && !( ( ascPre.plSide == 2 && ( ascPre.gameType & 4096 ) != 0 ) || noulev[ascPre.plSide - 1] == 51 ) )
					{
						aiEvent = getEventTarget();
					}
					ascPre.fixPoint = tePoint;
					makeAct( EVMOVE_MAIN, 5, 0 );
					ascPre.biPhase = 0;
					ascPre.AW_PHASE[ix] = PHP_MFIELD_IMOVE;
					flgCalcEve = true;
					return;
				}
				goto case 7168;
			// Key pickup: clears the event bits 16-20 of the cell (mask -2031617), unlocks the
			// item list, redraws the back layer, then waits 60 calls in 6176 and for any tutorial
			// in 6192.
			case 6160:
				if ( ascPre.tutoAct > 0 )
				{
					ascPre.btime++;
					return;
				}
				ascPre.AW_COUNT0[ix] = 60;
				ascPre.backBoard[tePoint] &= -2031617;
				unlockItem( ascPre.plSide );
				drawAllBack( 2, -1 );
				flgCalcEve = true;
				ascPre.AW_PHASE[ix] = 6176;
				return;
			case 6176:
				ascPre.btime++;
				if ( --ascPre.AW_COUNT0[ix] > 0 )
				{
					return;
				}
				ascPre.AW_PHASE[ix] = 6192;
				return;
			case 6192:
				if ( ascPre.tutoAct > 0 )
				{
					ascPre.btime++;
					return;
				}
				goto case 7168;
			// checkEmptyIList gives the index of a spent item, or a negative value. A spent item
			// is removed in 7184 before the turn ends.
			case 7168:
				work = checkEmptyIList( ascPre.plSide );
				if ( work < 0 )
				{
					goto case 7296;
				}
				ascPre.AW_COUNT1[ix] = work;
				ascPre.AW_SDX[ix] = 1f;
				ascPre.osc.pauseMegaPanel( ascPre.plSide );
				setSkeyField( 0 );
				ascPre.AW_PHASE[ix] = 7184;
				return;
			// Timed weather event. It fires only on a real turn start (isTend), with stgTenki 2,
			// from stgDelay onward on every second turn: with a delay of 3, turns 3, 5, 7 and so
			// on. The chosen cell's x and y are fixPoint % 12 and fixPoint / 12.
			case 7296:
				if ( isTend && ascPre.stgTenki == 2 && ascPre.bturn >= ascPre.stgDelay && ( ( ascPre.bturn - ascPre.stgDelay ) & 1 ) == 0 )
				{
					ascPre.fixPoint = getATYU( true );
					if ( ascPre.fixPoint >= 0 )
					{
						isEffect = ( isEffect & 143 ) + 48;
						ascPre.efeEvent = 12;
						if ( ascPre.TESTSW )
						{
							ascPre.blogTemp = ascPre.blogTemp + " 位置:" + ascPre.fixPoint + "\u3000(X:" + ( ascPre.fixPoint % 12 ) + "\u3000Y:" + ( ascPre.fixPoint / 12 ) + ")に時限雪山。";
						}
						makeAct( EVMOVE_MAIN, 5, 0 );
						ascPre.biPhase = 0;
						isTend = false;
						ascPre.AW_PHASE[ix] = PHP_MFIELD_IMOVE;
						flgCalcEve = true;
						return;
					}
				}
				isTend = false;
				// aevFlag bit 1024 spares the board for one turn and is cleared. Otherwise bit 28
				// is cleared on all 144 cells (12 x 12).
				if ( ( aevFlag & 1024 ) != 0 )
				{
					aevFlag &= -1025;
				}
				else
				{
					for ( work = 0; work < 144; work++ )
					{
						ascPre.backBoard[work] &= -268435457;
					}
				}
				ascPre.AW_PHASE[ix] = PHP_MFIELD_TEND;
				goto case 12288;
			// Turn end. Online side 1 first waits for the peer (or diverts to retry with
			// retryPoint 32), then sends 255.
			case 12288:
				actionBoard( true );
				if ( ( ascPre.gameType & 12288 ) == 8192 && ascPre.plSide == 1 )
				{
					if ( fikeysw != 4 )
					{
						setSkeyField( 4 );
					}
					if ( ascPre.retryMode > 0 && ascPre.retryAnser != 0 )
					{
						ascPre.retryPoint = 32;
						ascPre.AW_PHASE[ix] = PHP_MFIELD_RETRY;
						return;
					}
					if ( comodeChange( true ) )
					{
						return;
					}
					if ( ( ascPre.pho.ansBack & 15 ) == 0 )
					{
						return;
					}
					sendCVData( 255, 0, 0, 0 );
				}
				// komaVolm[0..1] are the counts after the move, [2..3] the counts before it, and
				// [4..5] the values shown. countKoma then refreshes [0..1] for 12304 to animate.
				ascPre.komaVolm[4] = ascPre.komaVolm[2] = ascPre.komaVolm[0];
				ascPre.komaVolm[5] = ascPre.komaVolm[3] = ascPre.komaVolm[1];
				countKoma();
				ascPre.AW_COUNT0[ix] = 18;
				ascPre.AW_COUNT1[ix] = 0;
				if ( ascPre.TESTSW )
				{
					// blogCount is held at 199, so once the log is full each later turn overwrites
					// its last entry.
					ascPre.blog[ascPre.blogCount++] = ( ascPre.bturn + 1 ) + "手目\u3000" + ascPre.plSide + "P側(" + ( ( ascPre.plSide != ascPre.stSide ) ? "白" : "黒" ) + ( !passCase ? ")\u3000" : ") 打つ場所無し\u3000" ) + ascPre.blogTemp + "(結果\u30001P:" + ascPre.komaVolm[0] + "個\u30002P:" + ascPre.komaVolm[1] + "個)\u3000" + ai.getExecLog();
					if ( ascPre.blogCount >= 200 )
					{
						ascPre.blogCount = 199;
					}
				}
				isEffect = 64;
				ascPre.AW_PHASE[ix] = 12304;
				return;
			// Animates the shown totals in up to 10 steps of 6 calls. A change of more than 10
			// moves in tenths: from 20 to 45, step 4 shows 20 + 25*4/10 = 30. A smaller change
			// moves by one per step. Menu key 0 can interrupt.
			case 12304:
				if ( fikeysw != 6 )
				{
					setSkeyField( 6 );
				}
				if ( checkST( 0 ) )
				{
					playSE( 4, 0, -1 );
					setSkeyField( 256 );
					ascPre.AW_PHASE[ix] = 20480;
					return;
				}
				actionBoard( true );
				if ( --ascPre.AW_COUNT0[ix] > 0 )
				{
					return;
				}
				if ( ++ascPre.AW_COUNT1[ix] == 11 )
				{
					ascPre.AW_PHASE[ix] = 12320;
					resetCTime( false );
					return;
				}
				ascPre.AW_COUNT0[ix] = 6;
				count = 0;
				for ( work = 0; work < 2; work++ )
				{
					if ( ascPre.komaVolm[work] > ascPre.komaVolm[2 + work] )
					{
						if ( ascPre.komaVolm[work] - ascPre.komaVolm[2 + work] > 10 )
						{
							// The value is interpolated from the old count, so step 10 lands
							// exactly on the new total.
							ascPre.komaVolm[4 + work] = ascPre.komaVolm[2 + work] + ( ascPre.komaVolm[work] - ascPre.komaVolm[2 + work] ) * ascPre.AW_COUNT1[ix] / 10;
						}
						else if ( ascPre.komaVolm[4 + work] < ascPre.komaVolm[work] )
						{
							ascPre.komaVolm[4 + work]++;
						}
						else
						{
							continue;
						}
					}
					else if ( ascPre.komaVolm[work] < ascPre.komaVolm[2 + work] )
					{
						if ( ascPre.komaVolm[work] - ascPre.komaVolm[2 + work] < -10 )
						{
							ascPre.komaVolm[4 + work] = ascPre.komaVolm[2 + work] + ( ascPre.komaVolm[work] - ascPre.komaVolm[2 + work] ) * ascPre.AW_COUNT1[ix] / 10;
						}
						else if ( ascPre.komaVolm[4 + work] > ascPre.komaVolm[work] )
						{
							ascPre.komaVolm[4 + work]--;
						}
						else
						{
							continue;
						}
					}
					count++;
					dispKoma( work, ascPre.komaVolm[4 + work] );
				}
				// When neither count moved this step, COUNT1 jumps to 10. The next step then
				// reaches 11 and ends the animation.
				if ( count == 0 )
				{
					ascPre.AW_COUNT1[ix] = 10;
				}
				return;
			// Side switch. Online side 2 waits for the peer's packet (or retry with retryPoint
			// 288), and side 1 clears catchPause unless checkRoomOff.
			case 12320:
				isEffect = 0;
				actionBoard( true );
				if ( ( ascPre.gameType & 12288 ) == 8192 )
				{
					if ( ascPre.plSide == 2 )
					{
						if ( ascPre.retryMode > 0 && ascPre.retryAnser != 0 )
						{
							ascPre.retryPoint = 288;
							ascPre.AW_PHASE[ix] = PHP_MFIELD_RETRY;
							return;
						}
						if ( fikeysw != 4 )
						{
							setSkeyField( 4 );
						}
						if ( comodeChange( true ) )
						{
							return;
						}
						if ( !rcvCVData() )
						{
							return;
						}
						ascPre.catchPause = false;
					}
					else if ( !ascPre.gma.checkRoomOff() )
					{
						ascPre.catchPause = false;
					}
				}
				// A pass sets passCount. After a move, the game ends when no cell has BA_KOMA left
				// or when either side has 0 pieces.
				ascPre.bturn++;
				if ( tePoint < 0 )
				{
					passCount = 1;
				}
				else
				{
					passCount = 0;
					if ( !checkBoardAtr( BA_KOMA ) )
					{
						goto case 12352;
					}
					if ( ascPre.komaVolm[0] == 0 || ascPre.komaVolm[1] == 0 )
					{
						goto case 12352;
					}
				}
				// plSide ^= 3 swaps 1 and 2.
				ascPre.plSide ^= 3;
				haltField();
				setSkeyField( 6 );
				ascPre.AW_PHASE[ix] = 1024;
				return;
			// Counts the stones up over 60 steps, showing komaVolm*step/60 (40 pieces show 20 at
			// step 30), with a looping sound.
			case 12561:
				if ( --ascPre.AW_COUNT0[ix] > 0 )
				{
					return;
				}
				if ( ascPre.AW_COUNT1[ix] == 0 )
				{
					playLoopSE( 5, 0, -1, true );
				}
				work = ++ascPre.AW_COUNT1[ix];
				drawResultStone( ascPre.komaVolm[0] * work / 60, ascPre.komaVolm[1] * work / 60 );
				ascPre.AW_COUNT0[ix] = 1;
				if ( work < 60 )
				{
					return;
				}
				playLoopSE( 5, 0, -1, false );
				if ( ascPre.TESTSW )
				{
					ascPre.blog[ascPre.blogCount++] = "決着";
				}
				// calSenyu gets both counts packed as side 1 + side 2 * 256 (40 and 24 give 6184).
				// calStar turns the resulting share into rescStar, which drives the telop, the
				// records and the effect.
				ascPre.rescShare = calSenyu( ascPre.komaVolm[0] + ascPre.komaVolm[1] * 256 );
				ascPre.rescStar = calStar( ascPre.rescShare );
				telop = null;
				// Offline telop by rescStar: 4, 3, 2, then 0 or 1. Any other value quotes
				// arrivalWin for the course and stage, unless checkVSGenDou, bit 256 or type 16
				// applies.
				if ( ( ascPre.gameType & 12288 ) == 0 )
				{
					switch ( ascPre.rescStar )
					{
					case 4:
						telop = "完勝なんて前人未到のスゴさだね！\u3000あなたの采配は後世まで語り継がれるよ、きっと！";
						break;
					case 3:
						telop = "圧勝とはおそれいりました！！\u3000これであなたも名将の仲間入りかもね？！もし、領地を相手にひとつも取らせなければ、前人未到の完勝だよ！";
						break;
					case 2:
						telop = "快勝おめでとう！でも、油断大敵！勝って兜の緒をしめろ！だよ。次は、領地85％以上の圧勝★★★を目指せ！";
						break;
					case 0:
					case 1:
						telop = "あぶない、あぶない！一手間違えていたらどうなっていたか。考えただけでゾッとするね！せめて領地75％以上の快勝★★と行きたいね！";
						break;
					default:
						if ( checkVSGenDou( ascPre.gameType ) || ( ascPre.gameType & 256 ) != 0 || ( ascPre.gameType & 31 ) == 16 )
						{
							telop = "残念無念！この悔しさを次の戦いに生かしてね！！";
						}
						else
						{
							telop = "あきらめるな！！\u3000" + ascPre.arrivalWin[ascPre.seleCourse * 240 + ascPre.seleStage] + "人のプレイヤーがこの戦場を突破してるぞ！";
						}
						break;
					}
				}
				else
				{
					// The online telop may start with a streak hint when gameType lacks bit 2. The
					// wins still needed are nextRen minus the low 16 bits of recordData[59]: 5 - 3
					// gives 2.
					telop = string.Empty;
					nextRen = -1;
					if ( ( ascPre.gameType & 2 ) == 0 )
					{
						nextRen = nextTitle();
						if ( nextRen >= 0 )
						{
							telop = "あと " + ( nextRen - ( ascPre.recordData[59] & 0xFFFF ) ) + "連勝で " + eda.STB_REN_TITLE[( ascPre.recordData[59] >> 16 ) + 1] + " に昇格だよ！\u3000";
						}
					}
					if ( ascPre.rescStar == 4 )
					{
						telop = "完勝！完勝！\u3000" + ascPre.rescShare + "点ゲット！\u3000" + telop + "あなたの采配は後世まで語り継がれることでしょう！";
					}
					else if ( ascPre.rescStar == 3 )
					{
						telop = "圧勝！圧勝！\u3000" + ascPre.rescShare + "点ゲット！\u3000" + telop + "これであなたも名将の仲間入りだね！";
					}
					else if ( ascPre.rescStar == 2 )
					{
						telop = ascPre.rescShare + "点ゲット！\u3000" + telop + "快勝だけど油断大敵！\u3000勝って兜の緒をしめろ！だよ。";
					}
					else if ( ascPre.rescStar == 1 )
					{
						telop = "一手間違えていたらあぶなかったぞ！\u3000" + ascPre.rescShare + "点ゲット！\u3000" + ( ( nextRen >= 0 ) ? telop : string.Empty );
					}
					else if ( ascPre.rescShare == 0 )
					{
						telop = "残念無念！\u3000この悔しさを次の戦いに生かそう！！";
					}
					else
					{
						telop = "残念無念！" + ( ( ascPre.rescStar != 0 ) ? "負けても" : "でも" ) + "奪い取った領地\u3000" + ascPre.rescShare + "点は、ランキングの得点に加算されるぞ！\u3000場数を踏めば、きっとランキング上位者になれる！！この悔しさを次の戦いに生かそう！！";
					}
				}
				if ( telop != null )
				{
					ascPre.gma.makeTelop( telop, 680f, 30f + ascPre.reoffy + 5f, 129f, 28f, 28f, 1052720, 16777004, 0, 32769 );
				}
				if ( ( ascPre.gameType & 31 ) != 16 )
				{
					if ( ( ascPre.gameType & 12544 ) != 0 )
					{
						if ( ( ascPre.gameType & 256 ) == 0 )
						{
							if ( ( ascPre.gameType & 64 ) == 0 )
							{
								// Running totals are stored encoded: each is decoded, the share
								// added, and the sum re-encoded. Offline games use 48, online
								// games 49, or 50 when bit 64 is set. Games with bit 256 add
								// nothing.
								ascPre.recordData[49] = encoInt( ascPre.rescShare + decoInt( ascPre.recordData[49] ) );
							}
							else
							{
								ascPre.recordData[50] = encoInt( ascPre.rescShare + decoInt( ascPre.recordData[50] ) );
							}
						}
					}
					else
					{
						ascPre.recordData[48] = encoInt( ascPre.rescShare + decoInt( ascPre.recordData[48] ) );
					}
				}
				// Streaks are tracked only for type 17 online games. Bit 256 or no star clears our
				// count, the low 16 bits of recordData[59], and keeps the high bits. A star
				// advances it through checkRenTitle and raises the best values in 58 and 18.
				// aiteRenT advances only on our loss.
				work = 0;
				if ( ( ascPre.gameType & 31 ) == 17 && ( ascPre.gameType & 12544 ) != 0 )
				{
					if ( ( ascPre.gameType & 256 ) != 0 )
					{
						work = -1;
						ascPre.aiteRenT &= -65536;
					}
					else if ( ascPre.rescStar > 0 )
					{
						work = 1;
						ascPre.aiteRenT &= -65536;
					}
					else
					{
						work = -1;
						if ( ascPre.rescStar < 0 )
						{
							ascPre.aiteRenT = checkRenTitle( ascPre.aiteRenT + 1, true );
						}
						else
						{
							ascPre.aiteRenT &= -65536;
						}
					}
				}
				if ( work > 0 )
				{
					ascPre.recordData[59] = checkRenTitle( ascPre.recordData[59] + 1, true );
					if ( ascPre.mesbool )
					{
						ascPre.recordData[3] |= 1048576;
					}
					if ( ( ascPre.recordData[59] & 0xFFFF ) > ascPre.recordData[58] )
					{
						ascPre.recordData[58] = ascPre.recordData[59] & 0xFFFF;
					}
					if ( ( ascPre.recordData[59] & 0xFFFF ) > ascPre.recordData[18] )
					{
						ascPre.recordData[18] = ascPre.recordData[59] & 0xFFFF;
					}
					ascPre.kottiRenZ = ascPre.recordData[59];
				}
				else if ( work < 0 )
				{
					ascPre.recordData[59] &= -65536;
					ascPre.kottiRenZ = ascPre.recordData[59];
				}
				// With bit 2 in gameType or aiteMode, the friend streak kottiRenF advances on a
				// win, resets otherwise, and is written for aiteID.
				if ( ( ascPre.gameType & 2 ) != 0 || ( ascPre.aiteMode & 2 ) != 0 )
				{
					if ( ( ascPre.gameType & 12544 ) != 0 )
					{
						if ( ascPre.rescStar > 0 )
						{
							ascPre.kottiRenF = checkRenTitle( ascPre.kottiRenF + 1, false );
						}
						else
						{
							ascPre.kottiRenF = 0;
						}
						frirenWrite( ascPre.aiteID, ascPre.kottiRenF );
					}
				}
				sensekiTas( ascPre.rescStar );
				ascPre.AW_COUNT0[ix] = 30;
				ascPre.AW_PHASE[ix] = 12568;
				return;
			// After 30 calls, and online after the peer sync (vsMaster waits on ansBack, the other
			// side on rcvCVData), stars animate when any were won; otherwise 12592 runs.
			case 12568:
				if ( --ascPre.AW_COUNT0[ix] > 0 )
				{
					return;
				}
				if ( ( ascPre.gameType & 8192 ) > 0 )
				{
					if ( comodeChange( true ) )
					{
						return;
					}
					if ( ascPre.vsMaster )
					{
						if ( ( ascPre.pho.ansBack & 15 ) == 0 )
						{
							return;
						}
					}
					else if ( !rcvCVData() )
					{
						return;
					}
				}
				if ( ascPre.rescStar <= 0 )
				{
					goto case 12592;
				}
				ascPre.AW_COUNT3[ix] = 0;
				ascPre.AW_PHASE[ix] = 12577;
				return;
			// Shows the share and the result effect, turning on the children named for rescStar
			// from 4 down to -4, with -2 and -3 sharing a set. The camera position is saved in
			// AW_SCX and AW_SCY for the shake in 12596.
			case 12592:
				drawResultSenyu( ascPre.rescShare, true );
				ascPre.mesvec3.x = 0.65f;
				ascPre.mesvec3.y = 0.65f;
				ascPre.mesvec3.z = 0.1f;
				ascPre.exg.makeModel( "prefab/result_effect_model", 320f, 588f + ascPre.reoffy, -35f, 16384, ascPre.AW_DROID[ascPre.resultAct][0], ascPre.drobal, 15, 0f, Quaternion.Euler( 0f, 180f, 0f ) );
				switch ( ascPre.rescStar )
				{
				case 4:
					ascPre.drobal[15].transform.Find( "bind_model/flash_line" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/belt_set/perfect_01_belt" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/flash_set/flash_center" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/flash_set/text_A_flash/perfect_01_A_flash" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/flash_set/text_B_flash/perfect_01_B_flash" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_A/perfect_01_A" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_B/perfect_01_B" ).gameObject.SetActive( true );
					break;
				case 3:
					ascPre.drobal[15].transform.Find( "result_effect_root/belt_set/win_03_belt" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/flash_set/flash_center" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/flash_set/text_A_flash/win_03_A_flash" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/flash_set/text_B_flash/win_03_B_flash" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_A/win_03_A" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_B/win_03_B" ).gameObject.SetActive( true );
					break;
				case 2:
					ascPre.drobal[15].transform.Find( "result_effect_root/belt_set/win_02_belt" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/flash_set/text_A_flash/win_02_A_flash" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/flash_set/text_B_flash/win_02_B_flash" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_A/win_02_A" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_B/win_02_B" ).gameObject.SetActive( true );
					break;
				case 1:
					ascPre.drobal[15].transform.Find( "result_effect_root/belt_set/win_01_belt" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/flash_set/text_A_flash/win_01_A_flash" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/flash_set/text_B_flash/win_01_B_flash" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_A/win_01_A" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_B/win_01_B" ).gameObject.SetActive( true );
					break;
				case 0:
					ascPre.drobal[15].transform.Find( "result_effect_root/belt_set/draw_01_belt" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/flash_set/text_A_flash/draw_01_A_flash" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/flash_set/text_B_flash/draw_01_B_flash" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_A/draw_01_A" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_B/draw_01_B" ).gameObject.SetActive( true );
					break;
				case -1:
					ascPre.drobal[15].transform.Find( "result_effect_root/belt_set/lose_01_belt" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_A/lose_02_A" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_B/lose_02_B" ).gameObject.SetActive( true );
					break;
				case -2:
				case -3:
					ascPre.drobal[15].transform.Find( "result_effect_root/belt_set/lose_01_belt" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_A/lose_03_A" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_B/lose_03_B" ).gameObject.SetActive( true );
					break;
				case -4:
					ascPre.drobal[15].transform.Find( "result_effect_root/belt_set/lose_01_belt" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_A/lose_04_A" ).gameObject.SetActive( true );
					ascPre.drobal[15].transform.Find( "result_effect_root/text_set/text_B/lose_04_B" ).gameObject.SetActive( true );
					break;
				}
				resultHart( 1 );
				comuBattleEnd();
				ascPre.AW_PHASE[ix] = 12596;
				ascPre.AW_COUNT0[ix] = 90;
				ascPre.AW_SCX[ix] = ascPre.uicame.transform.position.x;
				ascPre.AW_SCY[ix] = ascPre.uicame.transform.position.y;
				ascPre.AW_DIST[ix] = 12f;
				return;
			// A 90-call hold. The sound at 60 depends on rescStar: 1 for 3 or more, 2 for 1 or 2,
			// 0 for a loss, none for a draw. Afterwards a win goes to 12800, a draw to 12608 and a
			// loss to 13056.
			case 12596:
				ascPre.AW_COUNT0[ix]--;
				if ( ascPre.AW_COUNT0[ix] == 60 )
				{
					if ( ascPre.rescStar > 0 )
					{
						playSE( ( ascPre.rescStar < 3 ) ? 2 : 1, 2, -1 );
					}
					else if ( ascPre.rescStar != 0 )
					{
						playSE( 0, 2, -1 );
					}
				}
				// On a win the camera shakes from 50 down to 40, offset by mesvec2 after gobou.
				// The amplitude starts at 12 and falls 1.2 per call to 0 within these 11 calls,
				// which puts the camera back at the saved position.
				if ( ascPre.rescStar > 0 && ascPre.AW_COUNT0[ix] >= 40 && ascPre.AW_COUNT0[ix] < 51 )
				{
					if ( ( ascPre.AW_DIST[ix] -= 1.2f ) <= 0f )
					{
						ascPre.AW_DIST[ix] = 0f;
					}
					gobou( ascPre.AW_COUNT0[ix], 2, 0.2f );
					ascPre.mesvec3 = ascPre.uicame.transform.position;
					ascPre.mesvec3.x = ascPre.AW_SCX[ix] + ascPre.mesvec2.x * ascPre.AW_DIST[ix];
					ascPre.mesvec3.y = ascPre.AW_SCY[ix] + ascPre.mesvec2.y * ascPre.AW_DIST[ix];
					ascPre.uicame.transform.position = ascPre.mesvec3;
				}
				if ( ascPre.AW_COUNT0[ix] > 0 )
				{
					return;
				}
				ascPre.exg.torAnime( ascPre.drobal[15], false );
				if ( ascPre.rescStar > 0 )
				{
					goto case 12800;
				}
				if ( ascPre.rescStar == 0 )
				{
					goto case 12608;
				}
				goto case 13056;
			case 12664:
				resultHart( 1 );
				if ( ascPre.rescStar > 0 )
				{
					ascPre.AW_PHASE[ix] = 12848;
					return;
				}
				ascPre.AW_PHASE[ix] = 13104;
				return;
			// Win. The phase is set first so that a running sequence keeps the wait here. Offline
			// games that are not type 16 record stage + 65536, or DIPAW_SKEY under BA_FIRE, and
			// draw an extra image when the stage reaches recordData[16 + course]. Type 16 may
			// break a gate and wait in 12810.
			case 12800:
				ascPre.AW_PHASE[ix] = PHP_MFIELD_RWIN;
				if ( ascPre.coseqAct > 0 )
				{
					return;
				}
				ascPre.recordData[5] &= 2;
				playDelay( 2.5f, 260, 0 );
				work = nanComu();
				if ( work >= 3 )
				{
					goto case 14592;
				}
				if ( work == 0 )
				{
					if ( ( ascPre.gameType & 31 ) == 16 )
					{
						if ( breakSekisyo( ascPre.recordData[10] >> 16 ) )
						{
							ascPre.AW_PHASE[ix] = 12810;
							return;
						}
					}
					else if ( ( aevFlag & BA_FIRE ) != 0 )
					{
						ascPre.recordData[40 + ascPre.seleCourse] = ascPre.seleStage + DIPAW_SKEY;
						ascPre.recordData[42 + ascPre.seleCourse] = ascPre.rescStar;
					}
					else
					{
						ascPre.gma.quickSekisyo( ascPre.seleCourse );
						if ( ascPre.seleStage >= ascPre.recordData[16 + ascPre.seleCourse] )
						{
							ascPre.exg.drawZoomImage( ascPre.matbox[6], 120f, 130f + ascPre.reoffy, -4f, 0f, 1832f, 118f, 66f, 49290, 118f, 66f, ascPre.AW_DROID[ascPre.resultAct][0], ascPre.AW_DROID[ascPre.resultAct], 27 );
						}
						ascPre.recordData[40 + ascPre.seleCourse] = ascPre.seleStage + 65536;
						ascPre.recordData[42 + ascPre.seleCourse] = ascPre.rescStar;
					}
				}
				goto case 12812;
			// Win buttons. Key 2 leaves: nanComu 0 re-enters matching, 1 exits, anything else
			// shows the online notice at 14784. Key 1 retries, or shows makeUnRebat when rebatBut
			// > 0. Key 3 opens the panel view and key 5 runs makeTomoSho. 13104 works the same way
			// but a retry needs a life.
			case 12848:
				tubuyaPiko();
				resultHart( 0 );
				if ( checkST( 2 ) )
				{
					playSE( 20, 0, -1 );
					work = nanComu();
					if ( work == 0 )
					{
						ascPre.gma.makeComuSeq( null, 1, 4096 );
						pushProc( 805314571 );
						ascPre.gma.calVsMode();
					}
					else if ( work == 1 )
					{
						pushProc( 805306890 );
						ascPre.vsMode = 0;
					}
					else
					{
						goto case 14784;
					}
					goto case 12864;
				}
				if ( checkST( 1 ) )
				{
					playSE( 20, 0, -1 );
					if ( rebatBut > 0 )
					{
						makeUnRebat( 0 );
						ascPre.AW_PHASE[ix] = 12852;
						return;
					}
					goto case 14336;
				}
				if ( checkST( 3 ) )
				{
					playSE( 4, 0, -1 );
					goto case 12624;
				}
				if ( checkST( 5 ) )
				{
					playSE( 4, 0, -1 );
					goto case 12656;
				}
				return;
			case 12852:
				resultHart( 0 );
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				ascPre.AW_PHASE[ix] = 12848;
				return;
			case 12864:
				nextProcess( GAME_ESCAPE );
				setFade( 129, 256, 0, -1 );
				return;
			// Draws the loss buttons and sets chargeWork to -1 before the 13104 loop.
			case 13088:
				drawRescButton( 1, ascPre.rescStar );
				ascPre.chargeWork = -1;
				ascPre.AW_PHASE[ix] = 13104;
				goto case 13104;
			case 13104:
				tubuyaPiko();
				resultHart( 0 );
				if ( checkST( 2 ) )
				{
					playSE( 20, 0, -1 );
					killDroid( ascPre.droNazu, 0, 7 );
					work = nanComu();
					if ( work == 0 )
					{
						ascPre.gma.makeComuSeq( null, 1, 4096 );
						pushProc( 805314571 );
						ascPre.gma.calVsMode();
					}
					else if ( work == 1 )
					{
						pushProc( 805306890 );
						ascPre.vsMode = 0;
					}
					else
					{
						goto case 14784;
					}
					goto case 12864;
				}
				if ( checkST( 1 ) )
				{
					playSE( 20, 0, -1 );
					if ( rebatBut > 0 )
					{
						makeUnRebat( 0 );
						ascPre.AW_PHASE[ix] = 13108;
						return;
					}
					if ( ascPre.gma.needHart( 1 ) )
					{
						killDroid( ascPre.droNazu, 0, 7 );
						goto case 14336;
					}
					goto case 12640;
				}
				if ( checkST( 3 ) )
				{
					playSE( 4, 0, -1 );
					goto case 12624;
				}
				if ( checkST( 5 ) )
				{
					playSE( 4, 0, -1 );
					goto case 12656;
				}
				return;
			case 13108:
				resultHart( 0 );
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				ascPre.AW_PHASE[ix] = 13104;
				return;
			case 14336:
				setFade( 129, 256, 0, -1 );
				ascPre.AW_PHASE[ix] = 14368;
				return;
			// Plays the turn effect and waits until intLocal[0] drops to zero or below, then fades
			// toward the restart in 14368.
			case 14352:
				skeyReset();
				ascPre.intLocal[0] = 1;
				makeAct( EFFECT_TURN, 0x0305, 0 );
				ascPre.AW_PHASE[ix] = 14360;
				return;
			case 14360:
				if ( ascPre.intLocal[0] > 0 )
				{
					return;
				}
				setFade( 129, 256, 0, -1 );
				ascPre.AW_PHASE[ix] = 14368;
				return;
			// After the fade: endField and seniFix, then the continue entry at 256, which rebuilds
			// the field.
			case 14368:
				if ( !checkFade( true ) )
				{
					return;
				}
				mdAction = 0;
				endField();
				ascPre.gma.seniFix( true, false, true );
				ascPre.AW_PHASE[ix] = 256;
				return;
			// Rematch wait after an online result. needFriend is con_vss + 1, or 0 when con_vss is
			// 3, and 0 disables the friend key. The five texts are: waiting, own cancel, none,
			// opponent left, error. The mesRebat continuation is added only when checkSaveGame
			// holds and no gate was broken.
			case 14608:
				ascPre.needFriend = ( ascPre.con_vss != 3 ) ? ( ascPre.con_vss + 1 ) : 0;
				drawRescButton( 1, ascPre.rescStar );
				send4Data( 12, 0, 0, ascPre.kottiRenF, ascPre.kottiRenZ );
				batRebat = ascPre.gma.needHart( 1 );
				batSekito = isBreakSekisyo();
				ascPre.mesBuffer = new string[5];
				ascPre.mesBuffer[0] = "相手の返答を待っています";
				if ( ascPre.softData[1] == 0 )
				{
					ascPre.mesBuffer[1] = ( checkSaveGame() && !batSekito ) ? mesRebat() : "対戦を終了します。";
				}
				else
				{
					ascPre.mesBuffer[1] = ( checkSaveGame() && !batSekito ) ? ( "再戦をキャンセルしました。\n" + mesRebat() ) : "再戦をキャンセルしました。";
				}
				ascPre.mesBuffer[2] = null;
				ascPre.mesBuffer[3] = ( checkSaveGame() && !batSekito ) ? ( "相手が退散しました。\n" + mesRebat() ) : "相手が退散しました。";
				ascPre.mesBuffer[4] = ( checkSaveGame() && !batSekito ) ? ( "通信エラーです。\n" + mesRebat() ) : "通信エラーです。\nマッチングを中止しました。";
				ascPre.gma.makeCountDown( 540f, 825f + ascPre.reoffy, 65f, 61, 1 );
				if ( rebatBut > 0 )
				{
					ascPre.gma.makeComuTeam( 6, ascPre.mesBuffer, -1, 0, null, null );
				}
				else
				{
					ascPre.gma.makeComuTeam( 6, ascPre.mesBuffer, 1, 0, null, new ascPre.cteamFunc( ready2P ) );
				}
				if ( !ascPre.gma.needHart( 1 ) )
				{
					ascPre.cteamSelY = -1;
				}
				ascPre.AW_PHASE[ix] = 14624;
				return;
			// Polls the rematch wait. Key 5 opens the friend menu and holds the team actor with
			// AW_COUNT2 = 1. Key 1 with cteamSelY < 0 explains why a rematch is unavailable.
			// cteamRes 1 starts the rematch. Other nonzero results leave, first through the away
			// dialog unless type 19, with offMatch(7200) for an active gate.
			case 14624:
				tubuyaPiko();
				susumuPiko();
				if ( ascPre.needFriend > 0 && checkST( 5 ) )
				{
					playSE( 4, 0, -1 );
					ascPre.AW_COUNT2[ascPre.cteamAct] = 1;
					ascPre.AW_PHASE[ix] = 14736;
					goto case 14736;
				}
				if ( ascPre.cteamSelY < 0 && checkST( 1 ) )
				{
					playSE( 4, 0, -1 );
					ascPre.AW_COUNT2[ascPre.cteamAct] = 1;
					if ( rebatBut > 0 )
					{
						makeUnRebat( 300 );
					}
					else
					{
						ascPre.gma.makePlaneDialog( "ライフがないと再戦できません。", 320f, CAM_SIZE, 40f, 32f, 32f, 48f, 300, 0, 2819 );
					}
					ascPre.AW_PHASE[ix] = 14640;
					return;
				}
				// Gaining a life while this wait is open lifts the refusal: cteamSelY becomes 1
				// when resultHart(0) is true, no makeUnRebat path is active, and needHart(1)
				// holds.
				if ( resultHart( 0 ) && ascPre.cteamSelY < 0 && rebatBut == 0 && ascPre.gma.needHart( 1 ) )
				{
					batRebat = true;
					ascPre.cteamSelY = 1;
				}
				if ( ascPre.cteamRes == 0 )
				{
					return;
				}
				if ( ascPre.cteamRes == 1 )
				{
					playBGM( BGM_TITLE, 0 );
					if ( ( ascPre.pho.ansCore & 12 ) >= 0 )
					{
						ascPre.gma.getAns( 12 );
						ascPre.aiteRenF = ascPre.holdAns[2];
						ascPre.aiteRenZ = ascPre.holdAns[3];
					}
					// The next stage is drawn from limStage: the current rescStage (course high,
					// stage low) is coded with codeZstage, given to makeRandomSRN with
					// limStage[3], and decoded back.
					ascPre.rescStage = ascPre.gma.decodeZstage( ascPre.limStage, ascPre.makeRandomSRN( ascPre.limStage[3], ascPre.gma.codeZstage( ascPre.rescStage >> 16, ascPre.rescStage & 0xFFFF ) ) );
					killDroid( ascPre.droNazu, 0, 7 );
					killDroid( ascPre.drobal, 15, 1 );
					killAct( ascPre.resultAct );
					killAct( ascPre.cteamAct );
					goto case 14656;
				}
				if ( ( ascPre.gameType & 31 ) != 19 && ascPre.gma.makeAwayDialog( false ) )
				{
					ascPre.AW_PHASE[ix] = 14628;
					return;
				}
				if ( ascPre.recordData[10] >= 0 && ascPre.gma.activeSekisyo( ascPre.recordData[10] >> 16 ) )
				{
					ascPre.gma.offMatch( 7200 );
				}
				goto case 14848;
			case 14628:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				goto case 14848;
			case 14640:
				resultHart( 0 );
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				ascPre.AW_COUNT2[ascPre.cteamAct] = 0;
				ascPre.AW_PHASE[ix] = 14624;
				return;
			// Shows the new stage and opens a second wait; WATCH_MAP runs with intLocal[0] 0.
			case 14656:
				ascPre.gma.makeModeDisp( 1 );
				makeComuBattle( 1, 1 );
				batRebat = ascPre.gma.needHart( 1 );
				ascPre.mesBuffer = new string[5];
				ascPre.mesBuffer[0] = "相手の返答を待っています";
				ascPre.mesBuffer[1] = ( checkSaveGame() ? ( "対戦をキャンセルしました。\n" + mesRebat() ) : "対戦をキャンセルしました。" );
				ascPre.mesBuffer[2] = null;
				ascPre.mesBuffer[3] = ( checkSaveGame() ? ( "相手が退散しました。\n" + mesRebat() ) : "相手が退散しました。" );
				ascPre.mesBuffer[4] = ( checkSaveGame() ? ( "通信エラーです。\n" + mesRebat() ) : "通信エラーです。\nマッチングを中止しました。" );
				ascPre.gma.makeCountDown( 540f, 855f + ascPre.reoffy, 65f, 61, 1 );
				ascPre.gma.makeComuTeam( 6, ascPre.mesBuffer, ( rebatBut != 0 ) ? -1 : 1, 0, null, new ascPre.cteamFunc( ready2P ) );
				ascPre.intLocal[0] = 0;
				makeAct( WATCH_MAP, 0x0305, 0 );
				ascPre.AW_PHASE[ix] = 14672;
				return;
			// On cteamRes 1 both players are asked to confirm the stage through a type-10 team
			// round. 14684 handles it: 1 goes to the battle, another positive value draws a new
			// stage, and a negative one leaves. An item touch goes to 14680.
			case 14672:
				susumuPiko();
				resultHart( -1 );
				if ( ascPre.cteamRes == 0 )
				{
					if ( ascPre.codAct > 0 && touchGaiItem( 1 ) )
					{
						ascPre.AW_PHASE[ix] = 14680;
					}
					return;
				}
				if ( ascPre.cteamRes == 1 )
				{
					killAct( ascPre.cteamAct );
					skeyReset();
					ascPre.intLocal[0] = 1;
					batRebat = ascPre.gma.needHart( 1 );
					ascPre.mesBuffer = new string[3];
					ascPre.mesBuffer[0] = "この戦場で戦いますか？\n\n\n";
					ascPre.mesBuffer[1] = "対戦する";
					ascPre.mesBuffer[2] = "キャンセル";
					ascPre.gma.makePlaneSelect( ascPre.mesBuffer, 320f, 530f, 45f, 32f, 32f, 40f, 0, 268439554 );
					ascPre.mesBuffer = new string[5];
					ascPre.mesBuffer[0] = "相手の返答を待っています";
					ascPre.mesBuffer[1] = "キャンセルしました。";
					ascPre.mesBuffer[2] = null;
					ascPre.mesBuffer[3] = "相手がキャンセルしました。";
					ascPre.mesBuffer[4] = ( checkSaveGame() ? ( "通信エラーです。\n" + mesRebat() ) : "通信エラーです。" );
					ascPre.gma.makeCountDown( 320f, 515f, 40f, 61, 1 );
					ascPre.gma.makeComuTeam( 10, ascPre.mesBuffer, 16, 17, null, null );
					ascPre.AW_PHASE[ix] = 14684;
					return;
				}
				if ( ( ascPre.gameType & 31 ) != 19 && ascPre.gma.makeAwayDialog( false ) )
				{
					ascPre.AW_PHASE[ix] = 14676;
					return;
				}
				goto case 14848;
			case 14676:
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				goto case 14848;
			case 14680:
				if ( ascPre.codAct == 0 )
				{
					killAct( ascPre.dipaAct );
				}
				else if ( fixGaiItem( true ) < 0 )
				{
					return;
				}
				ascPre.AW_PHASE[ix] = 14672;
				return;
			// As in 16428, both a result and intLocal[0] of 2 or more are required before acting.
			case 14684:
				resultHart( -1 );
				if ( ascPre.cteamRes == 0 )
				{
					return;
				}
				if ( ascPre.intLocal[0] < 2 )
				{
					return;
				}
				if ( ascPre.cteamRes < 0 )
				{
					killAct( ascPre.resultAct );
					goto case 14848;
				}
				if ( ascPre.cteamRes == 1 )
				{
					ascPre.AW_PHASE[ix] = 14352;
					return;
				}
				killAct( ascPre.resultAct );
				goto case 14656;
			// Matching for a suspended offline game. Every failure text says play returns to the
			// suspended data, which 16512 resumes.
			case 16400:
				ascPre.mesBuffer = new string[5];
				ascPre.mesBuffer[0] = "相手の返答を待っています";
				ascPre.mesBuffer[1] = "対戦をキャンセルしました。\n中断データの続きに戻ります。";
				ascPre.mesBuffer[2] = null;
				ascPre.mesBuffer[3] = "相手が退散しました。\n中断データの続きに戻ります。";
				ascPre.mesBuffer[4] = "マッチングできませんでした。\n中断データの続きに戻ります。";
				ascPre.gma.makeCountDown( 540f, 855f + ascPre.reoffy, 65f, 61, 1 );
				ascPre.gma.makeComuTeam( 0, ascPre.mesBuffer, 1, 0, null, new ascPre.cteamFunc( ready2P ) );
				ascPre.intLocal[0] = 0;
				makeAct( WATCH_MAP, 0x0305, 0 );
				ascPre.AW_PHASE[ix] = 16416;
				return;
			case 16416:
				susumuPiko();
				if ( ascPre.cteamRes == 0 )
				{
					if ( ascPre.codAct > 0 && touchGaiItem( 1 ) )
					{
						ascPre.AW_PHASE[ix] = 16424;
					}
					return;
				}
				if ( ascPre.cteamRes < 0 )
				{
					killAct( ascPre.resultAct );
					ascPre.AW_PHASE[ix] = 16512;
					return;
				}
				if ( ascPre.cteamRes == 1 )
				{
					ascPre.intLocal[0] = 1;
					skeyReset();
					ascPre.mesBuffer = new string[3];
					ascPre.mesBuffer[0] = "この戦場で戦いますか？\n\n\n";
					ascPre.mesBuffer[1] = "対戦する";
					ascPre.mesBuffer[2] = "キャンセル";
					ascPre.gma.makePlaneSelect( ascPre.mesBuffer, 320f, 530f, 45f, 32f, 32f, 40f, 0, 268439554 );
					ascPre.mesBuffer = new string[5];
					ascPre.mesBuffer[0] = "相手の返答を待っています";
					ascPre.mesBuffer[1] = "キャンセルします。";
					ascPre.mesBuffer[2] = null;
					ascPre.mesBuffer[3] = "相手がキャンセルしました。";
					ascPre.mesBuffer[4] = "通信エラーです。\n中断データの続きに戻ります。";
					ascPre.gma.makeCountDown( 320f, 515f, 40f, 61, 1 );
					ascPre.gma.makeComuTeam( 8, ascPre.mesBuffer, 16, 17, null, new ascPre.cteamFunc( ready2P ) );
					ascPre.AW_PHASE[ix] = 16428;
					return;
				}
				if ( ascPre.gma.makeAwayDialog( true ) )
				{
					ascPre.AW_PHASE[ix] = 16420;
					return;
				}
				killAct( ascPre.resultAct );
				ascPre.AW_PHASE[ix] = 16512;
				return;
			case 16448:
				if ( !checkFade( true ) )
				{
					return;
				}
				mdAction = 0;
				endField();
				ascPre.gma.seniFix( true, false, false );
				ascPre.AW_PHASE[ix] = PHP_MFIELD_RESTART_CHANGE;
				return;
			// Resumes the suspended offline game: gameType comes back from backType, vsMode from
			// gorgType & MASK_CMBMAKE, and mamoCommand is re-issued (1280 after mamoMake when bit
			// 128 is set). The turn-start pass check is then redone.
			case 16512:
				againOffBattle();
				selectBGM();
				ascPre.gameMode = 2;
				ascPre.gameType = ascPre.backType;
				ascPre.vsMode = ( ascPre.gorgType & MASK_CMBMAKE );
				if ( ( ascPre.gameType & 128 ) != 0 )
				{
					ascPre.gma.mamoMake();
					ascPre.gma.mamoCommand( 1280 );
				}
				else
				{
					ascPre.gma.mamoCommand( 256 );
				}
				ascPre.timeShock = 0;
				initSkeyField();
				passCase = !checkBitan( ascPre.plSide, false );
				drawMoveArea( ascPre.plSide == 1 );
				if ( passCase )
				{
					startPass( ascPre.plSide, 0 );
				}
				else
				{
					megaField( true );
					setSkeyField( 7 );
				}
				ascPre.AW_PHASE[ix] = PHP_MFIELD_BASE;
				return;
			// Opens the in-game menu. Online (bit 4096 or 8192) it offers retreat and settings,
			// with the settings key marked by bit 4096 in softData. Offline it adds suspend and,
			// unless BA_FIRE, retry, which is marked when fewer than two lives remain. TESTSW adds
			// win and lose choices.
			case 20480:
				ascPre.gma.makeModeDisp( -1 );
				ascPre.osc.pauseMegaPanel();
				ascPre.gma.chargeHart();
				if ( ( ascPre.gameType & 12288 ) > 0 )
				{
					ascPre.mesBuffer = new string[!ascPre.TESTSW ? 4 : 6];
					ascPre.mesBuffer[0] = "戦場" + ( ascPre.seleStage + 1 ) + "\n\n退却しますか？";
					ascPre.mesBuffer[1] = "退却";
					ascPre.mesBuffer[2] = "設定";
					if ( ascPre.TESTSW )
					{
						ascPre.mesBuffer[3] = "勝利（デバッグ機能です）";
						ascPre.mesBuffer[4] = "敗北（デバッグ機能です）";
					}
					ascPre.gma.makePlaneSelect( ascPre.mesBuffer, 320f, CAM_SIZE, 70f, 32f, 32f, 40f, 0, 1281 );
					driveAct( ascPre.dipaAct );
					ascPre.softData[ascPre.skeyArea + 2] |= 4096;
					ascPre.osc.skeySetDraw( ascPre.skeyArea + 2, 1 );
				}
				else
				{
					ascPre.osc.bannerOn( 1, 1 );
					retryItem = ( ( aevFlag & BA_FIRE ) != 0 ) ? 0 : 1;
					ascPre.mesBuffer = new string[( !ascPre.TESTSW ? 5 : 7 ) + retryItem];
					ascPre.mesBuffer[0] = "戦場" + ( ascPre.seleStage + 1 );
					ascPre.mesBuffer[1] = "中断";
					ascPre.mesBuffer[2] = "退却";
					if ( retryItem > 0 )
					{
						ascPre.mesBuffer[3] = "再戦";
					}
					ascPre.mesBuffer[3 + retryItem] = "設定";
					if ( ascPre.TESTSW )
					{
						ascPre.mesBuffer[4 + retryItem] = "勝利（デバッグ機能です）";
						ascPre.mesBuffer[5 + retryItem] = "敗北（デバッグ機能です）";
					}
					// The offline list has 8 entries only with TESTSW and retry, and that layout
					// is placed at y 530 instead of 490.
					ascPre.gma.makePlaneSelect( ascPre.mesBuffer, 320f, ( ascPre.mesBuffer.Length != 8 ) ? 490f : 530f, 70f, 32f, 32f, 40f, 0, 1281 );
					driveAct( ascPre.dipaAct );
					if ( retryItem > 0 && !ascPre.gma.needHart( 2 ) )
					{
						ascPre.softData[ascPre.skeyArea + 3] |= 4096;
						ascPre.osc.skeySetDraw( ascPre.skeyArea + 3, 1 );
					}
				}
				menuHart( 1 );
				coudPos = 2;
				ascPre.AW_PHASE[ix] = 20484;
				return;
			// dipaRet is renumbered so that both menus share one scheme: 1 suspend, 2 retreat, 3
			// retry, 4 settings, 5 debug win, 6 debug lose. Online maps 1 to 2, 2 to 4, and 3 or
			// more up by 2. Offline without retry moves 3 or more up by 1.
			case 20484:
				ascPre.btime++;
				canRetry = ( ( aevFlag & BA_FIRE ) != 0 ) ? 0 : 1;
				if ( menuHart( 0 ) && ( ascPre.gameType & 12288 ) == 0 && canRetry > 0 && ( ascPre.softData[ascPre.skeyArea + 3] & 4096 ) != 0 && ascPre.gma.needHart( 2 ) )
				{
					ascPre.softData[ascPre.skeyArea + 3] &= -4097;
					ascPre.osc.skeySetDraw( ascPre.skeyArea + 3, 1 );
				}
				if ( playComu( ascPre.plSide ) && wait1P == 0 )
				{
					ascPre.osc.bannerOff( 1 );
					coudPos = 0;
					killAct( ascPre.dipaAct );
					goto case 20528;
				}
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				coudPos = 0;
				ascPre.osc.resumeMegaPanel();
				// 0 means closed without a choice, or answered by the CPU, and resumes the
				// interrupted step through 20528.
				if ( ascPre.dipaRet == 0 )
				{
					ascPre.osc.bannerOff( 1 );
					goto case 20528;
				}
				if ( ( ascPre.gameType & 12288 ) > 0 )
				{
					if ( ascPre.dipaRet == 1 )
					{
						ascPre.dipaRet = 2;
					}
					else if ( ascPre.dipaRet == 2 )
					{
						ascPre.dipaRet = 4;
					}
					else if ( ascPre.dipaRet >= 3 )
					{
						ascPre.dipaRet += 2;
					}
				}
				else if ( canRetry == 0 && ascPre.dipaRet >= 3 )
				{
					ascPre.dipaRet++;
				}
				if ( ascPre.dipaRet == 4 )
				{
					if ( ( ascPre.gameType & 12288 ) > 0 )
					{
						goto case 20540;
					}
					ascPre.osc.bannerOff( 1 );
					setFade( 129, 512, 0, -1 );
					ascPre.AW_PHASE[ix] = 20608;
					return;
				}
				ascPre.gma.makeModeDisp( 2 );
				if ( ascPre.dipaRet == 5 )
				{
					ascPre.osc.bannerOff( 1 );
					if ( ( isEffect & 240 ) != 0 )
					{
						goto case 20536;
					}
					// Debug results fix the counts (72 to 0 for a win, 32 to 64 for a loss).
					// Online, 448 or 449 is sent and 20492 waits for the peer. Both are refused
					// while an effect is pending.
					ascPre.komaVolm[0] = 72;
					ascPre.komaVolm[1] = 0;
					if ( ( ascPre.gameType & 12288 ) == 8192 )
					{
						sendCVData( 448, 0, 0, 0 );
						ascPre.AW_PHASE[ix] = 20492;
					}
					else
					{
						ascPre.AW_PHASE[ix] = PHP_MFIELD_RYOU;
					}
					return;
				}
				if ( ascPre.dipaRet == 6 )
				{
					ascPre.osc.bannerOff( 1 );
					if ( ( isEffect & 240 ) != 0 )
					{
						goto case 20536;
					}
					ascPre.komaVolm[0] = 32;
					ascPre.komaVolm[1] = 64;
					if ( ( ascPre.gameType & 12288 ) == 8192 )
					{
						sendCVData( 449, 0, 0, 0 );
						ascPre.AW_PHASE[ix] = 20492;
					}
					else
					{
						ascPre.AW_PHASE[ix] = PHP_MFIELD_RYOU;
					}
					return;
				}
				if ( ascPre.dipaRet == 3 )
				{
					goto case 20512;
				}
				if ( ascPre.dipaRet == 2 )
				{
					goto case 20496;
				}
				// Suspend. A pending effect with a code up to 48 is rolled back to its start (16,
				// or 160 with bit 128 set), and BA_SETTI is marked. The board is saved and vsMode
				// cleared before 20488.
				if ( ascPre.dipaRet == 1 )
				{
					ascPre.osc.bannerOff( 1 );
					if ( ( isEffect & 240 ) != 0 )
					{
						work = isEffect & 112;
						if ( work <= 48 )
						{
							initBackData( 3 );
							if ( ( isEffect & 128 ) == 0 )
							{
								isEffect = 16;
							}
							else
							{
								isEffect = 160;
							}
						}
						aevFlag |= BA_SETTI;
					}
					saveBanmen();
					ascPre.vsMode = 0;
					goto case 20488;
				}
				return;
			// Answer to the life offer. "No" (2) shows nothing, and otherwise the shop for item 14
			// opens. Both wait in 20537.
			case 20520:
				ascPre.btime++;
				menuHart( 0 );
				if ( ascPre.dipaAct > 0 )
				{
					return;
				}
				if ( ascPre.dipaRet == 2 )
				{
					goto case 20537;
				}
				ascPre.gma.makeBuyDialog( 320f, CAM_SIZE, 70f, 14, -1 );
				ascPre.AW_PHASE[ix] = 20537;
				return;
			// Leaving the menu resumes the interrupted step from the effect code: 16 to 6148, 32
			// or 48 to PHP_MFIELD_IMOVE, 64 to 12304, any other flagged code to 12320. With no
			// effect the pass state is recomputed and 4128 restarts the turn.
			case 20528:
				ascPre.gma.makeModeDisp( 2 );
				if ( ( isEffect & 240 ) != 0 )
				{
					setSkeyField( 6 );
					work = isEffect & 112;
					if ( work == 16 )
					{
						ascPre.AW_PHASE[ix] = 6148;
						return;
					}
					if ( work == 32 || work == 48 )
					{
						ascPre.AW_PHASE[ix] = PHP_MFIELD_IMOVE;
						return;
					}
					if ( work == 64 )
					{
						ascPre.AW_PHASE[ix] = 12304;
						return;
					}
					ascPre.AW_PHASE[ix] = 12320;
					return;
				}
				passCase = !checkBitan( ascPre.plSide, false );
				setSkeyField( !passCase ? 7 : 0 );
				goto case 4128;
			// Settings. After the fade, pending effects are normalised: codes up to 48 are rolled
			// back as in a suspend, and later codes become 80. This pmode is pushed and the return
			// phase set before process 536880640 starts with setePhase 0 and seteMode 128.
			case 20608:
				if ( !checkFade( true ) )
				{
					return;
				}
				mdAction = 0;
				if ( ( isEffect & 240 ) != 0 )
				{
					work = isEffect & 112;
					if ( work <= 48 )
					{
						initBackData( 3 );
						if ( ( isEffect & 128 ) == 0 )
						{
							isEffect = 16;
						}
						else
						{
							isEffect = 160;
						}
					}
					else
					{
						isEffect = 80;
					}
				}
				pushProc( pmode );
				ascPre.AW_PHASE[ix] = 20617;
				ascPre.AW_ASTS[ix] &= -65537;
				nextProcess( 536880640 );
				ascPre.setePhase = 0;
				ascPre.seteMode = 128;
				return;
			case 65535:
				endField();
				return;
			default:
				return;
			}
		}
		else if ( pmode == DMODE_MAIN )
		{
			switch ( ph )
			{
			// Mode caption setup. AW_COUNT1 and AW_SLAVE hold the gameType and gameMode last
			// drawn, and 256 rebuilds whenever either differs. AW_DROID holds up to 10 text
			// objects.
			case 0:
				ascPre.AW_ASTS[ix] |= 65536;
				ascPre.AW_DROID[ix] = new GameObject[10];
				ascPre.AW_COUNT1[ix] = -1;
				ascPre.AW_COUNT4[ix] = 0;
				ascPre.AW_PHASE[ix] = 256;
				return;
			// Rebuilds the caption. modeText names the battle kind and itemText the item rule.
			// dispType 0 shows nothing, 1 shows the mode only, and 2 shows both, alternating;
			// dispType 10 is the checkVSGenDou variant and is drawn as 2.
			case 256:
				if ( ascPre.AW_COUNT1[ix] != ascPre.gameType || ascPre.AW_SLAVE[ix] != ascPre.gameMode )
				{
					ascPre.AW_COUNT1[ix] = ascPre.gameType;
					ascPre.AW_SLAVE[ix] = ascPre.gameMode;
					killDroid( ascPre.AW_DROID[ix] );
					if ( ascPre.gameMode == 1 || ascPre.gameMode == 3 )
					{
						if ( ascPre.resultAct > 0 )
						{
							killDroid( ascPre.AW_DROID[ascPre.resultAct], 10, 3 );
						}
					}
					ascPre.AW_COUNT0[ix] = 90;
					ascPre.AW_COUNT2[ix] = 0;
					isRandom = ( ascPre.overType & 2 ) == 0;
					dispType = -1;
					courseName = eda.STB_COURSE_NAME[( ascPre.gameMode != 1 ) ? ascPre.seleCourse : ( ascPre.rescStage >> 16 )];
					modeText = null;
					itemText = ( ( ascPre.overType & 64 ) != 0 ) ? "マイアイテムあり" : "無料アイテムのみ";
					// sekisyo is false for overType type 19. Otherwise it asks activeSekisyo about
					// seleCourse in gameMode 0 and 1, and about the course in recordData[10] in
					// modes 2 and 3.
					sekisyo = ( ascPre.overType & 31 ) != 19 && ascPre.gma.activeSekisyo( ( ascPre.gameMode != 2 && ascPre.gameMode != 3 ) ? ascPre.seleCourse : ( ascPre.recordData[10] >> 16 ) );
					if ( ( ascPre.gameType & 12544 ) != 0 )
					{
						modeText = sekisyo ? "関所対戦中" : ( isRandom ? "乱入対戦中" : "友達対戦中" );
						dispType = 2;
					}
					else if ( ascPre.gameMode == 2 || ascPre.gameMode == 3 )
					{
						if ( checkVSGenDou( ascPre.gameType ) )
						{
							dispType = 10;
						}
					}
					else if ( ascPre.gameMode == 1 && ( ascPre.vsMode & 8192 ) == 0 && checkVSGenDou( ascPre.gameType ) )
					{
						dispType = 10;
					}
					if ( dispType == 10 )
					{
						modeText = "動物武将";
						itemText = "チャレンジ";
						dispType = 2;
					}
					else if ( dispType < 0 )
					{
						modeText = sekisyo ? "関所チャレンジ" : ( ( ( ascPre.overType & 128 ) != 0 ) ? ( isRandom ? "乱入あり" : "乱入友達のみ" ) : "乱入なし" );
						// Offline, the caption stays hidden while recordData[16] is below 4 or
						// OVS_TRDF is set in recordData[3], except in type 19.
						if ( ( ascPre.recordData[16] < 4 || ( ascPre.recordData[3] & OVS_TRDF ) != 0 ) && ( ascPre.overType & 31 ) != 19 )
						{
							dispType = 0;
						}
						else
						{
							dispType = ( ( ascPre.overType & 128 ) != 0 ) ? 2 : 1;
						}
					}
					// gameMode 0 draws on the UI camera at y 864. Modes 1 and 3 draw into
					// result-panel slots 9 to 12. Any other mode draws at y 935.
					if ( ascPre.gameMode == 0 )
					{
						ascPre.exg.setupWall( -1, 1f, 0 );
						if ( dispType > 0 )
						{
							ascPre.exg.drawText( modeText, 320f, 864f, 130f, 200f, 32794, 24f, 24f, 24f, 16777215, ascPre.uicame, ascPre.AW_DROID[ix], 0 );
						}
						if ( dispType == 2 )
						{
							ascPre.exg.drawText( itemText, 320f, 864f, 130f, 200f, 32794, 24f, 24f, 24f, 16777215, ascPre.uicame, ascPre.AW_DROID[ix], 1 );
							ascPre.AW_DROID[ix][1].SetActive( false );
							ascPre.AW_COUNT3[ix] = 4;
						}
						else
						{
							ascPre.AW_COUNT3[ix] = 0;
						}
					}
					else if ( ascPre.gameMode == 1 || ascPre.gameMode == 3 )
					{
						// Without a result panel, AW_SLAVE -1 no longer matches gameMode, so the
						// rebuild is tried again on the next call.
						if ( ascPre.resultAct == 0 )
						{
							ascPre.AW_SLAVE[ix] = -1;
							return;
						}
						ascPre.exg.setupWall( -1, 1f, 0 );
						ascPre.exg.drawText( courseName, 572f, 260f + ascPre.reoffy - 160f, -3f, 120f, 49170, 32f, 32f, 32f, 16777215, ascPre.AW_DROID[ascPre.resultAct][0], ascPre.AW_DROID[ascPre.resultAct], 12 );
						if ( dispType > 0 )
						{
							ascPre.exg.drawText( modeText, 572f, 303f + ascPre.reoffy - 160f, -3f, 120f, 49170, 32f, 32f, 32f, 16777215, ascPre.AW_DROID[ascPre.resultAct][0], ascPre.AW_DROID[ascPre.resultAct], 10 );
						}
						if ( dispType == 2 )
						{
							ascPre.exg.drawText( itemText, 572f, 303f + ascPre.reoffy - 160f, -3f, 120f, 49170, 32f, 32f, 32f, 16777215, ascPre.AW_DROID[ascPre.resultAct][0], ascPre.AW_DROID[ascPre.resultAct], 11 );
							ascPre.AW_DROID[ascPre.resultAct][11].SetActive( false );
							ascPre.AW_COUNT3[ix] = 4;
						}
						else
						{
							ascPre.AW_COUNT3[ix] = 0;
						}
						if ( dispType > 0 )
						{
							ascPre.exg.drawZoomImage( ascPre.matbox[6], 488f, 306f + ascPre.reoffy - 160f, -2f, 526f, 1942f, 196f, 40f, 49152, 196f, 40f, ascPre.AW_DROID[ascPre.resultAct][0], ascPre.AW_DROID[ascPre.resultAct], 9 );
						}
					}
					else
					{
						ascPre.exg.setupWall( -1, 1f, 0 );
						if ( ( ascPre.gameType & 12544 ) != 0 )
						{
							ascPre.exg.drawText( modeText, 320f, 935f, 399f, 200f, 32794, 24f, 24f, 24f, 16777215, ascPre.uicame, ascPre.AW_DROID[ix], 0 );
							ascPre.exg.drawText( itemText, 320f, 935f, 399f, 200f, 32794, 24f, 24f, 24f, 16777215, ascPre.uicame, ascPre.AW_DROID[ix], 1 );
							ascPre.AW_DROID[ix][1].SetActive( false );
							ascPre.AW_COUNT3[ix] = 4;
						}
						else
						{
							if ( dispType > 0 )
							{
								ascPre.exg.drawText( modeText, 320f, 935f, 399f, 200f, 32794, 24f, 24f, 24f, 16777215, ascPre.uicame, ascPre.AW_DROID[ix], 0 );
							}
							if ( dispType == 2 )
							{
								ascPre.exg.drawText( itemText, 320f, 935f, 399f, 200f, 32794, 24f, 24f, 24f, 16777215, ascPre.uicame, ascPre.AW_DROID[ix], 1 );
								ascPre.AW_DROID[ix][1].SetActive( false );
								ascPre.AW_COUNT3[ix] = 4;
							}
							else
							{
								ascPre.AW_COUNT3[ix] = 0;
							}
						}
					}
				}
				// In gameMode 0, a nonzero AW_COUNT4 parks both texts at y 1500, off the visible
				// caption spot.
				if ( ascPre.gameMode == 0 )
				{
					overObjectPos( ascPre.AW_DROID[ix][0], 2, 0f, ( ascPre.AW_COUNT4[ix] != 0 ) ? 1500f : 864f, 0f );
					overObjectPos( ascPre.AW_DROID[ix][1], 2, 0f, ( ascPre.AW_COUNT4[ix] != 0 ) ? 1500f : 864f, 0f );
				}
				// The blink runs when COUNT3 is 4. COUNT2 cycles 1, 2, 3, 0: odd values hide text
				// COUNT2/2 for 30 calls and even values show it for 90. Text 0 shows 90 calls, a
				// 30-call gap follows, then text 1 shows 90, and so on. Panel texts use slots 10
				// and 11.
				if ( ascPre.AW_COUNT3[ix] == 0 || --ascPre.AW_COUNT0[ix] > 0 )
				{
					return;
				}
				if ( ++ascPre.AW_COUNT2[ix] == ascPre.AW_COUNT3[ix] )
				{
					ascPre.AW_COUNT2[ix] = 0;
				}
				if ( ( ascPre.AW_COUNT2[ix] & 1 ) != 0 )
				{
					ascPre.AW_COUNT0[ix] = 30;
					if ( ascPre.gameMode == 1 || ascPre.gameMode == 3 )
					{
						eneOff( ascPre.AW_DROID[ascPre.resultAct], ascPre.AW_COUNT2[ix] / 2 + 10, 1 );
					}
					else
					{
						eneOff( ascPre.AW_DROID[ix], ascPre.AW_COUNT2[ix] / 2, 1 );
					}
				}
				else
				{
					ascPre.AW_COUNT0[ix] = 90;
					if ( ascPre.gameMode == 1 || ascPre.gameMode == 3 )
					{
						eneOn( ascPre.AW_DROID[ascPre.resultAct], ascPre.AW_COUNT2[ix] / 2 + 10, 1 );
					}
					else
					{
						eneOn( ascPre.AW_DROID[ix], ascPre.AW_COUNT2[ix] / 2, 1 );
					}
				}
				return;
			// Teardown only clears modeAct; the text objects are not freed in this step.
			case 65535:
				ascPre.modeAct = 0;
				return;
			default:
				return;
			}
		}
		else if ( pmode == HELL_HART )
		{
			switch ( ph )
			{
			// With needHart(999) there is no animation: the actor waits 60 calls in 2048.
			// Otherwise calLostTarget leaves the target in mesvec3. AW_FARRAY holds x in 0-9
			// (starting at -90), y offsets in 10-19, speeds in 20-29 (starting at 8) and piece
			// offsets in 30-35. AW_ARRAY holds states in 0-9, timers in 10-19 and an arc counter
			// in 20.
			case 0:
				if ( ascPre.gma.needHart( 999 ) )
				{
					ascPre.AW_COUNT0[ix] = 60;
					ascPre.AW_PHASE[ix] = 2048;
					return;
				}
				calLostTarget();
				ascPre.AW_SCX[ix] = ascPre.mesvec3.x;
				ascPre.AW_SCY[ix] = ascPre.mesvec3.y;
				ascPre.AW_PZ[ix] = ascPre.mesvec3.z;
				ascPre.AW_DROID[ix] = new GameObject[13];
				ascPre.AW_ARRAY[ix] = new int[23];
				ascPre.AW_FARRAY[ix] = new float[36];
				fillArray( ascPre.AW_FARRAY[ix], 0, 10, -90f );
				fillArray( ascPre.AW_FARRAY[ix], 20, 10, 8f );
				ascPre.AW_PHASE[ix] = 256;
				return;
			case 256:
			case 320:
			case 384:
				// One pass over the ten sprites. State 0 waits TBL_DELHYO_WAIT[n] calls, then
				// spawns the sprite with a y offset of -15, 0 or 15 (by n % 3) plus up to 10 at
				// random and a random frame. Sprite 0 also plays a sound chosen by vsColor[0].
				for ( work = 0; work < 10; work++ )
				{
					state = ascPre.AW_ARRAY[ix][work];
					if ( state == 0 )
					{
						if ( ++ascPre.AW_ARRAY[ix][work + 10] < TBL_DELHYO_WAIT[work] )
						{
							continue;
						}
						ascPre.AW_FARRAY[ix][work + 10] = -15f + work % 3 * 15f + ascPre.makeRandom( 10f );
						if ( work == 0 )
						{
							if ( ascPre.vsColor[0] != 0 )
							{
								playSE( 41, 3, -1 );
							}
							else
							{
								playSE( 40, 3, -1 );
							}
						}
						ascPre.exg.drawZoomImage( ascPre.matbox[21], ascPre.AW_FARRAY[ix][work], ascPre.AW_FARRAY[ix][work + 10] + ascPre.AW_SCY[ix], ascPre.AW_PZ[ix] - 55f + ascPre.AW_FARRAY[ix][work + 10] / 30f, ascPre.makeRandomInt( 16 ) * 64f, ( ascPre.vsColor[0] != 0 ) ? 0f : 512f, 64f, 64f, 138, 128f, 128f, ascPre.uicame, ascPre.AW_DROID[ix], work );
						ascPre.AW_ARRAY[ix][work] = 1;
						continue;
					}
					if ( state == 1 )
					{
						// State 1 moves right at its speed until x reaches AW_SCX - 10 - 6n, so
						// sprite 3 stops at AW_SCX - 28. It then enters state 2 with speed 3.
						if ( ( ascPre.AW_FARRAY[ix][work] += ascPre.AW_FARRAY[ix][work + 20] ) > ascPre.AW_SCX[ix] - 10f - work * 6f )
						{
							ascPre.AW_FARRAY[ix][work] = ascPre.AW_SCX[ix] - 10f - work * 6f;
							ascPre.AW_ARRAY[ix][work] = 2;
							ascPre.AW_FARRAY[ix][work + 20] = 3f;
						}
						ascPre.AW_ARRAY[ix][work + 10]++;
					}
					else if ( state == 2 || state == 3 )
					{
						// Once ph reaches PHP_MFIELD_INSTAGE, waiting sprites switch to state 3
						// after a delay of 21 - n, so sprite 9 leaves 9 calls before sprite 0.
						// Speed then grows by 0.6 per call up to 12.
						if ( state == 2 && ph >= PHP_MFIELD_INSTAGE )
						{
							ascPre.AW_ARRAY[ix][work] = 3;
							ascPre.AW_ARRAY[ix][work + 10] = 21 - work;
							if ( work == 0 )
							{
								ascPre.AW_ARRAY[ix][20] = 20;
							}
							state = 3;
						}
						if ( state == 3 )
						{
							if ( ascPre.AW_ARRAY[ix][work + 10] > 0 )
							{
								ascPre.AW_ARRAY[ix][work + 10]--;
							}
							else
							{
								if ( ( ascPre.AW_FARRAY[ix][work + 20] += 0.6f ) > 12f )
								{
									ascPre.AW_FARRAY[ix][work + 20] = 12f;
								}
								ascPre.AW_FARRAY[ix][work] += ascPre.AW_FARRAY[ix][work + 20];
							}
							// Sprite 0 also moves the three pieces along a 20-step arc: x =
							// AW_FARRAY[30]*step/20 and y = (AW_FARRAY[33] + 30)*step/20 - 30 -
							// sin(step*pi/20)*60. At step 10 the arc sits 60 below the straight
							// line.
							if ( work == 0 )
							{
								step = --ascPre.AW_ARRAY[ix][20];
								if ( step >= 0 )
								{
									posX = ascPre.AW_FARRAY[ix][30] * step / 20f;
									posY = ( ascPre.AW_FARRAY[ix][33] + 30f ) * step / 20f - 30f - Mathf.Sin( step * 3.1415927f / 20f ) * 60f;
									overObjectPos( ascPre.AW_DROID[ix][10], 14, posX, posY, 0f );
									overObjectPos( ascPre.AW_DROID[ix][11], 14, posX - 10f, posY - 14f, 0f );
									overObjectPos( ascPre.AW_DROID[ix][12], 14, posX - 20f, posY, 0f );
								}
							}
						}
					}
					else if ( state != 4096 )
					{
						continue;
					}
					// Every drawn sprite bobs by sin((timer % 10)*pi/10)*5, at most 5 units above
					// its base y.
					overObjectPos( ascPre.AW_DROID[ix][work], 6, ascPre.AW_FARRAY[ix][work], ascPre.AW_SCY[ix] + ascPre.AW_FARRAY[ix][work + 10] - Mathf.Sin( ascPre.AW_ARRAY[ix][work + 10] % 10 * 3.1415927f / 10f ) * 5f, 0f );
				}
				// ph 256 moves on once sprite 2 has stopped (state 2 or more). The next phase
				// spawns the three pieces and releases the master, after the one-call COUNT0 and
				// any running sequence. The last phase kills the actor once sprite 9 passes x 740.
				if ( ph == 256 )
				{
					if ( ascPre.AW_ARRAY[ix][2] < 2 )
					{
						return;
					}
					ascPre.AW_COUNT0[ix] = 1;
					ascPre.AW_PHASE[ix] = PHP_MFIELD_RESTART_CHANGE;
					return;
				}
				if ( ph == PHP_MFIELD_RESTART_CHANGE )
				{
					if ( --ascPre.AW_COUNT0[ix] > 0 )
					{
						return;
					}
					if ( ascPre.coseqAct > 0 )
					{
						return;
					}
					resultHart( 1 );
					playSE( 8, 2, -1 );
					for ( work = 0; work < 3; work++ )
					{
						// Each piece's starting offset is computed from AW_SCX and the sprites'
						// own positions and stored in AW_FARRAY[30 + n] and [33 + n] during the
						// draw call; the arc in state 3 reads them back.
						ascPre.exg.drawZoomImage( ascPre.matbox[3], ascPre.AW_FARRAY[ix][30 + work] = ascPre.AW_SCX[ix] + 60f - work * 10f - ascPre.AW_FARRAY[ix][work], ascPre.AW_FARRAY[ix][33 + work] = ( ( work != 1 ) ? 5f : -9f ) - ascPre.AW_FARRAY[ix][10 + work], -1f, 112f, 762f, 26f, 24f, 49290, 26f, 24f, ascPre.AW_DROID[ix][0], ascPre.AW_DROID[ix], 10 + work );
					}
					ascPre.AW_SLAVE[ascPre.AW_MASTOR[ix]] = 0;
					ascPre.AW_PHASE[ix] = PHP_MFIELD_INSTAGE;
					return;
				}
				if ( ascPre.AW_FARRAY[ix][9] < 740f )
				{
					return;
				}
				killAct( ix );
				return;
			// No-animation path: shows the hearts for 60 calls, waits for any sequence, then
			// releases the master and kills itself.
			case 2048:
				resultHart( 0 );
				if ( --ascPre.AW_COUNT0[ix] > 0 )
				{
					return;
				}
				if ( ascPre.coseqAct > 0 )
				{
					return;
				}
				ascPre.AW_SLAVE[ascPre.AW_MASTOR[ix]] = 0;
				killAct( ix );
				return;
			}
		}
	}
}
