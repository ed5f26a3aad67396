/*
 * Runs the whole game loop from one Unity component, which derives from ascPre and shares its
 * large set of arrays and flags with the game components it adds at start. Start resets state,
 * finds the cameras, computes the letterbox offsets, loads and upgrades the save file, and only
 * then sets the flag that lets FixedUpdate run. Each FixedUpdate tick counts frames, syncs the
 * network, turns raw input into touch events, moves the scrolling "mega" panels, runs the
 * time-check state machine, ads and sound, walks the action lists by priority, animates the wipe
 * fade, and drains the queued asset loads. The touch events built in touch_refresh are read later
 * in the same tick by the panels, bar lists, soft keys and actions, so that call must stay ahead
 * of them. The save file is read and written as version-tagged int streams, optionally XOR-chained
 * with a per-file random key.
 */
using UnityEngine;
using Zensatra.Ad;
using System.Collections;
using System.IO;
using System;
using System.Runtime;

public class OSC : ascPre
{
	//------定数定義------
	const	string	SD_NAME = "/revsa.dat";

	//------ワーク------
	bool	goFup;
	/// <summary>
	/// Tick counter in turnBanner: while banner 0 is idle and wanted, its show or hide state is
	/// re-checked only once every 60 ticks.
	/// </summary>
	int		nicoBana;
	/// <summary>
	/// inTBack holds the inTitle value last seen by turnNicoBot, so a change of screen forces an
	/// immediate re-check. nicoBoOn is set while a press that started on the icon stays on it, and
	/// nicoBoOff marks a press that left the icon.
	/// </summary>
	bool	inTBack,nicoBot,nicoBoOn,nicoBoOff;
	/// <summary>
	/// nicoScale drives the icon size animation: 1 grows it by 0.05 per tick up to 1.2, -1 shrinks
	/// it by 0.1 per tick back to 1, and 0 holds it. nicoBoCou counts ticks to the next state check
	/// and nicoBoTim paces the text redraw.
	/// </summary>
	int		nicoBoCou,nicoBoTim,nicoScale;
	float	nicoSize;

	/// <summary>
	/// Set while the localTex coroutine is loading a png; the file-queue loop in FixedUpdate stops
	/// for the tick whenever it is set.
	/// </summary>
	public	bool	loTexBussy;
	public	int		watchAct,watchDroid,watchFPS;
	public	int		tst1,tst2;
	public	float	ftst1,ftst2;
	public	int		watchMega;
	public	float	watchMegaX,watchMegaY;

	/// <summary>
	/// Last seen value of the view port adjuster's cameco counter; FixedUpdate takes the difference
	/// each tick as the number of camera steps since the previous tick.
	/// </summary>
	int		uicc;
	/// <summary>
	/// gAsp is the fixed design aspect, width over height, 640/960; tAsp is the real screen's width
	/// over height.
	/// </summary>
	float	gAsp,tAsp;
	float	reX,reY;
	/// <summary>
	/// Letterbox margins in screen pixels on each side. Example: a 1080x1920 screen gives tAsp
	/// 0.5625, which is at most gAsp, so hoY = (1920 - 1080/0.6667)/2 = 150 and hoX = 0.
	/// </summary>
	float	hoX,hoY;
	/// <summary>
	/// Touch position in centred design units from touconX and touconY, x from -320 to 320.
	/// </summary>
	public	float	inX,inY;
	/// <summary>
	/// Raw screen-pixel position of the tracked finger.
	/// </summary>
	public	float	naX,naY;
	/// <summary>
	/// Sum of the clamped per-tick drag deltas since the press began; on release a small sum makes
	/// the touch count as a tap.
	/// </summary>
	public	float	ruiX,ruiY;
	/// <summary>
	/// System-space position from the previous tick, used to build dltX and dltY.
	/// </summary>
	float	tuXOld,tuYOld;
	/// <summary>
	/// Previous tick's centred position; with two fingers down it decides which finger keeps being
	/// tracked.
	/// </summary>
	float	inXOld,inYOld;
	/// <summary>
	/// Ring position and filled count of the 16-entry drag history in histX and histY; histVolm is
	/// capped at 15.
	/// </summary>
	int		histPoi,histVolm;
	/// <summary>
	/// Previous tick's tuOn, -1 when nothing was pressed; comparing it with tuOn finds the press
	/// and release edges.
	/// </summary>
	int		tuOnOld;
	/// <summary>
	/// Set as soon as two or more touches are seen during a press; it blocks taps, flicks and soft
	/// keys until the release clears it.
	/// </summary>
	bool	tuMulti;
	/// <summary>
	/// Set on a tap release; touch_display then spawns a ripple sprite at the touch point.
	/// </summary>
	bool	VIS_UP;
	/// <summary>
	/// Finger distance used as the pinch baseline; -1 whenever fewer than two touches are down.
	/// </summary>
	float	pinWidth;

	//スクロールバー
	float	scrb_x,scrb_y,scrb_z,scrb_w,scrb_h,scrb_old;
	/// <summary>
	/// Scroll bar layout and target, stored by initScrollBar and read by moveScrollBar; scrb_page
	/// names the mega page whose Y limits and position the bar shows.
	/// </summary>
	int		scrb_box,scrb_st,scrb_page,scrb_anc;
	GameObject		scrb_oya;
	GameObject[]	scrb_ar;

	int		duPhase,duNumber,duWait;
	string	du_Usw;
	bool	duClip;

	/// <summary>
	/// State of the time-check machine in FixedUpdate: 0 idle, 1 counting down before a server
	/// request, 2 waiting for the reply, 16 tearing the game down, 17 waiting for the dialog to
	/// close before quitting.
	/// </summary>
	int		timeTrap;
	/// <summary>
	/// Ticks left in state 1 before the server request is made.
	/// </summary>
	int		tcCount;
	bool	debcod;
	bool	fpsDraw;
	/// <summary>
	/// frateTmp counts FixedUpdate ticks and grateTmp counts camera steps within the current
	/// one-second window.
	/// </summary>
	int		frateTmp;
	int		grate,grateTmp;
	float	frateTime;
	/// <summary>
	/// Next slot of the three-slot ripple ring used by touch_display.
	/// </summary>
	int		kitIdx;

	/// <summary>
	/// Material table in pairs: entry num*2 is the attribute string that loadMaterial reads letter
	/// by letter, and entry num*2+1 is the resource path.
	/// </summary>
	string[]	TBL_MATERIAL_NAME	=	new	string[]{
		"FM-",	"Image/system/takofont",
		"TT-",	"Image/system/shadow",
		"TM-",	"mellavik/00_common",
		"TM-",	"mellavik/common_image",
		"TK-",	"mellavik/add_common_image",
		"TK-",	"Image/banmen/stage_add_light",
		"TK-",	"mellavik/effect_flame_add",
		"TM-",	"mellavik/title_image",
		"TT-",	"Image/title/TOP",
		"TT-",	"mellavik/result_effect_tx",
		"TM-",	"mellavik/ending_image_01",
		"DC-",	"mellavik/UI_image_01",
		"TT-",	"mellavik/title_zensatra_logo",
		"TM-",	"Image/map/stageSelect_image_01",
		"TM-",	"Image/map/stageSelect_image_02",
		"TM-",	"Image/map/stageSelect_popup_image_01",
		"TM-",	"mellavik/result_image_01",
		"TT-",	"Image/banmen/koma_anim_run",
		"TT-",	"Image/banmen/koma_anim_jog",
		"TT-",	"Image/banmen/koma_anim_idle",
		"",		"",
		"",		"",
		"TM-",	"Image/banmen/item_anime02",
		"TT-",	"Image/banmen/fukidashi_01",
		"TM-",	"mellavik/game_ui_image",
		"DT-",	"additional_BG_01",
		"DT-",	"additional_BG_02",
		"DT-",	"additional_BG_03",
		"DT-",	"additional_BG_04"
	};
	/// <summary>
	/// Attribute strings that replace a table entry's own attribute when the 8-bit field at bits
	/// 20-27 of a queued material request is nonzero; value k picks entry k-1.
	/// </summary>
	string[]	TBL_OV_SHADER		=	new	string[]{"TT-","TD-","TM-","TL-","TA-","TK-"};
	/// <summary>
	/// Effect and voice clips that one type-4 file request loads into soundData 0 to 43, in this
	/// order; slots 44 and 45 are left for the two music buffers.
	/// </summary>
	string[]	TBL_PAR_SOUND_NAME	=	new	string[]{
		"fan_battle_lose","fan_battle_win","fan_happy","se_cancel","se_decide","se_count","se_kirakira","se_light01",
		"se_bowan","se_cha","se_bakudan","se_cchange","se_fire","se_fire2","se_fusuma","se_fusumao",
		"se_goro","se_itemget","se_iwa","se_kouzui","se_power","se_sun","se_unrock","se_usi",
		"se_usirun","se_register","se_tokeru","se_touka","se_leaf","se_leafpoint","se_raft","se_windowhappy",
		"se_tempest","se_woodattack","se_zoomin","se_zoomout","se_titlelogo","vo_kecha","vo_syutu","vo_wa",
		"vo_ata_kuro","vo_ata_siro","vo_ata_siroSP","vo_keyget"
	};
	/// <summary>
	/// Music clips loaded on demand by loadSound or type-5 and type-7 requests; BGM_Buffer stores
	/// the index held by each buffer slot.
	/// </summary>
	string[]	TBL_TMP_SOUND_NAME	=	new	string[]{"bgm_maingame_vo","bgm_bossgame","bgm_ending","bgm_title","bgm_result_win","bgm_result_lose"};

	/// <summary>
	/// Slot 0 uses the default ad manager instance and slot 1 a named one; the cast of the slot
	/// index also gives each banner its position.
	/// </summary>
	AdManager[]	adCurrent	=	new	AdManager[2];
	/// <summary>
	/// Becomes true once the slot's ad network is available; until then turnBanner retries every
	/// tick.
	/// </summary>
	bool[]		banaActive	=	new	bool[2];
	/// <summary>
	/// Ticks left before the slot applies banaFlag; 0 means the slot is idle.
	/// </summary>
	int[]		banaWait	=	new	int[2];
	/// <summary>
	/// Whether a banner is currently created in the slot, so create and destroy calls stay paired.
	/// </summary>
	bool[]		banaDeta	=	new	bool[2];
	public	AnimationClip[]	aclip	=	new	AnimationClip[16];
	/// <summary>
	/// Ring of the last 16 clamped per-tick drag deltas, read backwards by checkFlic.
	/// </summary>
	float[]		histX		=	new	float[16];
	float[]		histY		=	new	float[16];
	GameObject[]	droGra	=	new	GameObject[2];
	GameObject[]	droKit	=	new	GameObject[3];
	/// <summary>
	/// Growth of each ripple sprite; it rises by 4 each tick and the sprite is removed once it
	/// passes 128.
	/// </summary>
	int[]		kitPhase	=	new	int[3];
	/// <summary>
	/// Flick thresholds indexed by the number of averaged samples, 1 to 12: a short history needs a
	/// larger mean speed. Example: one sample needs 20 units per tick, twelve need 2.
	/// </summary>
	float[]		TBL_FLIC_LOW=	new	float[]{50f,20f,10f,8f,6f,5f,4f,3f,2f,2f,2f,2f,2f};

	/// <summary>
	/// Clears the run flag so FixedUpdate returns at once until Start has finished building every
	/// system.
	/// </summary>
	void Awake(){
		goFup	=	false;
		// Asks Unity for a 30 frame per second render rate.
		Application.targetFrameRate	=	30;
	}
 
	void Start(){
		//起動時初期化
		bootApp();

		// Publishes this object and component in the shared fields that the added components use
		// to reach it.
		oya		=	this.gameObject;
		osc		=	this;
		prfdroid=	Resources.Load ("Prefab/droidPrefab", typeof(GameObject))as GameObject;
		prfSE	=	Resources.Load ("Prefab/seObject", typeof(GameObject))as GameObject;
		droidOya=	this.gameObject;

		//オブジェクトの取得
		uicame	=	GameObject.Find("UI Camera");
		// The cameras and the network core are found by scene object name; a missing name leaves
		// the field null and later calls on it fail.
		bacame	=	GameObject.Find("Back Camera");
		gacame	=	GameObject.Find("Game Camera");
		sucame	=	GameObject.Find("Sub Camera");
		btcame	=	GameObject.Find("Battle Camera");
		cbase	=	GameObject.Find("Cbase");
		ncore	=	GameObject.Find("NCore");
		// Looks up the PhotonView and the phosap component on the NCore object.
		phv		=	(PhotonView)(ncore.GetComponent("PhotonView"));
		pho		=	(phosap)(ncore.GetComponent("phosap"));
		// Four effect players, one per channel that turnSound services.
		for(int lp=0;lp<4;lp++){
			seo[lp]=	(GameObject)Instantiate (prfSE);
		}

		// The game components are added to this same GameObject; bootApp2 runs after this because
		// it uses cmc and gma.
		gma	=	(gameMain)(this.gameObject.AddComponent("gameMain"));
		exg	=	(exgraph)(this.gameObject.AddComponent("exgraph"));
		gsb	=	(gamesub)(this.gameObject.AddComponent("gamesub"));
		ply	=	(player)(this.gameObject.AddComponent("player"));
		tut	=	(tutofix)(this.gameObject.AddComponent("tutofix"));
		cmc	=	(comuco)(this.gameObject.AddComponent("comuco"));

		//ビューポートと表示位置関係の計算
		reX	=	Screen.width;
		// Uses the real screen size in pixels for the letterbox and the touch mapping.
		reY	=	Screen.height;
		tAsp=	reX/reY;
		via	=	(ViewPortAdjuster)(uicame.GetComponent("ViewPortAdjuster"));
		// Starts the camera step count from the current value, so the first tick only counts steps
		// made after Start.
		uicc=	via.cameco;

		// A screen narrower than the design gets bars above and below, a wider one gets bars at
		// the sides; half the spare pixels go to each side.
		gAsp=	640f/ 960f;			//アスペクト比取得
		if(tAsp<=gAsp){
			hoY=	(reY-((reX)/gAsp))/2f;
			hoX=	0;
		}else{
			hoX=	(reX-(reY*gAsp))/2f;
			hoY=	0f;
		}
		//起動時初期化2
		bootApp2();
		//Material取得
		matbox[0]=(System.Object)Resources.Load("Materials/system/MAT_MONO",typeof(Material))as Material;
		// Slot 0 keeps a fixed mono material; mirbox -1 keeps it out of the texture-sharing search
		// in loadMaterial and matype 0 keeps cutMaterial from destroying it.
		mirbox[0]=-1;
		matype[0]=0;
		//カメラ取得
		gaCamera=	(Camera)(gacame.GetComponent("Camera"));
		baCamera=	(Camera)(bacame.GetComponent("Camera"));
		btCamera=	(Camera)(btcame.GetComponent("Camera"));
		uiCamera=	(Camera)(uicame.GetComponent("Camera"));

		// 16777215 is 0xFFFFFF, white.
		setBackColor(16777215);
		//Materialの取得
		wipMat		=	(System.Object)Resources.Load("Materials/system/MAT_wipe",typeof(Material))as Material;
		// The wipe material starts opaque white, matching fadeColor's start value.
		wipMat.color=	makeColor(16777215,255);

		//ワイプ用オブジェクトの生成
		wob[0]		=	(GameObject)Instantiate (prfdroid);
		// The wipe sprites sit under the UI camera so they cover everything drawn by it.
		wob[0].transform.parent	=	uicame.transform;
		wob[0].renderer.sharedMaterial	=	wipMat;
		wob[0].layer=	10;
		wob[0].SetActive(false);
		wob[0].renderer.enabled=	true;
		// Wipe type 0 slides two panels toward each other, so a second sprite is needed; any other
		// type fades a single full-screen plane by alpha.
		if(WIPE_TYPE==0){
			wob[1]		=	(GameObject)Instantiate (prfdroid);
			wob[1].transform.parent	=	uicame.transform;
			wob[1].renderer.sharedMaterial	=	wipMat;
			wob[1].SetActive(false);
			wob[1].renderer.enabled=	true;
		}


		// Sizes the wipe panels to match the positions that the fade code in FixedUpdate moves
		// them to.
		if(WIPE_TYPE==0){
			if(gAsp<1f){
				setSpriteTex(wob[0],720f,640f,720f,640f,0    ,0,720f,640f,false);
				setSpriteTex(wob[1],720f,640f,720f,640f,0    ,0,720f,640f,false);
			}else{
				setSpriteTex(wob[0],WIPE_SIZEX_H,1280f,WIPE_SIZEX_H,1280f,0    ,0,WIPE_SIZEX_H,1280f,false);
				setSpriteTex(wob[1],WIPE_SIZEX_H,1280f,WIPE_SIZEX_H,1280f,0    ,0,WIPE_SIZEX_H,1280f,false);
			}
		}else{
			setSpriteTex(wob[0],720f,1280f,720f,1280f,0    ,0,720f,1280f,true);
			setObjectDirectPos(wob[0],0f,0f,10f);
		}

		sucame.SetActive(false);
		btcame.SetActive(false);

		// Starts the session with a fade set up by setFade, before any screen action runs.
		setFade(1,-1,0,16777215);

		touch_init();
		// Sets up touch state before the action and droid systems, since skeyReset and the mega
		// panel reset run from touch_init.
		initActSystem();
		// The action dispatcher runs an entry only when (AW_ASTS & 0xf00 & pauseFlag) is nonzero,
		// so 0xff00 lets all four status groups run; bit 1024 also advances dTiming2.
		pauseFlag				=	0xff00;
		initDroidSystem();
		exg.initDialogSystem();
		initSoundSystem();
		syncSaveData();
		// The base and background actions are made after every subsystem is ready; cobaAct gets
		// AS_SKEEP added to its status.
		baseAct					=	makeAct(512,1,0);
		cobaAct					=	makeAct(COBACT_BACK,0,0);
		AW_ASTS[cobaAct]		|=	AS_SKEEP;
		normalComu				=	false;

		// Lets FixedUpdate run from the next tick on, now that every system has been built.
		goFup					=	true;
		initNicoBot();
	}

	//メインループ
	void	FixedUpdate ()
	{
		// Nothing runs before Start has set goFup.
		if(!goFup){
			return;
		}
		int		lp,row;

		// Sum of elapsed fixed time for this tick; touch_refresh adds it to the press timer and it
		// is cleared at the end of the tick.
		turnTime	+=	Time.fixedDeltaTime;
		// Camera steps since the last tick; the debug line shows their count per second next to
		// the tick count per second.
		row	=	via.cameco-	uicc;
		uicc=	via.cameco;
		grateTmp	+=	row;	//ゲーム等速用フレーム
		renTime		+=	row;	//恋姫暦カウンタ
		frateTmp++;
		// Once a second the tick and step counts are published in frate and grate and the counters
		// restart.
		if(Time.time>=frateTime+1.0f){
			frateTime=	Time.time;
			frate	=	frateTmp;
			frateTmp=	0;
			grate	=	grateTmp;
			grateTmp=	0;
			fpsDraw	=	true;
		}
 
		// Order matters: network data first, then touch_refresh builds this tick's events, which
		// the mega panels and actions below read.
		gma.syncVSMODE();			//LDプレイヤーの同期と受信
		cmc.turnConnect();			//DLネットワーク受信
		touch_refresh();			//タッチ情報更新

		//タッチデバッグ
		touch_display();
		//とりあえずMegaパネルの動き
		moveMegaPanel();

		// dTiming counts every tick; dTiming2 counts only ticks in which pause bit 1024 is set.
		dTiming++;
		if((pauseFlag&1024)	!=	0){
			dTiming2++;
		}
		// dSecond advances on every tick once dunders has reached 60.
		if(++dunders>=60)	dSecond++;

		// safeMemory is called with 1 on every tick.
		safeMemory(1);

		//時間偽装対策
		switch(timeTrap){
		// Starts when a time check is enabled and the app has resumed, then falls into case 1 in
		// the same tick. tcCount 12 means the request goes out on the twelfth tick in states 0 and
		// 1.
		case 0:
			if(timeCheck && resumeTime){
				timeAlert	=	true;
				tcCount	=	12;
				timeTrap++;
			}else{
				break;
			}
			goto case 1;
		// Waits out the countdown and any busy connection on channel 0 before sending request 41.
		case 1:
			if(--tcCount>0)	break;
			if(cmc.busyComu(0))	break;
			cmc.ConnectStart(0,41);
			timeTrap++;break;
		// A failed reply goes back to the countdown: 120 ticks for error -102, 30 for any other.
		// On success the server-to-local time gap is compared with the one stored at first check
		// in recordData[134].
		case 2:
			if(cmc.busyComu(0))	break;
			if(cmc.comuResult[0]<0){
				if(cmc.comuResult[0]==-102){
					tcCount=	120;
				}else{
					tcCount=	30;
				}
				timeTrap--;break;
			}
			// Example: a stored gap of 500 and a new gap of 4200 is more than 500 + 3600, so the
			// game goes to teardown; a new gap of 3000 passes and the machine returns to idle.
			int timer0=	(svtime-gsb.getNowSec());
			if(recordData[134]==0){
				recordData[134]=		timer0;
			}else{
				if(timer0>(recordData[134]+3600)||timer0<(recordData[134]-3600)){
					goto case 16;
				}
			}
			timeAlert=	false;
			timeTrap=	0;
			resumeTime=	false;
			break;
		// Clears soft keys, list droids and every action, then shows a dialog saying the game
		// cannot continue and will close.
		case 16:
			skeyReset();
			killDroid(drobal);
			killDroid(droPipe);
			killDroid(droList);
			killDroid(droSete);
			killDroid(droSeli);
			killDroid(droNazu);
			killDroid(droDia);
			killDroid(mesDroid);

			delAllAct(-1);
			killAct(baseAct);
			killAct(cobaAct);
			killAct(dipaAct);	dipaAct=	0;
			gma.makePlaneDialog("時間がずれたため\nゲームを継続できません。\n確認後、アプリは終了します。",
				320f,CAM_SIZE	,5f,
				32f,32f,40f	,-1,0,2819);
			timeTrap=	17;
			break;
		// Quits once the dialog action has closed and reset dipaAct.
		case 17:
			if(dipaAct>0)break;
			Application.Quit();
		break;
		}

		//バナー広告制御

		turnBanner();

		//ニコリコの制御

		turnNicoBot();

		//動画広告の在庫確認

		turnMovie();

		//行動管理システムの稼働
		nextAt				=	0;
		// Walks eight priority lists in order; ab_FLink gives each list's head and AW_FLINK the
		// next entry, and any index of 66 or more ends a list. The next index is read before
		// moveAct runs, so the walk goes on from the saved link.
		priAt				=	0;
		// Only entries whose status group bits meet pauseFlag are moved.
		while(priAt<8){
			nextAt			=ab_FLink[priAt];
			while(nextAt< 66){
				nextAt		=AW_FLINK[lp	=	nextAt];
				if((AW_ASTS[lp]&0x00000f00&pauseFlag)!=0){
					moveAct(lp,AW_ACTNO[lp],AW_PHASE[lp]);
				}
			}
			priAt++;
		}

		// Sound runs after the actions so that requests made this tick are served now.
		turnSound();

		//FPS描画
		if(	TESTSW	&&	matbox[1]!=null && fpsDraw){
			// The debug line with tick rate, step rate, mode, phase and room size is drawn only
			// with the test switch on and settings slot 15 set; otherwise its sprite is removed.
			if(SEB[15]!=0){
				exg.setupWall(-1,1f	,16777215);
				exg.drawText(					"P:"+frate+" G:"+grate+" "+gsb.getHex(vsMode,4)+"-"+gsb.getHex(AW_PHASE[cobaAct],4)+"-"+((PhotonNetwork.room!=null)?(""+PhotonNetwork.room.playerCount):"x"),
												0f	,920f+via.offy,9f,32848,32f,32f,4194368 ,uicame, droGra,0);
			}else{
				killDroid(droGra,0,1);
			}
		}

		//フェード設定
		if(fadeFlag!=0){
			// fadeStep rises by fadeSpeed up to 4096 and is mapped to a cover amount lp from 0 to
			// 256. With bit 128 clear lp runs 256 down to 0 (the wipe opens), with it set lp runs
			// 0 up to 256 (the wipe closes). Example: step 2048 gives lp 128 either way.
			wob[0].SetActive	(true);
			fadeStep+=	fadeSpeed;
			// The shift binds after the subtraction, so this is (4096 - min(step, 4096)) >> 4.
			if((fadeFlag&128)==0){
				lp	=	 4096-selMin(fadeStep,	4096)>>4;
			}else{
				lp			=	(fadeStep	>>	4);
				lp			=	selMin(lp	,	256);
			}

			// A fadeSpeed of 0 leaves the wipe where it is. Example in the sliding type: at lp 128
			// panel 0 is at y 1280 - 320 = 960 and panel 1 at -640 + 320 = -320; at 256 they meet
			// at 640 and 0 and cover the screen.
			if(fadeSpeed!=0){
				if(WIPE_TYPE==0){
					if(gAsp<1f){
						if(lp>=256){
							setObjectDirectPos(wob[0],-360,640,	10f);
							setObjectDirectPos(wob[1],-360,	0,	10f);
						}else if(lp>0){
							setObjectDirectPos(wob[0],-360,640*2-(lp*640f/256),				10f);
							setObjectDirectPos(wob[1],-360,-640  +(lp*640f/256),				10f);
						}
					}else{
						if(lp>=256){
							setObjectDirectPos(wob[0],-360,			640,  					10f);
							setObjectDirectPos(wob[1],   0,			640,	 				10f);
						}else if(lp>0){
							setObjectDirectPos(wob[0],	(-720f+(lp*WIPE_SIZEX_H/256f)),	640,		10f);
							setObjectDirectPos(wob[1],	( WIPE_SIZEX_H-(lp*WIPE_SIZEX_H/256f)),	640,		10f);
						}
					}
				}else{
					if(lp>=256){
						setMonoColor (wipMat,fadeColor ,255);
					}else{
						setMonoColor (wipMat,fadeColor ,lp);
					}
				}
			}

			// An opening fade that ends hides the wipe, clears the flag and takes any queued
			// second colour; a closing fade only stops at full cover, so the screen stays covered
			// until a new fade starts.
			if(fadeStep>=4096){
				if((fadeFlag&128)==0){
					wob[0].SetActive	(false);
					fadeFlag=										0;
					if(fade2nd>=0){
						fadeColor	=	fade2nd;
						wipMat.color=	makeColor(fadeColor	,255);
						fade2nd	=	-1;
					}
				}else{
					fadeSpeed=							0;
				}
			}
		}

		//リクエストされたデータのロード
		fileWait	=	0;
		// Drains the 64-slot request ring; each fileLoad adds a cost to fileWait, so the loop
		// stops once 100 is reached in one tick, or while a png load is running. Example: two
		// music loads of 50 each end the tick's loading.
		while(fileRead!=fileEnd){
			if(loTexBussy)		break;
			fileLoad();
			if(fileRead==fileEnd){
				if(pipeVolm>0){
					killDroid(droPipe);
					pipeVolm	=	0;
				}
				break;
			}
			if(fileWait>=100)	break;
		}
		// Clears the per-tick time sum used by touch_refresh.
		turnTime	=	0;
	}

	/*! @briefサスペンド検出
	*/
	void	OnApplicationPause (bool pause) {
		// Only a resume sets these flags; resumeTime arms the time check on the next ticks and the
		// soft keyboard is dropped.
		if(!pause){
			catchPause=	true;
			resumeTime=	true;
			scanPause=	true;
			if(gma!=null)	gma.offKeyborad();
		}
	}

	/// <summary>
	/// Sets the local position, relative to the object's parent camera.
	/// </summary>
	void	setObjectDirectPos	(GameObject obj,float x,float y,float z){
		obj.transform.localPosition	=	new Vector3(x,y,z);
	}


	//１画像を出力
	void	setSpriteSingle	(GameObject obj,Flatdraw spt,float bx,float by,bool sw){
		// Draws the material's whole texture with its output size scaled by bx and by.
		float	width	=	obj.renderer.sharedMaterial.mainTexture.	width;
		float	height	=	obj.renderer.sharedMaterial.mainTexture.	height;
		setSpriteTex	(obj,width*bx,height*by,width,height,0f,0f,width,height,	sw	);
	}
	//１画像を指定領域に出力
	void	setSpriteRept	(GameObject obj,Flatdraw spt,float bx,float by,float mx,float my,bool sw){
		// Same as setSpriteSingle but the source rectangle is mx and my times the texture size.
		float	width	=	obj.renderer.sharedMaterial.mainTexture.	width;
		float	height	=	obj.renderer.sharedMaterial.mainTexture.	height;
		setSpriteTex	(obj,width*bx,height*by,width,height,0f,0f,width*mx,height*my,	sw	);
	}

//タッチ関係-------------------------------------------------------------------------------------
	/*! @brief タッチ情報の初期化
	*/
	void	touch_init(){
		// Clears one-tick events before the position and history state.
		touch_resetVar();
		debug1=	false;
		debug2=	false;
		debug3=	false;
		// No pinch baseline until two touches are seen.
		pinWidth=		-1f;
		EVT_DOWN=		false;
		tuMulti	=		false;
		tuTime=			0f;
		tuX	=			tuY	=	naX	=	naY	=	inX	=	inY	=	tuXOld	=	tuYOld	=	0f;
		tuOnOld	=	-1;
		histPoi	=		histVolm	=	0;

		skeyReset();
		initMegaPanelSystem();
	}

	/*! @brief タッチ情報の初期化
	*/
	void	touch_resetVar(){
		// One-tick events and flick averages are cleared at the start of every refresh, so each
		// holds for a single tick only.
		EVT_DROP=	EVT_FLIC=	TAP_UP=	TAP_TON=	VIS_UP=false;
		EVT_PINCH=				0;
		accX	=				accY=	0;
	}
	/// <summary>
	/// Screen x to design x from -320 to 320 across the letterboxed area. Example: width 1080 with
	/// no side bars maps pixel 540 to 540*640/1080 - 320 = 0.
	/// </summary>
	float	touconX(float x){
		return	(x-hoX)	*640f /(reX-hoX*2) - 320f ;
	}
	/// <summary>
	/// Screen y to design y; with the 1080x1920 example, pixel 150 at the bottom edge of the play
	/// area maps to -CAM_SIZE.
	/// </summary>
	float	touconY(float y){
		return	(y-hoY)	*GAMESC_SIZEY/(reY-hoY*2) - CAM_SIZE;
	}
	/// <summary>
	/// Removes every ripple sprite at once.
	/// </summary>
	public	void	killHamon	(){
		killDroid	(droKit);
	}
	//derbug接触ポインタ
	void	touch_display(){
		// Does nothing until material slot 4 is loaded.
		if(matbox[4]==null)	return;
		// A tap release spawns a ripple in the next ring slot; a fourth ripple replaces the
		// oldest.
		if(VIS_UP){
			exg.drawZoomImage(matbox[4],tuX,tuY	,12f,100f	,0f,	48f,48f,138,16f,16f,uicame,droKit,kitIdx);
			kitPhase[kitIdx]=0;
			kitIdx	=	(kitIdx+1)%3;
		}
		// Each ripple grows 4 units per tick and fades: the grey tint is (128 - size)/2, so size 4
		// gives 62 and size 128 gives 0; past 128 the sprite is removed.
		for(int lp=0;lp<3;lp++){
			if(droKit[lp]!=null){
				int		size;
				if((size=	(kitPhase[lp]+=	4))	>	128){
					killDroid(droKit,lp,1);
				}else{
					setSpriteSize(droKit[lp],size+10f,size+10f);
					size	=	((128-size)/2);
					droKit[lp].renderer.material.SetColor("_TintColor", makeColor(size<<16|size<<8|size,128 ));
				}
			}
		}
	}

	/*! @brief タッチ情報の更新
	*/
	void	touch_refresh(){
		// Refreshes touch state once per tick; the previous tick's positions are kept first so
		// deltas and finger tracking can use them.
		int	a;
		touch_resetVar();
		//0FR情報の取得
		tuXOld=		tuX;
		tuYOld=		tuY;
		inXOld=		inX;
		inYOld=		inY;
		tuOn	=	-1;

		//ダウン情報の取り出し
		switch(Input.touchCount){
		// No touch ends any pinch; tuOn stays -1.
		case 0:
			pinWidth=	-1f;
		break;
		// The single touch is read through mouse button 0 and the mouse position; only a press
		// this tick or a held button updates the positions.
		case 1:
			if(Input.GetMouseButtonDown(0)){
				tuOn	=	0;
			}else if(Input.GetMouseButton(0)){
				tuOn	=	1;
			}
			if(tuOn>=0){
				inX=	touconX(naX=	Input.mousePosition.x);		//ネイティブポスを補正
				inY=	touconY(naY=	Input.mousePosition.y);
			}
			pinWidth=	-1f;
		break;
		// Two or more touches: the press counts as multi-touch for its whole length, and tuOn is 0
		// on every such tick.
		default:
			tuMulti=	true;
			float	mpx,mpy,dis,dis2;
			tuOn	=	0;
			inX	=	touconX(Input.GetTouch(0).position.x);
			inY	=	touconY(Input.GetTouch(0).position.y);
			mpx	=	touconX(Input.GetTouch(1).position.x);
			mpy	=	touconY(Input.GetTouch(1).position.y);
			//ピンチの検知
			dis=	(float)Math.Sqrt((inX-mpx) * (inX-mpx) + (inY-mpy) * (inY-mpy));
			// Pinch with a 30-unit hysteresis against the baseline, which moves to the new
			// distance on each event. Example: baseline 100 and distance 135 gives EVT_PINCH 1 and
			// a new baseline of 135.
			if(pinWidth<0f){
				pinWidth	=	dis;
			}else if(dis>pinWidth+30f){
				EVT_PINCH=	1;
				pinWidth	=	dis;
			}else if(dis<pinWidth-30f){
				EVT_PINCH=	-1;
				pinWidth	=	dis;
			}
			// Keeps tracking whichever finger is closer to last tick's point, by squared distance,
			// so a second finger does not make the position jump.
			dis		=	(inXOld-inX) * (inXOld-inX) + (inYOld-inY) * (inYOld-inY);
			dis2	=	(inXOld-mpx) * (inXOld-mpx) + (inYOld-mpy) * (inYOld-mpy);
			if(dis > dis2	){
				inX=	mpx;
				inY=	mpy;
				naX	=	(float)Input.GetTouch(1).position.x;	//ネイティブポスを補正
				naY	=	(float)Input.GetTouch(1).position.y;	//ネイティブポスを補正
			}else{
				naX	=	(float)Input.GetTouch(0).position.x;	//ネイティブポスを補正
				naY	=	(float)Input.GetTouch(0).position.y;	//ネイティブポスを補正
			}
		break;
		}

		//システムが使う座標に転換
		if(tuOn>=0){
			// geoMode 0 keeps centred coordinates, 1 flips y, and any other value uses x from 0 to
			// 640 and y counted down from CAM_SIZE.
			switch(geoMode){
			default:
				tuX		=	inX + 320f;
				tuY		=	CAM_SIZE - inY;
				break;
			case 0:
				tuX	=	inX;
				tuY	=	inY;
				break;
			case 1:
				tuX	=	inX;
				tuY	=	-inY;
				break;
			}
		}

		// EVT_DOWN holds for every tick of a press.
		if(tuOn>=0){
			EVT_DOWN=	true;
			// First tick of a press: the accumulators are cleared and the old positions are set to
			// the current ones, so the first delta is zero.
			if(tuOnOld<0){
				EVT_DROP=	true;			//押下のスタート
				tuTime	=	0;				//タイマーカウント
				ruiX	=	ruiY	=	dltX	=	dltY	=	0;
				tuXOld	=	tuX;
				tuYOld	=	tuY;
				inXOld	=	inX;
				inYOld	=	inY;
			}else{			//2FR情報
				// Later ticks: the per-tick delta is clamped to 40 on each axis before being
				// summed and stored in the flick history.
				dltX	=	tuX - tuXOld;
				dltY	=	tuY - tuYOld;

				if(Math.Abs(dltX)>40f)	dltX=	(dltX>0f)?40f:-40f;
				if(Math.Abs(dltY)>40f)	dltY=	(dltY>0f)?40f:-40f;

				ruiX	+=	dltX;
				ruiY	+=	dltY;
				//揺動検知の記録
				histX[histPoi]=	dltX;
				histY[histPoi]=	dltY;
				// The ring wraps at 16 by masking; the count stops at 15.
				histPoi	=	(++histPoi)&15;
				histVolm=	(histVolm>=15)?15:(histVolm+1);
			}
			// Time held is counted in seconds of fixed time.
			tuTime	+=	turnTime;			//タイマーカウント

			bool	single=		!tuMulti;

			// While pressed, the first soft key in index order under the finger lights up, unless
			// it was already marked OFF; every other key is marked OFF. A press that started off a
			// key, or slid off it, therefore cannot light it until release.
			for(a=skeyArea;a<skeyAreEn;a++){
				if(softData[a]!=0){
					if( single
					&&	!softNoTouch[a]
					&&	arsoft(a)	){
						// The redraw happens only on a change of state, so a held key is not
						// rebuilt every tick.
						if( !OFF_SOFT[a] && !ON_SOFT[a] ){
							ON_SOFT[a]=	true;
							skeySetDraw(a,-1);
						}
						single=		false;
					}else{
						if(ON_SOFT[a]){
							ON_SOFT[a]=	false;
							skeySetDraw(a,-1);
						}
						OFF_SOFT[a]		=	true;
					}
				}
			}
		}else{					//押していない時、2FR以降オフ状態の時
			EVT_DOWN=	false;
			if(tuOnOld>=0){
				if(!tuMulti){
					if(checkFlic())	EVT_FLIC=	true;

					//フリックパラメータの計算
					if(ruiX*ruiX+ruiY*ruiY<200f){
						// tuTime uses fixed time, so a slow frame rate does not stretch this
						// limit.
						if(tuTime	<	0.5f){
							TAP_TON =	true;
						}
						TAP_UP	=	true;
						VIS_UP	=	true;
					}
				}
				bool	single=		!tuMulti;

				//ソフトウエアスイッチ作動
				for(a=skeyArea;a<skeyAreEn;a++){
					// On release a key under the finger fires TAP_SOFT and tapHold only if it was
					// not marked OFF, and it then cancels the general tap so the same touch is not
					// handled twice. OFF marks are cleared for all keys.
					if(softData[a]!=0){
						if(	single
						&&	!softNoTouch[a]
						&&	arsoft(a)	){
							if(!OFF_SOFT[a]){
								TAP_SOFT[a]	=	true;
								tapHold [a]	=	true;
								TAP_TON	=	false;
								TAP_UP	=	false;
							}
							if(ON_SOFT[a]){
								skeySetDraw(a,-1);
								ON_SOFT[a]	=	false;
							}
							OFF_SOFT[a]		=	false;
							single	=		false;
						}else{
							if(ON_SOFT[a]){
								ON_SOFT[a]	=	false;
								skeySetDraw(a,-1);
							}
							OFF_SOFT[a]		=	false;
						}

					}
				}
			}
			// Release ends multi-touch and empties the flick history.
			tuMulti=	false;
			histVolm=	0;
		}
		tuOnOld=				tuOn;
		#region	シェイプ用キー
		// Steps each key's size animation: a key with a target scale counts soft_CSZ from 0 up to
		// 5, then sets -1 to stop, and is rescaled on every step.
		a=	0;
		int act;
		do{
			if((act=softData[a])!=0){
				if(	soft_TSZ[a]	!=	0f && soft_CSZ[a]>=0){
					if(++soft_CSZ[a]>5){
						soft_CSZ[a]=	-1;
					}
					setKeyScale	(act,a*4,calKeyScale(act,a));
				}
			}
		}while(++a<softData.Length);
		#endregion
	}

	/*! @brief 当たり判定(切抜情報による)
		@return 当たっていれば１
	*/
	bool	arsoft(int num){
		// Blocked while noTouch is set, or for keys below 15 while suspTime is set; otherwise an
		// inclusive test against the rectangle from makeSkeyArea.
		if(noTouch || (suspTime && num<15))	return	false;
		if( tuX>=soft_SX[num] && tuX<=soft_EX[num] && tuY>=soft_SY[num] && tuY<=soft_EY[num] )	return	true;
		return	false;
	}

	/*! @brief 当たり判定
		@return 当たっていれば１
	*/
	public	bool	touchArea	(float x,float y,float w,float h){
		// Inclusive rectangle test on the last system-space touch point, which keeps its value
		// after release.
		if( tuX>=x && tuX<=x+w && tuY>=y && tuY<=y+h )	return	true;
		return	false;
	}

	/*! @brief フリック判定
		@return フリックされていれば１
	*/
	bool	checkFlic(){
		// Averages the last deltas, at most 12, walking backwards from histPoi, into accX and
		// accY, which were zeroed this tick. Example: three samples of 9, 10 and 11 give 10, which
		// meets the three-sample threshold of 8, so it is a flick; moveMegaPanel then uses accX
		// and accY as fling speed.
		if(histVolm<1)	return	false;
		int	lp;
		int	rp	=	histPoi;
		int volm=	(histVolm<=12)?histVolm	:12;
		for(lp=0;lp<volm;lp++){
			rp=(rp-1)&15;
			accX	+=	histX[rp];
			accY	+=	histY[rp];
		}
		accX=	accX/volm;
		accY=	accY/volm;
		if(Math.Abs(accX)		>=	TBL_FLIC_LOW[volm]
		|| Math.Abs(accY)		>=	TBL_FLIC_LOW[volm]){//閾値オーバー
			return	true;
		}else{
			return	false;
		}
	}
	//megaパネル関係
	/*! @brief 当たり判定(Megaページ用)
		@param	page Megaパネル番号
		@return 当たっていれば１
	*/
	public	bool	touchArea(int page){
		// The page area shrunk by its four inset values, so edge strips can be kept from starting
		// a drag.
		if( tuX	>=	(megaAreaX[page]	+	megaUnNotX[page])
		 && tuX	<=	(megaAreaX[page]	+	megaAreaW[page]-megaOvNotX[page])
		 && tuY	>=	(megaAreaY[page]	+	megaUnNotY[page])
		 && tuY	<=	(megaAreaY[page]	+	megaAreaH[page]-megaOvNotY[page]))	return	true;
		return	false;
	}

	/*! @brief 当たり判定(円)
		@return 当たっていれば１
	*/
	public	bool	touchCircle	(float x,float y,float r){
		// Compares squared distances, so no square root is needed; a point on the rim counts as
		// inside.
		float	lx=	x-tuX;
		float	ly=	y-tuY;
		if((lx*lx+ly*ly)<=r*r)	return	true;
		return	false;
	}

	/*! @brief メガパネルの初期化
	*/
	public	void	initMegaPanelSystem(){
		// Resets all four pages and clears focus, touch owner and material.
		for(int lp=0;lp<4;lp++)		endMegaPanel		(lp);
		megaFocus			=	-1;
		megaTouch			=	-1;
		megaMat				=	null;
	}
	/// <summary>
	/// Mode -1 makes moveMegaPanel skip the page; callbacks are dropped and the page's bar action
	/// is killed.
	/// </summary>
	public	void	endMegaPanel(int lp){
		megaMode				[lp]	=	-1;
		barOver					[lp]	=	null;
		changeHold				[lp]	=	null;
		if(barAct				[lp]>0){
			killAct				(barAct[lp]);
			barAct				[lp]	=	0;
		}
	}
	/// <summary>
	/// Sets a page's area, start position, scroll limits, friction per tick (brk), overscroll
	/// margin (ma) and return speed (os); a negative os turns off both dragging and the return to
	/// limits. Mode 1 makes the page accept touches.
	/// </summary>
	public	void	initMegaPanel	(int page
							,float ax,float ay,float aw,float ah
							,float x,float y ,float lxun,float lyun	,float lxov,float lyov
							,float brk,float ma,float os
							){
		megaAreaX			[page]	=	ax;
		megaAreaY			[page]	=	ay;
		megaAreaW			[page]	=	aw;
		megaAreaH			[page]	=	ah;
		megaX				[page]	=	x;
		megaY				[page]	=	y;
		megaUnLimX			[page]	=	lxun;
		megaUnLimY			[page]	=	lyun;
		megaOvLimX			[page]	=	lxov;
		megaOvLimY			[page]	=	lyov;
		megaBrk				[page]	=	brk;
		megaMarg			[page]	=	ma;
		megaRet				[page]	=	os;
		megaSpeX			[page]	=	megaSpeY	[page]	=	0;
		megaUnNotX			[page]	=	megaUnNotY	[page]	=	megaOvNotX	[page]	=	megaOvNotY	[page]	=	0;
		megaMode			[page]	=	1;
		return;
	}
	/// <summary>
	/// Replaces a page's four limits and leaves the position as it is.
	/// </summary>
	public	void	setMegaLim	(int	page,float lxun,float lyun	,float lxov,float lyov){
		megaUnLimX			[page]	=	lxun;
		megaUnLimY			[page]	=	lyun;
		megaOvLimX			[page]	=	lxov;
		megaOvLimY			[page]	=	lyov;
		return;
	}

	/*! @brief バーリストの初期化(Mega領域)
		@param	page		使用するMegaパネル番号
		@param	ax,ay,aw,ah	このバーリストが動かない時に使用する領域。タッチ反応領域でもある
		@param	brk			パネルの摩擦力
		@param	ma			パネルのリバウンド余白の大きさ
		@param	os			パネルのリバウンド速度
	*/
	public	void	initMegaPanel	(int page,float ax,float ay,float aw,float ah
									,float brk,float ma,float os){
		// Starts the page at 0,0 with zero limits.
		initMegaPanel	(page,ax,ay,aw,ah,0f,0f,0f,0f,0f,0f,brk,ma,os);
	}
	public	void	initMegaPanel	(int page,float ax,float ay,float aw,float ah
									,float brk,float ma,float os,bool sw){
		// sw true resets the position to 0,0; false keeps the page's current scroll position.
		initMegaPanel	(page,ax,ay,aw,ah,sw	?	0f	:	megaX[page],sw	?	0f	:	megaY[page],0f,0f,0f,0f,brk,ma,os);
	}

	/// <summary>
	/// Fits the scroll range to the bar list along its axis: bit 4 of barSsw means horizontal. ovm
	/// is the area size minus the list length and the ov1 padding.
	/// </summary>
	public	void	setUnderMega(int page,bool sw,float mep,float un1,float ov1,float un2,float ov2){
		bool swt=		(barSsw[page]&4)!=0;
		float ovm=		(!swt)		?megaAreaH[page]		:megaAreaW[page];
		ovm				-=				((barMax[page]*barDev[page])+ov1);
		// Content that fits sets both limits to un1 and pins the position there. Example: height
		// 400 with 10 rows of 60 and padding 20 gives ovm = 400 - 620 = -220, so the range is -220
		// to 0 and mep is clamped into it.
		if(ovm	>	un1){
			ov1	=	un1;
			mep	=	un1;
		}else{
			ov1	=	ovm;
			if(mep>un1)			mep=	un1;
			else if(mep<ov1)	mep=	ov1;
		}

		// The lower limit takes the computed ov1 and the upper limit un1; un2 and ov2 become the
		// touch insets.
		if(swt){
			megaUnLimX[page]		=	ov1;
			megaOvLimX[page]		=	un1;
			megaX[page]				=	mep;
			megaUnNotX[page]		=	un2;
			megaOvNotX[page]		=	ov2;
		}else{
			megaUnLimY[page]		=	ov1;
			megaOvLimY[page]		=	un1;
			megaY[page]				=	mep;
			megaUnNotY[page]		=	un2;
			megaOvNotY[page]		=	ov2;
		}
		if(sw)						calBarOf(page,mep);
	}
	/// <summary>
	/// First visible row is the truncated -mep/barDev, clamped to 0 to barMax-1, and 0 for an empty
	/// list; barOfd is its ring slot. Example: mep -130 and pitch 60 give row 2, and with 8 display
	/// slots slot 2. The position is also stored in CUB when a slot is set.
	/// </summary>
	void	calBarOf		(int page,float mep){
		int	nex;
		barOfs	[page]=	(((barMax[page]<1) || ((nex=(int)(-mep/barDev[page])))<0)
		?0:((nex>(barMax[page]-1))?(barMax[page]-1):nex));
		barOfd	[page]=	barOfs[page]%barDMax[page];
		if(barCub[page]>=0)		CUB[barCub[page]]=		(int)mep;
	}

	/// <summary>
	/// Changes only the return speed; a negative value stops dragging and snapping back.
	/// </summary>
	public	void	setMegaLock	(int	page,float os){
		megaRet				[page]	=	os;
		return;
	}
	/// <summary>
	/// Jumps to a position, kills any fling and makes the page accept touches again.
	/// </summary>
	public	void	jumpMegaPanel(int	page,float x	,float y){
		megaX				[page]	=	x;
		megaY				[page]	=	y;
		megaSpeX			[page]	=	megaSpeY	[page]	=	0;
		megaMode			[page]	=	1;
		return;
	}

	/*! @brief メガパネルの一時停止(ポーズ状態に移行 or 復帰)
		@param	page	使用しているMegaパネル番号
	*/
	public	void	pauseMegaPanel	(int	page){
		// Any active mode becomes -1 (skipped) and 0 stays 0.
		megaMode			[page]	=	(megaMode[page]!=0)?-1:0;
		return;
	}
	/// <summary>
	/// Any nonzero mode becomes 1; 0 stays 0.
	/// </summary>
	public	void	resumeMegaPanel	(int	page){
		megaMode			[page]	=	(megaMode[page]==0)?0:1;
		return;
	}
	public	void	pauseMegaPanel	(){
		for(int lp=0;lp<4;lp++)	megaMode				[lp]	=	(megaMode[lp]!=0)?-1:0;
		return;
	}
	public	void	resumeMegaPanel	(){
		for(int lp=0;lp<4;lp++)	megaMode				[lp]	=	(megaMode[lp]==0)?0:1;
		return;
	}
	/*! @brief メガパネルのフリー化、通常状態に移行
		@param	page	使用しているMegaパネル番号
	*/
	public	void	freeMegaPanel	(int	page){
		// Mode 3 keeps moving and snapping back like mode 1 but does not take new touches.
		megaMode			[page]	=	(megaMode[page]==0)?0:3;
		return;
	}
	public	void	freeMegaPanel	(){
		for(int lp=0;lp<4;lp++)	megaMode				[lp]	=	(megaMode[lp]==0)?0:3;
		return;
	}

	/*! @brief メガパネルが使用する全てのデータを無効にする
	*/
	public	void	endMegaPanel(){
		// Same as initMegaPanelSystem.
		initMegaPanelSystem();
		return;
	}

	/*! @brief メガパネルの動きを演算
		@param	page	使用しているMegaパネル番号
	*/
	public	void	moveMegaPanel	(){
		// Pages run from 3 down to 0, so a higher page claims the touch first through megaTouch;
		// megaFocus keeps the last page that claimed one.
		megaTouch			=	-1;
		// Without a claim this tick, megaFocus keeps its previous value.
		int	lp				=	3;
		do{
			moveMegaPanel(lp);
		}while(--lp>=0);
		if(megaTouch>=0)	megaFocus	=	megaTouch;
	}
	public	void	moveMegaPanel	(int	page){
		// Pages with mode 0 or less are skipped.
		if(megaMode[page]<=0)	return;
		if(megaMode[page]==1 || megaMode[page]==3){
			// On the press tick, an unclaimed mode-1 page under the finger enters drag mode 2 and
			// stores the touch point and its own position. Every unclaimed mode-1 page loses its
			// fling speed on that tick, hit or not.
			if(megaTouch<0 && EVT_DROP && megaMode[page]==1){	//パネルタッチ
				if(touchArea(page)){
					megaTouch			=	page;
					megaMode			[page]	=	2;
					megaTPX				[page]	=	tuX;			//CP位置
					megaTPY				[page]	=	tuY;
					megaGPX				[page]	=	megaX[page];	//元パネル位置
					megaGPY				[page]	=	megaY[page];
				}
				megaSpeX			[page]	=	megaSpeY	[page]	=	0;		//慣性静止
				return;
			}else if(megaRet[page]>=0){//タッチせず
				// Not touched: a position past a limit eases back at speed megaRet and snaps once
				// within 1 unit; inside the limits the fling speed moves it, stopped at limit plus
				// margin.
				if(megaX[page]<megaUnLimX[page]){
					megaX			[page]	=	chuPos(megaX[page],megaUnLimX[page],megaRet[page]);
					if(megaX[page]>(megaUnLimX[page]-1f)){
						megaSpeX	[page]	=	0;
						megaX		[page]	=	megaUnLimX[page];
					}
				}else if(megaX[page]>megaOvLimX[page]){
					megaX			[page]	=	chuPos(megaX[page],megaOvLimX[page],megaRet[page]);
					if(megaX[page]<(megaOvLimX[page]+1f)){
						megaSpeX	[page]	=	0;
						megaX[page]	=	megaOvLimX[page];
					}
				}else if(megaSpeX[page]!=0){
					megaX			[page]	+=	megaSpeX[page];
					if(megaSpeX[page]>0){
						if(megaX[page]>=(megaOvLimX[page]+megaMarg[page])){
							megaX	[page]	=	megaOvLimX[page]+megaMarg[page];
						}
						// Friction lowers the speed each tick until it reaches 0. Example: speed
						// 10 with brk 2 moves 10, 8, 6, 4, 2 and stops.
						if((megaSpeX[page]-=	megaBrk[page])<=0){
							megaSpeX[page]	=	0;
						}
					}else{
						if(megaX[page]<=(megaUnLimX	[page]-megaMarg[page])){
							megaX	[page]	=	megaUnLimX[page]-megaMarg[page];
						}
						if((megaSpeX[page]+=	megaBrk[page])>=0){
							megaSpeX[page]	=	0;
						}
					}
				}

				if(megaY[page]<megaUnLimY[page]){
					megaY			[page]	=	chuPos(megaY[page],megaUnLimY[page],megaRet[page]);
					if(megaY[page]>(megaUnLimY[page]-1f)){
						megaSpeY	[page]	=	0;
						megaY		[page]	=	megaUnLimY[page];
					}
				}else if(megaY[page]>megaOvLimY[page]){
					megaY			[page]	=	chuPos(megaY[page],megaOvLimY[page],megaRet[page]);
					if(megaY[page]<(megaOvLimY[page]+1f)){
						megaSpeY	[page]	=	0;
						megaY[page]	=	megaOvLimY[page];
					}
				}else if(megaSpeY[page]!=0){
					megaY			[page]	+=	megaSpeY[page];
					if(megaSpeY[page]>0){
						if(megaY[page]>=(megaOvLimY[page]+megaMarg[page])){
							megaY	[page]	=	megaOvLimY[page]+megaMarg[page];
						}
						if((megaSpeY[page]-=	megaBrk[page])<=0){
							megaSpeY[page]	=	0;
						}
					}else{
						if(megaY[page]<=(megaUnLimY	[page]-megaMarg[page])){
							megaY	[page]	=	megaUnLimY[page]-megaMarg[page];
						}
						if((megaSpeY[page]+=	megaBrk[page])>=0){
							megaSpeY[page]	=	0;
						}
					}
				}
			}
		}else{														//操作ロック状態
			// Drag mode while the finger is down and no higher page has claimed it: the position
			// follows the finger's offset from the press point.
			if(megaTouch<0 && EVT_DOWN){							//まだ触られていなければ
				if(megaRet[page]>=0f){//処理されているかどうか
					float	dx	=	(tuX-megaTPX	[page]);
					megaX		[page]	=	megaGPX[page]	+dx		;
					// At the overscroll margin the press point and start position are reset to the
					// current ones, so reversing the drag moves the panel at once.
					if(dx>0 && megaX[page]>=(megaOvLimX[page])+megaMarg[page]){
						megaX	[page]	=	megaOvLimX[page]+megaMarg[page];
						megaTPX	[page]	=	tuX;
						megaGPX	[page]	=	megaX[page];
					}else if(dx<0 && megaX[page]<=(megaUnLimX[page])-megaMarg[page]){
						megaX	[page]	=	megaUnLimX[page]-megaMarg[page];
						megaTPX	[page]	=	tuX;
						megaGPX	[page]	=	megaX[page];
					}

					dx						=	(tuY-megaTPY	[page]);
					megaY		[page]		=	megaGPY[page]	+dx		;
					if(dx>0 &&megaY[page]>=(megaOvLimY[page])+megaMarg[page]){
						megaY	[page]	=	megaOvLimY[page]+megaMarg[page];
						megaTPY	[page]	=	tuY;
						megaGPY	[page]	=	megaY[page];
					}else if(dx<0 && megaY[page]<=(megaUnLimY[page])-megaMarg[page]){
						megaY	[page]	=	megaUnLimY[page]-megaMarg[page];
						megaTPY	[page]	=	tuY;
						megaGPY	[page]	=	megaY[page];
					}
				}
				// The touch is claimed even when megaRet is negative and the panel is not moved.
				megaTouch			=	page;
			}else{					//自由操作モード、タッチ無し
				// On release, a flick gives the page a fling speed equal to the mean delta clamped
				// to ±15; without a flick the page stops.
				if(megaTouch<0 && EVT_FLIC){//フリックされた
					if(accX>=15f){
						megaSpeX	[page]	=	15f;
					}else if(accX<=-15f){
						megaSpeX	[page]	=	-15f;
					}else{
						megaSpeX	[page]	=	accX;
					}
					if(accY>=15f){
						megaSpeY	[page]	=	15f;
					}else if(accY<=-15f){
						megaSpeY	[page]	=	-15f;
					}else{
						megaSpeY	[page]	=	accY;
					}
				}else{				//されてない場合
					megaSpeX			[page]	=	megaSpeY	[page]	=	(float)0;
				}
				// Back to mode 1 after the release.
				megaMode					[page]	=	1;
			}
		}
	}

	/*! @brief 有効範囲内に存在するかの計算
		@param	page	使用しているMegaパネル番号
		@return 有効範囲内なら１が帰る
	*/
	public	bool	chuMegaX	(int	page){
		// True when X is within the limits, both ends included.
		if(megaX[page]>=megaUnLimX[page] && megaX[page]<=megaOvLimX[page])	return	true;
		else																return	false;
	}
	public	bool	chuMegaY	(int	page){
		if(megaY[page]>=megaUnLimY[page] && megaY[page]<=megaOvLimY[page])	return	true;
		else																return	false;
	}

	/*! @brief バーリストの初期化
		@param	page		使用するMegaパネル番号
		@param	imax		バーリストの個数
		@param	dmax		表示する個数
		@param	idata		バーリストに表示するシンボルが入っている配列
		@param	iidx		バーリストが使用するシンボルの始点
		@param	vdata		対応するシンボルのボリューム配列
		@param	vidx		バーリストが使用するボリュームの始点
		@param	cub			バーリストの表示座標(X or Y)を格納するシナリオ配列の番地
		@attension	idata[iidx+x]の値が、-1の場合バーリストに登録しない
	*/
	public	void	initBarList		(int page,int imax,int dmax,int[] idata,int iidx,int[] vdata,int vidx,int cub){
		// Stores list size and number of display slots; barManag records which row each display
		// slot shows, -1 for none.
		barMax					[page]	=	imax;
		barDMax					[page]	=	dmax;
		// A fresh slot map all -1 makes renewGenList report every slot as newly bound on its first
		// pass.
		barManag				[page]	=	new	int[(int)dmax];
		fillArray				(		barManag[page]	,-1);
		barArray				[page]	=	idata;
		barPlus					[page]	=	iidx;
		barVArray				[page]	=	vdata;
		barVPlus				[page]	=	vidx;
		barCub					[page]	=	cub;
		barOfs					[page]	=	0;
		barPhase				[page]	=	0;
		barTouch				[page]	=	-1;
		barCancel				[page]	=	true;
	}

	/*! @brief バーリストの初期化
		@param	page		使用するMegaパネル番号
		@param	de		シンボルの間隔
		@param	max		隙間
	*/
	public	void	initBarList2	(int page,float de,float klo,float khi,float max
									,int	time,int sw){
		// de is the row pitch, klo and khi the touchable band inside a row, max the movement that
		// cancels a hold, time the ticks needed for a hold (0 for at once). Bits of sw: 4
		// horizontal, 8 update the scroll bar, 16 play a sound on hold.
		barDev					[page]	=	de;
		barKlo					[page]	=	klo;
		barKhi					[page]	=	khi;
		barOvm					[page]	=	max;
		barDet					[page]	=	time;
		barSsw					[page]	=	sw;
		barHold					[page]	=	-1;
	}

	//タッチ記録のリセット
	public	void	resetGenTouch(int page){
		// Clears the hold through changeGenHold, so the callback and slot map are updated, then
		// resets the gesture state.
		changeGenHold	(page		,-1	,false);
		barPhase		[page]	=	0;
		barTouch		[page]	=	-1;
	}
	//タッチ記録の保存記録
	public	void	recordBarPos		(int page,float mep){
		// Sets the baseline that movement is measured from for cancelling.
		oldMega[page]		=	mep;
		barCancel[page]		=	true;
	}

	//現在保持している情報がバーリスト範囲内に存在するか
	public	bool	checkHold	(int page)	{
		// True when the held row is inside the displayed window.
		if(barHold				[page]	>=	barOfs[page]
		&& barHold				[page]	<	(barOfs[page]+barDMax[page]))	return	true;
		return	false;
	}

	/*! @brief バーリストの選択(選ばれた番号を戻り値) or チェック
		@param	page		使用するMegaパネル番号
		@return	選ばれたバーリスト番号。もしくは特殊な状態
				-1までのバリエーションがある
	*/
	public	int		selectBarList		(int page){
		// Gesture state per page: 0 and 16 idle, 1 waiting for a hold, 2 held, 3 cancelled until
		// release. Returns 1 when a hold starts, 2 on tap or release, -1 when a hold is cancelled,
		// else 0.
		float	mep	=	((barSsw[page]&4)	==	0)
						?	megaY[page]
						:	megaX[page];

		// Updates the first visible row before the touch is read.
		calBarOf		(page	,mep);
		switch(barPhase			[page]){
		case 0:
		case 16:
			// A press inside the area starts a hold at once when barDet is 0, else it waits in
			// phase 1.
			if(!EVT_DOWN)			return 0;//素直
			if(touchArea(page)){
				oldMega			[page]	=	mep;
				barTime			[page]	=	0;
				if(barDet		[page]	==	0){
					barPhase		[page]	=	2;
					return	(int)1;
				}else{
					barPhase		[page]	=	1;
				}
			}
			return 0;
		case 1:
			// A quick tap ends the wait with a 2; phase 16 if it was inside the area, 0 if not.
			if(TAP_TON){
				if(touchArea(page)){
					barPhase[page]	=	16;
				}else{
					barPhase[page]	=	0;
				}
				return	(int)2;
			}else{
				if(EVT_DOWN){
					if(touchArea(page)){
						// Moving more than barOvm from the press position, or leaving the area,
						// cancels without a result. Example: with barDet 10 a finger held still is
						// reported as 1 on its tenth tick.
						if(mep>(oldMega[page]+barOvm[page])
						|| mep<(oldMega[page]-barOvm[page])){	//移動値が多い
							barPhase[page]	=	3;
							return 0;
						}
						if(++barTime[page]>=barDet[page]){
							barPhase[page]	=	2;
							return (int)1;
						}
						return 0;
					}
					barPhase[page]	=	3;
					return 0;
				}else{
					barPhase[page]	=	16;
					return	(int)2;
				}
			}
		// A held row cancels with -1 on too much movement or leaving the area, and gives 2 on
		// release.
		case 2:
			if(EVT_DOWN){
				if(touchArea(page)){
					if(mep>(oldMega[page]+barOvm[page])
					|| mep<(oldMega[page]-barOvm[page])){	//移動値が多い
						barPhase[page]	=	3;
						return	(int)-1;
					}
					return 0;
				}
				barPhase[page]	=	3;
				return	(int)-1;
			}else{
				barPhase[page]	=	16;
				return	(int)2;
			}
		// Cancelled presses are ignored until the finger lifts.
		case 3:
			if(!EVT_DOWN)	barPhase	[page]	=	0;
			return 0;
		default:
			return 0;
		}
	}

	/*! @brief バーリスト処理の記録部
		@param	page		使用するMegaパネル番号
	*/
	public	void	syncBarList		(int page){
		// Reads position and limits along the list axis given by bit 4 of barSsw.
		float	mep	=																(barSsw[page]&4)	==	0	?  megaY[page]:megaX[page];
		float	un	=																(barSsw[page]&4)	==	0	?  megaUnLimY[page]:megaUnLimX[page];
		float	ov	=																(barSsw[page]&4)	==	0	?  megaOvLimY[page]:megaOvLimX[page];
		calBarOf		(page	,mep);
		// barCancel is set again on ticks with no press and no tap release.
		if(!EVT_DOWN && !TAP_UP)	barCancel[page]	=	true;
		// Scrolling more than barOvm from the baseline clears barCancel and moves the baseline;
		// being more than barOvm past either limit clears it too.
		if(mep>oldMega[page]+barOvm[page] || mep<oldMega[page]-barOvm[page]){		//キャンセルラインの設定
			barCancel	[page]			=	false;
			oldMega[page]				=	mep;
		}else if(mep<un-barOvm[page]	|| mep>ov+barOvm[page]){
			barCancel	[page]			=	false;
		}
	}
	//スクロールバー系
	public	void		initScrollBar		(int page,int box,float x,float y,float z,float w,float h,int anc,GameObject oya,GameObject[] droray,int st){
		// Stores the bar layout for moveScrollBar; scrb_old 9999 differs from any real position so
		// the first call draws the thumb.
		scrb_page		=	page;
		scrb_x			=	x;
		scrb_y			=	y;
		scrb_z			=	z;
		scrb_w			=	w;
		scrb_h			=	h;
		scrb_box		=	box;
		scrb_ar			=	droray;
		scrb_st			=	st;
		scrb_old		=	9999;
		scrb_anc		=	anc;
		scrb_oya		=	oya;
		// The track is drawn only when the page can scroll vertically; otherwise the track and
		// thumb droids at st and st+1 are removed.
		if(megaUnLimY[page]<megaOvLimY[page]){
			exg.makeFreeWindow(	(int)(scrb_box),
								scrb_x,scrb_y		,scrb_z,scrb_w,scrb_h
								,0+(scrb_anc&32768),scrb_oya,scrb_ar,scrb_st);
		}else{
			killDroid		(droray,	st,		2);
		}
	}
	public	bool	isScrollMega(int page){
		if(megaUnLimY[page]<megaOvLimY[page]){
			return	true;
		}else{
			return	false;
		}
	}
	public	void		moveScrollBar		(bool sw){
		// Thumb length is h*h/(h + range) and its offset follows the position between limits.
		// Example: h 300 and range 600 give a length of 100; at the upper limit the offset is 0
		// and at the lower one 200.
		if(megaUnLimY[scrb_page]<megaOvLimY[scrb_page]){
			if( sw || scrb_old!=megaY[scrb_page]){
				float	wid	=	scrb_h/(scrb_h+(megaOvLimY[scrb_page]-megaUnLimY[scrb_page]))*scrb_h;
				// The offset is clamped so the thumb stays inside the track.
				float	ofs=	(scrb_h-wid)*((megaY[scrb_page]-megaOvLimY[scrb_page])/(megaUnLimY[scrb_page]-megaOvLimY[scrb_page]));
				if(ofs	<	0)	ofs=	0f;
				if(ofs	>	(scrb_h-wid))	ofs	=	scrb_h-wid;
				exg.makeFreeWindow(	(int)(scrb_box+5),
									scrb_x,(scrb_y+ofs)		,(scrb_z-1f),scrb_w,wid
									,0+(scrb_anc&32768),scrb_oya,scrb_ar,scrb_st+1);
				scrb_old=	megaY[scrb_page];
			}
		}
		return;
	}

	//generic系
	/*! @brief バーリストの摩擦処理
	@param	page		使用するMegaパネル番号
	@param	sw			一時的な摩擦を有効にするか
	*/
	public	void		moveGenList			(int page,bool sw){
		// One tick of a generic list: the gesture result picks the held row, then every display
		// slot is refreshed.
		int result	=	selectBarList(page);
		if(sw){
			int	num;
			switch(result){
			// A started hold selects the row under the finger, or clears it with -1; sw true is
			// passed to the callback when that row was already held.
			case 1:
				num		=	calGenSelPos(page);
				if(	barHold[page]	==	num	){
					changeGenHold(page,num,true);
				}else{
					changeGenHold(page,num,false);
				}
			break;
			case 2:
				num		=	calGenSelPos(page);
				changeGenHold(page,num,false);
			break;
			// A cancelled hold clears the selection.
			case -1:
				changeGenHold(page,-1,false);
			break;
			}
		}else{
			// With sw false, gestures are stopped and any hold is cleared.
			barPhase[page]	=	0;
			changeGenHold(page,-1,false);
		}
		renewGenList(page);
	}
	/// <summary>
	/// Row under the finger, or -1. Example, vertical: tuY 250, megaY -60, areaY 100 and pitch 50
	/// give (250 + 60 - 100)/50 = 4; row 4 starts at 240, and with a band of 0 to 45 the point 250
	/// is inside, so 4.
	/// </summary>
	public	int		calGenSelPos		(int page){
		if(touchArea(page)){
			int num;
			if((barSsw[page]&4)	!=	0){
				num	=	(int)((tuX	-megaX[page]-megaAreaX[page])	/	barDev[page]);
			}else{
				num	=	(int)((tuY	-megaY[page]-megaAreaY[page])	/	barDev[page]);
			}
			// The row must also be in the displayed window and less than barMax.
			if(		num>=barOfs[page]
				&& 	num<=(barOfs[page]+barDMax[page]-1)
				&& 	num<barMax[page]){
				float	xp;
				if((barSsw[page]&4)	!=	0){
					xp	=	megaAreaX[page]+(num*barDev[page])+megaX[page];
					if(tuX>=(xp+barKlo[page]) && tuX<=(xp+barKhi[page]))	return	num;
				}else{
					xp	=	megaAreaY[page]+(num*barDev[page])+megaY[page];
					if(tuY>=(xp+barKlo[page]) && tuY<=(xp+barKhi[page]))	return	num;
				}
			}
		}
		return	-1;
	}
	/// <summary>
	/// The callback gets the old and new rows on every call, even when they match; the return is
	/// false when nothing changed.
	/// </summary>
	public		bool	changeGenHold(int page,int num,bool sw){
		if(changeHold[page]!=null){
			changeHold[page](page,barHold[page],num,sw);
		}
		if(barHold[page]==num)	return	false;
		int	sp;

		// Clearing the slot map for the old and new rows makes renewGenList send them a redraw
		// (mode 1) on the next pass.
		if(barHold[page]>=0){
			sp=	barHold[page]%barDMax[page];
			if(barManag	[page][sp]==barHold[page]){
				barManag[page][sp]	=	-1;
			}
		}
		if(num>=0){
			sp=	num%barDMax[page];
			if(barManag	[page][sp]==num){
				barManag[page][sp]	=	-1;
			}
			// A new hold also resets the cancel baseline to the current scroll position and, with
			// bit 16, plays effect 4.
			osc.recordBarPos(page	,((barSsw[page]&4)	==	0)?megaY[page]:megaX[page]);
			if(((barSsw[page]&16)	!=	0))	{
				playSE	(4,0,-1);
			}
		}
		barHold[page]	=	num;
		return	true;
	}
	/// <summary>
	/// Walks the barDMax displayed rows from barOfs, with the ring slot from barOfd, and calls
	/// barOver with -1 to hide, 1 to draw a newly bound row, or 0 if unchanged. Example: first row
	/// 9, 8 slots and slot 1 map rows 9 to 16 to slots 1 to 7 and then 0.
	/// </summary>
	public	void		renewGenList		(int page){
		int cp,sp;
		cp	=	barOfs[page];
		sp	=	barOfd[page];
		for(int lp=0;lp<barDMax[page];lp++){
			// Rows past the list end or outside the area are hidden and their slots freed.
			if(cp>=barMax[page] || !checkInMega(page,cp)){
				barOver[page]	(page,(int)-1,sp,cp);
				barManag[page][sp]	=	-1;
			}else if(barManag[page][sp]!=cp){
				barOver[page]	(page,(int)1,sp,cp);
				barManag[page][sp]	=	cp;
			}else{
				barOver[page]	(page,(int)0,sp,cp);
			}

			cp++;
			sp	=	(sp+1)%barDMax[page];
		}
		// With bit 8 the scroll bar follows the list.
		if(((barSsw[page]&8)	!=	0))	moveScrollBar(false);
	}
	public	bool	checkInMega(int page,int ofs){
		// A row counts as visible while any part of its klo to khi band overlaps the area; mesvec2
		// is used as scratch.
		if(((barSsw[page]&4)	!=	0)){
			mesvec2.x	=	megaAreaX[page]+	(ofs*barDev[page])+megaX[page];
			return	((mesvec2.x+barKlo[page])<=	(megaAreaX[page]+megaAreaW[page]))
			&&		(mesvec2.x>=				(megaAreaX[page]	-barKhi[page]));
		}else{
			mesvec2.y	=	megaAreaY[page]+	(ofs*barDev[page])+megaY[page];
			return	((mesvec2.y+barKlo[page])<=	(megaAreaY[page]+megaAreaH[page]))
			&&		(mesvec2.y>=				(megaAreaY[page]	-barKhi[page]));
		}
	}

	//------タッチスイッチ処理
	/*! @brief スキースイッチの作成(大きさ指定)
	@param	sdata	データ領域。x,y情報×2項目。画像数は[sdata.length/2]となる
	@param	st		使用開始するスイッチスロット
	@param	vol		使用するスイッチ数
	@note	vol=-1の場合 [sdata.length/2]を配置する
	*/
	public	void	skeySetVolm	(int[] sdata,int st,int vol){
		// Uses the default Z.
		skeySetVolm			(sdata,st,vol,skeyDefZ);
	}

	/*! @brief スキースイッチの作成
	@param	sdata	データ領域。x,y情報×2項目
	@param	st		使用開始するスイッチスロット
	@param	vol		使用するスイッチ数
	@param	defz	配置するZ座標
	@note	sdataがnullの場合 [0,1500]に配置する。
	*/
	public	void	skeySetVolm	(int[] sdata,int st,int vol,float defz){
		int	lp;
		// A negative count means one key per x,y pair in sdata, or every slot from st up to 30
		// when sdata is null.
		if(vol<0)		vol	=	(sdata==null)?(31-st):(sdata.Length/2);
		resetSkeyBuf		(st,vol);
		for(lp=0;lp<vol;lp++){
			soft_TZ[st+lp]	=	soft_CZ[st+lp]	=	defz	;
			soft_TX[st+lp]	=	soft_CX[st+lp]	=	(sdata!=null)?(sdata[lp*2	]			)	:0;
			soft_TY[st+lp]	=	soft_CY[st+lp]	=	(sdata!=null)?(sdata[lp*2	 +1]	)	:1500;
		}
		// Target and current positions start equal, so keys do not move in; keys without data go
		// to 0,1500.
		makeSkeyCheck();
	}

	public	void	resetSkeyBuf(int st,int vol){
		for(int lp=st;lp<st+vol;lp++){
			softData				[lp]	=	0;
			TAP_SOFT				[lp]	=	ON_SOFT	[lp]	=	false;
		    // A key created while a finger is down starts marked OFF, so that press cannot light
		    // it.
		    OFF_SOFT				[lp]	=	EVT_DOWN;
			tapHold					[lp]	=	false;
		    softNoTouch				[lp]	=	false;
			// Each key owns four sprite slots from pt*4; slot 0 is the base and slot 1 the label.
			killDroid				(sob	,lp*4,4);
		}
	}
	/// <summary>
	/// Result goes into mesvec3: current position plus the base sprite's offset.
	/// </summary>
	public	void	getSkeyPos(int pt){
		mesvec3.x=	soft_CX[pt]+soft_OBX[pt];
		mesvec3.y=	soft_CY[pt]+soft_OBY[pt];
		mesvec3.z=	soft_CZ[pt]+soft_OBZ[pt];
	}

	/*! @brief スキースイッチの作成
	@detail	内部値からスプライトを生成
	@param	pt	スキースイッチ番号
	@param	nsw	タッチ時のシェイプ起動。正で起動、負で終了、0で停止
	*/
	public	void	skeySetDraw		(int pt,int nsw){
		// Rebuilds a key's sprites from its layout record of 40 ints, picked by (softData & 255) -
		// 1: items 0-8 the label, 9-17 the base, 18 more for the pressed look, 36-39 the hit box.
		int				ST,dat,matn,idx;
		GameObject		pnt;
		int[]			dd;
		float			move	=	0f;
		float			scale;
		bool			bu	=	false;
		dat				=	softData[pt];
		idx				=	0;
		// A key with no data has its sprites removed.
		if(dat==0){
			killDroid	(sob,pt*4,4);
			return ;
		}
		// Flag 8192 puts the key under the game camera instead of the UI camera.
		pnt				= 	(((dat&8192)	!=	0) ? gacame:uicame);
		// nsw > 0 jumps to the final scale, nsw < 0 restarts the size animation from step 0, and 0
		// leaves it.
		if(nsw	>	0){
			soft_CSZ	[pt]	=	-1;
		}else if(nsw	<	0){
			soft_CSZ	[pt]	=	0;
		}
		dd				=	softDD[pt];
		ST				=	((dat	&	255)	-1)	*	40;
		scale			=	(soft_TSZ[pt]	!=	0)	?	calKeyScale(dat,pt)	:	1f;
		// The hit box is refreshed from the base record, pressed or not.
		soft_SX[pt]		=	soft_CX[pt]	+	dd[ST+36];
		soft_EX[pt]		=	soft_CX[pt]	+	dd[ST+38];
		soft_SY[pt]		=	soft_CY[pt]	+	dd[ST+37];
		soft_EY[pt]		=	soft_CY[pt]	+	dd[ST+39];
		// A negative base material hides the key.
		if(dd[ST	+11]	<	0){					//ドローワイド
			killDroid	(sob,pt*4,4);
			return ;
		}
		if(soft_STR[pt]!=null){
			tuneDroid	(pnt,sob	,pt*4+1	,1);
		}else{
			if(dd[ST	+2]	< 0){killDroid	(sob,pt*4+1	,1				);}
			else			{tuneDroid	(pnt,sob	,pt*4+1	,0				);}
		}

		if(dd[ST	+11]	<	4096){
			tuneDroid	(pnt,sob	,pt*4	,0				);
		}else{
			tuneDroid	(pnt,sob	,pt*4	,2				);
		}
		// Flag 512 draws it pressed at all times; while lit or held it also shifts down by
		// soft_AT.
		bu	=	((dat	&	512) !=0)	||	ON_SOFT[pt] || tapHold[pt];
		ST	+=	(	!bu	?0:18);
		if(ON_SOFT[pt] || tapHold[pt])	move	=	soft_AT[pt];
		matn	=	dd[ST	+11];
		soft_OBX[pt]=		dd[ST+9]	;
		soft_OBY[pt]=		dd[ST+10]	+	move;
		soft_OBZ[pt]=		(!bu)			?	1f:(-1f);
		// Materials below 4096 are slots in matbox; 4096 and up name a window box number (matn -
		// 4096) drawn by makeFreeWindow.
		if(matn	<	4096){
			idx		=	matn;
			sob[pt*4].renderer		.sharedMaterial		=	matbox[idx];
			setObjectPos		(sob[pt*4]		,soft_CX[pt]		+soft_OBX[pt]	,soft_CY[pt]		+soft_OBY[pt]	+move	,soft_CZ[pt]		+soft_OBZ[pt]);
			setKeyScale			(dat				,pt*4			,scale);
			setSpriteTex		(sob[pt*4]	,dd[ST	+16],dd[ST+17],matbox[dd[ST+11]].mainTexture.width,matbox[dd[ST+11]].mainTexture.height,dd[ST+12],dd[ST+13],dd[ST+14],dd[ST+15],true);
			if((dat	&	8192) == 0){	sob[pt*4].layer		=	10;}
			sob[pt*4].SetActive	(true);
		}else{
			exg.makeFreeWindow(matn-4096
			,soft_CX[pt]+soft_OBX[pt],soft_CY[pt]+soft_OBY[pt]+move,soft_CZ[pt]+soft_OBZ[pt]
			,dd[ST+16],dd[ST+17]
			,138+((dat	&	8192) == 0	?	32768:0),pnt,sob,pt*4);
			setKeyScale			(dat,pt*4,scale);
			idx	=	gsb.DIALOG_BOX[matn-4096];
		}
		// Flag 4096 draws the key in a fixed grey tint.
		if((dat&4096)!=0){
			setImageColor		(sob[pt*4].renderer.material,4210752,254,((matype[idx]&2)	!=	0)	);
		}
		matn	=	dd[ST	+2];
		soft_OFX[pt]=	dd[ST]		;
		soft_OFZ[pt]=	(!bu)				?	0				:-2f			;
		// Without a string the label is an image from items 0-8; a negative label material means
		// no label.
		if(soft_STR[pt]==null){
			soft_OFY[pt]=	dd[ST+1]	+	move				;
			if(matn<0)	return ;
			idx		=	matn;
			sob[pt*4+1].renderer	.sharedMaterial		=	matbox[idx];
			setObjectPos		(sob[pt*4+1]	,soft_CX[pt]		+soft_OFX[pt]	,soft_CY[pt]		+soft_OFY[pt]	+move	,soft_CZ[pt]		+soft_OFZ[pt]);
			setKeyScale			(dat				,pt*4+1			,scale);
			setSpriteTex		(sob[pt*4+1],dd[ST+7],dd[ST+8],matbox[dd[ST+2]].mainTexture.width,matbox[dd[ST+2]].mainTexture.height,dd[ST+3],dd[ST+4],dd[ST+5],dd[ST+6],true);
			if((dat	&	8192) == 0){	sob[pt*4+1].layer	=	10;}
			if((dat&4096)!=0){
				setImageColor	(sob[pt*4+1].renderer.material,4210752,254,((matype[idx]&2)	!=	0)	);
			}
			sob[pt*4+1].SetActive (true);
		}else{
			// Text labels are moved down by a quarter of the font height times the scale.
			soft_OFY[pt]=	dd[ST+1]	+	move	-	soft_FSY[pt]*0.25f*scale;	//1文字半、下にずれているから下げる
			matn		=	(!bu) ?	soft_COL	[pt]:soft_COL2[pt];
			// Flag 4096 halves each colour channel. Example: 0xFFFFFF becomes 0x7F7F7F.
			if((dat&4096)!=0){
				matn	=	(int)((matn&0x00FEFEFE)>>1);
			}
			exg	.setupText(soft_FSX[pt]	,soft_FSY[pt],soft_CR[pt],matn,0
								,pnt	,sob,pt*4+1);
			exg	.drawTextS(		soft_STR[pt]	,	soft_CX[pt]+soft_OFX[pt]	,soft_CY[pt]+soft_OFY[pt]	+move,soft_CZ[pt]+soft_OFZ[pt],
								soft_XM[pt],10+((dat	&	8192) == 0	?	32768:0),sob,pt*4+1);
			setKeyScale(dat,pt*4+1,scale);
		}
		// The label is parented to the base, so moving or scaling the base carries it along.
		sob[pt*4+1].transform.parent	=	sob[pt*4].transform;		//親子化
	}
	/// <summary>
	/// Scale for a key's size animation over 5 steps: pressed keys go from 1 toward soft_TSZ,
	/// released ones go back. At step 0 a pressed key gives 1 and a released one soft_TSZ; a step
	/// of -1 gives the end value.
	/// </summary>
	float	calKeyScale(int sd,int pt){
		const	float	MAX_IN=		5f	;
		int		cns=	soft_CSZ[pt];
		float	can=	gsb.calVero(0f,1f,MAX_IN);
		if((sd & 512)	!=	0	|| ON_SOFT[pt] || tapHold[pt]){
			if(cns<0){
				return 	soft_TSZ[pt];
			}else{
				return	1f+(soft_TSZ[pt]-1f)*(can-gsb.calVero(0f,1f,(float)(MAX_IN-cns)))/can;
			}
		}else{
			if(cns<0){
				return	1f;
			}else{
				return 1f+(soft_TSZ[pt]-1f)		   *	(gsb.calVero(0f,1f,(float)(MAX_IN-cns))/can) ;
			}
		}
	}
	/// <summary>
	/// Flag 256 mirrors the sprite with a negative X scale.
	/// </summary>
	public	void	setKeyScale(int sd,int pt,float sz){
		if(sob[pt]==null)	return;
		if((sd&256)	==	0){
			if(sz==1)	sob[pt].transform.localScale=		Vector3.one;
			else		sob[pt].transform.localScale=		new	Vector3(sz,sz,sz);
		}else{
			sob[pt].transform.localScale=		new	Vector3(-sz,sz,sz);
		}
	}
	/*! @brief スキースイッチの無効化
	@param	pt	スキースイッチ番号
	@param	vol	一括削除するスイッチの最大数
	@param	sw	スキースイッチの有効化、無効化
	*/
	public	void	skeyTouch(int pt,int vol,bool sw){
		// sw false makes the keys ignore touches; sw true enables them again.
		for(int lp=pt;lp<pt+vol;lp++){
			softNoTouch	[lp]	=	!sw;
		}
	}
	/// <summary>
	/// Sets the press shift and the target scale that the size animation grows to.
	/// </summary>
	public	void	skeyAddSet	(int pt,int da,float sz){
		soft_AT	[pt]	=da;
		soft_TSZ[pt]	=sz;
	}
	//スキースイッチの移動
	public	void	offsetSkey(int pt,int sw,float x,float y,float z){
		// Moves relative to the target position; bits 4, 2 and 1 pick X, Y and Z, and bits 64, 32
		// and 16 make the new position the target on that axis.
		possetSkey	(pt	,sw,soft_TX[pt]+x,soft_TY[pt]+y,soft_TZ[pt]+z);
		if((sw&64)!=0)	soft_TX	[pt]=	soft_CX[pt];
		if((sw&32)!=0)	soft_TY	[pt]=	soft_CY[pt];
		if((sw&16)!=0)	soft_TZ	[pt]=	soft_CZ[pt];
	}
	public	void	moveSkey(int pt,int sw,float x,float y,float z){
		// Absolute move that also makes the result the new target on all axes.
		possetSkey	(pt	,sw	,x,y,z);
							soft_TX	[pt]=	soft_CX[pt];
							soft_TY	[pt]=	soft_CY[pt];
							soft_TZ	[pt]=	soft_CZ[pt];
	}
	/// <summary>
	/// Hit box and base sprite are updated only when a selected axis changed; the label follows as
	/// a child.
	/// </summary>
	void	possetSkey(int pt,int sw,float x,float y,float z){
		bool	bycord=	false;
		if((sw&4)!=0	&& soft_CX[pt]!=x){
							bycord	=	true;
							soft_CX[pt]=	x;
		}
		if((sw&2)!=0	&& soft_CY[pt]!=y){
							bycord	=	true;
							soft_CY[pt]=	y;
		}
		if((sw&1)!=0	&& soft_CZ[pt]!=z){
							bycord	=	true;
							soft_CZ[pt]=	z;
		}
		if(!bycord)		return;
		makeSkeyArea(pt);
		if(sob[pt*4]!=null){
			overObjectPos(sob[pt*4],sw,x+soft_OBX[pt],y+soft_OBY[pt],z+soft_OBZ[pt]);
		}
	}

	//引数で読みこんだレイアウト情報から、切抜感知用の座標を算出する
	void	makeSkeyArea(int pt){
		// Same hit box as in skeySetDraw, from items 36-39 of the record, without redrawing.
		int	dat	=	softData[pt];
		if(dat==0)						return;
		int[]	dd;
		dd					=	softDD[pt];
		dat					=	((dat	&	255)	-1)	*	40;
		soft_SX[pt]			=	soft_CX[pt]	+	dd[dat+36];
		soft_EX[pt]			=	soft_CX[pt]	+	dd[dat+38];
		soft_SY[pt]			=	soft_CY[pt]	+	dd[dat+37];
		soft_EY[pt]			=	soft_CY[pt]	+	dd[dat+39];
		return	;
	}
	public	void	scaClip		(float bb,float x,float y,float w,float h){
		// A zero or negative size turns off the clip camera.
		if(w<=0f||h<=0f){
			sucame.SetActive(false);
			return;
		}
		sucame.SetActive(true);
		ViewPortAdjuster vp	=(ViewPortAdjuster)(sucame.GetComponent (typeof(ViewPortAdjuster)));
		vp.setClip(bb,x,y,w,h);
	}
	/// <summary>
	/// Turns off the clip camera.
	/// </summary>
	public	void	scaClip		(){
		sucame.SetActive(false);
	}
	/// <summary>
	/// Runs one queued request. Bits 28-31 select the kind; for materials bits 12-19 are the slot,
	/// bits 20-27 an attribute override and the bits in CUT_MATERIAL the table number.
	/// </summary>
	private	void	fileLoad(){
		if(fileRead==fileEnd)	return;
		int in1,in2,ms,lp,code;
		byte[]	serdata;

		code		=	fileBuffer[fileRead++];
		// The read index wraps at 64.
		fileRead	&=	63;
		switch(code	>>28){
		// The slot is freed first (cost 20); a table number equal to CUT_MATERIAL means free only,
		// else the material is loaded (cost 50).
		case 1://カイモノ
			in2	=	(code	>>12	&0xff);
			ms	=	(code		&CUT_MATERIAL);
			if(matbox[in2]!=null){
				cutMaterial		(in2);
				fileWait	+=	20;
			}
			if(ms!=CUT_MATERIAL){
				if((in1=(code	>>20	&0xff))>0){
					loadMaterial	(in2,ms,TBL_OV_SHADER[in1-1]);
				}else{
					loadMaterial	(in2,ms,TBL_MATERIAL_NAME[ms*2]);
				}
				fileWait+=	50;
			}
		break;
		// Loads all 44 effect clips, then sets the counts to 46 so slots 44 and 45 stay reserved
		// for the music buffers.
		case 4://KAIMON
			lp=		0;
			do{
				soundData	[lp]	=	(AudioClip)Resources.Load("sound/"+TBL_PAR_SOUND_NAME[lp]);
			}while(++lp<TBL_PAR_SOUND_NAME.Length);
			lp	+=	2;
			parsouVolm=				lp;
			totsouVolm=				lp;
			fileWait	+=	200;
		break;
		// Loads a music clip into a given slot; slots 44 and 45 also record which clip they hold.
		case 5:
			in1	=	(code	>>12	&0xff);
			in2	=	(code		&CUT_MATERIAL);
			soundData	[in1]	=	(AudioClip)Resources.Load("sound/"+TBL_TMP_SOUND_NAME[in2]);
			if(in1==44){
				BGM_Buffer[0]=	in2;
			}else if(in1==45){
				BGM_Buffer[1]=	in2;
			}
			fileWait	+=	50;
		break;
		// Appends a music clip after the last used slot.
		case 7:
			in2	=	(code		&CUT_MATERIAL);
			soundData	[totsouVolm++]	=	(AudioClip)Resources.Load("sound/"+TBL_TMP_SOUND_NAME[in2]);
			fileWait	+=	50;
		break;
		// Reads the taftbl text asset as raw bytes for exg.tafRead.
		case 3://揺動キーデータ
			TextAsset txt		=	(TextAsset)Resources.Load ("taftbl");
			serdata				=	txt.bytes;
			exg.tafRead(serdata);
			fileWait	+=	100;
		break;
		}
		// Counts processed requests.
		barStep++;
	}

	//buf:		素材スロット数
	//num:		使用する素材マテリアル番号
	//gat:		マテリアルアトリビュートテーブル
	public	void	loadMaterial		(int	buf,int	num,string gat){
		// Attribute letters: the first picks asset material (M), font (F) or a built material; the
		// second picks the shader; the third D or E loads a texture variant whose name ends in Di
		// or De.
		string	name	=	TBL_MATERIAL_NAME[num*2+1];
		int	loop;
		int	back	=	-1;

		//無駄なロードの掃除
		if(gat[0]=='T'|| gat[0]=='D'){
			// For first letters T and D a slot already holding the same table number is found, so
			// its textures are shared instead of loaded again.
			for(loop		=	0;loop<mirbox.Length;loop++){
				if(mirbox[loop]	==	num){
					back		=	loop;
					break;
				}
			}
		}
		// mirbox is set after the search, so the target slot matches itself only if it already
		// held the same number.
		mirbox[buf]		=	num;
		// matype bit 2 marks mask or colour shaders; bit 1, added below, marks a material created
		// here that cutMaterial must destroy.
		matype[buf]		=	(gat[1]=='M'||gat[1]=='L'||gat[1]=='A'||gat[1]=='C')?2:0;
		if(gat[0]=='M'){
			matbox[buf]		= (System.Object)Resources.Load("Materials/"+name,typeof(Material))as Material;
		}else if(gat[0]=='F'){
			matype[buf]++;
			matbox[buf]		=	new	Material		(Shader.Find ("Custom/FontOnly"));
																					matbox[buf]	.mainTexture	=	(System.Object)Resources.Load(name	,typeof(Texture))as Texture;
		}else{
			// Example: "TM-" builds a SpriteWithMask material (matype 3), loads its texture from
			// Resources and also loads a mask texture.
			matype[buf]++;
			switch(gat[1]){
			case 'T':	matbox[buf]		=	new	Material		(Shader.Find ("Unlit/Transparent"));	break;
			case 'D':	matbox[buf]		=	new	Material		(Shader.Find ("Transparent/Diffuse"));	break;
			case 'M':	matbox[buf]		=	new	Material		(Shader.Find ("Custom/SpriteWithMask"));break;
			case 'C':	matbox[buf]		=	new	Material		(Shader.Find ("Custom/TransparentColor"));break;
			case 'A':	matbox[buf]		=	new	Material		(Shader.Find ("Custom/SpriteAnime"));	break;
			case 'K':	matbox[buf]		=	new	Material		(Shader.Find ("Particles/~Additive-Multiply"));	break;
			default:	matbox[buf]		=	new	Material		(Shader.Find ("Custom/DiffuseWithMask"));break;
			}
			if(gat[2]=='D' || gat[2]=='E'){
				if(back	< 0){
																					matbox[buf]	.mainTexture	=	(System.Object)Resources.Load(name+((gat[2]!='D')	?"De":"Di")	,typeof(Texture))as Texture;
				}else{
					matbox[buf]	.mainTexture	=	matbox[back].mainTexture;
				}
			}else{
				// First letter T loads from Resources; any other, as in "DC-", loads a png from
				// dataPath through localTex and blocks the file queue until it finishes.
				if(back		<	0){
					if(gat[0]=='T'){
																					matbox[buf]	.mainTexture	=	(System.Object)Resources.Load(name	,typeof(Texture))as Texture;
					}else{
						loTexBussy = true;
						StartCoroutine(localTex(gsb.insertFileName(name,null)+".png",matbox[buf]));
					}
				}else{
					matbox[buf]	.mainTexture	=	matbox[back].mainTexture;
				}
			}
			// Mask shaders also get a _MaskTex, named with an M inserted by insertFileName, or
			// shared from the matching slot.
			if(gat[1]=='M'||gat[1]=='L'){
				if(back		<	0){
					Texture mt2	= 	(System.Object)Resources.Load(gsb.insertFileName(name,"M")	,typeof(Texture))as Texture;
					matbox[buf]	.SetTexture ("_MaskTex",mt2);
				}else{
					matbox[buf]	.SetTexture	("_MaskTex",	matbox[back].GetTexture("_MaskTex"));
				}
			}
		}
	}
	/// <summary>
	/// Loads the png from the local data path; loTexBussy is cleared once the load ends, even when
	/// no material was given.
	/// </summary>
	IEnumerator localTex(string name,Material mat){
		WWW	gawww = new WWW("file://"+dataPath+"/"+name);
		yield return	gawww;
		if(mat!=null){
			mat.mainTexture	=	gawww.textureNonReadable;
		}
		loTexBussy	=	false;
	}
	public	void	cutMaterial		(int	pt){
		if(matbox[pt]	==	null)	return	;
		// Only materials built at runtime are destroyed; asset materials just have their reference
		// dropped.
		if((matype[pt]&1)	!=	0){
			UnityEngine.Object.Destroy(matbox[pt]);
		}
		mirbox[pt]		=	-1;
		matbox[pt]		=	null;
	}
	/// <summary>
	/// Loads a music clip into a slot; for the buffer slots 44 and 45, BGM_Buffer lets setDataBGM
	/// skip loading a clip that is already there.
	/// </summary>
	public	void		loadSound		(int	buf,int	num){
		soundData[buf]	=	(AudioClip)Resources.Load("sound/"	+	TBL_TMP_SOUND_NAME[num]);
		if(buf	==	44){
			BGM_Buffer[0]=	num;
		}else if(buf	==	45){
			BGM_Buffer[1]=	num;
		}
	}

	void	bootApp(){
		haChange			=		true;
		turnTime			=		0f;
		appContact			=		timeCheck=timeAlert=	false;
		loTexBussy			=		false;
		// Empties the file request ring by setting read and write indexes equal.
		fileEnd	=	fileRead	=	pipeVolm	=	barStep	=	barAll=0;
		frate	=	frateTmp	=	0;
		autoSave=	dunders		=	dSecond=	dTiming2=	dTiming	=	procSP=	0;
		geoMode				=	0;
		fadeFlag			=	fadeStep=	0;
		fadeColor			=	16777215;
		fade2nd				=	-1;

		netFriend				=	0;
		tbtime					=	0;
		powerTuto				=	0;
		eraseEtcAct				();
		// tbonus is stored in the form made by encoInt.
		tbonus					=	encoInt(0);

		noTouch					=	false;
		suspTime				=	false;
		bootComu				=	false;
		mesIndex				=	mesLength	=	0;
		mesDroid	[0]			=	null;

		fillArray			(mirbox	,-1);
		fillArray			(CUB	,0);
		genTadCVer			=	genTadCount	=	genTadVolm	=	0;
		genDouCVer			=	genDouCount	=	genDouVolm	=	0;

		frateTime			=	Time.time;
		catchPause			=	false;
		scanPause			=	false;

		//便利なローカル変数
		mesvec2				=	new	Vector2(0f,0f);
		mesvec3				=	new	Vector3(0f,0f,0f);
		tmpvec3				=	new	Vector3(0f,0f,0f);
		quazero				=	Quaternion.Euler (0, 0, 0);
		mesqua				=	Quaternion.Euler (0, 0, 0);
		// The save file and local textures live in the persistent data path.
		basePath			=	Application.persistentDataPath;
		dataPath			=	basePath;
		//本番端末
		Debug.Log("端末ID 実機");
		// The OS version is the text after the "Android OS " prefix, up to the next space after
		// index 12. Example: "Android OS 4.4.2 / API-19" gives "4.4.2"; any other OS gives
		// "unKnown".
		termID				=	SystemInfo.deviceUniqueIdentifier;
		string osInfo		=	SystemInfo.operatingSystem;
		if(osInfo.IndexOf("Android OS ")	==	0){
			int i;
			for(		i	=	12	;	i		<	osInfo.Length	;	i++){
				if(osInfo[i]	==	' ')	break;
			}
			osID			=	osInfo.Substring(11,i-11);	
		}else{
			osID			=	"unKnown";
		}

		// Two empty slots for resource lists.
		resListVer=			new	int[2][];
		resListName=		new	string[2][];
	}
	/// <summary>
	/// Runs after the components are added: purchase state, save load and upgrade, then an
	/// immediate rewrite of the save in the current format.
	/// </summary>
	void	bootApp2(){
		fillArray(cmc.comuBusy,0);
		fillArray(cmc.comuStack,0);

		vsMode		=	0;
		vsBack		=	vsCount	=	-1;
		matchMode	=	matchPhase	=	0;
		startKakinData();
		// sw true counts this start in recordData[1].
		startSaveData(true);
		// Without the test switch the listed debug settings are cleared before saving.
		limitSave();
		// Writes the save at once, so a missing, broken or older file is replaced by a current
		// one.
		saveRecord();
		gma.seigousei();
		CUB[15]		=	20;
		CUB[16]		=	36;
		haFolder	=	0;
		clearEtcVer();

		banVer		=	0;
	}
	/// <summary>
	/// Clears the version counters and sets movie ad timer defaults.
	/// </summary>
	public	void	clearEtcVer(){
		nicoBaku	=	nicoMask	=	genDouAVer	=	tokushoVer	=	reviewVer	=	eventVer	=		hanaVer		=		areaVer	=	arrivalVer
		=	itemVer	=	osiVer		=	0;
		movieHeart	=	false;
		movieTaiki	=	300;
		movieKTime	=	1800;
	}
	/// <summary>
	/// Clears the action handles so no stale action is killed later.
	/// </summary>
	public	void	eraseEtcAct	(){
		dipaAct		=	modeAct		=	contAct		=	telopAct		=	tutoAct		=	resultAct	=	coseqAct	=	0;
	}

	/*! @brief セーブデータの読み込み
	*/
	public	void	startSaveData(bool sw)
	{
		// Reads the save file named by SD_NAME in the persistent data path.
		int 	lp;

		bool		loaded	=	false;
		// saveBreak is set below only when a file exists but cannot be read.
		saveBreak			=	false;
		//SD挿入、NANDからファイル読み込み
		if(File.Exists(basePath+SD_NAME))
		{						//ファイルの読み込みが成功した時
			// A file of 4 bytes or more is read with loadStream.
			FileStream fs = new FileStream(basePath+SD_NAME , FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);
			lsError		=	0;
			// A file too short for its version (empty, or cut off) is treated like a broken one: it
			// sets saveBreak and falls back to default data.
			lp	=	(int)(br.BaseStream.Length);
			if(lp>=4 && loadStream(br,0)){
				loaded	=	true;
				if(sw)	recordData[1]++;
				// A nonzero OVER_ID replaces the stored user id.
				if(OVER_ID>0)	recordData[4]=	OVER_ID;

				userID			=	recordData[4];

				userName		=	gsb.loadName(recordData,24,12);


			}else{
				saveBreak		=	true;		//不正なセーブを感知
			}

			br.Close();
		}else{
			// No save file: appContact is set and defaults are used.
			appContact=		true;
		}

		// A missing file and an unreadable one both get default settings and game data.
		if(!loaded){
			initSettingSave();
			initScenarioSave();
		}
	}
	public	void	limitSave(){
		if(TESTSW)	return;

		SEB[4]		=	0;
		SEB[5]		=	0;
		SEB[6]		=	0;
		SEB[7]		=	0;
		SEB[18]		=	0;
		SEB[19]		=	0;
		SEB[14]		=	0;
		SEB[8]		=	0;
		SEB[9]		=	0;
		SEB[13]		=	0;
		SEB[12]		=	0;
		SEB[15]		=	0;
	}
	/// <summary>
	/// Accepts versions 14 to 20 for mode 0, and up to 21 otherwise. Mode 0 loads time and
	/// settings; other modes skip them but still fill recordData.
	/// </summary>
	public	bool	loadStream(BinaryReader inB,int mode)
	{
		int 	temp,xor,r,lp,dat;
		bool		encoped	=	false;
		int			sb;
		xor	=	0;
		r	=	0;
		// The record count comes from the array in memory, so a shorter file ends in
		// EndOfStreamException.
		sb	=	(int)	recordData.Length;
		temp=	inB.ReadInt32()	;			//セーブバージョン
		if(temp>=14 && ((mode==0 && temp<=20) || (mode!=0 && temp<=21))){
			try{
				// With dTiming negative the 16-byte key and time header is skipped as two longs;
				// otherwise the key decides the format.
				if(dTiming<	0){						//コネクト情報の読み出し
					encoped			=	false;
					inB.ReadInt64();	inB.ReadInt64();	//セーブ時刻読み込み
				}else{
					xor				=	inB.ReadInt32();
					r				=	inB.ReadInt32();
					// The key 25700 marks plain data; saveStream never writes it as a random key.
					if(xor==25700){
						encoped			=	false;
					}else{
						encoped			=	true;
						// Decoding mirrors saveStream: each value is the stored int XOR the
						// running key, the key then becomes the stored int XOR r, and r grows by a
						// fixed step.
						xor				^=	r;r	+=	597055511;
					}
					inB.ReadInt32();	inB.ReadInt32();	//セーブ時刻読み込み
				}
				for(	lp	=0;lp<timeBox.Length;lp++)
				{				//システム値読み込み
					if(mode==0)	timeBox[lp]		=	inB.ReadInt64();
					else					inB.ReadInt64();
				}
				if(encoped){
					for(	lp	=0;lp<SEB.Length;lp++)
					{				//設定を読み込み
						dat			=	inB.ReadInt32();
						if(mode==0)	SEB	[lp]	=	dat ^ xor;
						xor			=	dat ^ r;
						r	+=	1477911446;
					}
					for(	lp	=0;lp<sb;lp++)
					{				//セーブ内容を読み込み
						dat			=	inB.ReadInt32();
						recordData	[lp]	=		dat ^ xor;
						xor			=	dat ^ r;
						r	+=	1477911446;
					}
				}else{
					for(	lp	=0;lp<SEB.Length;lp++)
					{				//設定を読み込み
						dat			=	inB.ReadInt32();
						if(mode==0)	SEB	[lp]	=	dat;
					}
					for(	lp	=0;lp<sb;lp++)
					{				//セーブ内容を読み込み
						recordData	[lp]	=		inB.ReadInt32();
					}
				}
			}catch(EndOfStreamException){//ファイルの長さが足りない時
				// A cut-off file returns false with lsError 0.
				lsError=	0;
				return	false;
			}

			//互換テーブル
			convSaveData	(temp);

			return	true;	//完全データ
		}
		// A bad version sets lsError -1 up to 20 (too old) and 1 above (too new).
		lsError=	(temp<=20)?-1:1;
		return	false;
	}
	/// <summary>
	/// Upgrade chain: each step raises ov by one, so an old save runs every later step in order.
	/// The last step also runs on every version-20 file.
	/// </summary>
	public	void	convSaveData(int ov){
		if(ov==14){
			Array.Copy(	recordData,3120	,	recordData,REC_GOPEN2	,48	);
			int count=1;
			do{
				Array.Copy(	recordData,3176+count*8	,	recordData,3176+count*4,4	);
				Array.Copy(	recordData,3080+count*8	,	recordData,3080+count*4,4	);
			}while(++count<=4);
			recordData[3077]	=	3;
			recordData[3173]	=	5;
			ov	=	15;
		}
		if(ov==15){
			SEB[13]	=0;
			ov	=	16;
		}
		if(ov==16){
			// The 340 records are copied to a local array before any pushBusyo call, so each call
			// gets the value read from the file.
			int [] xl=new int[340];
			for(int lp=0;lp<340;lp++){
				xl[lp]	=	recordData[256	+	lp];
			}
			for(int lp=0;lp<340;lp++){
				gma.pushBusyo	(lp,xl[lp]	);
			}
			ov	=	17;
		}
		if(ov==17){
			recordData[6]		=	(NETTEST!=true)? 1: (	2+SEB[13]);
			ov	=	18;
		}
		if(ov==18){
			if(recordData[16]<8){
				recordData[3]|=		OVS_TRDF;
			}
			ov	=	19;
		}
		// Settings 0 and 1 are volumes read as value/5, so this step moves them to the 0 to 5
		// scale.
		if(ov==19){
			SEB[0]		*=	5;
			SEB[1]		*=	5;
			ov	=	20;
		}
		if(ov==20){
			int	count;
			if(recordData[596]==0){
				for(count=340;count<SIZEOF_BUSYO_REC;count++){
					gma.pushBusyo	(count,0);
				}
			}
			// For entries 1024+169 and 1024+170 with any bit of the mask set: cleared when
			// recordData[16] is at most the entry number, else set to a fixed value.
			for(count=169;count<=170;count++){
				if((recordData[1024+count]&	0x1F800000)!=0){
					if(recordData[16]<=count){
						recordData[1024+count]=0;
					}else{
						recordData[1024+count]=	unchecked((int)	0x80010064);
					}
				}
			}
		}
	}
	public	void	saveRecord	()
	{
		// FileMode.Create truncates any old file before writing.
		FileStream fs = new FileStream(basePath+SD_NAME , FileMode.Create, FileAccess.Write);
		BinaryWriter bw = new BinaryWriter(fs);
		saveStream(bw,true);
		bw.Flush();
		bw.Close();

	}
	public	void	saveStream(BinaryWriter outB,bool	ango)
	{
		int 	xor,r,lp;
		r=			0;
		xor=		0;
		// Always writes version 20.
		outB.Write(20);	//ヘッダ部分、セーブバージョン
		if(ango){
			// A random key and step are written in the header; keys from 25700 up are raised by
			// one, so the plain marker is never used as a key.
			xor =	makeRandomInt(2147483646);
			if(xor>=25700)	xor++;
			r	=	makeRandomInt(int.MaxValue);
			// The running key starts as key XOR r and r as r plus a fixed offset, matching
			// loadStream.
			outB.Write( xor);outB.Write( r);xor	^=	r;r	+=	597055511;
		}else{
			outB.Write(25700	);outB.Write( 0);
		}
		// Two zero ints fill the time slots; with the key they make 16 bytes, the size loadStream
		// skips when dTiming is negative.
		outB.Write( 0);
		outB.Write( 0);
		for(lp	=0;lp<timeBox.Length;lp++)
		{				//内部時刻の書き込み:
			outB.Write(timeBox[lp]);
		}
		if(ango){
			for(		lp	=0;lp<SEB.Length	;lp++)
			{				//設定データ
				// Each value is XORed into the running key, written, then the key is XORed with r
				// and r is stepped.
				xor	^=	SEB[lp];
				outB.Write(	xor);
				xor	^=	r;
				r	+=	1477911446;
			}
			for(		lp	=0;lp<recordData.Length	;lp++)
			{				//本体データ
				xor	^=	recordData[lp];
				outB.Write(	xor);
				xor	^=	r;
				r	+=	1477911446;
			}
		}else{
			for(		lp	=0;lp<SEB.Length	;lp++)
			{				//設定データ
				outB.Write(	SEB[lp]);
			}
			for(		lp	=0;lp<recordData.Length	;lp++)
			{				//本体データ
				outB.Write(	recordData[lp] );
			}
		}
		return	;
	}
	/// <summary>
	/// Applies setting slot 3 to the sound volume.
	/// </summary>
	public	void	syncSaveData(){
		setSoundVolume(3);
	}
	//int配列アウトプット
	public	void	saveIntArray(int[] ar,BinaryWriter outB){
		// Writes every element as a 4-byte int.
		for(int lp=0,ma=ar.Length;	lp<ma;lp++){
			outB.Write((int)ar[lp]);
		}
	}
	//int配列インプット
	public	void	loadIntArray(int[] ar,BinaryReader inB){
		// Reads exactly as many ints as the array holds.
		for(int lp=0,ma=ar.Length;	lp<ma;lp++){
			ar[lp]	=	inB.ReadInt32();
		}
	}
	/// <summary>
	/// Default settings: both volumes at 5, the top of the scale.
	/// </summary>
	public	void	initSettingSave		(){
		fillArray(SEB,0);
		SEB[0]	=	5;
		SEB[1]	=	5;
		SEB[3]	=	1;
		SEB[2]	=	0;
		SEB[9]	=	0;
		SEB[28]	=	1	;
		SEB[29]	=	1	;
		SEB[30]	=	1	;
		SEB[31]	=	1;
	}
	public	void	initScenarioSave	()
	{
		int 	lp;
		// Encoded zero used to fill the counters that are stored encoded.
		int	enc	=	encoInt(0);
		fillArray	(recordData,0);
		recordData[4]			=	userID	=	0;
		recordData[1]		=	1;
		recordData[6]		=	(NETTEST!=true)? 1: (	2+SEB[13]);
		//とりあえずの部将解放
		for(lp=5;lp<SIZEOF_BUSYO_REC;lp++){
			// All records from 5 up are cleared, then 0 to 4 and 260 are set to 1.
			gma.pushBusyo(lp,0);
		}

		gma.pushBusyo(0	,1);
		gma.pushBusyo(1	,1);
		gma.pushBusyo(2	,1);
		gma.pushBusyo(3	,1);
		gma.pushBusyo(4	,1);
		gma.pushBusyo(260	,1);
		
		userName						=	"";
		gsb.storeName(userName,	recordData,24,12);
		recordData[32]			=	0;
		recordData[33]			=	enc;
		recordData[34]			=	0;
		for(lp=0;lp<32;lp++){
			recordData[192+lp]	=	enc;
			recordData[224+lp]	=	enc;
		}
		recordData[48]	=	recordData[49]	=	recordData[50]	=	enc;
		recordData[52]	=	gsb.getDDTime();

		clearEtcVer();
	}

	//課金関係---------------------------------------------------

	//課金関係の初期化
	public	void	startKakinData(){
		// Resets purchase results.
		initKakinData();
	}
	//課金の初期化
	public	void	initKakinData(){
		iabResult	=	-1;
		sibTID			=	iabReceipt	=	"";
	}
	//課金を行う部分
	public	string	getProductID(int sit){
		// Example: sit 0x00010002 selects bbCode[1][2]; without a code table a fixed placeholder
		// id is returned.
		if(bbCode==null){
			return	"dummyID";
		}
		return bbCode[sit>>16][sit&0xFFFF];
	}

	//----------バナー---------------------------------------

	public	void	bannerInit(){
		// Sets up the ad library, then both managers; slot 0 is shown unless setting 20 is set,
		// and slot 1 starts hidden.
		AdConfig.Init("YOUR_AD_APP_ID", utilLib.BundleVersion);
		nicoBana					=	0;
		banaDeta[0]		=	banaDeta[1]	=	banaActive[0]	=	banaActive[1]	=	false;
		adCurrent[0]	=	AdManager.instance;
		adCurrent[1]	=	AdManager.GetInstance("zensatra");
		adCurrent[0].GetAdNetwork();
		adCurrent[1].GetAdNetwork();

		if(SEB[20] != 0) {
			bannerOff(0);
		} else {
			bannerOn(0,1);
		}

		bannerOff(1);

	}
	public	void	bannerOff(int num){
		// The wait restarts only when the banner was on, so repeated calls do nothing.
		if(banaFlag[num]){
			banaFlag[num]=		false;
			banaWait[num]=		1;
		}
	}
	/// <summary>
	/// A wait of 0 becomes 1, so the change is applied on the next tick.
	/// </summary>
	public	void	bannerOn(int num,int wa){
			banaFlag[num]	=	true;
			banaWait[num]	=	wa	!=	0	?	wa	:	1;
	}
	public	void	bannerRef	(int num){
		if(!banaDeta[num])	return;
		adCurrent[num].Reload	();
	}
	/// <summary>
	/// Per slot: a running wait counts down and, at zero, creates or removes the banner from
	/// banaFlag once the ad network is up.
	/// </summary>
	void	turnBanner	(){
		for(int lp=0;lp<2;lp++){	//0はいつでも配置、1は配置する場合のみ
			// Idle slot 1 does nothing; idle slot 0 with banaFlag set re-checks every 60 ticks and
			// hides its banner while checkNama or nicoSup holds.
			if(banaWait[lp]	==	0){
				if(lp!=0 || !banaFlag[lp])			continue;
				if(++nicoBana<60)						continue;
				nicoBana	=	0;
				if(banaDeta[lp]){
					if((gma.checkNama()||nicoSup)){
						banaDeta[lp]=	false;
						adCurrent[lp].DestroyBanner();
					}
				}else if(!gma.checkNama()&&!nicoSup){
					banaDeta[lp]=	true;
					adCurrent[lp].CreateBanner	((Zensatra.Ad.AdPlugin.Position)lp,true);
				}
				continue;
			}
			if(--banaWait[lp]==0){
				if(banaActive[lp]==false){
					// Without a network yet the wait is set to 1 so the check repeats next tick.
					if(adCurrent[lp].adNetworkCurrent==null){
						banaWait[lp]=	1;
						continue;
					}
					banaActive[lp]=	true;
				}
				if(banaFlag[lp]){
					// Slot 0 is not created while checkNama or nicoSup holds; the wait stays at
					// zero and the idle check takes over.
					if(lp==0&&(gma.checkNama()||nicoSup))	continue;
					banaDeta[lp]=	true;
					adCurrent[lp].CreateBanner((Zensatra.Ad.AdPlugin.Position)lp,true);
				}else{
					banaDeta[lp]=	false;
					adCurrent[lp].DestroyBanner();
				}
			}
		}
	}

	//----------ニコリコ----------------------------------
	void	initNicoBot	(){
		// Resets icon state and size.
		inTBack=	nicoBot	=	nicoBoOn	=	nicoBoOff	=	false;
		nicoBoCou			=	0;
		nicoBoTim			=	0;
		nicoSize			=	1f;
		nicoScale=	0;
	}
	void	turnNicoBot	(){
		if(!nicoAri)	return;
		// Every 30 ticks, or when the title state changes, the icon is created or removed from
		// checkNama and nicoSup; on the title screen the icon sprite is hidden.
		if(++nicoBoCou>=30	||	inTBack!=inTitle){
			nicoBoCou=0;
			inTBack			=	inTitle;
			if(nicoBot){
				if(!gma.checkNama()	&& !nicoSup){
					offNicoBot	();
				}else{
					if(inTitle){
						if(droNico[0]!=null){
							killDroid	(droNico,0,1);
						}
					}else{
						if(droNico[0]==null){
							onNicoBot	();
						}
					}
				}
			}else{
				if(gma.checkNama()||nicoSup){
					onNicoBot	();
				}
			}
		}
		if(nicoBot){
			nicoBoTim++;
			// A press that starts inside the 80 by 90 area around the icon grows it; moving out
			// shrinks it and marks the press OFF.
			if(EVT_DOWN){
				if(fadeFlag==0	&& touchArea(nicoPosX-40f	,nicoPosY-40f,80f,90f)){
					if(EVT_DROP	&& !nicoBoOff	&& !nicoBoOn) {
						nicoBoOn	=	true;
						nicoScale		=	1;
					}
				}else{
					if(nicoBoOn){
						nicoBoOn	=	false;
						nicoScale		=	-1;
					}
					nicoBoOff		=	true;
				}
			}else{
				// Releasing inside the area, after a press that started there and never left,
				// calls gma.fixNico.
				if(TAP_UP){
					if(touchArea(nicoPosX-40f,nicoPosY-40f,80f,90f)
					&& !nicoBoOff && nicoBoOn){
						gma.fixNico();
					}
					if(nicoBoOn){
						nicoBoOn	=	false;
						nicoScale		=	-1;
					}
				}
				nicoBoOff		=	false;
			}
			// Grows to 1.2 in four ticks or shrinks back to 1.
			if(nicoScale>0){
				if((nicoSize		+=	0.05f)	>=	1.2f	){
					nicoSize	=	1.2f;
					nicoScale		=	0;
				}
				mesvec3.x	=	mesvec3.y	=	mesvec3.z	=	nicoSize;
				droNico[0].transform.localScale	=	mesvec3;
			}else if(nicoScale<0){
				if((nicoSize		-=	0.1f)<=1	){
					nicoSize	=	1;
					nicoScale		=	0;
				}
				mesvec3.x	=	mesvec3.y	=	mesvec3.z	=	nicoSize;
				droNico[0].transform.localScale	=	mesvec3;
			}

			// Every 32 ticks the time text and the pause notice are redrawn or removed.
			if((nicoBoTim&31)==0){
				if(gma.checkNama()){
					exg.setupWall(-1,1f	,0);
					exg.drawText("放送時間 "+gsb.makeTimeString(gma.getNamaTime()),320f	,nicoPosY-36f,nicoPosZ,32786,24f,24f,24f		,16777215	,uicame, droNico,1);
				}else{
					killDroid(droNico,1,1);
				}
				if(gma.checkNamaPause()){
					exg.setupWall(-1,1.5f	,16777215);
					exg.drawText("放送が中断しています"	,320f	,nicoPosY-4f,nicoPosZ,32786,24f,32f,32f	,16711680	,uicame, droNico,2);
				}else{
					killDroid(droNico,2,1);
				}
			}
			// The pause notice blinks: shown for 40 ticks of every 60.
			if(droNico[2]!=null){
				eneActive(droNico,2,1,(dTiming%60)<40);
			}
		}
	}
	/// <summary>
	/// Forces an immediate state check.
	/// </summary>
	public	void	nicoRef(){
		nicoBoCou	=	60;
		turnNicoBot();
	}
	/// <summary>
	/// The icon is not drawn on the title screen.
	/// </summary>
	void	onNicoBot(){
		nicoBot		=	true;
		if(!inTitle){
			exg.drawZoomImage(matbox[3],nicoPosX,nicoPosY	,nicoPosZ	,534	,708	,100,104	,32906,80f,83f,uicame, droNico,0);
		}else{
			killDroid		(droNico,0,1);
		}
		nicoBoOn	=	nicoBoOff	=	false;
		nicoSize	=	1f;
		nicoScale	=	0;
	}
	/// <summary>
	/// Removes the icon and both text lines.
	/// </summary>
	void	offNicoBot(){
		nicoBot		=	false;
		killDroid	(droNico,0,3);
	}

	//----------動画広告----------------------------------
	// movieRetry ticks after the last check the server is asked for its stock (channel 3); with
	// stock movieFlag is 256 until the next check, which moviePhase 257 marks as running.
	void	turnMovie	(){
		// movieWait counts down even while movie ads are off.
		if(movieWait>0)	movieWait--;
		// Checks run only when movie ads and normal network use are on and a user id exists.
		if(!movieAds || !normalComu || userID==0)	return;
		if(moviePhase>256){
			if(cmc.busyComu(3))	return;
			moviePhase	=	256;
			movieFlag	=	(movieTable!=null && movieTable[0]!=0)?256:0;
			movieRetry	=	(movieFlag!=0)?7200:1800;
			return;
		}
		// Counts down, then sends request 45 on channel 3 once that channel is free.
		if(--movieRetry>0 || cmc.busyComu(3))	return;
		cmc.ConnectStart(3,45);
		moviePhase	=	257;
	}

	//----------サウンドシステム----------------------------------
	void	initSoundSystem(){
		// No music, effects or fades are pending after this.
		BGM_Now		=	BGM_Next=	BGM_Req=	-1;
		BGM_Phase	=	0;
		BGM_Data	=	-1;
		BGM_Playing	=	false;
		delayBGM		=	-1;
		fillArray	(BGM_Buffer,-1);
		fillArray	(SE_Now,-1);
		fillArray	(SE_Req,-1);
		fillArray	(SE_Phase,0);
		fillArray	(SE_Data,-1);
		Array.Clear	(SE_Loop,0,SE_Loop.Length);		//初期化
		Array.Clear	(SE_Playing,0,SE_Playing.Length);

		jglMode		=	0;
		foDown		=	0;

		resetSound();
	}
	/// <summary>
	/// Music and the four effect channels each step through phases: 3 means play the request when
	/// the player stops, 1 started, 2 playing; when a phase-2 player stops the next or the same
	/// clip plays, or it ends.
	/// </summary>
	void	turnSound(){
		int	lp;
		// soundLock makes one tick skip all sound work.
		if(soundLock){
			soundLock		=	false;
			return ;
		}
		// A delayed music request plays when its countdown reaches 0.
		if(delayBGM>=0){
			if(--delayCount<=0){
				playBGM(delayBGM,delayLoop);
				delayBGM=		-1;
			}
		}
		if(!audio.isPlaying){
			// Music starts only with music volume and setting 0 above 0; a looping track clears
			// BGM_Next.
			if(BGM_Phase==3){		//テーマの演奏
				if(BGM_Req>=0){
					if(BGM_Volm>0 && SEB[0]>0){
						setDataBGM(BGM_Req,(BGM_Req!=BGM_Next)?1:BGM_Loop);
						BGM_Phase	=	1;
					}else{
						BGM_Phase	=	0;
						BGM_Playing	=		false;
					}
					if(BGM_Loop!=0)	BGM_Next	=	-1;
					BGM_Req		=	-1;
				}else{							//プレイ後に引き継がれるものがなかった時
					BGM_Phase	=	0;
					BGM_Playing	=		false;
				}
			}else if(BGM_Phase==2){	//ループの停止
				// A stopped track continues with BGM_Next when one is set.
				if(BGM_Next>=0){				//NEXTがあった場合
					BGM_Now		=	BGM_Next;
					if(BGM_Volm>0 && SEB[0]>0){
						setDataBGM(BGM_Next,BGM_Loop);
						BGM_Phase	=	1;
					}else{
						BGM_Phase	=	0;
						BGM_Playing	=		false;
					}
					if(BGM_Loop!=0)	BGM_Next=-1;
				}else{							//プレイ後に引き継がれるものがなかった時
					BGM_Now		=	-1;
					BGM_Phase	=	0;
					BGM_Playing	=		false;
				}
			}
		}else if(BGM_Phase==1){
			// Phase 1 becomes 2 once the player reports playing.
			BGM_Phase	=	2;
		}
		// Effects play only when their volume setting is above 0; a non-looping request clears
		// SE_Now so it plays once.
		for(lp=0;lp<4;lp++){
			if(!seo[lp].audio.isPlaying){
				if(SE_Phase[lp]==3){
					if(SE_Req[lp]>=0){
						if(SEB[SE_Volm[lp]]>0){
							setDataSE(SE_Req[lp],lp,SE_Loop[lp]);
							SE_Phase[lp]	=	1;
						}else{
							SE_Phase[lp]	=	0;
							SE_Playing[lp]	=	false;
						}
						if(!SE_Loop[lp])	SE_Now[lp]	=	-1;
						SE_PriNow[lp]=		SE_Pri[lp];
						SE_Req[lp]	=	-1;
					}else{
						SE_Phase[lp]	=	0;
						SE_Playing[lp]	=	false;
					}
				}else if(SE_Phase[lp]==2){
					if(SE_Now[lp]>=0){
						if(SEB[SE_Volm[lp]]>0){
							setDataSE(SE_Now[lp],lp,SE_Loop[lp]);
							SE_Phase[lp]		=	1;
						}else{
							SE_Phase[lp]		=	0;
							SE_Playing[lp]		=	false;
						}
						if(!SE_Loop[lp])	SE_Now[lp]	=	-1;
					}else{
						SE_Phase[lp]	=	0;
						SE_Playing[lp]	=	false;
					}
				}
			}else if(SE_Phase[lp]==1){
				SE_Phase[lp]=	2;
			}
		}
		if(jglMode!=0){
			// A negative jglMode keeps the music silent while jingle jglNum is playing or queued
			// on jglCH; then 60 ticks count down, silent until 40 and then rising. Example: at 20
			// the music is at (40 - 20)/40 = 0.5 of its setting.
			if(jglMode<0){
				if(SE_Now[jglCH]!=jglNum && SE_Req[jglCH]!=jglNum){
					jglMode	=	60;
				}
			}else{
				--jglMode;
				setBGMVolume();
			}
		}else if(foDown<0){
			// Otherwise foDown fades foVolm by its step per tick until it reaches 0 or 1.
			if((foVolm	+=	foDown)<=0)	{
				foDown	=	0;
				foVolm	=	0;
			}
			setBGMVolume(foVolm);
		}else if(foDown>0){
			if((foVolm	+=	foDown)>=1)	{
				foDown	=	0;
				foVolm	=	1;
			}
			setBGMVolume(foVolm);
		}
	}
	/// <summary>
	/// Effect volume is setting 1 divided by 5; only the low 8 bits of num pick the clip.
	/// </summary>
	void	setDataSE(int num, int tr, bool sw){
		seo[tr]	.audio.volume	=	(float)(SEB[1]/5f);
		seo[tr]	.audio.clip		=	soundData[num & 255];
		seo[tr]	.audio.loop		=	sw	;
		seo[tr]	.audio.Play 	();
		SE_Data[tr]=	num;
	}
	void	setDataBGM(int num, int loop){
		setBGMVolume();

		// Bit 256 plays a music clip through buffer slot 44, loading it only when the buffer holds
		// a different clip.
		if((num&256)!=0){
			if(BGM_Buffer[0]!=(num&255)){
				cutSound(44);
				loadSound(44,num&255);
			}
			audio.clip		=	soundData[44];
		}else{
			audio.clip		=	soundData[num];
		}
		// loop 0 means the clip repeats.
		audio.loop		=	(loop==0);
		audio	.Play 	();
		BGM_Data=	num;
	}
	public	void	setBGMVolume(){
		if(jglMode==0){
			oya.audio	.volume	=	(float)SEB[0]/5f;		//音量を変更
		}else if(jglMode<0){
			oya.audio	.volume	=	0;
		}else{
			// The volume follows setting 0 on a 0 to 5 scale; in the jingle countdown it is scaled
			// by the ramp factor.
			oya.audio	.volume	=	((jglMode<40?((float)(40-jglMode)/40f):0f)
									*((float)SEB[0]/5.0f));
		}
	}
	public	void	setBGMVolume(float vo){
		// vo scales the music volume setting.
		oya.audio	.volume=vo*((float)SEB[0]/5f);		//音量を変更
	}
}
