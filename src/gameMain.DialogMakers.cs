/*
 * Creates, configures and removes the game's dialog-style actors: speech bubbles, selectors,
 * captions, countdowns, buy and notice screens, item and pan dialogs, and the window frames they
 * draw. Each maker gets a slot index from makeAct and fills the shared per-slot arrays (AW_PX,
 * AW_CHSTS, AW_STRING and others) at that index. Single-instance widgets are tracked in fields
 * such as dipaAct, codAct, telopAct and modeAct. When a master index mas is nonzero, the child is
 * tracked in AW_SLAVE[mas] and its result in AW_SHARE[mas] instead. seniFix tears cameras,
 * dialogs, keys and assets back down between screens.
 */
using UnityEngine;

public partial class gameMain : ascPre{

#region メール・IQON兼用関数類

	// サポートアドレスを取得
	private string getSupAdress(){
		// A null or empty supAdress falls back to the fixed address, so callers always get a
		// non-empty string.
		if(supAdress == null || supAdress.Length == 0){
			return("support@studio.example");
		}
		return(supAdress);
	}

#endregion

#region GCモードでの会話窓消去処理

	// GCモードでの会話窓消去処理
	private void diaErase(int ix){
		// A null first element means no display objects were built for this actor, so it is killed
		// outright instead of entering the erase phase.
		if(AW_DROID[ix][0] == null){
			killAct(ix);
			return;
		}

		// Destroys elements 1 through Length-1 and leaves element 0 in place; for example, a
		// 20-element array loses indices 1 to 19.
		killDroid(AW_DROID[ix],1,(AW_DROID[ix].Length-1));
		// Bit 0x40000000 is set by makeItemDialog and makePanDialog after skeyOverStart, so the
		// key overlay they opened is ended here.
		if((AW_CHSTS[ix] & 0x40000000) != 0){
			skeyOverEnd();
		}
		AW_ACTNO[ix] = DIALOG_ERASE;
		AW_PHASE[ix] = 100;
		osc.killHamon();
	}

#endregion

#region ２体戦・オフラインテキストチーム関数類

	// 複数滞在型チーム影響コールバック関数
	private void cteamStay(){
		// Runs checkST on the yes and no selection indices stored by makeComuTeam.
		checkST(cteamSelY);
		checkST(cteamSelN);
	}

	// 単一発火型キーバリュー設定コールバック関数
	private void cteamKeyAfter(int ix){
		// Mode bit 0x0008 also removes the bubble tracked in dipaAct; the countdown actor is
		// killed in every case.
		if((cteamMode & 0x0008) != 0){
			killAct(dipaAct);
		}
		AW_CHRNO[ix] = 0;
		killAct(codAct);
	}

#endregion

#region BUY面の終了

	// BUY面の終了
	private void buyOnFinish(bool res){
		// A false result stores -1 and a true result stores 1.
		buyBusy = !res? -1 : 1;
	}

#endregion

#region 右往左往処理

	// 右往左往処理
	public void seniFix(bool asw , bool isw , bool ssw){

		// asw clears every actor, isw picks cutGameMaterial over unloading unused assets, and ssw
		// stops BGM and cuts game sound.
		clearSlideText();
		if(ssw){
			playBGM(-1,0);
			cutGameSound(true);
		}
		resetCamera();
		sucame.SetActive(false);
		btcame.SetActive(false);
		gaCamera.enabled = true;
		osc.endMegaPanel();

		exg.resetDialog();
		skeyReset();
		killDroid(droNazu);
		osc.killHamon();
		if(asw){
			delAllAct(-1);
			osc.eraseEtcAct();
		}
		// The XOR clears bit 0x10000 only because the test above proves it is set.
		if((AW_ASTS[baseAct] & 0x10000) != 0){
			moveAct( baseAct, AW_ACTNO[baseAct], PHP_ACTEND );
			AW_ASTS[baseAct] ^= 0x10000;
		}
		killDroid(drobal);
		// droList is nulled after killing, so a second seniFix call skips it.
		if(droList != null){
			killDroid(droList);
			droList = null;
		}
		tut.resetTuto();

		if(isw){
			cutGameMaterial();
		}
		else{
			Resources.UnloadUnusedAssets();
			unuseCount = 0;
		}

		// タイトル画面が終わった段階でタイトル画面フラグをＯＦＦ
		inTitle = false;
	}

#endregion

#region 吹き出し会話窓表示

	// 吹き出し会話窓表示
	public void makePlaneDialog(string str , float x, float y , float z, float fx , float fy , float fc , int tim , int mas , int sw){
		// With mas 0 the bubble replaces dipaAct; otherwise it replaces the master's current
		// child, so each owner holds at most one bubble.
		if(mas == 0){
			if(dipaAct > 0){
				killAct(dipaAct);
			}
		}
		else{
			if(AW_SLAVE[mas] > 0){
				killAct(AW_SLAVE[mas]);
			}
		}

		var ix = makeAct(DIALOG_TIME , 0x0300, mas);
		AW_CHSTS[ix] = sw;
		AW_PX[ix] = x;
		AW_PY[ix] = y;
		AW_PZ[ix] = z;
		AW_SDX[ix] = fx;
		AW_SDY[ix] = fy;
		AW_ANGLE[ix] = fc;
		AW_COUNT2[ix] = tim;
		// The text is wrapped in a one-element array, matching the layout makeTelop compares
		// against.
		AW_STRING[ix] = new string[1];
		AW_STRING[ix][0] = str;

		if(mas > 0){
			AW_SLAVE[mas] = ix;
		}
		else{
			dipaAct = ix;
		}
	}

#endregion

#region セレクタ型会話窓表示

	// セレクタ型会話窓表示
	public void makePlaneSelect(string[] str , float x , float y , float z , float fx , float fy , float fc , int mas , int sw){
		if(mas == 0){
			if(dipaAct > 0){
				killAct(dipaAct);
			}
		}
		else{
			if(AW_SLAVE[mas] > 0){
				killAct(AW_SLAVE[mas]);
			}
		}

		var ix = makeAct(DIALOG_SELECT , 0x0300, mas);
		// Bit 0x8000 survives only when movieFlag is at least 0x0100, movieWait is not positive
		// and movieHeart is true; otherwise it is cleared before being stored.
		if((sw & 0x8000) != 0){
			if(movieFlag < 0x0100 || movieWait > 0 || !movieHeart){
				sw &= ~0x8000;
			}
		}
		AW_CHSTS[ix] = sw;
		AW_PX[ix] = x;
		AW_PY[ix] = y;
		AW_PZ[ix] = z;
		AW_SDX[ix] = fx;
		AW_SDY[ix] = fy;
		AW_ANGLE[ix] = fc;
		AW_STRING[ix] = str;

		if(mas > 0){
			AW_SLAVE[mas] = ix;
			// The result slot is reset to -1 each time a selector is created, here and in the
			// dipaRet branch.
			AW_SHARE[mas] = -1;
		}
		else{
			dipaAct = ix;
			dipaRet = -1;
		}

	}

#endregion

#region ２体戦・オフラインテキストチーム開始

	// ２体戦・オフラインテキストチーム開始
	public void makeComuTeam(int mode , string[] str , int selY , int selN , cteamFunc f1p , cteamFunc f2p){
		// Stores the mode, texts, selection indices and both player callbacks, and clears cteamRes
		// before creating the COMUBAT_TEAM actor.
		cteamMode = mode;
		cteamStr = str;
		cteamSelY = selY;
		cteamSelN = selN;
		cteamRes = 0;
		cteam1P = f1p;
		cteam2P = f2p;
		cteamAct = makeAct(COMUBAT_TEAM , 0x0300, 0);
	}

#endregion

#region カウントダウン開始
	
	// カウントダウン開始
	public void makeCountDown(float x , float y , float z , int cou , int sw){
		// Any running countdown is killed first, so only one exists at a time.
		if(codAct > 0){
			killAct(codAct);
		}

		codAct = makeAct(COUNT_DOWN , 0x0300, 0);
		AW_PX[codAct] = x;
		AW_PY[codAct] = y;
		AW_PZ[codAct] = z;
		AW_CHSTS[codAct] = sw;
		AW_COUNT1[codAct] = cou;
	}

#endregion

#region テロップシステム開始

	// テロップシステム開始
	public void makeTelop(string str , float x , float y , float z , float fx , float fy , int col , int col2 , int tim , int chk){
		if(telopAct > 0){
			// A running caption is restarted only when the check value, y or text differs;
			// otherwise the call returns and the running caption keeps going.
			if(AW_CHSTS[telopAct] != chk || AW_PY[telopAct] != y || !str.Equals(AW_STRING[telopAct][0])){
				killAct(telopAct);
			}
			else{
				return;
			}
		}
 
		telopAct = makeAct(TELOP_MAIN , 0x0300, 0);
		AW_PX[telopAct] = x;
		AW_PY[telopAct] = y;
		AW_PZ[telopAct] = z;
		AW_SDX[telopAct] = fx;
		AW_SDY[telopAct] = fy;
		AW_COUNT0[telopAct] = tim;
		AW_COUNT1[telopAct] = 0;
		AW_COUNT2[telopAct] = col;
		AW_COUNT3[telopAct] = col2;
		AW_CHSTS[telopAct] = chk;
		AW_STRING[telopAct] = new string[1];
		AW_STRING[telopAct][0] = str;
	}

#endregion

#region BUY面

	// BUY面メイン
	public void makeBuyDialog( float x , float y , float z , int item , int vol){
		dipaAct = makeAct(DIALOG_BUY , 0x0300, 0);
		AW_PX[dipaAct] = x;
		AW_PY[dipaAct] = y;
		AW_PZ[dipaAct] = z;
		AW_COUNT1[dipaAct] = item;
		AW_COUNT2[dipaAct] = vol;
	}

#endregion

#region お知らせ表示面

	// お知らせ本体
	public bool makeOsirase(){
		fuyoCount = 0;
		dipaAct = makeAct(OSIRASE_MAIN , 0x0300, 0);
		// The new actor is driven once immediately; the result is true when dipaAct is nonzero
		// after that call.
		driveAct(dipaAct);
		return(!(dipaAct == 0));
	}

#endregion

#region 戦闘シーケンス

	// 戦闘シーケンス出力
	public void makeComuSeq(string str , int coc , int sw){
		var ix = makeAct(COMUSEQ_MAIN , 0x0300, 0);

		// Bit 0x0400 is always stripped from the incoming switches.
		AW_CHSTS[ix] = sw & ~0x0400;
		AW_COUNT2[ix] = coc;
		AW_STRING[ix] = new string[1];
		AW_STRING[ix][0] = str;
		coseqAct = ix;
	}

#endregion

#region 戦闘モードメッセージ表示

	// 戦闘モードメッセージ表示
	public void makeModeDisp(int sw){
		// A negative sw only removes the display; any other value rebuilds it at the fixed
		// position 580, 80, 130.
		if(sw < 0){
			killAct(modeAct);
			return;
		}
		if(modeAct > 0){
			killAct(modeAct);
		}
		modeAct = makeAct(DMODE_MAIN , 0, 0);
		AW_PX[modeAct] = 580;
		AW_PY[modeAct] = 80;
		AW_PZ[modeAct] = 130;
	}

#endregion

#region ウィンドウシステム

	// 汎用ウィンドウ表示（会話窓等）
	public void makeWodia(float x , float y , float z , float w , float h , GameObject[] droray , int st , int sw){
		// Uses droray slots st through st+7: the shadow at st (bit 0x0100), back window st+1,
		// margin window st+2 (style 30 with bit 0x0200, else 25), decorations st+3 to st+6 and the
		// fill at st+7.
		if((sw & 0x0100) != 0){
			exg.makeShadow(0,152,z,droray,st);
		}

		// 最背面スリープウィンドウ出力
		exg.makeFreeWindow(20, x,y,(z-3),w,h,0x808a,uicame,droray,(st+1));

		// 余白中間ウィンドウ出力
		exg.makeFreeWindow(((sw & 0x0200) != 0? 30 : 25) , 0,8,2,(w+14),(h+16),0xc08a,droray[(st+1)],droray,(st+2));

		// 四角いカザリ
		if(w >= 80 && h >= 100){
			// Width is clamped to 720, and narrower windows shift the source x. For example, w=300
			// gives bx=60, source width 158 and pieces at x ±140.
			var hw = (w > 720? 720 : w);
			var bx = 0f;
			if(hw < 420){
				bx = ((420-hw)/2);
			}
			if(h >= 210){
				// Heights from 210 to 339 trim 60 from the piece height (164 to 104) and move the
				// lower pieces' source y from 348 to 408.
				var hh = (h < 340? 60f : 0f);
				exg.drawZoomImage(matbox[3],-(hw/2)+10,-(h/2),1,bx,180,(218-bx),(164-hh),0xc000,(218-bx),(164-hh),droray[(st+1)],droray,(st+3));
				exg.drawZoomImage(matbox[3],(hw/2)-10,-(h/2),1,222,180,(218-bx),(164-hh),0xc001,(218-bx),(164-hh),droray[(st+1)],droray,(st+4));
				exg.drawZoomImage(matbox[3],-(hw/2)+10,(h/2),1,bx,(348+hh),(218-bx),(164-hh),0xc004,(218-bx),(164-hh),droray[(st+1)],droray,(st+5));
				exg.drawZoomImage(matbox[3],(hw/2)-10,(h/2),1,222,(348+hh),(218-bx),(164-hh),0xc005,(218-bx),(164-hh),droray[(st+1)],droray,(st+6));
			}
			else{
				// Windows under 210 high draw only two side pieces, into st+3 and st+4.
				exg.drawZoomImage(matbox[3],-(hw/2)+10,0,1,bx,184,(218-bx),100,0xc008,(218-bx),105,droray[(st+1)],droray,(st+3));
				exg.drawZoomImage(matbox[3],(hw/2)-10,0,1,222,184,(218-bx),100,0xc009,(218-bx),105,droray[(st+1)],droray,(st+4));
			}
		}

		// スリープ色窓出力
		exg.drawZoomImage(matbox[4] ,0 , 0 , 0 , 0 , 128 , 128 , 128 , 0xc08a , w-28 , h-28,droray[(st+1)],droray,(st+7));
	}

	// マキ枠型ウインドウ
	public void makeMakiWin( float y , float z , float h , float ah , int mt , GameObject[] droray , int st , int sw ){

		if((sw & 0x0100) != 0){
			exg.makeShadow(0,152,z,droray,st);
		}

		// The MAKI parent sits at x 320 under uicame, and every frame part below is placed
		// relative to it.
		droray[st+1] = new GameObject("MAKI");
		setObjectPos(droray[st+1],320,y,(z-3));
		droray[st+1].transform.parent = uicame.transform;

		var bl = 0f;
		// Bits 0x00f0 of mt choose the lower frame strip and its inset bl; bits 0x000f choose the
		// upper strip and ul.
		switch(mt & 0x00f0){
		case 0x0000:
			exg.drawZoomImage(matbox[3],(-320+3), -(h/2), 0, 0,942,634,24, 0xc000, 634, 24,droray[st+1],droray,(st+1+1));
			bl = 10;
			break;
		case 0x0010:
			exg.drawZoomImage(matbox[3],(-320+1), -(h/2), 0, 0,894,638,44, 0xc000, 638, 44,droray[st+1],droray,(st+1+1));
			bl = 8;
			break;
		default:
			exg.drawZoomImage(matbox[3],(-320+0), -(h/2), 0, 0,816,640,74, 0xc000, 640, 74,droray[st+1],droray,(st+1+1));
			bl = 7;
			break;
		}

		var ul = 0f;
		switch(mt & 0x000f){
		case 0x0000:
			exg.drawZoomImage(matbox[3],(-320+3), ((h/2)-24), 0, 0,942,634,24, 0xc000, 634, 24,droray[st+1],droray,(st+1+2));
			ul = 21;
			break;
		case 0x0001:
			exg.drawZoomImage(matbox[3],(-320+1), ((h/2)-44), 0, 0,894,638,44, 0xc000, 638, 44,droray[st+1],droray,(st+1+2));
			ul = 41;
			break;
		default:
			exg.drawZoomImage(matbox[3],(-320), ((h/2)-74), 0, 0,816,640,74, 0xc000, 640, 74,droray[st+1],droray,(st+1+2));
			ul = 74;
			break;
		}

		// Inner heights subtract both insets. For example, mt 0x20 gives bl 7 and ul 74, so h=300
		// and ah=40 yields windows 219 and 179 high.
		exg.makeFreeWindow(75,-312,-(h/2)+bl,1.6f,624,(h-bl-ul),0xc000,
			droray[st+1],droray,(st+1+3));
		exg.makeFreeWindow(80,-292,-(h/2)+bl,1.3f,584,(h-bl-ul-ah),0xc000,
			droray[st+1],droray,(st+1+4));
		if((sw & 0x0200) != 0){
			exg.makeFreeWindow(100,-282,-(h/2)+bl,1.0f,564,(h-bl-ul-ah),0xc000,
				droray[st+1],droray,(st+1+5));
		}
	}

#endregion

#region アイテムダイアログ

	// アイテムダイアログ出力
	public int makeItemDialog( string[] str , float y , float z , float wh , float ah, float ky, int mas, int rev){
		var ix = makeAct(DIALOG_SELECT , 0x0300 , mas);
		if(mas > 0){
			AW_SLAVE[mas] = ix;
			AW_SHARE[mas] = -1;
		}
		else{
			dipaAct = ix;
			dipaRet = -1;
		}
		AW_CHSTS[ix] = 0x1100;
		AW_ASTS[ix] |= 0x10000;
		// The array holds rev elements, or 20 when rev is 0; makeMakiWin fills slots up to 6 here.
		AW_DROID[ix] = new GameObject[(rev != 0? rev : 20)];

		makeMakiWin(y,z,wh,ah,0x20 , AW_DROID[ix],0,0x0300);

		AW_STRING[ix] = str;
		AW_CHSTS[ix] |= 0x40000000;
		skeyOverStart(z-5);
		osc.skeySetVolm(null,skeyArea,8);
		AW_CHRNO[ix] = skeyArea;

		// 気を利かしてデフォルトのテキストを表示
		for(var i=0;i<(AW_STRING[ix].Length-1);i++){
			skeySetM((skeyArea+1+i) , 3 , AW_STRING[ix][1+i] , 32,32,32,DBUT_COLOR_N , DBUT_COLOR_P , 180);
			osc.moveSkey((skeyArea+1+i) , 6 , (AW_STRING[ix].Length == 2? 320 : (i == 0? 170 : 470)) , (y+ky) , 0);
		}

		AW_COUNT1[ix] = 0;
		AW_COUNT2[ix] = str.Length;
		AW_PHASE[ix] = 1;

		return(ix);
	}

#endregion

#region SE定義配列取得

	// SE定義配列取得
	public int[] makeSEArray(int vol){
		// vol must be at least 1; with 0 the store to gar[0] is out of range.
		var gar = new int[vol];
		gar[0] = 3;
		for(var i=1;i<vol;i++){
			gar[i] = 4;
		}
		return(gar);
	}

#endregion

#region パンダイアログ

	// パンダイアログ出力
	public int makePanDialog( float y , float z , float w , float h , int mas, int sw){
		var ix = makeAct(DIALOG_SELECT , 0x0300 , mas);
		if(mas > 0){
			AW_SLAVE[mas] = ix;
			AW_SHARE[mas] = -1;
		}
		else{
			dipaAct = ix;
			dipaRet = -1;
		}
		AW_CHSTS[ix] = sw;
		AW_ASTS[ix] |= 0x10000;
		AW_DROID[ix] = new GameObject[((AW_CHSTS[ix] & 0x10000) != 0? AW_COUNT1[ix] : 20)];

		gma.makeWodia(320,y,z,w,h,AW_DROID[ix],0,sw);

		AW_CHSTS[ix] |= 0x40000000;
		skeyOverStart(35);
		osc.skeySetVolm(null,skeyArea,8);
		AW_CHRNO[ix] = skeyArea;

		// 気を利かしてデフォルトのボタンを表示
		if((sw & 0x0400) != 0){
			skeySet(skeyArea,35);
			osc.moveSkey(skeyArea,6,(320+(w/2)-42),(y-(h/2)+16),0);
		}

		AW_COUNT1[ix] = 0;
		AW_COUNT2[ix] = 1;
		AW_PHASE[ix] = 1;
		return(ix);
	}

#endregion

#region キーボード類をすっこめる

	// キーボード類をすっこめる
	public void offKeyborad(){
		if(keyboard != null){
			keyboard.active = false;
		}
	}

#endregion

#region ログ送信

	// ログ送信
	public void sendLog(){

		// まずは編集
		var str = (blog != null? string.Empty : "ログなし");
		if(blog != null){
			// Each of the first blogCount entries is followed by a newline; nothing is mailed when
			// blog is null.
			for(var ix=0;ix<blogCount;ix++){
				str += blog[ix] + "\n";
			}
			MailTo("project@studio.example", "盤面ログ（戦国リバーシ）", str);
		}
	}

#endregion

};
