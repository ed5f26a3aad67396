/*
 * Builds and runs a friend-sharing dialog and a friends lobby, and keeps the save data's
 * recent-opponent list. makeTomoSho opens the share dialog and sets tomoPhase; moveTomoSho is then
 * polled each frame and drives the phase until openTomoShare hands off to a URL or mail. The lobby
 * is built by makeLobbyScreen and initFriendList, which register overFriendLine so the scrolling
 * bar list can redraw each row through writeFriendLine. addAite, delAite and their helpers keep a
 * list of up to eight six-int entries in recordData. drawMiniStage paints a board layout into a
 * new 128x128 texture.
 */
using UnityEngine;

public partial class gameMain: ascPre {
	/// <summary>
	/// mod 0 is the plain share dialog, upgraded to mod 1 (daily life gift) when the gift is
	/// available; any nonzero mod passed in uses phase 512. sub1 shifts the row of four buttons to
	/// fit each layout.
	/// </summary>
	public void makeTomoSho (int mod) {
		float sub1 =40f;
		if (mod ==0) {
			tomoPhase =0;
			// The gift needs needHart(999) false, item 14's limit above the decoded record 33, and
			// update flag 22 still pending, which is read here without being consumed.
			if (needHart(999) == false && ply.getItemLimit(14) > decoInt(recordData[ 33]) && gsb.getUpDate(22,false) >0) {
				mod =1;
				tomoPhase =256;
				sub1 =-60f;
			}
		} else {
			tomoPhase =512;
			sub1 =-10f;
		}
		gma.makePlaneDialog(mod>=2?"★禁断のアイテムプレゼント★\n\n\n\n\n\n\n\n\n\n"
			:"「戦国リバーシ」のことを\n友達にも教えてあげよう！\n\n\n\n"+(mod==0?string.Empty:"\n\n\n\n")
			,320f,CAM_SIZE,40f
			,32f,32f,44f,0,0,1282);
		// Captured before driveAct, and the later drawing attaches to this dialog's droid array.
		int num =dipaAct;
		if (mod ==2) {
			AW_COUNT1[num] =25;
			AW_CHSTS[num] |=65536;
		}
		driveAct(dipaAct);
		// Buttons 27 to 30 are spaced 130 apart, from x 125 to 515, so the pressed index 0 to 3
		// becomes the share target passed to openTomoShare.
		skeySet(skeyArea+1,27);
		osc.moveSkey(skeyArea+1, 6,125f, AW_PY[dipaAct] + sub1, 0f);
		skeySet(skeyArea+2,28);
		osc.moveSkey(skeyArea+2, 6,255f, AW_PY[dipaAct] + sub1, 0f);
		skeySet(skeyArea+3,29);
		osc.moveSkey(skeyArea+3, 6,385f, AW_PY[dipaAct] + sub1, 0f);
		skeySet(skeyArea+4,30);
		osc.moveSkey(skeyArea+4, 6,515f, AW_PY[dipaAct] + sub1, 0f);
		if (mod ==1) {
			exg.drawZoomImage(matbox[ 3],-40f,145f,-1f,100f ,0f,96f,96f,49290,96f,96f,AW_DROID[num][1], AW_DROID[num],10);
			// calBICode gives a 1-based code, so the row is code-1; each item row is eight values
			// wide and its first two are passed as the image source offsets.
			int code =gsb.calBICode(14) -1;
			exg.drawZoomImage(matbox[ 3],0f,0f,-1f,eda.DTBL_ITEM_LIST[code*8],eda.DTBL_ITEM_LIST[code*8+1],100f,100f,
				49290,90f,90f,AW_DROID[num][10], AW_DROID[num],11);
			exg.setupWall(-1,1f,0);
			exg.drawText("1日1回 ライフ1個をプレゼント！",0f,48f,-4f,49170,32f,32f,38f,16777215,AW_DROID[num][1], AW_DROID[num],12);
			exg.drawText("x1",40f,108f,-4f,49170,48f,48f,48f,16777215,AW_DROID[num][1], AW_DROID[num],13);
		} else if (mod ==2) {
			// Each item uses droid slots 10+2i and 11+2i, spaced 84 apart from x -210 and drawn at
			// 0.9 scale; the texts then use slots 23 and 24.
			for (int i =0; i < TBL_RERESULT.Length; i ++) {
				exg.drawZoomImage(matbox[ 3],-210f +i *84f,180f,-1f,100f ,0f,96f,96f,
					49290,
					96f*0.9f,96f*0.9f,AW_DROID[num][ 1], AW_DROID[num],10+2*i);
				int code =gsb.calBICode(TBL_RERESULT[i])-1;
				exg.drawZoomImage(matbox[ 3],0f,0f,-1f,eda.DTBL_ITEM_LIST[code*8],eda.DTBL_ITEM_LIST[code*8+1],100f,100f,
					49290,
					90f*0.9f,90f*0.9f,AW_DROID[num][10+2*i], AW_DROID[num],11+2*i);
			}
			exg.setupWall(-1,1f,0);
			exg.drawText("今ならアイテム6点をプレゼント！",0f,80f,-4f,DEFD_WIDTH,49170,
				28f,28f,32f,16777215,AW_DROID[num][ 1], AW_DROID[num],23);
			exg.drawText("「戦国リバーシ」のことを\n友達にも教えてあげよう！",0f,-174f,-4f,49170,
				32f,32f,44f,16777215,AW_DROID[num][1], AW_DROID[num],24);
		}
	}
	public bool moveTomoSho () {
		int tmp =0;
		// The mask keeps bits 4 to 11 as the phase, so the button index stored in the low bits
		// does not change the case. For example, phase 256 with button 2 gives 290, which masks to
		// 288, and 290&255 minus 32 restores 2.
		switch (tomoPhase &4080) {
		case 0:
		case 256:
		case 512:
			// True means the dialog is gone and the flow has finished.
			if (dipaAct > 0) {
				for (tmp =0; tmp < 4; tmp ++) {
					if (checkST(skeyArea+1+tmp)) {
						killAct(dipaAct);
						// The plain share has no reward, so the link opens right away.
						if (tomoPhase ==0) {
							return openTomoShare(tmp);
						}
						if (tomoPhase ==256) {
							// Moves to phase 288 and waits there for the server exchange started
							// by makeComuSeq.
							tomoPhase +=tmp +32;
							con_volm =1;
							con_tag =2;
							gma.makeComuSeq(null,101,12288);
						} else {
							tomoPhase +=tmp +32;
							con_list =null;
							con_ver =tokushoVer;
							// Each gift item goes into the exchange list and the bag; the last
							// call passes 2 instead of 0.
							for (tmp =0; tmp < TBL_RERESULT.Length; tmp ++) {
								addItemConList(TBL_RERESULT[tmp],1,false);
								addBItem(1,TBL_RERESULT[tmp] +16,1
									,tmp != TBL_RERESULT.Length -1?0:2);
							}
						}
						return false;
					}
				}
				return false;
			} else { return true;}
		case 288:
			// Waits until the exchange sequence ends, then consumes update flag 22 so the daily
			// gift cannot repeat, and saves.
			if (coseqAct > 0) {return false;}
			gsb.getUpDate(22,true);
			osc.saveRecord();
			tmp =(tomoPhase&255) -32;
			break;
		case 544:
			if (coseqAct > 0) {return false;}
			osc.saveRecord();
			tmp =(tomoPhase&255) -32;
			break;
		// Reaches openTomoShare with tmp still 0.
		case 1024:
			break;
		default:
			return false;
		}
		return openTomoShare(tmp);
	}
	private bool openTomoShare (int tmp) {
		// Indices 0 to 2 open a URL made by mutString from call text 0 plus text 2 (index 0) or
		// text 1, keyed by index. Index 3 mails text 0 as subject and text 1 as body to an empty
		// recipient.
		if (tmp <3) {
			Application.OpenURL(gsb.mutString(gsb.getCallText(0)+"\n"
				+gsb.getCallText(tmp!=0?1:2),tmp));
		} else {
			MailTo(string.Empty,gsb.getCallText(0),gsb.getCallText(1));
		}
		return true;
	}
	/// <summary>
	/// Type 0 means the opponent can't battle now, type 1 that they are fighting another player,
	/// and any other value that they are fighting an animal warlord.
	/// </summary>
	public string makeOfflineMes (int type) {
		if (type ==0) {
			return "今は対戦できない状態のようです。\nしばらく待ってから\nもう一度対戦を申し込んでください。";
		} else {
			return type ==1 ? "他のプレイヤーと対戦しているようです。\nしばらく待ってから\nもう一度対戦を申し込んでください。"
			: "動物武将と対戦しているようです。\nしばらく待ってから\nもう一度対戦を申し込んでください。";
		}
	}
	/// <summary>
	/// Skips current friends and an id already at the head, removes any older copy, then inserts at
	/// the front so the list stays most-recent-first with no duplicates.
	/// </summary>
	public void addAite (int id,int cid,string name) {
		if (checkInFriend(id) == true) {return;}
		if (recordData[ REC_FKEEPV]>0 && recordData[ REC_FKEEP]==id) {return;}
		delAite(id);
		addAitePos(id,cid,name);
	}
	public void delAite (int id) {
		// The bound is reread each pass and i is stepped back after a removal, so the entry
		// shifted into slot i is checked too.
		for (int i =0; i < recordData[ REC_FKEEPV]; i ++) {
			if (recordData[ REC_FKEEP+i*6] == id) {
				delAitePos(i);
				i --;
			}
		}
	}
	/// <summary>
	/// Drops from the opponent list everyone who is now an active friend.
	/// </summary>
	public void cleanAite () {
		for (int i =0; i < netFriend; i ++) {
			if (friendSts[i] > 0) {
				delAite(friendID[i]);
			}
		}
	}
	public bool checkInFriend (int id) {
		for (int i =0; i < netFriend; i ++) {
			if (friendID[i]== id) {
				// The first matching id decides; a status of 0 or below counts as not a friend.
				return friendSts[i] >0;
			}
		}
		return false;
	}
	public void addAitePos (int id,int cid,string name) {
		int bas =recordData[REC_FKEEPV];
		// Shifts the first seven six-int entries down one slot (Array.Copy handles the overlap),
		// so when the list holds eight the last falls off and the count stays at 8.
		System.Array.Copy(recordData,REC_FKEEP,recordData,3270,42);
		if (bas <8) {recordData[ REC_FKEEPV] =bas +1;}
		recordData[ REC_FKEEP] =id;
		// The character id and the name, stored in 12 ints from 3267, use fixed indices rather
		// than offsets from REC_FKEEP.
		recordData[ 3265] =cid;
		gsb.storeName(name,recordData,3267,12);
	}
	public void delAitePos (int pos) {
		recordData[ REC_FKEEPV] --;
		// Slot 7 is last, so nothing follows it to shift up; otherwise later entries move up and
		// the old last slot is left as is.
		if (pos == 7) {return;}
		System.Array.Copy(recordData,REC_FKEEP+(pos+1)*6,recordData,REC_FKEEP+pos*6,(7-pos)*6);
	}
	public void menuTime (int sw,float ti) {
		// Uses the dialog's last three droid slots. Redraws with sw 0 need the frame from an
		// earlier sw>0 call already present.
		if (sw ==0 && (dipaAct ==0 || AW_DROID[dipaAct][AW_DROID[dipaAct].Length-3] == null)) {return;}
		int gdrnum =AW_DROID[dipaAct].Length-3;
		// The bar sits 80 below half the dialog height, which is read from AW_SCX for select
		// dialogs.
		float px =(AW_ACTNO[dipaAct]!= DIALOG_SELECT? AW_DY[dipaAct]:AW_SCX[dipaAct])/2f -80f;
		float pz =-4f;
		// Progress above 1 is clamped, so the fill is at most 500 wide; ti 0.5 gives 250.
		if (ti > 1f) {ti =1f;}
		if (sw >0) {
			exg.makeFreeWindow(50,-252f,px,pz,504f,24f,49152,AW_DROID[dipaAct][ 1], AW_DROID[dipaAct],gdrnum);
			exg.makeFreeWindow(55,-252f,px,pz -2f,504f,20f,49152,AW_DROID[dipaAct][ 1], AW_DROID[dipaAct],gdrnum+1);
		}
		exg.makeFreeWindow(60,-250f,px,pz -1f,500f*ti,20f,49152,AW_DROID[dipaAct][ 1], AW_DROID[dipaAct],gdrnum+2);
	}
	public string getComuErrorMes () {
		// Maps the server result code to a message; an unknown code gets the generic communication
		// error.
		int rno =cmc.comuResult[ 1];
		switch (rno) {
		case -44:
			return "そのアイテムはまだありません。";
		case -45:
			return "データが読めません。";
		case -46:
			return "このデータは壊れているため\n読めません。";
		case -47:
			return "このデータが古いため読めません。";
		case -48:
			return "このデータは今は読めません。";
		case -101:
			return "サーバーエラーです。";
		case -102:
			return "ネットに繋がっていません。";
		case -202:
			return "新しいバージョンがあります。";
		case -203:
			return "このセーブデータでは指定された\nサーバーに繋げられません。";
		default:
			return "通信でエラーが発生しました。";
		case -210:
			return "名前に問題となる言葉が\n使われているようです。";
		case -211:
			return "アカウントが停止されています。";
		case -212:
			return "この端末では続きを遊べません。";
		case -13:
			return "あなたの友達リストがいっぱいです。\nこれ以上友達申請できません。";
		case -18:
			return "相手の友達リストがいっぱいです。\n友達申請できませんでした。";
		case -20:
			return "ブロック人数がいっぱいです。\n追加できませんでした。";
		case -11:
			return "あなたのデータが見つかりません。";
		case -12:
			return "ライフがありません。";
		case -14:
			return "アイテムがありません。";
		case -15:
			return "その商品の販売期間ではありません。";
		case -16:
			return "そのアイテムを持ちきれません。";
		case -40:
			return "その人が見つかりません。";
		case -19:
			return "パスワードが使用済みです。";
		case -41:
			return "使えない言葉が混じっています。";
		case -42:
			return "その引継ぎコードは\n間違っているようです。";
		case -43:
			return "その引継ぎコードは\nもう使えません。";
		case -17:
			return "購入でエラーが発生しました。";
		}
	}
	private void makeLobbyScreen (int pmode,int sw) {
		// pmode 768 is the password lobby, which shows a password field and moves its panels down
		// by num2 = 20; other modes show the friend lobby.
		float num2 =pmode == 768? 20f:0f;
		// sw 0 builds the static frame and the row objects; later calls only refresh text, the
		// list and the buttons.
		if (sw ==0) {
			barAct[0] =makeAct(GAME_DROID,5,0);
			makeDasUpDown(drobal,num2,pmode!= 768);
			exg.drawZoomImage(matbox[ 16],-40f,302f + via.besy,BCAM_BZ,0f,1718f,720f,88f,32768,720f,88f,gacame,drobal,7);
			exg.makeFreeWindow(120,-40f,WIPE_SIZEX_H+ via.besy,479f,720f,100f,32768,gacame,drobal,8);
			exg.drawZoomImage(matbox[ 16],-40f,240f + via.besy,465f,0f,0f,720f,100f,32768,720f,100f,gacame,drobal,9);
			if (pmode == 768) {
				exg.makeFreeWindow(115,320f,50f+num2 + via.besy,428f,306f,48f,32906,gacame,drobal,10);
				exg.drawZoomImage(matbox[ 16],320f,50f+num2 + via.besy,427f,724f,656f,272f,34f,32906,272f,34f,gacame,drobal,11);
				exg.drawZoomImage(matbox[ 16],320f,88f+num2 + via.besy,427f,724f,1424f,460f,28f,32906,460f,28f,gacame,drobal,12);
			} else {
				exg.drawZoomImage(matbox[ 16],320f,78f + via.besy,436f,394f,1922f,124f,48f,32906,124f,48f,gacame,drobal,10);
			}
			exg.makeFreeWindow(115,320f,328f + via.besy,428f,306f,48f,32906,gacame,drobal,14);
			exg.drawZoomImage(matbox[ 16],320f,328f + via.besy,427f,724f,694f,272f,34f,32906,272f,34f,gacame,drobal,15);
			exg.drawZoomImage(matbox[ 16],320f,366f + via.besy,427f,724f,1456f,460f,28f,32906,460f,28f,gacame,drobal,16);
			if (pmode == 768) {
				makimonoA(64f+num2+ via.besy,445f,20);
				makimonoC(276f+ via.besy,445f,21);
				exg.makeFreeWindow(75,8f,128f+num2 + via.besy,460f,624f,152f-num2,32768,gacame,drobal,22);
				exg.makeFreeWindow(80,28f,128f+num2 + via.besy,459f,584f,152f-num2,32768,gacame,drobal,23);
				exg.makeFreeWindow(90,208f,222f + via.besy,455f,350f,110f,32906,gacame,drobal,24);
				exg.makeFreeWindow(85,208f,222f + via.besy,454f,210f,64f,32906,gacame,drobal,25);
				exg.drawZoomImage(matbox[ 16],71f,222f + via.besy,453f,1020f,402f,64f,78f,32906,64f,78f,gacame,drobal,26);
				exg.drawZoomImage(matbox[ 16],345f,222f + via.besy,453f,1020f,402f,64f,78f,32922,64f,78f,gacame,drobal,27);
				exg.drawZoomImage(matbox[ 16],208f,172f + via.besy,454f,724f,534f,160f,38f,32906,160f,38f,gacame,drobal,28);
			} else {
				makeKojin(2,0,0);
			}
			float pz =588f - via.besy*2f;
			makimonoA(338f + via.besy,460f,30);
			exg.makeFreeWindow(75,8f,402f + via.besy,475f,624f,pz,32768,gacame,drobal,31);
			exg.makeFreeWindow(80,28f,402f + via.besy,474f,584f,pz,32768,gacame,drobal,32);
			exg.drawZoomImage(matbox[ 16], 105f,974f -via.besy ,428f ,1594f ,0f ,430f ,72f ,
				32768,430f ,72f,gacame,drobal,33);
			exg.drawZoomImage(matbox[ 16], 120f,1004f -via.besy,427f,1472f,0f,118f,32f,
				32768,118f,32f,gacame,drobal,34);
			// One row per 94 pixels, rounded up, plus one spare for scrolling: with besy 0, pz is
			// 588, so (588+93)/94 = 7 and 8 rows. Each row gets ten droList slots.
			barDMax[0] =(int)((pz +93f) / 94f) +1;
			osc.initMegaPanel(0,10f,402f + via.besy,620f,pz,0.4f
				,80f,0.2f);
			droList =new GameObject[barDMax[0]*10];
			for (int i =0; i < barDMax[0]; i ++) {
				exg.drawZoomImage(matbox[ 16],310f,1500f,470f,724f,222f,540f,94f,32906
					,540f,94f,gacame,droList,i*10);
			}
		}
		if (pmode == 768) {
			// An empty password shows a gray placeholder that is centred and anchored differently.
			exg.drawText(battlePass.Length!=0?battlePass:"12文字まで",battlePass.Length!=0?108f:208f,198f + via.besy,449f,200f,
				battlePass.Length!=0?32768:32770,32f,32f,32f,battlePass.Length!=0?32832:8421504,gacame,drobal,35);
		}
		int j =0;int num4 =j;int num5 =j;int num6 =j;
		for (int i =0; i < netFriend; i ++) {
			// A streak value from frirenRead is cached only when positive, so an old streak stays
			// when it returns 0.
			int num7 =ply.frirenRead(friendID[i]);
			if (num7 > 0) {
				friendRen[i] =num7;
			}
			num6 +=friendWin[i];
			num5 +=friendLose[i];
			num4 +=friendDrawn[i];
		}
		exg.drawText(string.Concat(new object[]{num6,"勝 ",num5,"敗 ",num4,"分"}),520f,1006f-via.besy,426f,270f,32769,24f,24f,24f,DIMO_COLOR,gacame,drobal,36);
		initFriendList(sw);
		skeyReset();
		osc.skeySetVolm(null,0,10);
		skeySet(0,33);
		skeySet(1,34);
		osc.moveSkey(0, 6,50f,1000f-via.besy,0f);
		osc.moveSkey(1, 6,590f,1000f-via.besy,0f);
		if (pmode == 768) {
			skeySet(2,32);
			skeySet(3,31);
			osc.moveSkey(2, 6,445f,214f+ via.besy,0f);
			osc.moveSkey(3, 6,555f,214f+ via.besy,0f);
		} else {
			skeySetM(2,9,"友達招待",28f,28f,30f,DBUT_COLOR_N,DBUT_COLOR_P,90f);
			skeySetM(3,9,"友達検索",28f,28f,30f,DBUT_COLOR_N,DBUT_COLOR_P,90f);
			osc.moveSkey(2, 6,544f,180f+ via.besy,0f);
			osc.moveSkey(3, 6,544f,252f+via.besy,0f);
		}
	}
	private void initFriendList (int sw) {
		int num =0;
		// List 0 holds netFriend entries drawn through barDMax[0] reusable rows of height 94.
		osc.initBarList(num,netFriend,barDMax[num],null,0,null,0,-1);
		osc.initBarList2(num,94f,0f,94f,10f,0,10);
		// A refresh keeps the current scroll position in megaY; a fresh build starts at 20.
		osc.setUnderMega(num,true,sw!=0?megaY[num]:20f,20f,40f,0f,30f);
		barOver[num] =overFriendLine;
		osc.initScrollBar(num,65,585f,megaAreaY[num] +10f,469f ,20f,megaAreaH[num] -45f,32768,gacame,droNazu,20);
		osc.renewGenList(num);
		// With no friends a notice is shown in slot 37 and contAct's status depends on whether a
		// password is set.
		if (netFriend ==0) {
			exg.drawZoomImage(matbox[ 16],320f,BCAM_BZ + via.besy,469f,818f ,732f,400f,34f,32906,400f,34f,gacame,drobal,37);
			if (battlePass.Length==0) {
				AW_CHSTS[contAct] =4;
			} else {
				AW_CHSTS[contAct] =8;
			}
		} else {
			killDroid(drobal,37,1);
			AW_CHSTS[contAct] =0;
		}
	}
	private int getFriendMode (int sts,int blo) {
		// Mode 3 covers no friendship and block states 1 and 3. It selects the icon column at 724
		// + mode*98 in writeFriendLine.
		if (sts ==0 || blo ==1 || blo ==3) {
			return 3;
		} else {
			return sts ==1?1:sts ==2?2:0;
		}
	}
	private void overFriendLine (int page,int mod,int ofd,int ofs) {
		// mod <0 parks the row off screen at y 1500. mod >0 redraws its contents, and 0 only moves
		// it.
		float num =mod <0? 1500f:mesvec2.y + barDev[page]/2f;
		if (mod > 0) {
			writeFriendLine(ofd,ofs,num);
		} else {
			overObjectPos(droList[ofd*10], 2,0f,num,0f);
		}
	}
	/// <summary>
	/// ofd is the reused display row and ofs the friend index. Slot ofd*10 is the row base and
	/// slots +1 to +9 are its parts.
	/// </summary>
	private void writeFriendLine (int ofd,int ofs,float y) {
		int num =checkOnLine(friendOL[ofs],friendTim[ofs]);
		bool flag =barHold[0] == ofs;
		// Touch x from 485 to 585 is the right-hand button, so a held row highlights that button
		// instead of the whole row.
		bool flag2 =tuX >= 485f&& tuX <= 585f;
		droList[ofd*10].transform.GetComponent<Renderer>().material =matbox[flag && !flag2?17:16];
		exg.drawText(friendName[ofs],-170f,-25f,-4f,160f,49160,32f,32f,32f,DIMO_COLOR,droList[ofd*10],droList,ofd*10+1);
		// Online status >0 removes the two offline parts, and states 1 and 2 show "in battle" in
		// red.
		if (num > 0) {
			killDroid(droList,ofd*10+2,2);
			if (num == 1 || num == 2) {
				exg.setupWall(1,2f,16777215);
				exg.drawText("対戦中",-225f,14f,-4f,60f,49178,28f,28f,28f,16711680,droList[ofd*10],droList,ofd*10+3);
			}
		} else {
			exg.drawZoomImage(matbox[ 19],-224f,0f,1f,0f,0f,1f,1f,49290,75f,75f,droList[ofd*10],droList,ofd*10+2);
			exg.drawText("OFF",-225f,-6f,-4f,50f,49162,24f,24f,24f,16777215,droList[ofd*10],droList,ofd*10+3);
		}
		exg.drawZoomImage(matbox[ 16],-224f,0f,3f,1268f,222f,84f,84f,49290,84f,84f,droList[ofd*10],droList,ofd*10+9);
		exg.drawZoomImage(ply.materialBusyo(friendCID[ofs]),-224f,-3f,2f,25f,20f,150f,150f,49290,75f,75f,droList[ofd*10],droList,ofd*10+4);
		exg.drawText(string.Concat(new object[]
		{
			"対 ",
			friendWin[ofs],
			"勝 ",
			friendLose[ofs],
			"敗 ",
			friendDrawn[ofs],
			"分"
		}),150f,13f,-4f,250f,49161,24f,28f,28f,DIMO_COLOR,droList[ofd*10],droList,ofd*10+5);
		// Slot 6 shows the win streak, or is removed when there is none.
		if (friendRen[ofs] > 0) {
			exg.drawText(gsb.getRensyo(friendRen[ofs]) + "中",150f,-20f,-4f,250f,49161,24f,28f,28f,12599360,droList[ofd*10],droList,ofd*10+6);
		} else {
			killDroid(droList,ofd*10+6,1);
		}
		exg.drawZoomImage(matbox[flag && flag2?17:16],212f,-3f,-3f,1356f,222f,94f,76f,49290,90f,72f,droList[ofd*10],droList,ofd*10+7);
		exg.drawZoomImage(matbox[flag && flag2?17:16],215f,-2f,-4f,724f+getFriendMode(friendSts[ofs],friendBlo[ofs])*98f,320f,94f,78f,49290,94f,78f,droList[ofd*10],droList,ofd*10+8);
	}
	public void drawMiniStage (int zst,float x,float y,float z,int anc,GameObject oya,GameObject[] droray,int st) {
		// zst packs two 16-bit values that are passed to calBanCourse. In the result, word 0 holds
		// the row count in its low byte and column count in its high byte, and word 1 holds the
		// row and column offsets the same way.
		int num =zst >> 16;
		int num2 =zst & 0xFFFF;
		short[] array =ply.calBanCourse(num,num2);
		int num3 =38;
		Color color32 = new Color(0f,0f,0f,0f);
		int num5 =array[0];
		int num6 =num5 >> 8;
		num5 &= 255;
		int num7 =array[1];
		int num8 =num7 >> 8;
		num7 &= 255;
		Color[] array2 =new Color[16384];
		Texture2D texture2D =new Texture2D(128,128);
		texture2D.filterMode = FilterMode.Point;
		Color color322 = new Color(0f,0f,0f,0f);
		for (int i =0; i < 16384; i ++) {
			array2[i] =color322;
		}
		for (int j =0; j < num5; j ++) {
			for (int k =0; k < num6; k ++) {
				// Each cell is 8x8 pixels on a 10-pixel pitch; cell j=1, k=2 with zero offsets
				// starts at 1*1280+20 = 1300. SetPixels takes row 0 as the bottom.
				int num9 =(num7+j) *128*10 +(num8+k)*10;
				// Cell data starts at index 38 and is read in row order. The mask undoes sign
				// extension of the short.
				int num10 =array[num3++];
				num10 &= 0xFFFF;
				// Bits 8 to 11 pick colours for values 4 to 6 first, else bits 4 to 7 do. Other
				// values hit continue, leaving the cell transparent while its data index has
				// already advanced.
				switch (num10 & 3840) {
				case 1024:
					color32 = new Color(0f,0.6f,0.3019608f);
					break;
				case 1280:
					color32 = new Color(0.5f,0.5f,0.5f);
					break;
				case 1536:
					color32 = new Color(1f,1f,1f);
					break;
				default:
					switch (num10 & 240) {
					case 16:
						color32 = new Color(1f,0.95686275f,0.49803922f);
						break;
					case 32:
						color32 = new Color(0f,0.8980392f,0.14901961f);
						break;
					case 64:
						color32 = new Color(0.8980392f,0.7490196f,0f);
						break;
					case 80:
						color32 = new Color(0f,0.7490196f,1f);
						break;
					case 96:
						color32 = new Color(1f,0.6666667f,0f);
						break;
					default:
						continue;
					}
					break;
				}
				num10 =8;
				while (--num10 >= 0) {
					array2[num9] =color32;
					array2[num9+1] =color32;
					array2[num9+2] =color32;
					array2[num9+3] =color32;
					array2[num9+4] =color32;
					array2[num9+5] =color32;
					array2[num9+6] =color32;
					array2[num9+7] =color32;
					num9 +=128;
				}
			}
		}
		texture2D.SetPixels(0,0,128,128,array2,0);
		texture2D.Apply();
		Material material =new Material(Shader.Find("Unlit/Transparent"));
		material.color =Color.white;
		material.mainTexture =texture2D;
		// Shows a 120x120 region from source offsets 0 and 8 of the fresh texture through an unlit
		// transparent material.
		exg.drawZoomImage(material,x,y,z,0f,8f,120f,120f,anc,120f,120f,oya,droray,st);
	}
}
