/*
 * Advances, one call per step, the state machine of each on-screen act, such as a scene change, a
 * battle-invite prompt, an in-app purchase, a review request, the notice viewer, message and
 * choice dialogs, a fade-out, a countdown, a scrolling ticker or a network sequence. pmode picks
 * the kind of act and ph is its current phase. Per-act state lives in the parallel AW_* arrays
 * indexed by ix, and AW_PHASE[ix] picks the case to run on the next call. goto case chains several
 * phases into one call. Child dialogs are tracked through AW_SLAVE and answer through AW_SHARE or
 * dipaRet, while network work goes through makeComuSeq, coseqAct and cmc.comuResult[1]. The 65535
 * cases clear the shared handles that point at an act.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public partial class gameMain : ascPre {
	// 処理分岐
	public void procSub(int ix, int pmode, int ph){
		// Scene-change modes wait until the fade reports done and no communication sequence
		// (coseqAct) is running, so seniFix and popProc run only once the screen is settled.
		if(pmode>=GAME_ESCAPE && pmode<= 1784){
			drawSlideText(false);
			if(!checkFade(true))return;
			if(coseqAct>0)return;
			// When bit 0x00010000 is set on the base act, its action number is put back to baseOld
			// before the transition.
			if((AW_ASTS[baseAct] & 0x00010000)!=0)AW_ACTNO[baseAct] = baseOld;
			// bb holds for modes below NEXT_SCENE, and bo holds for the four plain
			// escape/next-scene modes; both are passed to seniFix with bt.
			bool bb = pmode < NEXT_SCENE ,	// 実行するか
				bo = pmode == GAME_ESCAPE || pmode == GAME_ESCAPE_S || pmode == NEXT_SCENE || pmode == NEXT_SCENE_S ,
				bt = pmode == 1776 || pmode == 1778
					|| pmode == 1781 || pmode == NEXT_SCENE_I ;		// ロード画面の有無(true:なし/false:あり)
			seniFix(bb, bo, bt);
			popProc();
		}else if(pmode == COMUBAT_TEAM){
			// Battle invite. The bits of AW_COUNT3 are: 2 for own answer sent and not yet
			// acknowledged, 4 for own answer settled, 1 for own answer being no, 32 for the
			// opponent answered, 16 for the opponent refused, 0x80 and 8 for a refusal or cancel
			// message already shown, and 256 for the local player pressed no. Example: yes sent
			// (2), acknowledged (+2 gives 4), opponent yes (|32) gives 0x24, which starts the
			// match.
			switch(ph){
			case 0x80:
				AW_PHASE[ix] = 0x81;
				break;
			case 0x81:
				cteamStay();
				break;
			case 0:
				// 初期化
				AW_ASTS[ix] |= 0x00010000;
				AW_SLAVE[ix] = 0;
				AW_COUNT2[ix] = 0;
				AW_COUNT3[ix] = 0;
				AW_TYPENO[ix] = 3900;
				// AW_CHRNO remembers whether a countdown act (codAct) was running when the invite
				// opened, so its later end can be read as a timeout.
				if(codAct>0)AW_CHRNO[ix]=1;
				else		AW_CHRNO[ix]=0;
				// Phase 0x10 is the networked answer stage; phase 0x20 (32) is used after the room
				// is gone, and there answers are only kept locally.
				AW_PHASE[ix] = ph = 0x10;
				goto case 16;
			case 16:
			//////////
				if(checkRoomOff()){
					if((AW_COUNT3[ix] & 6)==2)AW_COUNT3[ix]+=2;
					if((cteamMode & 3)>0){
						if((AW_COUNT3[ix] & 96)==0)AW_COUNT0[ix] = 180;
						AW_PHASE[ix] = ph = 0x20;
						goto case 32;
					}
					offMatch(60);
					cteamKeyAfter(ix);
					goto case 112;
				}
			//////////
				// 相手の回答を見る(自分が回答前のみ有効)
				if((AW_COUNT3[ix] & 96)==0){
					if((pho.ansCore & 1)!=0){
						getAns(1);
						// 相手が挑戦を受けた場合はコールバック
						if(holdAns[0]==COMUBAT_YES){
							AW_COUNT3[ix] |= 32;
							if(cteam2P != null)cteam2P(1);
						}else if(holdAns[0]==COMUBAT_NO){
							AW_COUNT3[ix] |= 48;
							if(cteam2P != null)cteam2P(2);
							// Only while the local player has not chosen: show the refusal message
							// once (guarded by bits 0x88), send the local "no", and mark the local
							// answer as a sent no (|3).
							if((AW_COUNT3[ix] & 6)==0){
								cteamKeyAfter(ix);
								if((AW_COUNT3[ix] & 0x88)==0){
									makePlaneDialog(cteamStr[3], 320, CAM_SIZE, 70, 32, 32, 48, 0, ix, 515);
									AW_COUNT3[ix] |= 0x80;
								}
								pho.sendAnsData(1, COMUBAT_NO);
								AW_COUNT3[ix] |= 3;
							}
						}
					}
				}
				// 返答済みの場合はタイミングを外す
				if((AW_COUNT3[ix] & 6)==2 && (pho.ansBack&1)!=0)AW_COUNT3[ix]+=2;
				goto case 32;
			case 32:
				// 制限時間
				if(ph==32 && (AW_COUNT3[ix] & 96)==0){
					if(--AW_COUNT0[ix]<=0){
						if((cteamMode & 3)==2){			// 制限時間内に返答なし＝挑戦拒否
							AW_COUNT3[ix] |= 48;
							if(cteam2P != null)cteam2P(2);
							if((AW_COUNT3[ix] & 6)==0){
								cteamKeyAfter(ix);
								if((AW_COUNT3[ix] & 0x88)==0){
									makePlaneDialog(cteamStr[3], 320, CAM_SIZE, 70, 32, 32, 48, 0, ix, 515);
									AW_COUNT3[ix] |= 0x80;
								}
								AW_COUNT3[ix] |= 5;
							}
						}else{							// 自動で挑戦成功＝挑戦受諾
							AW_COUNT3[ix] |= 32;
							if(cteam2P != null)cteam2P(1);
						}
					}
				}
				// 選択肢
				if(AW_CHRNO[ix]>0 && codAct==0){
					if((AW_COUNT3[ix] & 6)==0){
						cteamKeyAfter(ix);
						goto case 48;
					}
				}else if(checkST(cteamSelY)){
					// A nonzero AW_COUNT2 blocks further choices and the result check below.
					if(AW_COUNT2[ix]!=0)break;
					if((AW_COUNT3[ix] & 6)==0){
						playSE(20, 0, -1);
						cteamKeyAfter(ix);
						if(cteam1P != null)cteam1P(1);
						// In phase 32 a yes is only recorded as settled (|4). In phase 16 it is
						// sent over the network and marked pending (|2) until the reply is
						// acknowledged.
						if(ph==32){
							AW_COUNT3[ix] |= 4;
						}else{
							pho.sendAnsData(1, COMUBAT_YES);
							AW_COUNT3[ix] |= 2;
						}
						if((AW_COUNT3[ix] & 0x70)==0){
							makePlaneDialog(cteamStr[0], 320, CAM_SIZE, 70, 32, 32, 48, 0, ix, 3);
						}
					}
				}else if(checkST(cteamSelN)){
					// 再選択不可
					if(AW_COUNT2[ix]!=0)break;
					if((AW_COUNT3[ix] & 6)==0){
						// Declining also ends the acts held in dipaAct (only with cteamMode bit 8)
						// and codAct, clears AW_CHRNO, and sets bit 256, so cteamRes later reports
						// 2.
						playSE(4);
						if((cteamMode & 8)!=0){
							killAct(dipaAct);
						}
						AW_CHRNO[ix] = 0;
						killAct(codAct);
						if(cteam1P != null)cteam1P(2);
						if((AW_COUNT3[ix] & 0xf8)==0){
							makePlaneDialog(cteamStr[1], 320, CAM_SIZE, 70, 32, 32, 48, 0, ix, 515);
							AW_COUNT3[ix] |= 8;
						}
						AW_COUNT3[ix] |= 256;
						goto case 48;
					}
				}
				// AW_TYPENO starts at 3900 and drops by one on each call that reaches this line;
				// at 0 with no decided result, the invite is cancelled through case 112.
				AW_TYPENO[ix]--;
				if(AW_COUNT2[ix]!=0)break;
				// 開始/中止/時間切れ判定
				int ansRes = AW_COUNT3[ix] & 0x77;
				int resx;
				if((ansRes & 0x66)==0x24){
					if(ansRes == 0x24){
						goto case 64;
					}else if((AW_COUNT3[ix] & 0x88)==0){
						resx = (ansRes & 0x10)==0 ? 1 : 3;
					}else{
						resx = (AW_COUNT3[ix] & 0x80)!=0 ? 3 : 1;
					}
					makePlaneDialog(cteamStr[resx], 320, CAM_SIZE, 70, 32, 32, 48, -2, ix, 2563);
					// Phase 80 waits for the result message to close, then sets cteamRes.
					AW_PHASE[ix] = 80;
					break;
				} else if(AW_TYPENO[ix] <= 0){
					offMatch(60);
					cteamKeyAfter(ix);
					goto case 112;
				}
				break;
			// Records a local "no": kept locally in phase 32 (|5), sent to the opponent otherwise
			// (|3). cobaResult is set to -1 unless cteamMode bit 8 is set.
			case 48:
				if(ph==32){
					AW_COUNT3[ix] |= 5;
				}else{
					pho.sendAnsData(1, COMUBAT_NO);
					AW_COUNT3[ix] |= 3;
				}
				if((cteamMode & 8)==0) {
					cobaResult = -1;	//戦闘中止を通知
				}
				break;
			case 64:
				AW_PHASE[ix] = 64;
				if(AW_COUNT2[ix]!=0)break;
				// cteamRes is 1 when the match starts, 2 when the local player declined, 3 for
				// other refusals and -1 when cancelled. With cteamMode bit 4 the act continues at
				// phase 128 instead of ending.
				cteamRes = 1;
			//////////
				if((cteamMode & 4)>0){
					goto case 128;
				}else{
					killAct(ix);
				}
			//////////
				break;
			case 80:
				cteamStay();
				if(AW_SLAVE[ix]>0)break;
				cteamRes = (AW_COUNT3[ix]&256)==0 ? 3 : 2;
				if((cteamMode & 4)!=0){
					goto case 128;
				}else{
					// 戦闘用データを戻す
					if((cteamMode & 8)==0)offMatch(60);
					killAct(ix);
				}
				break;
			case 112:
				AW_PHASE[ix] = 112;
				if(AW_COUNT2[ix]>0)break;
				makePlaneDialog(cteamStr[4], 320, CAM_SIZE, 70, 32, 32, 48, -2, ix, 2819);
				AW_PHASE[ix] = 116;
				break;
			case 116:
				cteamStay();
				if(AW_SLAVE[ix]>0)break;
				// 中止
				cteamRes = -1;
				if((cteamMode & 4)>0){
					goto case 128;
				}else{
					killAct(ix);
				}
				break;
			// Teardown removes any message dialog still attached and drops both answer callbacks,
			// so nothing calls them after the act ends.
			case 65535:
				if(AW_SLAVE[ix] > 0)
					// メッセージ面が作られていれば消す
					killAct(AW_SLAVE[ix]);
				cteam1P = null;
				cteam2P = null;
				break;
			default:
				break;
			}
		}else if(pmode == DIALOG_BUY){
			// Purchase flow. AW_COUNT1 is the item id: 1000 and above buys the whole item at once,
			// and a negative value only settles a pending purchase and then closes. AW_COUNT3 is
			// the item's row in the bb* tables and AW_COUNT2 is the chosen quantity option, with
			// -1 meaning ask. A store code packs both as row<<16 | option; for example 0x20001 is
			// row 2, option 1.
			switch(ph){
			//////////
			case 0:
				if(OTAMESI){
					makePlaneDialog("お試し版ではアイテムを\n購入できません。", 320, CAM_SIZE, AW_PZ[ix]-5, 32, 32, 48, 90, ix, 2307);
					AW_PHASE[ix] = 2048;
					break;
				}
				// lagBuy checks for an earlier purchase that was never finished; a non-negative
				// iabResult means one exists and must be reported first (case 320).
				Store.Instance.lagBuy();
				if(iabResult < 0)goto case 384;
				goto case 320;
			//////////
			// 課金実行API結果
			case 320:
				// Only when both a transaction id and a receipt are held is the leftover purchase
				// sent to the server with sequence 16. Without them the purchase data is reset and
				// the normal flow continues.
				if( con_trid !=null && con_trid.Length > 0 && con_reci !=null && con_reci.Length > 0 ){
					con_trid = sibTID;
					con_arti = bbCodeID[iabResult >> 16][iabResult & 0xffff];
					con_reci = iabReceipt;
					Debug.Log("課金API成果の処理 IR:" + iabResult + " TID:" + con_trid);
					makeComuSeq(null, 16, 12288);
					AW_PHASE[ix] = 322;
				}else{
					osc.initKakinData();		// 画面を更新せずにデータだけ初期化する
					goto case 384;
				}
				break;
			case 336:
				if(coseqAct>0)break;
				osc.saveRecord();
				osc.initKakinData();
				goto case 384;
			case 322:
				if(coseqAct>0)break;
				// Result -17 also clears the stored purchase data before going on, so that receipt
				// is not sent again.
				if(cmc.comuResult[1]<0){
					if(cmc.comuResult[1] == -17){ // 不正な購入の場合は課金バグを回避するため購入を取り消す
						osc.initKakinData();
					}
					goto case 384;
				}
				// アイテムタイプによって購入処理を切り替え
				if(bbItem[iabResult >> 16] < 1000 ){
					addBItem(1, bbItem[iabResult >> 16] + 16, bbVolm[iabResult >> 16][iabResult & 0xffff], 3);
					AW_PHASE[ix] = 336;	// 回復アイテムの場合はリザルト無しで即時反映
				}else if( bbItem[iabResult >> 16] == AW_COUNT1[ix]){
					// 記録アイテムの場合
					osc.initKakinData();
					mesBuffer = new string[2];
					mesBuffer[0] = ply.getItemName(AW_COUNT1[ix]) + "を購入しました。";
					mesBuffer[1] = "確認";
					makePlaneSelect(mesBuffer, 320, CAM_SIZE, AW_PZ[ix]-5, 32, 32, 48, ix, 259);
					dipaRet = 1;
					AW_PHASE[ix] = 2048;
				}else if(AW_COUNT1[ix] < 0){
					dipaAct = 0;
					killAct(ix);
				}else{
					osc.initKakinData();
					goto case 384;
				}
				break;
			case 384:
				// A settle-only request (negative AW_COUNT1) ends here without offering a new
				// purchase.
				if(AW_COUNT1[ix] < 0){
					dipaAct = 0;
					killAct(ix);
					break;
				}
				goto case 512;
			///////////
			case 512:
				// 購入処理中は進まない
				if(Store.Instance.checkBuy()){
					makePlaneDialog("アイテムを購入中のため、\n今はこれ以上買えません。", 320, CAM_SIZE, AW_PZ[ix]-5, 32, 32, 48, 90, ix, 2307);
					dipaRet = 2;
					AW_PHASE[ix] = 2048;
					break;
				}
				// Buying is refused while the store reports a purchase still in progress.
				AW_COUNT3[ix] = ply.getItemIndex(AW_COUNT1[ix]);
				if(AW_COUNT1[ix] >= 1000){		// 記録アイテムは一気に購入する
					AW_COUNT2[ix] = 0;
					goto case 768;
				}
				// The limit check uses the smallest quantity option (index 0). Example: holding 95
				// of a limit of 99 with a smallest pack of 5 gives 100 > 99, so nothing can be
				// bought.
				if(ply.getItemVolm(AW_COUNT1[ix]) + bbVolm[AW_COUNT3[ix]][0] > ply.getItemLimit(AW_COUNT1[ix])){
					// 購入上限
					makePlaneDialog("アイテム「" + ply.getItemName(AW_COUNT1[ix]) + "」は\nこれ以上買えません。", 320, CAM_SIZE, AW_PZ[ix]-5, 32, 32, 48, 90, ix, 2307);
					dipaRet = 2;
					AW_PHASE[ix] = 2048;
					break;
				}
				if(AW_COUNT2[ix] < 0){
					// 購入セレクト
					int ls2 = bbVolm[AW_COUNT3[ix]].Length;
					mesBuffer = new string[ls2+1];
					mesBuffer[0] = ply.getItemName(AW_COUNT1[ix]) + "をいくつ購入しますか？\n(上限"
						+ ply.getItemLimit(AW_COUNT1[ix]) + "個/現在" + ply.getItemVolm(AW_COUNT1[ix]) + "個)";
					for(int i=0; i<ls2; i++)
						mesBuffer[1+i] = bbVolm[AW_COUNT3[ix]][i] + "個\u3000\u3000\u3000\u3000"
							+ bbPrice[AW_COUNT3[ix]][i] + "円";
					makePlaneSelect(mesBuffer, 320, CAM_SIZE, AW_PZ[ix]+5, 32, 32, 40, ix, 1281);
					AW_PHASE[ix] = PHP_SETE_INITB;
				}else{ 
					goto case 768;
				}
				break;
			///////////
			// 購入数の選択結果
			case 576:
				if(AW_SLAVE[ix] > 0)break;
				if(AW_SHARE[ix] == 0){
					dipaRet = 2;
					dipaAct = 0;
					killAct(ix);
					break;
				}
				// AW_SHARE is 1-based, so choosing the second option gives AW_COUNT2 = 1. A pack
				// that would go over the limit shows a message, and case 584 sets AW_COUNT2 back
				// to -1 so the quantity is asked again.
				AW_COUNT2[ix] = AW_SHARE[ix] - 1;
				int lim = ply.getItemLimit(AW_COUNT1[ix]);
				if(ply.getItemVolm(AW_COUNT1[ix]) + bbVolm[AW_COUNT3[ix]][AW_COUNT2[ix]] <= lim)
					goto case 768;
				makePlaneDialog("アイテム「" + ply.getItemName(AW_COUNT1[ix]) + "」は\n" + lim + "個までしか持てません。", 320, CAM_SIZE, AW_PZ[ix]-5, 32, 32, 48, -2, ix, 2307);
				AW_PHASE[ix] = 584;
				break;
			case 584:
				if(AW_SLAVE[ix] > 0)break;
				AW_COUNT2[ix] = -1;
				goto case 512;
			///////////
			case 768:
				if(AW_COUNT1[ix] >= 1000){
					makePlaneDialog(ply.getItemName(AW_COUNT1[ix]) + "を "
						+ bbPrice[AW_COUNT3[ix]][AW_COUNT2[ix]] + "円で購入中です。", 320, CAM_SIZE, AW_PZ[ix]-5, 32, 32, 48, 0, ix, 259);
				}else{
					makePlaneDialog("アイテム「" + ply.getItemName(AW_COUNT1[ix]) + "」を"
						+ bbVolm[AW_COUNT3[ix]][AW_COUNT2[ix]] + "個、\n"
						+ bbPrice[AW_COUNT3[ix]][AW_COUNT2[ix]] + "円で購入中です。", 320, CAM_SIZE, AW_PZ[ix]-5, 32, 32, 48, 0, ix, 259);
				}
				// The "buying" dialog is started at once, and the server call (sequence 15)
				// registers the product code in con_arti before the store purchase begins.
				driveAct(AW_SLAVE[ix]);
				// ネットアクセス開始
				con_arti = bbCodeID[AW_COUNT3[ix]][AW_COUNT2[ix]];
				makeComuSeq(null, 15, 12288);
				AW_PHASE[ix] = 769;
				break;
			///////////
			case 769:
				if(coseqAct>0)break;
				// Setting AW_COUNT1 on the child dialog asks it to close; case 770 then waits
				// until AW_SLAVE is cleared.
				AW_COUNT1[AW_SLAVE[ix]] = 1;		// 購入中表示を消す
				AW_PHASE[ix] = 770;
				break;
			///////////
			case 770:
				if(AW_SLAVE[ix]>0)break;
				if(cmc.comuResult[1]<0){		// 通信エラー時処理
					gma.makePlaneDialog(getComuErrorMes(), 320, CAM_SIZE, 40, 32, 32, 48, -2, ix, 2819);
					dipaRet = 2;
					AW_PHASE[ix] = 2048;
					break;
				}
				// The transaction id returned by the server is kept in sibTID, so it can be
				// matched later by case 320 if the purchase is interrupted.
				sibTID = con_trid;
				
				// アプリ内課金呼び出し
				buyBusy = 0;
				StartCoroutine(Store.Instance.Buy(
					AW_COUNT3[ix] << 16 | AW_COUNT2[ix],buyOnFinish));
				
				// The wait is counted in calls: 7200 calls of case 800 with no answer from the
				// store show the "taking long" message.
				AW_COUNT0[ix] = 7200;		// 応答待機時間
				AW_PHASE[ix] = 800;
				break;
			///////////
			case 800:
				if(buyBusy == 0){
					// 待機処理
					if(--AW_COUNT0[ix] > 0)break;
					makePlaneDialog("購入に時間がかかっているようです。", 320, CAM_SIZE, AW_PZ[ix]-5, 32, 32, 48, -2, ix, 2819);
					dipaRet = 2;
					AW_PHASE[ix] = 2048;
					break;
				}else if(buyBusy < 0){
					makePlaneDialog("購入できませんでした。", 320, CAM_SIZE, AW_PZ[ix]-5, 32, 32, 48, -2, ix, 2819);
					osc.initKakinData();
					dipaRet = 2;
					AW_PHASE[ix] = 2048;
					break;
				}
				// 領収書を処理
				con_arti = bbCodeID[iabResult >> 16][iabResult & 0xffff];
				con_reci = iabReceipt;
				makeComuSeq(null, 16, 12288);
				AW_PHASE[ix] = 816;
				break;
			///////////
			case 816:
				if(coseqAct>0)break;
				if(cmc.comuResult[1]<0){		// 通信エラー時処理
					gma.makePlaneDialog(getComuErrorMes(), 320, CAM_SIZE, 40, 32, 32, 48, -2, ix, 2819);
					if(cmc.comuResult[1] == -17){ // 不正な購入の場合は課金バグを回避するため領収書を消す
						osc.initKakinData();
					}
					dipaRet = 2;
					AW_PHASE[ix] = 2048;
					break;
				}
				// Here the item id AW_COUNT1 is passed as is, while case 322 adds 16 to the
				// store-table value.
				addBItem(1, AW_COUNT1[ix], bbVolm[AW_COUNT3[ix]][AW_COUNT2[ix]], 3);
				AW_PHASE[ix] = 1040;
				break;
			///////////
			case 1040:
				if(coseqAct>0)break;
				// 購入処理終了でデータ保存
				osc.saveRecord();
				osc.initKakinData();
				playSE(25);
				mesBuffer = new string[2];
				if(AW_COUNT1[ix]<1000){
				mesBuffer[0] = "アイテム「" + ply.getItemName(AW_COUNT1[ix])
					+ "」を" + bbVolm[AW_COUNT3[ix]][AW_COUNT2[ix]] + "個、\n"
					+ bbPrice[AW_COUNT3[ix]][AW_COUNT2[ix]] + "円で購入しました。";
				}else{
					mesBuffer[0] = ply.getItemName(AW_COUNT1[ix]) + "を購入しました。";
				}
				mesBuffer[1] = "確認";
				makePlaneSelect(mesBuffer, 320, CAM_SIZE, AW_PZ[ix]-5, 32, 32, 48, ix, 259);
				dipaRet = 1;
				AW_PHASE[ix] = 2048;
				break;
			///////////
			case 2048:
				if(AW_SLAVE[ix] > 0)break;
				dipaAct = 0;
				killAct(ix);
				break;
			default:
				break;
			}//endSwitch
		}else if(pmode == DIALOG_REVIEW){
			switch(ph){
			////////// 本表示
			case 0:
				// Review request with three choices; AW_SHARE answers 1 (review), 2 (later) or 3
				// (refuse), or 0 on cancel.
				mesBuffer = new String[4];
				mesBuffer[0] = "★禁断のアイテムプレゼント★\n\nまだプレイしていない人たちに向けて\n本アプリのレビューをお願いします。\n（★５をつけてほしいなあ…）\n\n\n\n";
				mesBuffer[1] = "面白いからレビューする";
				mesBuffer[2] = "まだわからないので後で";
				mesBuffer[3] = "つまらないから書かない";
				makePlaneSelect(mesBuffer, 320, DEFD_WIDTH, AW_PZ[ix]+5, 32, 32, 40, ix, 65793);
				// The prize graphics are drawn into the select dialog's own object array (iq), so
				// they disappear with it.
				int iq = AW_SLAVE[ix];
				AW_COUNT1[iq] = 25;
				driveAct(iq);
				// 景品の木箱
				for(int ia = 0; ia < TBL_RERESULT.Length; ia++){
					exg.drawZoomImage(matbox[3], -210+ia*84, -60, -1, 100, 0, 96, 96, 0xc08a, 86.4f, 86.4f, AW_DROID[iq][1], AW_DROID[iq], 10+ia*2);
					int ib = gsb.calBICode(TBL_RERESULT[ia]) - 1;
					exg.drawZoomImage(matbox[3], 0, 0, -1
						, eda.DTBL_ITEM_LIST[ib*8], eda.DTBL_ITEM_LIST[ib*8+1]
						, 100, 100, 0xc08a, 81, 81
						, AW_DROID[iq][10+ia*2], AW_DROID[iq], 11+ia*2);
				}
				// 文章
				exg.setupWall(-1, 1, 0);
				exg.drawText("今ならアイテム6点をプレゼント！"
					, 0, -5, -4
					, DEFD_WIDTH
					, 0xc012, 28, 28, 32
					, 0xffffff, AW_DROID[iq][1], AW_DROID[iq], 23);
				AW_PHASE[ix] = 32;
				break;
			////////// キャンセルは閉じる
			case 32:
				if(AW_SLAVE[ix] > 0)break;
				// Cancel and "later" close without recording anything. Both "review" and "refuse"
				// store reviewVer in recordData[36], but only "review" gives the gifts.
				if(AW_SHARE[ix] == 0 || AW_SHARE[ix] == 2){
					dipaAct = 0;
					killAct(ix);
				}else{
					recordData[36] = reviewVer;		// 採用する場合のみ仮の記録を確定
					if(AW_SHARE[ix] == 1){
						goto case 48;
					}else{
						dipaAct = 0;
						killAct(ix);
					}
				}
				break;
			////////// 待機後に終了
			case 33:
				if(AW_COUNT0[ix]-->0)break;
				dipaAct = 0;
				killAct(ix);
				break;
			///////// アイテムプレゼント
			case 48:
				con_list = null;
				con_ver = reviewVer;
				for(int kk=0; kk < TBL_RERESULT.Length; kk++){
					// The last addBItem call passes 1 in its final argument and the others pass 0.
					// Case 49 then waits for any communication sequence before saving.
					addItemConList(TBL_RERESULT[ kk ], 1);		// 記録上限を加増
					addBItem(1, TBL_RERESULT[ kk ] + 16, 1, (kk != TBL_RERESULT.Length-1) ? 0 : 1);
				}
				AW_PHASE[ix] = 49;
				break;
			case 49:
				if(coseqAct>0)break;
				goto case 50;
			case 50:
				osc.saveRecord();			// 新記録を保存
				// The review page is opened only after the new record is saved; phase 33 then
				// waits 12 calls before closing.
				Application.OpenURL(gsb.getReviewAdress());
				AW_COUNT0[ix] = 12;
				AW_PHASE[ix] = 33;
				break;
			default:
				break;
			}
		// お知らせ
		}else if(pmode == OSIRASE_MAIN){
			// Notice viewer. AW_COUNT1 walks the three categories 0-2, AW_COUNT2 walks the notices
			// in a category and AW_COUNT3 walks the pages of a notice. A category with no messages
			// skips straight to its clearing step.
			switch(ph){
			////////// 本表示開始
			case 0:
				AW_ASTS[ix] |= 0x00010000;
				AW_DROID[ix] = new GameObject[20];
				AW_PZ[ix] = 40;
				AW_COUNT4[ix] = 0;
				AW_COUNT1[ix] = 0;
				goto case 1024;
			case 1024:
				if(osiraseMes[AW_COUNT1[ix]]==null || osiraseMes[AW_COUNT1[ix]].Length==0)
					goto case 2176;
				makeWodia(320, 520, AW_PZ[ix], 600, 700
					, AW_DROID[ix], 0, 0x100);
				AW_COUNT2[ix] = 0;
				goto case 1040;
			case 1040:
				// 画面操作の奪取
				if((AW_CHSTS[ix] & 0x40000000)==0){
					AW_CHSTS[ix] |= 0x40000000;
					skeyOverStart(AW_PZ[ix]-5);
					osc.skeySetVolm(null, skeyArea, 8);
				}
				// 文字を分割
				AW_STRING[ix] = gsb.splitText(osiraseMes[AW_COUNT1[ix]][AW_COUNT2[ix]]);
				AW_COUNT3[ix] = 0;
				goto case 1056;
			case 1056:
				AW_PHASE[ix] = 1088;
				// con_list is emptied so it collects only the general ids granted by this notice;
				// they are sent to the server as a comma list.
				con_list = "";			// リストの初期化
				// Gifts come only with category 2 notices, given on their first page; each gift
				// entry is three ints: type, id and count.
				if(AW_COUNT1[ix] == 2	// ポータルの場合
					&& AW_COUNT3[ix] == 0 && fuyoItem[AW_COUNT2[ix]].Length>0){
					fuyoCount++;		// 付録回数情報を記録する
					for(int i=0; i<fuyoItem[AW_COUNT2[ix]].Length / 3; i++){
						int ta = fuyoItem[AW_COUNT2[ix]][i*3+0],
							tb = fuyoItem[AW_COUNT2[ix]][i*3+1],
							tc = fuyoItem[AW_COUNT2[ix]][i*3+2];
						if(ta == 1){
							addItemConList(tb, tc);		// 記録上限を加増
							addBItem(1, tb+ 16, tc, 0);
							// Gift item 14 is also added up in AW_COUNT4.
							if(tb == 14){
								AW_COUNT4[ix]+=tc;
							}else if(tb == EI_RENSYO){
								// Only the low 16 bits of recordData[59] are raised to the gift
								// value, and the upper bits are kept. The result goes through
								// checkRenTitle, and recordData[58] keeps the highest value seen.
								if((recordData[59] & 0xffff) < tc)recordData[59] = ply.checkRenTitle((recordData[59] & ~0xffff) + tc, true);
								if( recordData[58] < tc )recordData[58] = tc;		// 最大値は更新
							}
						}else if(ta==2){
							getBusyo(tb, 3);
							if(con_list.Length==0)	con_list += tb;
							else	con_list += "," + tb;
						}else if(ta==3){
							int retint,
								tgiCode;
							// Bingo gifts: a target of 1000 or more selects the second track
							// (retint 1, offset 256 in the table at 1024) and sets recordData[15].
							// The tier tc picks tgiCode.
							if(tb >= 1000){
								recordData[15] = 1;
								retint = 1;
								tb -= 1000;
							}else	retint = 0;
							if(recordData[16+retint] <= tb){
								switch(tc){
								case 4:	tgiCode = 100;	break;
								case 3:	tgiCode = 3925;	break;
								case 2:	tgiCode = 7750;	break;
								default:tgiCode = 12850;break;
								}
								// Each square from the current count up to the target keeps its
								// bits 0x1fff0000, adds tgiCode, and puts the tier in bits 29 and
								// up (+ is applied before |). Every fourth square grants its
								// statue if none is held. Example: target 1005 with recordData[17]
								// = 2 fills squares 2-4 with a statue at square 3, then sets
								// recordData[17] = 5 and recordData[21] = 5/12 = 0.
								for(int tj = recordData[16+retint]; tj < tb; tj++){
									recordData[1024+retint*256+tj] = (recordData[1024+retint*256+tj] & 0x1fff0000) + tgiCode | (tc << 29);
									if(tj % 4 == 3){
										int gg = ply.calStageChara(tj + retint*0x10000);	// セットされた石像のID
										if(pullBusyo(convBIDToIDX(gg)) == 0)		// 石像を与える
											getBusyo(gg, 3);
									}
								}
								recordData[16+retint] = tb;			// BINGO済みの数
								recordData[20+retint] = tb/12;		// 周回スコア
								recordData[3] &= ~((1<<(2+retint)) | (1<<(4+retint)) | (1<<(6+retint)));
							}
						}
					}
					if(con_list.Length>0){		// アイテムorビンゴがあった場合のみ記録する
						gma.makeComuSeq(null, 32, 12288);
						AW_PHASE[ix] = 1060;
					}
				}
				// Slots 10-13 of the window hold the divider, title, body and page counter; the
				// fade in case 1090 uses these four slots. For the third of five pages the counter
				// reads (3/5).
				exg.setupWall(-1, 1, 0);
				exg.drawText(
					"－－－－－－－－－－－－－－－－－"
					, 0, -240, -4
					, 0xc012, 32, 32, 40
					, 0xffffff, AW_DROID[ix][1], AW_DROID[ix], 10);
				exg.drawText(
					osiraseTitle[AW_COUNT1[ix]][AW_COUNT2[ix]]	// タイトル
					, 0, -280, -4
					, 540
					, 0xc01a, 32, 32, 40
					, 0xffffff, AW_DROID[ix][1], AW_DROID[ix], 11);
				exg.drawText(
					gsb.slashText(AW_STRING[ix][AW_COUNT3[ix]], 32, DEFD_WIDTH)	// 実施文
					, -255, -200, -4
					, 0xc010, 30, 32, 40
					, 0xffffff, AW_DROID[ix][1], AW_DROID[ix], 12);
				exg.drawText(
					"(" + (AW_COUNT3[ix] + 1) + "/" + AW_STRING[ix].Length + ")"
					, 0, 300, -4
					, 540
					, 0xc012, 20, 20, 40
					, 0xffffa0, AW_DROID[ix][1], AW_DROID[ix], 13);
				break;
			////////// 付録の記録待機
			case 1060:
				if(coseqAct>0)break;
				AW_PHASE[ix] = 1088;
				break;
			////////// 追いかけメッセージ送り
			case 1088:
				if(TAP_TON){
					// A tap on the last page of the last notice in the category ends the category.
					// Any other tap starts a 6-step fade of the text.
					if( AW_COUNT3[ix] >= AW_STRING[ix].Length - 1
					 && AW_COUNT2[ix] >= osiraseMes[AW_COUNT1[ix]].Length - 1){
						goto case 2048;
					}
					AW_COUNT0[ix] = 6;
					AW_PHASE[ix] = 1090;
				}
				break;
			// 暗転開始
			case 1090:
				AW_COUNT0[ix]--;
				// Alpha falls as AW_COUNT0*255/6: 212, 170, 127, 85, 42, 0. After that a 10-call
				// pause runs before the next page is drawn.
				setImageColor(AW_DROID[ix][10].renderer.material, 0x808080, AW_COUNT0[ix] * 0xff / 6, true);
				setImageColor(AW_DROID[ix][11].renderer.material, 0x808080, AW_COUNT0[ix] * 0xff / 6, true);
				setImageColor(AW_DROID[ix][12].renderer.material, 0x808080, AW_COUNT0[ix] * 0xff / 6, true);
				setImageColor(AW_DROID[ix][13].renderer.material, 0x808080, AW_COUNT0[ix] * 0xff / 6, true);
				if(AW_COUNT0[ix] > 0)break;
				AW_COUNT0[ix] = 10;
				AW_PHASE[ix] = 1092;
				break;
			case 1092:
				if(--AW_COUNT0[ix]>0)break;
				// Next page, or else the next notice (which re-splits its text in case 1040), or
				// else the closing steps once the category is used up.
				if(++AW_COUNT3[ix] >= AW_STRING[ix].Length){ 
					if(++AW_COUNT2[ix] >= osiraseMes[AW_COUNT1[ix]].Length){
						goto case 2048;
					}else{
						goto case 1040;
					}
				}else	goto case 1056;
			/////////////
			case 2048:		// 消去工程
				killDroid(AW_DROID[ix], 1, 19);
				// Only the frame (slot 0) is kept. Its current tint colour and alpha are saved so
				// that case 2049 fades the alpha to 0 over 10 calls.
				Color imCo = (AW_DROID[ix][0].GetComponent<Renderer>().material as Material).GetColor(Shader.PropertyToID("_TintColor"));
				AW_COUNT2[ix] = gma.getColorRGB(imCo, 1);
				AW_COUNT3[ix] = gma.getColorAlpha(imCo, 2);
				AW_COUNT0[ix] = 10;
				AW_PHASE[ix] = 2049;
				break;
			case 2049:
				AW_COUNT0[ix]--;
				setMonoColor((AW_DROID[ix][0].GetComponent<Renderer>().material as Material),
					AW_COUNT2[ix], AW_COUNT3[ix]*AW_COUNT0[ix]/10);
				if(AW_COUNT0[ix] > 0)break;
				if(AW_COUNT1[ix]==2){		// ポータルの閲覧時のみ実行
					// Category 2 also stores the viewing time and reports it with sequence 18
					// before the read notice.
					recordData[31] = gsb.getNowMin();		// 最終閲覧日時を更新
					con_tag = 9;
					makeComuSeq(null, 18, 12288);
					AW_PHASE[ix] = 2052;
				}else	goto case 2054;
				break;
			case 2052:
				if(coseqAct>0)break;
				osc.saveRecord();
				goto case 2054;
			////////// 既読通知
			case 2054:
				// All notice ids of the category are joined with commas; the server call is
				// sequence 20, 31 or 21 for categories 0, 1 and 2.
				con_list = "" + osiraseID[AW_COUNT1[ix]][0];
				for(int i=1;i<osiraseID[AW_COUNT1[ix]].Length;i++){
					con_list += "," + osiraseID[AW_COUNT1[ix]][i];
				}
				gma.makeComuSeq(null, ( AW_COUNT1[ix]==0
					? 20
					: (AW_COUNT1[ix]==1 ? 31 : 21)), 12288);
				AW_PHASE[ix] = 2064;
				break;
			case 2056:
				if(--AW_COUNT0[ix]>0)break;
				goto case 2176;
			////////// 通信完了待機
			case 2064:
				if(coseqAct>0)break;
				if(AW_COUNT1[ix]==2)osc.saveRecord();
				goto case 2176;
			////////// 消去
			case 2176:
				// The category's arrays are cleared so its notices are not shown again. After
				// category 2 the act ends; otherwise the next category opens a new window.
				osiraseMes[AW_COUNT1[ix]] = null;
				osiraseTitle[AW_COUNT1[ix]] = null;
				osiraseID[AW_COUNT1[ix]] = null;
				osiraseDate[AW_COUNT1[ix]] = null;
				osiraseParam[AW_COUNT1[ix]] = null;
				if(++AW_COUNT1[ix]<3)
					goto case 1024;
				killAct(ix);
				break;
			////////// 終了処理
			case 65535:
				// Teardown gives back input if it was taken, then clears the parent's AW_SLAVE if
				// there is a parent, or dipaAct if not, so whoever waits on this dialog can go on.
				if((AW_CHSTS[ix] & 0x40000000)!=0)
					skeyOverEnd();
				if(AW_MASTOR[ix]>0)	AW_SLAVE[AW_MASTOR[ix]] = 0;
				else				dipaAct = 0;
				osc.killHamon();
				break;
			default:
				break;
			}
		/////////
		}else if(pmode == DIALOG_TIME){
			switch(ph){
			/////////
			case 0:
				// 初期化
				AW_ASTS[ix] |= 0x00010000;
				// With AW_CHSTS bit 0x10000 the creator sets the number of object slots in
				// AW_COUNT1; otherwise 20 are made.
				AW_DROID[ix] = new GameObject[((AW_CHSTS[ix] & 0x10000) != 0) ? AW_COUNT1[ix] : 20];
				// getSizeString leaves the measured text size in mesvec2. The frame is the text
				// width plus two character widths plus 20, and the height plus twice AW_ANGLE.
				// Example: 300 wide with size 32 gives 384. AW_CHSTS bits 0-1 replace the width
				// with a fixed one.
				exg.getSizeString(AW_STRING[ix][0], AW_SDX[ix], AW_SDY[ix], AW_ANGLE[ix]);
				float wdnum = mesvec2.x;
				AW_DX[ix] = mesvec2.x + AW_SDX[ix]*2 + 20;
				AW_DY[ix] = mesvec2.y + AW_ANGLE[ix]*2;
				// システム会話枠
				switch(AW_CHSTS[ix] & 3){
				case 1:AW_DX[ix] = DEFD_WIDTH;break;
				case 2:AW_DX[ix] = 640;break;
				case 3:AW_DX[ix] = 800;break;
				}
				AW_SCY[ix] = AW_PY[ix];
				AW_SCX[ix] = AW_DY[ix];
				makeWodia(AW_PX[ix], AW_PY[ix], AW_PZ[ix]
					, AW_DX[ix], AW_DY[ix], AW_DROID[ix], 0, AW_CHSTS[ix]);
				exg.setupWall(-1, 1, 0);
				// With bit 0x4000 the text starts half its width left of AW_PX and uses draw flags
				// 0x8008; otherwise it uses 0x800a. A wrap width is given only for the two
				// narrower frame types.
				exg.drawText(AW_STRING[ix][0]
					, (AW_CHSTS[ix] & 0x4000) != 0
						? AW_PX[ix] - wdnum / 2
						: AW_PX[ix] 
					, AW_PY[ix] - AW_SDY[ix] / 4
					, AW_PZ[ix]-4
					, ((AW_CHSTS[ix] & 3) < 2)
						? AW_DX[ix] - ((AW_CHSTS[ix] & 0x400) != 0 ? 120 : 60)
						: 0
					, 16 + ((AW_CHSTS[ix] & 0x4000) != 0 ? 0x8008 : 0x800a)
					, AW_SDX[ix] , AW_SDY[ix] , AW_ANGLE[ix]
					, 0xffffff, uicame, AW_DROID[ix], 8);
				// ボタンの追加
				if((AW_CHSTS[ix] & 0x20d00)!=0){
					AW_CHSTS[ix] |= 0x40000000;
					skeyOverStart(AW_PZ[ix]-5);
					osc.skeySetVolm(null, skeyArea, 8);
					AW_CHRNO[ix] = skeyArea;
					if((AW_CHSTS[ix] & 0x400) != 0){
						skeySet(skeyArea, 35);
						osc.moveSkey(skeyArea, 6
							,(AW_CHSTS[ix] & 3) >= 2
								? 598
								: AW_PX[ix]+AW_DX[ix]/2-20
							, AW_PY[ix]-AW_DY[ix]/2+16, 0);
					}
				}
				// 矢印画像の追加
				if((AW_CHSTS[ix] & 0x800)!=0)
					exg.drawZoomImage(matbox[3]
						, (AW_CHSTS[ix] & 3)>=2
							? 605
							: AW_PX[ix]+AW_DX[ix]/2-35
						, AW_PY[ix]+AW_DY[ix]/2-35
						, AW_PZ[ix]-4, 108, 100, 56, 40, 0x808a, 28, 20
						, uicame, AW_DROID[ix], 9);
				AW_COUNT1[ix] = 0;
				AW_PHASE[ix]++;
				break;
			case 1:
				// The arrow in slot 9 blinks: shown while dTiming % 30 is below 20, which is 20 of
				// every 30 ticks.
				eneActive(AW_DROID[ix], 9, 1, (dTiming % 30 < 20));
				// The close button works unless AW_COUNT1 bit 2 locks input. A tap closes the
				// dialog when AW_COUNT2 is negative or the arrow is shown. A positive AW_COUNT2
				// closes it after that many calls. Bit 1 of AW_COUNT1 asks for closing from
				// outside.
				if((AW_CHSTS[ix] & 0x400)!=0 && checkST(AW_CHRNO[ix]) && (AW_COUNT1[ix] & 2)==0){
					playSE((AW_CHSTS[ix] & DIPAW_OTOSO) != 0 ? AW_ARRAY[ix][0] : 3);
					diaErase(ix);
					break;
				}else if(AW_COUNT2[ix]<0 || (AW_CHSTS[ix] & 0x800)!=0){
					// タップ
					if(TAP_TON){
						diaErase(ix);
						break;
					}
				}
				if((AW_COUNT1[ix] & 1)==0){
					if(AW_COUNT2[ix]>0 && --AW_COUNT2[ix]==0){
						diaErase(ix);
						break;
					}
				}else{
					diaErase(ix);
				}
				break;
			/////////
			case 65535:
				if((AW_CHSTS[ix] & 0x40000000)!=0)
					skeyOverEnd();
				if(AW_MASTOR[ix]>0)	AW_SLAVE[AW_MASTOR[ix]] = 0;
				else				dipaAct = 0;
				osc.killHamon();
				break;
			default:
				break;
			}
		/////////
		}else if(pmode == DIALOG_SELECT){
			int lp = 0;
			switch(ph){
			/////////
			case 0:
				// 初期化
				AW_ASTS[ix] |= 0x00010000;
				// Choice dialog: AW_STRING[0] is the prompt, which may be null, and entries 1 and
				// up are the buttons. With more than one entry the frame is at least DEFD_WIDTH
				// wide.
				AW_DROID[ix] = new GameObject[((AW_CHSTS[ix] & 0x10000) != 0) ? AW_COUNT1[ix] : 20];
				float wdnum = 0;
				int bcol = AW_CHSTS[ix];
				if(AW_STRING[ix][0]==null){
					AW_DX[ix] = DEFD_WIDTH;
					AW_DY[ix] = ((bcol & 0x400) != 0 ? 60 : 30);
				}else{
					exg.getSizeString(AW_STRING[ix][0], AW_SDX[ix], AW_SDY[ix], AW_ANGLE[ix]);
					wdnum = mesvec2.x;
					AW_DX[ix] = mesvec2.x + AW_SDX[ix]*2 + 20;
					AW_DY[ix] = mesvec2.y + AW_ANGLE[ix]*2;
				}
				if(AW_STRING[ix].Length > 1 && AW_DX[ix] < DEFD_WIDTH)	AW_DX[ix] = DEFD_WIDTH;
				// システム会話枠
				switch(bcol & 3){
				case 1:AW_DX[ix] = DEFD_WIDTH;break;
				case 2:AW_DX[ix] = 640;break;
				case 3:AW_DX[ix] = 800;break;
				}
				AW_COUNT2[ix] = AW_STRING[ix].Length;
				// lp is the number of button rows: one per option in the vertical layout, one less
				// with bit 0x1000 and two less with 0x2000.
				lp = AW_COUNT2[ix]-1;
				if((bcol & 0x1000)!=0)		--lp;
				else if((bcol & 0x2000)!=0)	lp -= 2;
				// The frame grows by ctmp1 = lp*100+20 and the prompt moves up by half of that;
				// ctmp0 + ctmp1/2 is 0, so the frame centre stays at AW_PY. Example: three
				// vertical options give lp 3, ctmp1 320 and ctmp0 -160, with buttons 100 apart.
				float ctmp1 = lp * 100 + 20;
				float ctmp0 = -ctmp1 / 2;
				AW_SCY[ix] = AW_PY[ix]+ctmp0+ctmp1/2;
				AW_SCX[ix] = AW_DY[ix]+ctmp1;
				makeWodia(AW_PX[ix], AW_SCY[ix], AW_PZ[ix]
					, AW_DX[ix], AW_SCX[ix], AW_DROID[ix], 0, AW_CHSTS[ix]);
				if(AW_STRING[ix][0] != null){
					exg.setupWall(-1, 1, 0);
					exg.drawText(AW_STRING[ix][0]
						, (bcol & 0x4000) != 0
							? AW_PX[ix] - wdnum / 2
							: AW_PX[ix] 
						, AW_PY[ix] + ctmp0 - AW_SDY[ix] / 4
						, AW_PZ[ix]-4
						, ((bcol & 3) < 2)
							? AW_DX[ix] - ((bcol & 0x400) != 0 ? 120 : 60)
							: 0
						, 16 + ((bcol & 0x4000) != 0 ? 0x8008 : 0x800a)
						, AW_SDX[ix] , AW_SDY[ix] , AW_ANGLE[ix]
						, 0xffffff, uicame, AW_DROID[ix], 8);
				}
				// ボタンの追加
				AW_CHSTS[ix] |= 0x40000000;
				skeyOverStart(AW_PZ[ix]-5);
				osc.skeySetVolm(null, skeyArea, 8);
				AW_CHRNO[ix] = skeyArea;
				if((bcol & 0x400) != 0){
					skeySet(skeyArea, 35);
					osc.moveSkey(skeyArea, 6
						,(bcol & 3) >= 2
							? 598
							: AW_PX[ix]+AW_DX[ix]/2-20
						, AW_PY[ix]+ctmp0-AW_DY[ix]/2+16, 0);
				}
				// Key skeyArea is the close button, and option n uses skeyArea+n. This numbering
				// is why the index pressed in case 1 is also the value returned.
				for(lp = 0; lp < AW_STRING[ix].Length - 1; lp++){
					if((bcol & 12288) == 0){
						// 縦選択肢
						if(AW_STRING[ix][lp+1] != null){
							skeySetM(skeyArea + lp + 1, 4, AW_STRING[ix][lp+1], 32, 32, 32, DBUT_COLOR_N, DBUT_COLOR_P, 300);
						}
						osc.moveSkey(skeyArea+lp+1, 6
							, 320
							, AW_PY[ix]+ctmp0+AW_DY[ix]/2+40+lp*100, 0);
					}else if((bcol & 0x1000) != 0){
						// 横三択
						if((bcol & 0x8000) == 0){
							// 狭い画面3択 大きさを小さくしてみる
							if(AW_STRING[ix][lp+1] != null){
								skeySetM(skeyArea + lp + 1, 3, AW_STRING[ix][lp+1], 32, 32, 32, DBUT_COLOR_N, DBUT_COLOR_P, 180);
							}
							osc.moveSkey(skeyArea+lp+1, 6
								, lp!=0 ? 470 : 170
								, AW_PY[ix]+ctmp0+AW_DY[ix]/2+40, 0);
						}else{
							skeySetM(skeyArea + lp + 1, 2, AW_STRING[ix][lp+1], 32, 32, 32, DBUT_COLOR_N, DBUT_COLOR_P, 150);
							osc.moveSkey(skeyArea+lp+1, 6
								, lp!=0 ? 320 : 120
								, AW_PY[ix]+ctmp0+AW_DY[ix]/2+40, 0);
						}
					}else{
						// 横選択肢（幅広で文字が増減）
						if(AW_STRING[ix][lp+1] != null){
							skeySetM(skeyArea + lp + 1, 2, AW_STRING[ix][lp+1], 32, 32, 32, DBUT_COLOR_N, DBUT_COLOR_P, 150);
						}
						osc.moveSkey(skeyArea+lp+1, 6
							, lp!=0 ? (lp!=1 ? 520 : 320) : 120
							, AW_PY[ix]+ctmp0+AW_DY[ix]/2+40, 0);
					}
				}
				AW_COUNT1[ix] = 0;
				// 右上Xボタンの追加
				if((bcol & 0x8000)!=0){
					skeySet(skeyArea + 3, 26);
					osc.moveSkey(skeyArea+3, 6
						, 520
						, AW_PY[ix]+ctmp0+AW_DY[ix]/2+40-10, 0);
					movieKey[0] = 0;
					AW_COUNT2[ix] = 4;
				}
				AW_PHASE[ix]++;
				break;
			case 1:
				if((AW_COUNT1[ix] & 1)!=0){
					// 開放戻りを受領したら帰る
					diaErase(ix);
					return;
				}
				// Bit 0x10000000 pauses all input of the dialog without closing it.
				if((AW_CHSTS[ix] & 0x10000000)!=0)return;
				if((AW_CHSTS[ix] & 0x8000)!=0){
					gsb.fuwaSkey(movieKey, 0, AW_CHRNO[ix]+3, 1, 10, 10, 0);
				}
				// Only the first eight keys are checked, and lp stays at the pressed key. Keys are
				// ignored while AW_COUNT1 bit 2 is set. The sound is 3 for key 0 and for the last
				// key of the horizontal layouts, and 4 for the rest, unless DIPAW_OTOSO gives one
				// per key in AW_ARRAY.
				for(lp=0;lp<AW_COUNT2[ix];lp++){
					if(lp>7)continue;
					if(checkST(AW_CHRNO[ix]+lp)){
						if((AW_COUNT1[ix] & 2)!=0)continue;
						playSE(
							(AW_CHSTS[ix] & DIPAW_OTOSO) != 0
								? AW_ARRAY[ix][lp]
								: (AW_CHSTS[ix] & 12288) != 0
									? ((AW_CHSTS[ix] & 0x2000) != 0
										? (lp!=0 && lp!=3 ? 4 : 3)
										: (lp!=0 && lp!=2 ? 4 : 3))
									: (lp!=0 ? 4 : 3)
						);
						break;
					}
				}
				if(lp==AW_COUNT2[ix])return;	// もっかい
				// Key 3 with bit 0x8000 starts the video reward flow (sequence 46) instead of
				// answering.
				if(((AW_CHSTS[ix] & 0x8000)!=0) && lp==3){
					makeComuSeq(null, 46, 12288);
					AW_PHASE[ix] = 0x40;
					break;
				}
				goto case 256;
			case 80:
				AW_PHASE[ix] = 1;
				break;
			// キャンセル処理
			case 96:
				// キャンセルコードを返す
				lp = 2;
				goto case 256;
			case 112:
				if(AW_SLAVE[ix] > 0)break;
				// 行動選択を戻す
				movieRetry = 1800;
				moviePhase = movieFlag = 0;
				henbanRet = 3;
				goto case 80;
			/////////////
			case 0x0040:
				if(coseqAct>0)break;
				if(movieTable==null || movieTable[0]==0){
					gma.makePlaneDialog("動画の在庫がありません", 320, CAM_SIZE, AW_PZ[ix]-5, 32, 32, 48, -1, ix, 2819);
					AW_PHASE[ix] = 0x70;
					break;
				}
				getMovieResult(true, ix, AW_PZ[ix]-5);
				AW_PHASE[ix] = 0x42;
				break;
			case 0x0042:
				if(AW_SLAVE[ix] > 0)break;
				if(AW_SHARE[ix] != 1)
					goto case 80;
				else{
					startMovie();
					AW_PHASE[ix] = 0x44;
				}
				break;
			case 0x0044:
				if(movieSelect==1){
					// For movieSelect 1 the flow waits while the ad is showing; otherwise it waits
					// for con_movResult to become nonzero.
					if(Advertisement.isShowing)break;
				}else if(con_movResult==0)	break;		// conも不定値をとりえるので、確定してなければ無視する
				if(con_movResult==1){
					// A watched video starts a wait of movieTaiki*60. It also grants an item
					// unless the low 16 bits of movieItem are 0x000e, and saves; sequence 47 then
					// reports it.
					movieWait = movieTaiki*60;
					if((movieItem & 0xffff)!=0x000e){
						addBItem(1, (movieItem & 0xffff)+0x0010, 1, 0);
						osc.saveRecord();
					}
				}
				makeComuSeq(null, 47, 12288);
				AW_PHASE[ix] = 0x46;
				break;
			case 0x0046:
				if(coseqAct>0)break;
				if(movieTable==null || movieTable[0]==0){
					movieRetry = 1800;
					moviePhase = movieFlag = 0;
				}
				// After the video flow, the dialog closes as if cancelled, returning 2.
				goto case 96;
			/////////////
			case 256:
				// The pressed index goes to the parent's AW_SHARE when there is a parent, or to
				// dipaRet when there is not.
				if(AW_MASTOR[ix]>0)	AW_SHARE[AW_MASTOR[ix]] = lp;
				else				dipaRet = lp;
				diaErase(ix);
				break;
			case 65535:
				if((AW_CHSTS[ix] & 0x40000000)!=0)
					skeyOverEnd();
				if(AW_MASTOR[ix]>0)	AW_SLAVE[AW_MASTOR[ix]] = 0;
				else				dipaAct = 0;
				osc.killHamon();
				break;
			default:
				break;
			}
		/////////
		}else if(pmode == DIALOG_ERASE){
			switch(ph){
			/////////
			case 0:
				AW_ASTS[ix] |= 0x00010000;
				AW_COUNT1[ix] = 0;
				AW_PHASE[ix] = 1;
				break;
			case 1:
				// The fade waits until its owner sets AW_COUNT1 (as the network sequence does when
				// it ends). If there is no frame object in slot 0, the act just ends.
				if(AW_COUNT1[ix] == 0)break;
				if(AW_DROID[ix][0]==null){
					killAct(ix);
					break;
				}
				killDroid(AW_DROID[ix], 1, AW_DROID[ix].Length-1);
				goto case 100;
			// フェードスタート・進む
			case 100:
				AW_ASTS[ix] |= 0x00010000;
				Color boCol = (AW_DROID[ix][0].GetComponent<Renderer>().material as Material).GetColor(Shader.PropertyToID("_TintColor"));
				AW_COUNT2[ix] = gma.getColorRGB(boCol, 1);
				AW_COUNT3[ix] = gma.getColorAlpha(boCol, 2);
				AW_COUNT1[ix] = 10;
				AW_PHASE[ix] = 101;
				break;
			case 101:
				// Ten steps in all: the first call of case 101 shows 9/10 of the saved alpha and
				// the act ends when the count reaches 0.
				if(--AW_COUNT1[ix] == 0){
					killAct(ix);
					break;
				}
				setMonoColor((AW_DROID[ix][0].GetComponent<Renderer>().material as Material), AW_COUNT2[ix]
					, AW_COUNT3[ix]*AW_COUNT1[ix]/10);
				break;
			case 65535:
				if(AW_MASTOR[ix]>0)	AW_SLAVE[AW_MASTOR[ix]] = 0;
				else				dipaAct = 0;
				break;
			default:
				break;
			}
		/////////
		}else if(pmode == COUNT_DOWN){
			switch(ph){
			/////////
			case 0:
				AW_ASTS[ix] |= 0x00010000;
				AW_DROID[ix] = new GameObject[2];
				// AW_COUNT0 = 1 makes the first number appear on the next call; later numbers
				// change every 60 calls. With a start value N in AW_COUNT1, the numbers N-1 down
				// to 1 are shown before the act ends.
				AW_COUNT0[ix] = 1;
				exg.drawZoomImage(matbox[6], AW_PX[ix], AW_PY[ix], AW_PZ[ix]
					, 1890, 558, 116, 114, 0x808a
					, 116, 114, uicame, AW_DROID[ix], 0);
				AW_PHASE[ix]++;
				goto case 1;
			/////
			case 1:
				if(--AW_COUNT0[ix]>0)break;
				AW_COUNT0[ix] = 60;
				if(--AW_COUNT1[ix]<=0){
					killAct(ix);
					break;
				}
				exg.preSetNumber(matbox[6], 0, AW_DROID[ix][0], AW_DROID[ix], 1, null, 0, 0);
				exg.drawImageNumber(0, 1, -1
					, 514, AW_COUNT1[ix], 104989518, 2097200, 2097200, 4, -2, 0xc00a, AW_DROID[ix], 1);
				break;
			/////////
			case 0xffff:
				// Clearing codAct at teardown is what the battle invite reads as the countdown
				// having run out.
				codAct = 0;
				break;
			default:
				break;
			}
		/////////
		}else if(pmode == TELOP_MAIN){
			// AW_COUNT1 hides the ticker and stops its scrolling. With AW_CHSTS bit 1 set, the
			// ticker ends as soon as no result screen (resultAct) is up.
			if(AW_COUNT1[ix] != 0)	eneOff(AW_DROID[ix], 0, 1);
			else					eneOn(AW_DROID[ix], 0, 1);
			if(ph != PHP_ACTEND && (AW_CHSTS[ix] & 1)>0 && resultAct==0){
				killAct(ix);
				return;
			}
			switch(ph){
			/////////
			case 0:
				AW_ASTS[ix] |= 0x00010000;
				AW_DROID[ix] = new GameObject[1];
				exg.getSizeString(AW_STRING[ix][0], AW_SDX[ix], AW_SDY[ix], AW_SDY[ix]);
				AW_DX[ix] = mesvec2.x;
				AW_DY[ix] = mesvec2.y;
				exg.setupWall(-1, 1, AW_COUNT3[ix]);
				exg.drawText(AW_STRING[ix][0]
					, AW_PX[ix]
					, AW_PY[ix] + AW_SDY[ix] * 0.75f
					, AW_PZ[ix]
					, 80 + (AW_CHSTS[ix] & 0x8000)
					, AW_SDX[ix] , AW_SDY[ix] , AW_SDY[ix]
					, AW_COUNT2[ix], uicame, AW_DROID[ix], 0);
				AW_PHASE[ix] = 16;
				goto case 16;
			/////
			case 16:
				// 動作していないときだけ
				if(AW_COUNT1[ix]==0 && !suspTime){
					// 横スクロール
					AW_PX[ix] -= 2;
					// The text moves 2 units left per call and wraps to x 680 once its right end
					// passes -40. Example: width 500 wraps when AW_PX drops below -540.
					if(AW_PX[ix] + AW_DX[ix] < -40)	AW_PX[ix] = 680;
					overObjectPos(AW_DROID[ix][0], 4, AW_PX[ix], 0, 0);
				}
				break;
			/////////
			case 0xffff:
				telopAct = 0;
				break;
			default:
				break;
			}
		////////
		}else if(pmode == COMUSEQ_MAIN){
			// Network sequence. AW_COUNT2 is the connection id passed to ConnectStart and
			// AW_COUNT4 is the delay before starting. AW_CHSTS 0x0800 means no waiting window,
			// 0x1000 a spinning icon in a fade act instead of a message, 0x4000 silently drops
			// errors -210 to -212, and 0x400 means refusing a retry does not quit.
			switch(ph){
			/////////
			case 0:
				AW_ASTS[ix] |= 0x00010000;
				AW_COUNT3[ix] = 0;
				AW_COUNT4[ix] = 1;
				AW_PHASE[ix] = 128;
				goto case 128;
			case 128:
				AW_SLAVE[ix] = 0;
				if((AW_CHSTS[ix] & 0x0800)==0){
					if((AW_CHSTS[ix] & 0x1000)==0){
						makePlaneDialog(AW_STRING[ix][0], 320, CAM_SIZE, 9, 32, 32, 48, 0
							, ix, 3 + (AW_CHSTS[ix] & 0x100));
					}else{
						// 共有ウィンドウ作成
						int lp = makeAct(DIALOG_ERASE, 768, ix);
						driveAct(lp);
						AW_DROID[lp] = new GameObject[3];
						if((AW_CHSTS[ix] & 0x100) != 0)
							exg.makeShadow(0, 152, 9, AW_DROID[lp], 0);
						else if((AW_CHSTS[ix] & 0x2000) != 0){
							exg.drawZoomImage(matbox[3], 580, 996f-via.besy-(!banaFlag[1] ? 0 : 100), 9
								, 436, 88, 46, 46, 0x808a
								, 138, 138, uicame, AW_DROID[lp], 2);
						}
						exg.drawZoomImage(matbox[3], 580, 996f-via.besy-(!banaFlag[1] ? 0 : 100), 8
							, 352, 88, 80, 80, 0x808a
							, 80, 80, uicame, AW_DROID[lp], 1);
						AW_CHSTS[lp] = 0x100;
						AW_SLAVE[ix] = lp;
					}
					// noTouch blocks other touches while the waiting window is up, and it is
					// cleared only in case 257.
					noTouch = true;
				}
				AW_PHASE[ix] = 256;
				goto case 256;
			case 256:
				// 回収ウィンドウを回転させる
				if((AW_CHSTS[ix] & 0x1800)==0x1000){
					mesvec3.x = mesvec3.y = 0;
					// comawari turns the icon 6 degrees per call and stays within the range % 360
					// allows.
					mesvec3.z = comawari = (comawari - 6) % 360;
					AW_DROID[AW_SLAVE[ix]][1].transform.rotation = Quaternion.Euler(mesvec3);
				}
				if(AW_COUNT4[ix] > 0){
					if(--AW_COUNT4[ix]==0){
						// If the connection is still busy, the start is tried again on the next
						// call instead of interrupting it.
						if(cmc.busyComu(1)){
							// 飛んできたセリフを上書きされないように
							AW_COUNT4[ix] = 1;
						}else
							cmc.ConnectStart(1, AW_COUNT2[ix]);
					}
					break;
				}
				if(cmc.busyComu(1))break;
				if((AW_CHSTS[ix] & 0x0800)==0){
					// 開放ウィンドウを削除する
					AW_COUNT1[AW_SLAVE[ix]] = 1;
				}
				AW_PHASE[ix]++;
				break;
			case 257:
				if(AW_SLAVE[ix] != 0)break;
				// 連絡の終わったウィンドウは消しておく
				noTouch = false;
				// A positive result ends quietly. Results from -99 to 0 also end quietly. Results
				// of -200 and below are fatal: -202 asks for an update, and the others quit after
				// a confirmation.
				if(cmc.comuResult[1] > 0){
					killAct(ix);
					break;
				}
				if((AW_CHSTS[ix] & 0x4000)!=0){		// 連絡を控える場合
					if(cmc.comuResult[1] == -212 || cmc.comuResult[1] == -211 || cmc.comuResult[1] == -210){
						killAct(ix);
						break;
					}
				}
				// 回線障害
				if(cmc.comuResult[1] <= -200){
					if(cmc.comuResult[1] == -202){
						goto case 266;
					}
					Debug.Log("サーバー不整合");
					mesBuffer = new String[2];
					mesBuffer[0] = getComuErrorMes() + "\n確認後にアプリを終了します。";
					mesBuffer[1] = "確認";
					makePlaneSelect(mesBuffer, 320, CAM_SIZE,  9, 32, 32, 40,  ix, 771);
					AW_PHASE[ix] = 264;
					break;
				}
				if(cmc.comuResult[1] > -100){
					killAct(ix);
					break;
				}
				// Error -102 is retried automatically twice, 120 calls apart. On the third failure
				// the counter resets and the player is asked whether to retry.
				if(cmc.comuResult[1] == -102){
					if(++AW_COUNT3[ix] < 3){
						AW_COUNT4[ix] = 120;
						AW_PHASE[ix] = 128;
						break;
					}
					AW_COUNT3[ix] = 0;
				}
				mesBuffer = new String[3];
				mesBuffer[0] = ((AW_CHSTS[ix] & 0x400)!=0)
					? getComuErrorMes() + "\nやり直しますか？"
					: getComuErrorMes() + "\nやり直しますか？\n（いいえならアプリを終了します）";
				mesBuffer[1] = "はい";
				mesBuffer[2] = "いいえ";
				makePlaneSelect(mesBuffer, 320, CAM_SIZE, 9, 32, 32, 40
					, ix, 3 + (AW_CHSTS[ix] & 0x100) + 512);
				// Case 272 reads this answer: yes retries after 90 calls, and no quits unless bit
				// 0x400 allows just closing.
				AW_PHASE[ix] = PHP_RANK_SBASE;
				break;
			///////
			case 264:
				if(AW_SLAVE[ix] > 0)break;
				Application.Quit();
				break;
			case 266:
				mesBuffer = new String[3];
				mesBuffer[0] = getComuErrorMes() + "\nアプリをアップデートしてください。";
				mesBuffer[1] = "更新する";
				mesBuffer[2] = "お問い合わせ";
				makePlaneSelect(mesBuffer, 320, CAM_SIZE, 9, 32, 32, 40, ix, 4867);
				AW_PHASE[ix] = 267;
				break;
			case 267:
				if(AW_SLAVE[ix] > 0)break;
				// 更新するか、問い合わせる
				if(AW_SHARE[ix] == 2){
					// Stepping the phase back shows the update dialog again after the support mail
					// is opened.
					AW_PHASE[ix]--;
					MailTo(getSupAdress(), "お問い合わせ（戦国リバーシ）", gsb.getSupportText(0));
					break;
				}
				Application.OpenURL(downurl);
				break;
			case 268:
				if(AW_SLAVE[ix] > 0)break;
				killAct(ix);
				break;
			case 272:
				if(AW_SLAVE[ix] > 0)break;
				if(AW_SHARE[ix] == 1){
					AW_COUNT4[ix] = 90;
					AW_PHASE[ix] = 128;
					break;
				}
				if((AW_CHSTS[ix] & 0x0400)==0){
					Application.Quit();
					break;
				}
				killAct(ix);
				break;
			///////
			case 65535:
				// Clearing coseqAct releases every phase elsewhere that waits while coseqAct > 0.
				coseqAct = 0;
				break;
			default:
				break;
			}
		/////////
		}else if(pmode == GAME_DROID){
			// Both droid acts reset the soft keys when they end; the result act also frees
			// resultAct, which the ticker checks.
			if(ph == PHP_ACTEND){
				skeyReset();
			}
		/////////
		}else if(pmode == RESULT_DROID){
			if(ph == PHP_ACTEND){
				skeyReset();
				resultAct = 0;
			}
		}
	}//procSub
}//gameMain
