/*
 * Runs the online match-up for one slot as a phase machine kept in AW_PHASE[ix]. procComu is
 * called repeatedly with the current phase, and each call either waits, advances the phase or
 * jumps to another case. It first asks cmc on channel 2 for a pairing. It then uses Photon to meet
 * the paired player in a two-player room, swaps profile and stage data through pho's answer slots,
 * watches the match, and reconnects and negotiates a resume when both sides allow it. limitPhoton
 * and retryPhoton guard most waiting phases against timeouts and lost connections, and the
 * room-list helpers find the opponent's room by matTarget; shared fields such as matchMode,
 * matchWait, cobaMode and cobaResult carry state between calls.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class gameMain : ascPre {

	/// <summary>
	/// Acts only when pmode is 0x2A00, and ph is the phase saved in AW_PHASE[ix]. AW_COUNT0[ix] is
	/// the per-phase countdown. AW_COUNT3[ix] holds the matchMode a request was started for, so a
	/// phase that sees matchMode change restarts at 256.
	/// </summary>
	public void procComu( int ix , int pmode , int ph ) {
		if ( pmode == 0x2A00 ) {
			int t;
			String wd;
			switch ( ph ) {
			// Entry runs only when normalComu is set and clears any wait and mode, so the dispatch
			// below returns until matchMode is set elsewhere.
			case 0 :
				if ( ! normalComu) return ;
				matchWait = 0;
				AW_COUNT3 [ ix ] = matchMode = 0;
				goto case 256 ;
			case 256 :
				AW_PHASE [ ix ] = PHP_RANK_SBASE;
				goto case PHP_RANK_SBASE ;
			// Dispatch on matchMode: 256 starts request 29, 1024 starts request 28 and 512 starts
			// request 26. Modes 1280 and 1536 rewrite matchMode to 512 first, so after their
			// request succeeds the 513/769 case re-dispatches into phase 1024. Unknown modes
			// return without changing the phase.
			case PHP_RANK_SBASE :
				AW_COUNT3 [ ix ] = matchMode;
				if ( matchMode == 0 ) {									//対戦しない
					return;
				} else if ( matchMode == 256 ) {
					AW_PHASE [ ix ] = 512;
					goto case 512 ;
				} else if ( matchMode == 1024 ) {
					AW_PHASE [ ix ] = 768;
					goto case 768 ;
				} else if ( matchMode == 512 ) {
					AW_PHASE [ ix ] = 1024;
					goto case 1024 ;
				} else if ( matchMode == 1280 ) {
					AW_COUNT3 [ ix ] = matchMode = 512;
					AW_PHASE [ ix ] = 512;
					goto case 512 ;
				} else if ( matchMode == 1536 ) {
					AW_COUNT3 [ ix ] = matchMode = 512;
					AW_PHASE [ ix ] = 768;
					goto case 768 ;
				}
				return;
			// Phases 512, 768 and 1024 wait for cmc channel 2 to be idle, start one request and
			// step to 513, 769 or 1025 to poll its result.
			case 512 :
				if ( matchMode != AW_COUNT3 [ ix ] ) goto case 256 ;
				if ( cmc.busyComu ( 2 ) ) return;
				cmc.ConnectStart ( 2 , 29 );
				++ AW_PHASE [ ix ];
				return;
			case 768 :
				if ( matchMode != AW_COUNT3 [ ix ] ) goto case 256 ;
				if ( cmc.busyComu ( 2 ) ) return;
				cmc.ConnectStart ( 2 , 28 );
				++ AW_PHASE [ ix ];
				return;
			case 1024 :
				if ( matchMode != AW_COUNT3 [ ix ] ) goto case 256 ;
				// matchWait, raised by offMatch or by a lost connection, delays the pairing
				// request by that many calls.
				if ( matchWait > 0 ) {
					-- matchWait;
					return;
				}
				if ( ! needHart ( 1 ) ) return;
				if ( cmc.busyComu ( 2 ) ) return;
				cmc.ConnectStart ( 2 , 26 );
				++ AW_PHASE [ ix ];
				return;
			// A failed request is retried after 600 calls through 514/770. On success any mode but
			// 512 ends at 0, while 512 goes on to pairing; for example matchMode 1280 goes to
			// phase 512, then on success re-dispatches as 512 into phase 1024.
			case 513 :
			case 769 :
				if ( matchMode != AW_COUNT3 [ ix ] ) goto case 256 ;
				if ( cmc.busyComu ( 2 ) ) return;
				if ( cmc.comuResult [ 2 ] <0 ) {
					AW_COUNT0 [ ix ] = 600;
					++ AW_PHASE [ ix ];
					return;
				}
				if ( matchMode != 512 ) {
					matchMode = 0;
				}
				goto case 256 ;
			// When AW_COUNT0 runs out, the phase drops by 2 back to its request phase, so 1026
			// returns to 1024.
			case 514 :
			case 770 :
			case 1026 :
				if ( matchMode != AW_COUNT3 [ ix ] ) goto case 256 ;
				if ( -- AW_COUNT0 [ ix ] > 0 ) return;
				AW_PHASE [ ix ] -= 2;
				return;
			case 1025 :
				if ( matchMode != AW_COUNT3 [ ix ] ) goto case 256 ;
				if ( cmc.busyComu ( 2 ) ) return;
				if ( cmc.comuResult [ 2 ] <0 ) {
					AW_COUNT0 [ ix ] = 600;
					++ AW_PHASE [ ix ];
					return;
				}
				// A match[0] other than 2 means no pairing yet, so the request is retried after
				// 180 calls.
				if ( match [ 0 ] != 2 ) {
					cocoMatch += 50;
					AW_COUNT0 [ ix ] = 180;
					++ AW_PHASE [ ix ];
					return;
				}
				cocoMatch += BQU_BASE;
				con_mamo_room = match[1];
				con_bahost_id = match[2];
				con_baguest_id = match[3];
				// The side whose userID equals the host ID becomes host (cobaMode 11) and creates
				// the room; the other side (12) searches for a room created by matTarget.
				if ( con_bahost_id == userID ) {
					cobaMode =11;
					matTarget = con_baguest_id;
				} else {
					cobaMode  =12;
					matTarget = con_bahost_id;
				}
				// matchCount is one budget for all lobby and room setup, spent by limitPhoton on
				// each guarded call and not reset between phases.
				matchCount = 1800;
				AW_PHASE [ ix ] = 4096;
				goto case 4096 ;
			case 4096 :
				// A leftover lobby connection is torn down through 4608 first. Without needHart(1)
				// the mode becomes 1280, so dispatch restarts at request phase 512.
				if ( pho.lobbyPhase >0 ) goto case 4608 ;
				if ( matchMode != 512 || matchWait > 0 ) goto case 256 ;
				if ( ! needHart (1) ) {
					matchMode = 1280;
					goto case 256 ;
				}
				PhotonNetwork.sendRate = 3;
				PhotonNetwork.sendRateOnSerialize = 3;
				PhotonNetwork.playerName = userID + ( ":" + userName );
				PhotonNetwork.ConnectUsingSettings ("0.1");
				retryMode = retryAnser = 0;
				AW_PHASE [ ix ] = PHP_COBBY_CONNECT;
				return;
			case 4608 :
				// Full disconnect and reset, then 60 calls of waiting in 4609 before 4096 is tried
				// again.
				PhotonNetwork.Disconnect();
				retryAnser = retryMode = cobaResult = pho.lobbyPhase = 0;
				hoConnect = false;
				delRoomList();
				AW_COUNT0 [ ix ] = 60;
				AW_PHASE [ ix ] = 4609;
				return;
			case 4609 :
				if ( -- AW_COUNT0 [ ix ] >0 ) return;
				AW_PHASE [ ix ] = 4096;
				return;
			case PHP_COBBY_CONNECT :
				if ( limitPhoton (ix,true) ) return;
				if ( pho.lobbyPhase <2 ) return;
				goto case 5376 ;
			case 5376 :
				// A host goes straight to room creation. A guest rescans every 300 calls until the
				// room created by matTarget is listed, then joins it with a 600-call counter.
				roomList = PhotonNetwork.GetRoomList ();
				// Clearing the parsed list makes checkRoom rebuild it from this roomList.
				delRoomList ();
				if ( cobaMode == 11 ) goto case 8192 ;						//HOST
				if ( roomList == null || roomList.Length == 0 ) {		//ルーム無し
					AW_COUNT0 [ ix ] = 300;
					AW_PHASE [ ix ] = PHP_COBBY_WAIT;
					return;
				}
				convRoomList ();										//対象候補取得
				t = checkRoom ( false );
				if ( t >= 0 ) {											//対戦可能環境確認
					pho.roomPhase = 0;
					PhotonNetwork.JoinRoom ( roomList [ t ].name );
					AW_COUNT0 [ ix ] = 600;
					AW_PHASE [ ix ] = PHP_COBOOM_JOIN;
				} else {
					AW_COUNT0 [ ix ] = 300;
					AW_PHASE [ ix ] = PHP_COBBY_WAIT;
				}
				return;
			case PHP_COBBY_WAIT :
				if ( limitPhoton ( ix , true ) ) return;
				if ( -- AW_COUNT0 [ ix ] >0 ) return;
				goto case 5376 ;
			case 8192 :
				// Keys "0", "1", "2" and "4" hold name, ID, overType and recordData[59]. The guest
				// reads them back in 8452 and convRoomList reads the first three, so values are
				// stored as strings for int.Parse.
				pho.roomPhase = 0;
				roomhat = new ExitGames.Client.Photon.Hashtable ();
				roomhat ["0"] = userName;
				roomhat ["1"] = ( "" + userID );
				roomhat ["2"] = ( "" + overType );
				roomhat ["4"] = ( "" + recordData [ 59 ] );
				PhotonNetwork.CreateRoom ( null , true , true , 2 , roomhat , TBL_ENABLE_PRO );
				AW_PHASE [ ix ] = 8193;
				return;
			case 8193 :
				if ( limitPhoton ( ix , true ) ) return;
				if ( pho.roomPhase == 0 ) return;
				AW_PHASE[ix] = 8194;
				return ;
			case 8194 :
				if ( limitPhoton ( ix , true ) ) return;
				// The guest's first message fills slots 0 to 3 with its recordData[59],
				// recordData[30], userID and overType, plus its name as the string. The host
				// answers with 99, its recordData[30], a random seed and a side of 0 or 1, which
				// the guest reads in 8452.
				if ( pho.ansCore >0 ) {
					cocoMatch += 2000;
					getAns ();
					aiteRenZ = holdAns [ 0 ];
					aiteChara = holdAns [ 1 ];
					aiteID = holdAns [ 2 ];
					aiteMode = holdAns [ 3 ];
					aiteName = holdStr;
					cobaSeed = makeRandomInt ( 0x7fffffff );
					cobaSide = ( makeRandomInt ( 256 ) < 128 ) ? 0 :1 ;			//val-b なぜかbool型だと代入がマズイ?
					pho.sendAnsData ( 15 , 99 , recordData [ 30 ] , cobaSeed , cobaSide );
					AW_COUNT0[ix] = 600;
					AW_PHASE[ix] = 8200;
				}
				return;
			case 8200 :
			case 8202 :
			case 8204 :
				if ( limitPhoton ( ix , true ) ) return;
				// In the host handshake, 8200 waits for the acknowledgement, 8202 reads the
				// guest's stage data and sends its own, and 8204 waits again and marks the match
				// ready.
				if ( ph == 8200 ) {
					if ( (pho.ansBack & 15)>0 ) {
						AW_COUNT0 [ix]  = 600;
						AW_PHASE[ix] = 8202;
						kottiRenZ = recordData [ 59 ];								//colaアイテム
					}
				} else if ( ph == 8202 ) {
					if ( pho.ansCore >0 ) {
						getAns ();
						aiteRenF = holdAns [ 3 ];
						getOpenStage ();
						aiteItem = pho.rcvStr + "" ;
						kottiRenF = ply . frirenRead ( aiteID );
						wd = makeItemVst ();
						// Stage data is sent as recordData[15] plus recordData[16]*0x10000 +
						// recordData[17], the layout getOpenStage unpacks. With SEB[8] set, 1 and
						// 0xf00f0 go instead, and the latter unpacks to 0xf and 0xf0.
						if ( SEB[8] == 0 ) { pho.sendString ( 15 , recordData [ 15 ] , (recordData [ 16 ] *0x10000 + recordData [ 17 ] ), 0 , kottiRenF , wd );
						} else { pho.sendString ( 15 , 1 , 0xf00f0 , 0 , kottiRenF , wd ); }
						AW_PHASE[ix] = 8204;
					}
				} else {
					if ( (pho.ansBack & 15)>0 ) {
						makeFreeArea ( limStage , 2 );								//再戦考察領域
						cocoMatch = 9500;
						cobaResult = 129;
						retryAnser = retryMode = cobaAnser = 0;
						AW_PHASE [ix] = 8512;
					}
				}
				return;
			case PHP_COBOOM_JOIN :
				if ( limitPhoton ( ix , true ) ) return;
				// A negative roomPhase means the join failed, and 4096 then disconnects through
				// 4608 before reconnecting.
				if ( pho.roomPhase <0 ) goto case 4096 ;
				if ( pho.roomPhase == 0 ) return;
				cocoMatch += 2000;
				kottiRenZ = recordData [ 59 ];									//colaアイテム
				pho.sendString (  15 , kottiRenZ , recordData [ 30 ] , userID , overType , userName	);
				AW_PHASE[ix] = 8450;
				return ;
			case 8450 :
				if ( limitPhoton ( ix , true ) ) return;
				if ( (pho.ansBack & 15)>0 ) {
					AW_PHASE[ix] = 8452;
				}
				return;
			case 8452 :
				if ( limitPhoton ( ix , true ) ) return;
				if ( pho.ansCore >0 ) {
					getAns ();
					// The host's chara, seed and side come from the answer slots, and its name,
					// ID, mode and item come from the room properties.
					aiteChara = holdAns [ 1 ];
					cobaSeed = holdAns [ 2 ];
					cobaSide = holdAns [ 3 ];
					nowRoom = PhotonNetwork.room;
					aiteName = (String)nowRoom.customProperties [ "0" ];
					aiteID = int . Parse ( (String)nowRoom.customProperties [ "1" ] );
					aiteMode = int . Parse ( (String)nowRoom.customProperties [ "2" ] );
					aiteRenZ = int . Parse ( (String)nowRoom.customProperties [ "4" ] );
					kottiRenF = ply . frirenRead ( aiteID );
					wd = makeItemVst ();
					if ( SEB[8] == 0 ) { pho.sendString ( 15 , recordData [ 15 ] , (recordData [ 16 ] *0x10000 + recordData [ 17 ] ), 0 , kottiRenF , wd );
					} else { pho.sendString ( 15 , 1 , 0xf00f0 , 0 , kottiRenF , wd ); }
					AW_COUNT0[ix] = 600;
					AW_PHASE[ix] = 8456;
				}
				return;
			case 8456 :
			case 8458 :
				if ( limitPhoton ( ix , true ) ) return;
				if ( ph == 8456 ) {
					if ( (pho.ansBack & 15)>0 ) {
						AW_PHASE[ix] = 8458;
					}
				} else {
					if ( (pho.ansCore & 15)>0 ) {
						getAns ();
						aiteRenF = holdAns [ 3 ];
						getOpenStage ();
						aiteItem = pho.rcvStr + "" ;
						makeFreeArea ( limStage , 2 );								//再戦考察領域
						cocoMatch = 9500;
						// The guest's ready mark is cobaResult 1, while the host uses 129.
						cobaResult = 1;
						retryAnser = retryMode = cobaAnser = 0;
						AW_PHASE [ix] = 8512;
					}
				}
				return;
			case 8512 :
				if ( limitPhoton ( ix , true ) ) return;
				// Waits for cobaAnser, which is set elsewhere, before watching the match; losing
				// the room or the opponent first goes to the leave path.
				if ( PhotonNetwork.room ==null || PhotonNetwork.room.playerCount < 2 ) goto case 8704 ;
				if ( cobaAnser == 0 ) return ;					//最終解答が得られていない
				AW_PHASE[ix] = PHP_COBOOM_CHECK;				//戦闘待機
				return ;
			case PHP_COBOOM_CHECK :
				// A mode change leaves quietly. matchWait or the opponent's slot-4 end flag ends
				// with cobaResult -1 after 60 calls. A lost room gives up (retryMode 0), waits 180
				// calls and gives up (1), or reconnects (2) with a retryPhoton budget of 2400
				// calls.
				if ( matchMode != 512 ) {				//対戦状態 監視
					retryMode = retryAnser = 0;
					goto case 8704 ;
				}
				if ( matchWait > 0 ) {					//終了指示
					retryMode = retryAnser = 0;
					cobaResult =-1;
					AW_COUNT0 [ ix ] = 60;
					AW_PHASE [ ix ] = 8976;
					matchMode = 0;
					return;
				}
				if ( (pho.ansCore & 16 ) > 0 ) {		//相手側終了
					// Only bit 16 is passed, so only slot 4 is copied.
					getAns (16);
					retryMode = retryAnser = 0;
					cobaResult =-1;
					AW_COUNT0 [ ix ] = 60;
					AW_PHASE [ ix ] = 8976;
					matchMode = 0;
					return;
				}
				if ( ! PhotonNetwork.connected || PhotonNetwork.room ==null
					|| PhotonNetwork.room.playerCount < 2 ) {	//部屋状態 監視
					if ( retryMode == 0 ) goto case 9096 ;
					retryAnser =1;								//戦闘準備伝達
					cocoTime = 2400;							//最大戦闘待機
					cocoMatch =0;
					if ( retryMode ==1 ) {
						AW_COUNT0[ix] = 180;
						AW_PHASE [ ix ] = 9088;
					} else {
						AW_PHASE [ ix ] = PHP_COBOOM_RETRY;
					}
				}
				return;
			case 8976 :
				if ( -- AW_COUNT0 [ ix ] >0 ) return;
				goto case 8704 ;
			case 8704 :
				// Inside a room, cobaResult is cleared and 8705 allows up to 900 calls for
				// roomPhase to fall to 0 before forcing it. Both branches end in the full
				// disconnect at 4608.
				if ( PhotonNetwork.room != null && pho.roomPhase>0 ) {	//部屋に居る
					cobaResult = 0;
					PhotonNetwork.LeaveRoom ();
					AW_COUNT0 [ ix ] = 900;
					AW_PHASE [ ix ] = 8705;
				} else {	//部屋に居ない
					pho.roomPhase = 0;
					goto case 4608 ;
				}
				return;
			case 8705 :
				if ( pho.roomPhase >0 ) {
					if ( -- AW_COUNT0 [ ix ] >0 ) return;
					pho.roomPhase = 0;
				}
				goto case 4608 ;
			case 9088 :
				if ( -- AW_COUNT0 [ ix ] >0 ) return;
				retryAnser =-1;
				goto case 9096 ;
			case 9096 :
				// Clearing matchMode makes 4096 later fall back to 256, where the dispatch stops.
				cobaResult = 0;
				matchMode =0;
				goto case 8704 ;
			case PHP_COBOOM_RETRY :
				// Waits for retryAnser of 16 or more, set elsewhere. A host still in its room only
				// waits for the guest's retry point; otherwise the side leaves (up to 300 calls),
				// disconnects, reconnects and rebuilds the room.
				if ( retryAnser < 16 ) return;
				if ( cobaMode == 11
					 && PhotonNetwork.room !=null ) {
					cocoMatch += 1000;
					AW_PHASE [ ix ] = 12336;
					return;
				}
				if ( PhotonNetwork.room != null && pho.roomPhase> 0 ) {	//部屋に居る
					PhotonNetwork.LeaveRoom ();
					AW_COUNT0 [ ix ] = 300;
					AW_PHASE [ ix ] = 12290;	//部屋出待
					return;
				}
				pho.roomPhase = 0;
				goto case 12292 ;
			case 12290 :	//部屋出待
				if ( retryPhoton ( ix , false ) ) return;
				if ( pho.roomPhase >0 ) {
					if ( -- AW_COUNT0 [ ix ] >0 ) return;
					cocoMatch += 50;
					pho.roomPhase = 0;
				}
				goto case 12292 ;
			case 12292 :
				cocoMatch += 50;
				PhotonNetwork.Disconnect();
				pho.lobbyPhase =0;
				// Clearing hoConnect makes retryPhoton start checking for drops only once the new
				// connection is seen.
				hoConnect = false;
				delRoomList();
				AW_PHASE[ix] = 12293;
				return ;
			case 12293 :
				if ( retryPhoton ( ix , false ) ) return;
				if ( PhotonNetwork.connected ) return ;
				PhotonNetwork.sendRate = 3;
				PhotonNetwork.sendRateOnSerialize = 3;
				PhotonNetwork.playerName = userID + ( ":" + userName );
				PhotonNetwork.ConnectUsingSettings ("0.1");
				AW_PHASE [ix] = 12294;
				return ;
			case 12294 :
				if ( retryPhoton ( ix , true ) ) return;
				if ( pho.lobbyPhase <2 ) return ;
				cocoMatch += 2000;
				if ( cobaMode == 11 ) goto case 12320 ;				//HOST
				// A count of 1 runs the first search on the next call, and later searches repeat
				// every 300 calls.
				AW_COUNT0 [ ix ] = 1;
				AW_PHASE [ ix ] = 12304;
				return;
			case 12304 :	//再接続対象検索
				if ( retryPhoton ( ix , true ) ) return;
				if ( -- AW_COUNT0 [ ix ] >0 ) return;
				roomList = PhotonNetwork.GetRoomList ();
				delRoomList ();
				AW_COUNT0 [ ix ] = 300;
				if ( roomList == null || roomList.Length == 0 )		//ルーム無し
					return;
				convRoomList ();										//対象候補取得
				t = checkRoom ( false );
				if ( t >= 0 ) {											//対戦可能環境確認
					cocoMatch += BQU_BASE;
					pho.roomPhase = 0;
					PhotonNetwork.JoinRoom ( roomList [ t ].name );
					AW_COUNT0 [ ix ] = 600;
					AW_PHASE [ ix ] = 12312;
				}
				return;
			case 12312 :
				if ( retryPhoton ( ix , true ) ) return;
				if ( pho.roomPhase <0 ) goto case 12304 ;
				if ( pho.roomPhase == 0 ) return;
				cocoMatch += 1000;
				// Each side sends its retryPoint in slot 0 and reads the other's into aiteRetry;
				// the guest sends first and the host replies in 12336.
				pho.sendAnsData ( 15 , retryPoint , 0 , 0 , 0 );
				AW_PHASE[ix] = 12313;
				return ;
			case 12313 :
				if ( retryPhoton ( ix , true ) ) return;
				if ( (pho.ansBack & 15) == 0 ) return;
				AW_PHASE[ix] = 12314;
				goto case 12314 ;
			case 12314 :
				if ( retryPhoton ( ix , true ) ) return;
				if ( pho.ansCore == 0 ) return;
				getAns ();
				aiteRetry = holdAns [ 0 ];
				cocoMatch += 1000;
				goto case 12416 ;
			case 12320 :
				pho.roomPhase = 0;
				roomhat = new ExitGames.Client.Photon.Hashtable ();
				roomhat ["0"] = userName;
				roomhat ["1"] = ( "" + userID );
				roomhat ["2"] = ( "" + overType );
				// The rebuilt room stores 0 for the item key instead of recordData[59].
				roomhat ["4"] = ( "" + 0 );
				PhotonNetwork.CreateRoom ( null , true , true , 2 , roomhat , TBL_ENABLE_PRO );
				AW_PHASE [ ix ] = 12321;
				return;
			case 12321 :
				if ( retryPhoton ( ix , true ) ) return;
				if ( pho.roomPhase == 0 ) return ;
				cocoMatch += 2000;
				AW_PHASE[ix] = 12336;
				return ;
			case 12336 :
				if ( retryPhoton ( ix , true ) ) return;
				if ( pho.ansCore >0 ) {
					cocoMatch += 2000;
					getAns ();
					aiteRetry = holdAns [ 0 ];
					pho.sendAnsData ( 15 , retryPoint , 0 , 0 , 0 );
					AW_PHASE[ix] = 12337;
				}
				return;
			case 12337 :
				if ( retryPhoton ( ix , true ) ) return;
				if ( (pho.ansBack & 15) == 0 ) return;
				cocoMatch += 1000;
				goto case 12416 ;
			case 12416 :
				// The resume decision compares the own retryPoint with aiteRetry. 0 or 1 resumes
				// only against 256. 16 or 32 gives up below 256 and otherwise resumes, sending
				// backCV against exactly 256. 256 gives up against 256, and against 288 resumes
				// only when backCV[0] is 255. Other values give up against 288 or below 16. For
				// example, own 256 against 16 resumes.
				if ( retryPoint == 0 || retryPoint == 1 ) {
					if ( aiteRetry == 256 ) goto case 12448 ;
					goto case 12480 ;
				}
				if ( retryPoint == 16 || retryPoint == 32 ) {
					if ( aiteRetry < 256 ) goto case 12480 ;
					if ( aiteRetry == 256 ) {
						pho.sendAnsData ( 15 , backCV [ 0 ] , backCV [ 1 ] , backCV [ 2 ] , backCV [ 3 ]  );	//HOSTへ通知
					} else {
						pho.ansBack |= 15;							//HOSTへ通知不要
					}
				} else if ( retryPoint == 256 ) {
					if ( aiteRetry == (256 | 32) ) {
						if ( backCV [ 0 ] == 255 ) {				//通知があったのでHOSTへ再開背景を渡す
							pho.sendAnsData ( 15 , backCV [ 0 ] , backCV [ 1 ] , backCV [ 2 ] , backCV [ 3 ]  );	//HOSTへ通知
							goto case 12448 ;
						}
						goto case 12480 ;
					}
					if ( aiteRetry == 256 ) goto case 12480 ;
				} else if ( aiteRetry == (256 | 32) || aiteRetry < 16 ) {
					goto case 12480 ;
				}
				goto case 12448 ;
			case 12448 :
				retryAnser = 0;
				AW_PHASE [ ix ] = PHP_COBOOM_CHECK;
				return;
			case 12480 :
				// retryAnser -1 marks a failed reconnect, while 12448 resumes with 0.
				retryAnser = -1;
				goto case 9096 ;
			}
		}
	}


	//タイムアウトチェック
	private bool limitPhoton ( int ix , bool sw ) {
		// Returns true after moving the phase to 8704, so callers return at once. With sw set,
		// each call spends one unit of matchCount. At 0 the mode becomes 1280, so after leaving,
		// the dispatch restarts at request phase 512.
		if ( sw ) {
			if ( --matchCount <= 0 ) {
				cocoMatch = 1000;									//戦闘時以外
				matchMode = 1280;
				AW_PHASE[ix] = 8704;
				return true;
			}
		}
		// hoConnect latches once Photon reports connected. A later drop fails the same way and
		// also lifts matchWait to at least SIZEOF_BUSYO_REC, which delays the next request.
		if ( hoConnect ) {
			if ( ! PhotonNetwork.connected ) {
				hoConnect = false;
				cocoMatch = 1000;									//戦闘時以外
				matchMode = 1280;
				AW_PHASE[ix] = 8704;
				if ( matchWait < SIZEOF_BUSYO_REC ) matchWait = SIZEOF_BUSYO_REC ;
				return true;
			}
		} else {
			if ( PhotonNetwork.connected ) hoConnect = true;
		}
		// matchMode is kept here, so a mode other than 512 ends the matching once the leave path
		// reaches 4096.
		if ( matchMode != 512 || ! needHart ( 1 ) ) {							//相互に終了させる
			cocoMatch = 1000;
			AW_PHASE[ix] = 8704;
			return true;
		}
		return false;
	}
	//タイムアウトチェックRT
	private bool retryPhoton ( int ix , bool sw ) {
		// With TESTSW and TAP_TON both set and budget left, each call adds 120, so cocoTime grows
		// instead of shrinking.
		if ( TESTSW && TAP_TON && cocoTime>0) {
			cocoTime += 120;	//デバッガー一時停止
		}
		// cocoTime, set to 2400 when the room is lost, is one budget for the whole reconnect.
		// Running out sends the phase to the give-up path at 12480.
		if ( --cocoTime < 0 ) {
			AW_PHASE[ix] = 12480;
			return true;
		}
		// With sw, the first call that sees a connection only arms hoConnect, and a drop after
		// that fails.
		if ( sw ) {
			if ( hoConnect ) {
				if ( ! PhotonNetwork.connected ) {
					AW_PHASE[ix] = 12480;
					return true;
				}
			} else {
				if ( PhotonNetwork.connected ) hoConnect = true;
				return false;
			}
		}
		return false;
	}
	//アイテム・ベースヴァスト
	private String makeItemVst () {
		// Builds 32 characters, two digits for each of recordData[208] to [223] after decoInt. A
		// value of 7 gives "07", and 123 keeps only "23".
		String ret = "";
		for ( int ii=0 ; ii<16 ; ++ii ) {
			String wd = "0" + ( "" + decoInt ( recordData [ 208+ii ] ));
			ret += wd.Substring ( wd.Length - 2 , 2 );
		}
		return ret;
	}
	//ルーム作成チェック
	public bool checkRoomOff () {
		// cobaResult is 0 with no match set up; 1 and 129 mark a ready guest or host, and -1 marks
		// an ended match.
		return cobaResult == 0 ;
	}
	//
	public void delRoomList () {
		// Using an empty array rather than null makes checkRoom rebuild the list on its next call.
		roomP_ID = new int [ 0 ];
		roomP_Name = null;
		roomP_Mode = null;
	}
	//
	public void convRoomList () {
		int ii,jj;
		// lobbyIn totals players across every listed room, full or not.
		if ( roomList == null || (jj = roomList.Length) == 0 ) {
			delRoomList ();
			lobbyIn =0;
			return ;
		}
		roomP_Name = new String [ jj ];
		roomP_ID = new int [ jj ];
		roomP_Mode = new int [ jj ];
		lobbyIn = 0;
		for ( ii = 0 ; ii<jj ; ++ii ) {
			lobbyIn += roomList [ ii ] . playerCount;
			// Only open rooms with exactly one player become candidates; the others keep ID 0 and
			// no name.
			if ( roomList [ ii ] . playerCount != 1 || !roomList [ ii ] . open ) {	//地味に対戦しているので可能な限り邪魔しない
				roomP_ID [ ii ] = 0;
			} else {
				ExitGames.Client.Photon.Hashtable wd = roomList [ ii ] . customProperties;
				roomP_Name [ ii ] = (String)wd [ "0" ];
				roomP_ID [ ii ] = int . Parse ( (String)wd [ "1" ] );
				roomP_Mode [ ii ] = int . Parse ( (String)wd [ "2" ] );
			}
		}
	}
	//
	public int checkRoom ( bool sw ) {
		// sw forces a rebuild. The result is the index of the first room whose creator ID equals
		// matTarget, or -1; it lines up with roomList, so callers join roomList[t].
		if ( sw || roomP_ID == null || roomP_ID.Length == 0 ) {
			convRoomList ();
		}
		if ( roomP_ID.Length == 0	) return -1;
		{
			for ( int ii = 0 ; ii<roomP_ID.Length ; ++ii ) {
				if ( roomP_ID [ ii ] == matTarget )
					return ii;
			}
		}
		return -1;
	}
	//
	private bool checkFriendID ( int id ) {
		// Linear search of tFriend for id; a null or empty array gives false.
		if ( tFriend == null || tFriend.Length == 0 ) return false;
		for ( int ii = 0 ; ii < tFriend.Length ; ++ii ) {
			if ( tFriend [ ii ] == id ) return true;
		}
		return false;
	}
	//
	public void getAns () {
		// Takes every slot flagged in pho.ansCore.
		getAns ( pho.ansCore );
	}
	public void getAns ( int sw ) {
		// Bits 1, 2, 4, 8 and 16 copy slots 0 to 4 of pho.ansBuf into holdAns. holdStr keeps its
		// old value when no string arrived, and the same mask then goes to pho.backAns.
		if ( (sw & 1) != 0 ) holdAns [ 0 ] = pho.ansBuf [ 0 ];
		if ( (sw & 2) != 0 ) holdAns [ 1 ] = pho.ansBuf [ 1 ];
		if ( (sw & 4) != 0 ) holdAns [ 2 ] = pho.ansBuf [ 2 ];
		if ( (sw & 8) != 0 ) holdAns [ 3 ] = pho.ansBuf [ 3 ];
		if ( (sw & 16) != 0 ) holdAns [ 4 ] = pho.ansBuf [ 4 ];
		if ( pho.rcvStr != null ) holdStr = pho.rcvStr;
		pho . backAns ( sw );
	}
	//オフライン復活支援
	public void offMatch ( int tim ) {
		// matchWait is raised to at least tim and capped at 3 * 3600 = 10800. A match that was set
		// up is marked ended with -1.
		if ( matchWait < tim ) matchWait = tim;
		if ( matchWait > 3 * 3600 ) matchWait = 3 * 3600 ;
		if ( cobaResult!=0 ) cobaResult = -1;				//烙印付
	}
	//
	public void setRetryMode () {
		// Sets the reconnect policy used by the match watch: 0 when bit 2 of gameType is clear, 1
		// when gameType has it but aiteMode lacks it, and 2 when both have it.
		if ( (gameType & 2)==0 ) {
			retryMode = 0;
		} else if ((aiteMode & 2)==0 ) {
			retryMode = 1;
		} else {
			retryMode = 2;
		}
	}
	//
	public int getMaxStage ( int co ) {
		// Values of 0xf0 and above are capped at 0xef, so 0xf3 gives 0xef.
		int ret = recordData [ co+16 ];
		return (ret>=0xf0)? 0xef :ret ;
	}
	//オンライン情報の取得
	private void getOpenStage () {
		// Unpacks the layout sent in 8202 and 8452. With recordData[16] 3 and [17] 5 the packed
		// 0x30005 gives aiteMax 3 and 5, and slots 2 and 3 are zeroed.
		aiteOpen	= holdAns [ 0 ];
		// The upper 16 bits hold one stage value; the lower 16 bits hold the other.
		aiteMax [ 0 ] = holdAns [ 1 ] >>16;
		aiteMax [ 1 ] = holdAns [ 1 ] & 0xFFFF;
		aiteMax [ 2 ] = 0;
		aiteMax [ 3 ] = 0;
	}
}
