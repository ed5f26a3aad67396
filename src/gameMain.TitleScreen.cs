/*
 * Title-screen work for gameMain: it keeps resource version lists as ASCII text files, compares
 * two lists to find entries needing an update, runs a live broadcast through the NicoNico
 * publisher, plays reward movies, lays out the title keys and builds notice dialogs and save
 * summaries from recordData. Version lists live in the parallel arrays resListVer and resListName,
 * indexed by slot bup; loadResList fills a slot through addResList, saveResList writes it back in
 * the same format, and makeFixList compares slots 0 and 1 into resListFix. Boot handling is
 * two-step: checkBootType may store a pending phase in kidopyu, and kidoColor later moves it into
 * AW_PHASE and resets kidopyu to -1.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using Zensatra.Ad;
using UnityEngine.Advertisements;

public partial class gameMain : ascPre {

	// --------------------------------------------------------
	//

	private void loadResList(string name, int bup ) {
	/* --------------
	 *  list [xxx(3keta) Name ..... CR-LF ] 
	 *  "E" "N" "D"+CRLF 
	 *  xxx==000 void
	 ------------------- */

		resListVer [bup] = new int[0] ;
		// Both arrays of the slot are emptied first, so a missing file leaves an empty list rather
		// than the previous entries.
		resListName[bup] = new string[0] ;
		if( System.IO.File.Exists(basePath+"/"+name) ) {
			int no, len, ix, qp, scs ;
			byte[] bin ;
			string fn ;
			System.IO.FileStream fs   = new System.IO.FileStream(basePath+"/"+name, System.IO.FileMode.Open, System.IO.FileAccess.Read ) ;
			System.IO.BinaryReader fr = new System.IO.BinaryReader( fs ) ;

			// The whole file is read into memory in one call and parsed from the byte array.
			len = (int)fs.Length ;
			bin = new byte[len] ;
			fr.Read( bin, 0, len) ;
			fr.Close() ;

			qp = 0 ;
			while(qp < len) {
				no = bin[qp] ;
				// A line starting with 'E' ends the list; it matches the END line that saveResList
				// writes.
				if(no=='E'){ break ; }
				// The first three bytes are ASCII digits, e.g. "012" gives 0*100 + 1*10 + 2 = 12;
				// qp then moves past the three digits and one separator byte.
				ix= (no-48)*100 + (bin[qp+1]-48)*10 + (bin[qp+2]-48) ;
				qp += 4 ;
				// space / tab / CR で区切り
				fn = string.Empty ;
				// The name runs up to the first space, tab or CR; if none follows, fn stays empty
				// and the entry is dropped below.
				for(scs=qp; scs<len; scs++) {
					if(bin[scs]==' '||bin[scs]=='\t'||bin[scs]=='\r'){
						fn = System.Text.Encoding.ASCII.GetString(bin, qp, scs-qp) ;
						break;
					}
				}
				// CR で区切り
				for(qp=scs; qp<len; qp++) {
					// Stepping two past the CR also skips the LF, so qp lands on the first byte of
					// the next line.
					if(bin[qp]=='\r'){ qp+=2 ; break ; }
				}

				// Entries with version 000 or an empty name are not stored.
				if(ix>0 && fn.Length>0){
					// 1) Version数の拡張
					addResList( bup, ix, fn ) ;
				}
			}
		}
	}

	/// <summary>
	/// Writes slot bup in the format loadResList reads: three version digits, a space, the name,
	/// CRLF, and a closing END line.
	/// </summary>
	private void saveResList(string name, int bup) {

		int ix, nov ;
		byte[] bin = new byte[4] ;

		// bin[3] stays a space for every line, separating the digits from the name.
		bin[3] = 32 ;

		System.IO.FileStream fl = new System.IO.FileStream( basePath+"/"+name, System.IO.FileMode.Create, System.IO.FileAccess.Write ) ;
		System.IO.BinaryWriter fw = new System.IO.BinaryWriter(fl, System.Text.Encoding.ASCII ) ;
		for(ix=0; ix<resListVer [bup].Length; ix++) {
			nov = resListVer [bup][ix] ;
			// Zero versions are skipped, as the loader would drop them anyway.
			if(nov == 0){ continue ; }
			// Only versions 1 to 999 fit the three digits; e.g. 205 gives '2', '0', '5'.
			bin[0] = (byte)(nov/100+48) ;
			bin[1] = (byte)((nov%100)/10+48) ;
			bin[2] = (byte)((nov%10)+48) ;
			fw.Write( bin );
			for(int q=0; q<resListName [bup][ix].Length; q++) {
				// With ASCII encoding, each char of the name is written as one byte.
				fw.Write( resListName [bup][ix][q] ) ;
			}
			fw.Write( (byte)(0x0d) );
			fw.Write( (byte)(0x0a) );
		}
		// The terminator line reads "END " plus CRLF, since bin[3] still holds the space.
		bin[0] = (byte)('E') ;
		bin[1] = (byte)('N') ;
		bin[2] = (byte)('D') ;
		fw.Write( bin );
		fw.Write( (byte)(0x0d) );
		fw.Write( (byte)(0x0a) );

		fw.Flush() ;
		fw.Close() ;
	}

	/// <summary>
	/// With sw 0, resListFix gets the slot 0 indices whose name is absent from slot 1; otherwise it
	/// gets pairs (slot 1 index, slot 0 index) for slot 1 entries that are new (paired with -1) or
	/// have a higher version than their slot 0 match.
	/// </summary>
	private void makeFixList(int sw) {

			int[] ftmp ;
			int i, j, wp;
		if(sw==0) {
			ftmp = new int[resListVer [0].Length] ;
			wp=0;
			// old list( 0[基礎]-1[通常] )
			for(i=0; i<resListVer [0].Length; i++) {
				for(j=0; j<resListVer [1].Length; j++) {
					// Names are compared by string value, and only the first match counts.
					if( resListName [0][i] == resListName [1][j] ){ break ; }
				}
				// j reaching the end means the inner loop found no matching name.
				if(j>=resListVer [1].Length){ ftmp[wp++]=i ; }
			}
		}else{
			// Two ints per slot 1 entry cover the largest possible pair list.
			ftmp = new int[ resListVer [1].Length * 2 ];
			wp=0;
			for(i=0; i<resListVer [1].Length; i++) {
				for(j=0; j<resListVer [0].Length; j++) {
					if( resListName [1][i] == resListName [0][j] ){ break ; }
				}
				if(j>=resListVer [0].Length){ ftmp[wp++]=i ; ftmp[wp++]=-1 ;
				}else if( resListVer [1][i] > resListVer [0][j] ) {
					ftmp[wp++]=i ; ftmp[wp++]=j ;
				}
			}
		}
		// The result is trimmed to the wp entries actually written.
		resListFix = new int[wp] ;
		Array.Copy( ftmp, 0, resListFix, 0, wp) ;

	}

	/// <summary>
	/// Appends one version and name to slot bup by copying both arrays into new ones one element
	/// longer.
	/// </summary>
	private void addResList(int bup, int ve, string fn) {
	//
		int zzz = resListVer [bup].Length ;

		int[]    reV = new int[zzz + 1] ;
		string[] reN = new string[zzz + 1] ;

		if(zzz>0) {
			Array.Copy( resListVer [bup], 0, reV, 0, zzz);
			Array.Copy( resListName [bup], 0, reN, 0, zzz);
		}
		reV[zzz] = ve ;
		reN[zzz] = fn ;

		resListVer [bup]  = null ;
		resListName [bup] = null ;
		resListVer [bup]  = reV ;
		resListName [bup] = reN  ;
	}


	// --------------------------------------------------------
	// Niconico

	// --------
	public bool fixNico() {
	// --------
		if( ! nicoAri ) { return false ; }

		string title = "戦国リバーシを生放送！" ;
		string description = "さあ、白黒つけよう！「戦国リバーシ」を実況生放送！" ;
		List<string> tags = new List<string> { "戦国リバーシ", "リバーシ", "オセロ", "オンライン", "対戦", "スマートフォン", "ボード", "カジュアル", "暇つぶし" } ;

		// The first call subscribes the ready handler, opens the publish view and sizes the camera
		// preview; later calls open the menu while publishing, or the view again otherwise.
		if(nicoPhase == 0 ) { 
			namaMode = 0 ;
			NicoNico.SharedInstance.ReadyForPublishing += OnReadyForPublishing ;
			// nicoPhase stays 0 if the view cannot be shown, so the next call repeats the setup.
			if(! NicoNico.SharedInstance.ShowPublishView(title, description, tags)){
				return false ;
			}
			// カメラ表示位置
			NicoNico.SharedInstance.Camera.CameraPreviewGravity = NicoNicoCamera.PreviewGravity.BottomRight ;
			//カメラサイズ
			float topy =(GAMESC_SIZEY + via.offy*2.0f ) ;
			float cuam_hsta, cuam_hsiz, csiy ;
			cuam_hsta = uiCamera.rect.y ;
			cuam_hsiz = uiCamera.rect.height ;
			csiy = via.besy - 88.0f + 140.0f ;
			csiy = (csiy + via.offy) / topy ;
			csiy = csiy*cuam_hsiz + cuam_hsta ;
			csiy *= Screen.height ;
			// The square preview is capped at one third of the screen width.
			if( csiy > (float)(Screen.width) / 3.0f ){ csiy = (float)(Screen.width) / 3.0f ; }

			NicoNico.SharedInstance.Camera.PreviewWidth = csiy;
			NicoNico.SharedInstance.Camera.PreviewHeight = csiy;

			nicoPhase = 1 ;
			return true ;
		}

		NicoNico nn = NicoNico.SharedInstance ;

		if((nn.Publisher != null) && nn.Publisher.IsPublishing){
			nn.ShowPublishMenu() ;
		} else {
			nn.ShowPublishView(title, description, tags);
		}
		return true ;
	}

	// ----------
	public bool checkNama() {
	// ----------
		if( ! nicoAri ) { return false ; }
		NicoNico nn = NicoNico.SharedInstance ;
		// Returns true only when a publisher exists and is publishing.
		if( (nn.Publisher != null) && nn.Publisher.IsPublishing )  {
			return true ;
		}

		return false ;
	}
	public bool checkNamaPause(){
	// ----------
		if( ! checkNama() ){ return false ; }	
		NicoNico nn = NicoNico.SharedInstance ;	
		// Publisher is non-null here because checkNama has just returned true.
		return nn.Publisher.IsPaused ;
	}

	// ----------
	public int getNamaTime() {
	// ----------
		
		if( ! checkNama() ) { return 0 ; }
		NicoNico nn = NicoNico.SharedInstance ;
		float eTime = nn.Publisher.ElapsedTime ;
		// The elapsed time is truncated toward zero by the cast.
		return (int)eTime ;
	}

	// ----------
	void OnReadyForPublishing(NicoNicoPublisher publisher) {
	// ----------
			float topy, cuam_hsta, cuam_hsiz, csty, csiy ;

			// Runs when the publisher is ready: it sets the composition layout before starting,
			// then places the comment area.
			Texture2D tex = Resources.Load("niconico_BG", typeof(Texture2D)) as Texture2D ;
			NicoNicoPublisher.VideoCompositionLayout layout = new NicoNicoPublisher.VideoCompositionLayout( NicoNicoPublisher.VideoCompositionLayout.Pattern.TypeA, tex);

			publisher.PublishVideoCompositionLayout = layout ;
			// 生放送開始
			publisher.StartPublishing() ;

			// コメント表示位置
			topy =(GAMESC_SIZEY + via.offy*2.0f ) ;
			cuam_hsta = uiCamera.rect.y ;
			cuam_hsiz = uiCamera.rect.height ;

			csty = 100.0f + baoffy   + 135.0f ;
			csiy = 779.0f ;
			// Top and bottom go through the same game-to-screen mapping as the camera preview in
			// fixNico.
			csty = (csty + via.offy) / topy ;
			csiy = (csiy + via.offy) / topy ;
			csty = csty*cuam_hsiz + cuam_hsta ;
			csiy = csiy*cuam_hsiz + cuam_hsta ;
			csty *= Screen.height ;
			csiy *= Screen.height ;
			// The comment area spans the full screen width, between the two mapped y values.
			publisher.CommentStageRect = new Rect(0, csty, (float)(Screen.width), csiy-csty ) ;
	}


	// --------
	public void startMovie(){
	// --------
			con_movResult = 0 ;

			// con_movResult is reset to 0 first; both paths report later through a callback, so
			// callers poll that field.
			if( movieSelect == 2 ) {
				AdManager.instance.ShowMovie( move2Result );

			} else {
					ShowOptions options = new ShowOptions();
					options.pause = true;
					options.resultCallback = moveResult;
					Advertisement.Show( null, options );
			}
	}

	// ------
	void moveResult(ShowResult result ) {  
	// ------
		switch(result ) {
		// 1 means watched to the end, 2 skipped, and 0 any other outcome.
		case ShowResult.Finished:	con_movResult = 1 ; break ;
		case ShowResult.Skipped:	con_movResult = 2 ; break ;
		default:					con_movResult = 0 ; break ;
		}
	}

	// ------
	void move2Result( bool result){
	// ------
			if( result ) {
				// This path gives only 1 or 2, never 0.
				con_movResult = 1 ;
			} else {
				con_movResult = 2 ;
			}
	}

	// ------
	private void makeTitleScreen(int mod, bool sw){
	// ------
			float txoffset ;
			txoffset = -via.offy * 0.8f ;

		// mod 0 and 1 draw the background and model, mod 1 and 2 draw the lower items, so mod 1
		// does both; mod 1 also plays the "titleEnd" animation.
		if(mod==0 || mod==1) {
			// A new random seed is drawn each time the background is built.
			ranSeed = makeRandomInt(0x7fffffff) ;

			exg.drawZoomImage(matbox[18], 320.0f, CAM_SIZE, CAM_SIZE,
								0.0f, 0.0f, 720, 1280,
								138, 720, 1280, droidOya, drobal, 0 ) ;

			// Hammer模型
			exg.makeModel("prefab/title_effect_model_root", 320.0f, 550.0f+txoffset, 479.0f,
						0, droidOya, drobal, 1, 1.0f, Quaternion.Euler(0,0,0)) ;
			//
			if(mod==0){
			} else {
				exg.goAnime( drobal[1], true, "titleEnd") ;
			}

			// When VER_DISP is set, a version panel is shown over a tinted wall.
			if( VER_DISP ){
				exg.setupWall(1, 2.0f, new Color(0.0f, 0.1f, 0.2f, 0.2f) ) ;
				exg.drawText( "Ver" + utilLib.BundleVersion + "\n内部"+ 134 + "\n盤面Ver" + banVer + "\n関所情報 " + (sekiNorma[0]!=0 ? "あり":"なし") ,
							490.0f, 250.0f-via.offy*0.8f, 380.0f, 0x8012, 32, 32, white, uicame,  drobal, 5 ) ;
			}
		}
		if(mod==1 || mod==2) {

			// The banner and heart display need a registered user.
			if(sw && userID>0) {
				exg.drawZoomImage(matbox[18], 320.0f, 810.0f+via.offy*0.3f, 477.0f,
																	0.0f, 1284.0f, 380, 130,
																	138, 380, 130, droidOya, drobal, 9 ) ;
				drawTitleHart(1) ;
			}

			if(via.offy>64){
				exg.drawZoomImage(matbox[19], 320.0f, 886.0f+via.offy*0.3f, 477.0f,
							0.0f, 0.0f, 130, 32,
							138, 130, 32, droidOya, drobal, 2 ) ;
			}
		}
	}

	// ------
	private void setTitleKey(int sw) {
	// ------
			float y2ofs, y3ofs ;

		// sw is a bit set: bits 2, 1 and 4 pick one key row in that order of priority, 8 adds the
		// bottom row, 256 moves the main row down, and 1 or 4 add a count badge.
		osc.skeySetVolm( null, 0, 11) ;
		killDroid(drobal, 20, 5) ;

		y2ofs = 660.0f - via.offy*0.2f ;
		y3ofs = 910.0f + via.offy ;
		// E.g. with via.offy 0, y2ofs is 660, or 1060 with bit 256 set.
		if( (sw&256) != 0 ) { y2ofs += 400.0f ; }

		if( (sw&2) != 0 ) {
			skeySet(0, 45 ) ; osc.moveSkey(0, 6, 320, y2ofs, 0 ) ;
			skeySet(1, 46 ) ; osc.moveSkey(1, 6, 120, y2ofs, 0 ) ;
			skeySet(2, 47 ) ; osc.moveSkey(2, 6, 520, y2ofs, 0 ) ;
		} else if( (sw&1) != 0 ) {
			skeySet(2, 51 ) ; osc.moveSkey(2, 6, 320, y2ofs, 0 ) ;
			if( recordData[15] > 0 ) {
				skeySet(1, 62 ) ; osc.moveSkey(1, 6, 100, y2ofs, 0 ) ;
			} else {
				skeySet(0, 61 ) ; osc.moveSkey(0, 6, 100, y2ofs, 0 ) ;
			}
			skeySet(3, 63 ) ; osc.moveSkey(3, 6, 540, y2ofs, 0 ) ;
		} else if( (sw&4) != 0 ) {
			// The three-key row needs a positive recordData[15] or SEB[8] and bit 0 of
			// recordData[3] clear; otherwise only two keys are placed.
			if( (recordData[15] > 0 || SEB[8] > 0) && (recordData[3]&1) == 0 ) {
				skeySet(0, 61 ) ; osc.moveSkey(0, 6, 80, y2ofs, 0 ) ;
				skeySet(1, 43 ) ; osc.moveSkey(1, 6, 290, y2ofs, 0 ) ;
				skeySet(3, 44 ) ; osc.moveSkey(3, 6, 520, y2ofs, 0 ) ;
			} else {
				skeySet(0, 42 ) ; osc.moveSkey(0, 6, 180, y2ofs, 0 ) ;
				skeySet(3, 44 ) ; osc.moveSkey(3, 6, 460, y2ofs, 0 ) ;
			}
		}

		if( (sw&5) != 0 ) {
			if(ncouOF > 0) {
				exg.drawZoomImage(matbox[18], (sw&4)==0 ? 40.0f : 53.0f, (sw&4)==0 ? -66.0f : -88.0f, drawP4,  1832.0f, 0.0f, 148, 124,
									 49290, 148, 124, sob[12],  drobal, 20) ;
				exg.preSetNumber( matbox[3], 0, drobal[20], drobal, 21, null, 0.0f, 0.0f);
				// The number's x offset grows with its digit count: 20 for one digit, 28 for two,
				// 30 above that.
				exg.drawImageNumber( ncouOF<=99 ? (ncouOF<=9 ? 20.0f : 28.0f) : 30.0f , -20.0f, drawP1, 515, ncouOF, 970, 0x200030, 0x200030, 4.0f,  ncouOF <= 99 ? 0.0f : -4.0f,  0xc001, drobal, 21) ;
				setImageColor(drobal[21].renderer.material, 0x2c25, 255, true);
				if( (sw&1) != 0 ) {
					mesvec3.x = mesvec3.y = mesvec3.z = (4.0f/6.0f) ;
					drobal[20].transform.localScale = mesvec3 ;
				}
			}

			titleKeyGenDou(true) ;
		}

		if( (sw&8) != 0 ) {
			for(int q=0; q<6; q++) {
				// Six keys numbered 4 to 9 are placed 104 apart, at x = 60, 164, ... 580.
				skeySet(4+q, 55+q ) ; osc.moveSkey(4+q, 6, 60+q*104, y3ofs, 0 ) ;
			}

			if(ncouSyo > 0 ) {
				exg.drawZoomImage(matbox[18], 0.0f,  -25.0f, drawP4,  1832.0f, 128.0f, 112, 66,
									 49290, 112, 66, sob[16], drobal, 22) ;
			}
			if( (recordData[3]&2) != 0 ) {
				exg.drawZoomImage(matbox[18], 0.0f,  -25.0f, drawP4,  1832.0f, 198.0f, 112, 66,
									 49290, 112, 66, sob[24],  drobal, 23) ;
			}
		}

		//
		if( (sw&5) != 0 && nicoAri ) {
			// Key 10 appears only with the NicoNico flag nicoAri set and bit 1 or 4 in sw.
			skeySet(10, 7 ) ; osc.moveSkey(10, 6, 585.0f, 214.0f-via.offy*0.8f, 0 ) ;
		}

		gsb.fuwaSkey(keyfuwa, 0,0,4,5,6, 300) ;
	}


	// ------
	void drawTitleHart(int sw) {
	// ------
		if(userID==0 || haFolder==0) { return ; }
		if(drobal[9]==null){ return ; }

		int drawr = chargeHart() ;
		int tad = checkGenTad(false) ;

		// The hearts are redrawn only when forced by sw, when the charge differs from the cached
		// chargeWork, or when checkGenTad is nonzero.
		if( sw>0 || chargeWork!=drawr || tad!=0 ) {
			mesvec3.x = 320 ;
			mesvec3.y = 830.0f + via.offy*0.3f ;
			mesvec3.z = 460.0f ;
			ply.drawHart(droidOya, drobal, 50,  drawr, 2) ;  // KEY
			chargeWork = drawr ;
		}
	}


	// ------
	void checkBootType() {
	// ------
		if(kidopyu<0){ return ; }

		// Certain negative results of cmc.comuResult[1] pick a boot phase and return at once; any
		// other negative value continues with the normal checks.
		if( cmc.comuResult[1]<0){
			if(cmc.comuResult[1]==-211){	   kidopyu=512 ; return ;
			}else if(cmc.comuResult[1]==-212){ kidopyu=544 ; return ;
			}else if(cmc.comuResult[1]==-210){ kidopyu=PHP_SETE_INITB ; return ;
			}else if(cmc.comuResult[1]==-40){
				  kidosub=1 ;
				  kidopyu=608 ; return ;
			}
		}
		//
		if( userName.Length == 0 ) {
			userName = crcvName ;
			gsb.storeName(userName, recordData, 24, 12) ;
			needSave = true ;
		}

		if(userID>0 && sekiNorma[0]==0 ) {
				kidosub=3 ;
				kidopyu=608 ; return ;
		}

		// No pending phase remains, so kidoColor will skip the phase branch.
		kidopyu = -1 ;
	}

	// ------
	bool kidoColor(int ix) {
	// ------
		if(kidopyu>0) {
			AW_PHASE[ix] = kidopyu ;
			kidopyu = -1 ;
			return true ;
		}

		// difSec is svtime minus the local seconds; a stored value of 0 counts as none. E.g.
		// stored 100 and new 4000: 4000 > 100 + 3600, so phase 640 is chosen and the stored value
		// is left as it was.
		if( svtime != 0 ) {
			int difSec =  svtime - gsb.getNowSec() ;
			if( recordData[134] != 0 ) {
				if(difSec> recordData[134]+3600 || difSec<recordData[134]-3600) {
					AW_PHASE[ix] = 640 ;
					return true ;
				}
			}
			recordData[134] = difSec ;
		}

		return false ;
	}


	// ----
	void disContinue() {
	// ----
		int gt ;
		// A saved event with the BA_FIRE bit first calls awayGenDou.
		gt = recordData[REC_SV_AEVENT] ;
		if((gt & BA_FIRE) != 0){
			awayGenDou( recordData[45], false ) ;
		}
		gt = recordData[REC_SV_TYPE] ;

		//
		recordData[5] >>= 1 ;
		Array.Copy( recordData, REC_SV_BACK, recordData, 2048, 512 ) ;
		osc.saveRecord() ;
	}


	// ----
	public string getStringSaveData(int pg) {
	// ----
		
		string rt ;

		// Each save page takes 512 entries of recordData, so page pg starts at pg * 512.
		int po = pg * 512 ;

		int qm = recordData[REC_SV_TYPE+po] ;
		int ix = recordData[REC_SV_GOVER+po] ;

		int kast, yact ;

		// The category is tested in order: BA_FIRE event, type 16, bits 0x3100, and otherwise a
		// course name from the stage.
		if( (recordData[REC_SV_AEVENT+po] & (BA_FIRE)) != 0 ){
			kast = 20 ;
			rt = "＜動物武将戦＞" ;
		}else if( (qm&31)==16 ){
			kast = 30 ;
			rt = "＜関所武将戦＞" ;
		}else if( (qm&0x3100) != 0 ) {
			kast = 10 ;
			if( (qm&31)==17 ) {
				int tx = recordData[10] ;
				if( tx<0 || ! activeSekisyo( tx>>16) ) {
					rt = "＜乱入対戦（通信中断）＞" ;
				} else {
					rt = "＜関所対戦（通信中断）＞" ;
				}
			} else {
				rt = "＜友達対戦（通信中断）＞" ;
			}
		}else{
			// The upper 16 bits of the stage hold the course index.
			kast = recordData[REC_SV_STAGE+po]>>16 ;
			rt = "＜"+eda.STB_COURSE_NAME[kast]+"＞" ;
		}

			yact = 1 ;
			// Only the course branch can give kast below 10; the fixed categories 10, 20 and 30
			// skip the intrusion line but keep yact 1, so they still get the item line.
			if( kast < 10 ){
				if( (ix&31) == 17 ) {
					rt += "\n＜乱入あり＞" ;
				} else if( (ix&128) != 0 ) {
					rt += "\n＜乱入友達のみ＞" ;
				} else {
					yact = 0 ;
					rt += "\n＜乱入なし＞" ;
				}
			}

		if( yact > 0 ){
			rt += ((ix&64)==0) ? ("\n＜無料アイテムのみ＞") : ("\n＜マイアイテムあり＞") ;
		}


		//
		rt +=  "\n＜戦場 " + ((recordData[REC_SV_STAGE+po]&0xFFFF)+1) + "＞"  ;

		//
		rt += "\n" + "対戦武将：" + gsb.loadName(recordData, REC_SV_NAME+po, 16) ;

		return rt ;
	}

	public bool nowGenDou() {
		// True while recordData[768] is positive and the stored stage is not negative.
		if( recordData[768] > 0 && recordData[REC_GENDOU_STAGE] >=0 ) {
			return true ;
		}
		return false ;
	}

	// ---
	void makeGenDouKokuti(int mod, int did) {
	// ---
		string tx ;
		// mod 0 announces the appearance and its battlefield, mod 1 a retreat, any other value a
		// departure; the trailing newlines make room for the pictures in the dialog.
		switch(mod){
		case 0:		tx = "動物武将が現れました！\n戦場 " + ((recordData[REC_GENDOU_STAGE]&0xFFFF)+1) + " にいるようです。\n\n\n\n\n\n" ;	break ;
		case 1:		tx = "動物武将は一目散に退散しました！\n\n\n\n\n\n\n" ;	break ;
		default:	tx = "動物武将はどこかに行ってしまいました！\n\n\n\n\n\n\n" ;	break ;
		}

		int busy = recordData[768] ;
		// A negative did falls back to the id stored in recordData.
		if(did >= 0) {
			if( recordData[768] > 0 && recordData[REC_GENDOU_STAGE] >=0 && recordData[REC_GENDOU_ID]==did ) { // NOP
			}else{
				busy = 0 ;
			}
		}else{
			did = recordData[REC_GENDOU_ID] ;
		}

		makePlaneDialog( tx,
							320.0f, CAM_SIZE, 32.0f+8.0f, 32.0f, 32.0f, 48.0f,
							-2, 0, 2307) ;

		driveAct(dipaAct) ;
		// The frame sits higher for mod other than 0, matching the shorter text.
		exg.drawZoomImage( matbox[3],  0.0f, (mod!=0) ? -60.0f : -20.0f, drawP1, 384.0f, 666.0f, 146.0f, 146.0f,
						49290, 146, 146 , AW_DROID[dipaAct][1], AW_DROID[dipaAct], 10) ;
		exg.drawZoomImage( ply.materialBusyo( did ),  0.0f, 0.0f, -1.0f, 25.0f, 20.0f, 150.0f, 150.0f,
						49290, 135, 135 , AW_DROID[dipaAct][10], AW_DROID[dipaAct], 11) ;
		exg.setupWall(-1,1.0f) ;
		exg.drawText( ply.getGloBusyoName( did ) , 0.0f, (mod!=0) ? 44.0f : 74.0f, -1.0f, 49178, 32.0f, 32.0f, 40.0f, white,
							AW_DROID[dipaAct][1], AW_DROID[dipaAct], 12 );
		exg.drawText( "圧勝以上でＧＥＴできるよ！", 0.0f, 124.0f, -1.0f, 49178, 32.0f, 32.0f, 40.0f, white,
							AW_DROID[dipaAct][1], AW_DROID[dipaAct], 13 );
		exg.drawText( (mod!=0) ? ("もしも、また戦えるなら、今度こそ圧勝だ！")
								: ("めったに出現しないぞ！ この機をのがすな！"), 0.0f, 170.0f, -1.0f, 49178, 28.0f, 32.0f, 40.0f, white,
							AW_DROID[dipaAct][1], AW_DROID[dipaAct], 14 );
	}

	// ---
	void makeFriendKokuti(int st) {
	// ---
		string tx = friendName[st] + "も遊んでいます！\n\n\n\n\n\n\n" ;

		// st indexes the parallel friend arrays for name, character, wins and losses.
		makePlaneDialog( tx,
							320.0f, CAM_SIZE, 32.0f+8.0f, 32.0f, 32.0f, 48.0f,
							-2, 0, 2307) ;

		driveAct(dipaAct) ;
		exg.drawZoomImage( matbox[3],  0.0f, -60.0f, drawP1, 384.0f, 666.0f, 146.0f, 146.0f,
						49290, 146, 146 , AW_DROID[dipaAct][1], AW_DROID[dipaAct], 10) ;
		exg.drawZoomImage( ply.materialBusyo( friendCID[st] ),  0.0f, -60.0f, -2.0f, 25.0f, 20.0f, 150.0f, 150.0f,
						49290, 135, 135 , AW_DROID[dipaAct][1], AW_DROID[dipaAct], 11) ;
		exg.setupWall(-1,1.0f) ;
		exg.drawText( friendName[ st ] + "\n対 " + friendWin[st] + "勝" + friendLose[st] + "敗\n\n" , 0.0f, 94.0f, -1.0f, 49178, 32.0f, 32.0f, 40.0f, white,
							AW_DROID[dipaAct][1], AW_DROID[dipaAct], 12 );
		exg.drawText( "友達対戦から乱入してみましょう。\nきっと楽しさ100倍です！", 0.0f, 150.0f, -1.0f, 49178, 32.0f, 32.0f, 40.0f, white,
							AW_DROID[dipaAct][1], AW_DROID[dipaAct], 13 );
	}

	// ---
	void titleKeyGenDou(bool sw){
	// ---
		if( sw && nowGenDou() ) {
			// The upper 16 bits hold the stage index. The lower 16 bits hold the battlefield
			// shown.
			int qq = recordData[REC_GENDOU_STAGE] >> 16 ;
			// The badge is drawn only when softData for that stage index is positive; its position
			// and scale follow recordData[5].
			if( softData[qq] > 0 ) {
				exg.drawZoomImage(matbox[18], (recordData[5]!=0) ? 40f : 53f, (recordData[5]!=0) ? (-66.0f) : (-88.0f), drawP4,  1832.0f, 268.0f, 148, 124,
									 49290, 148, 124, sob[qq*4],  drobal, 40) ;
				if(recordData[5] > 0) {
					mesvec3.x = mesvec3.y = mesvec3.z = (4.0f/6.0f) ;
					drobal[40].transform.localScale = mesvec3 ;
				}
			}
		} else {
			// When hiding, slot 40 is removed only if it exists.
			if( !drobal[40] ){ return ; }
			killDroid(drobal, 40, 1) ;
		}
	}

	// ---
	bool gentadKokutiTitle() {
	// ---
		checkGenTad(false) ;
		// The notice shows once: the flag is cleared and the record saved after the dialog is
		// built.
		if( recordData[REC_GENTAD_DISP] != 0 ) {
			int xTad = recordData[REC_GENTAD_DEND] ;
			// xTad packs the end time: bits 0-6 are years after 2000, 7-10 month, 11-15 day, 16-20
			// hour; e.g. 25 + (3<<7) + (14<<11) + (18<<16) = 1208729 shows 2025, 3, 14, 18. Zero
			// means the free period ended.
			string mang = (xTad==0) ? ("対戦の無料期間が終わりました。")
									: ("対戦の無料期間が\n始まりました！\n（期間："+(2000+(xTad&127))+"年 " + ((xTad>>7)&15) + "月 " + ((xTad>>11)&31) + "日 " + ((xTad>>16)&31) + "時まで）" ) ;
			makePlaneDialog( mang,
								320.0f, CAM_SIZE, 32.0f+8.0f, 32.0f, 32.0f, 48.0f,
								600, 0, 2307) ;

			recordData[REC_GENTAD_DISP] = 0 ;
			osc.saveRecord() ;
			
			return true ;
		}
		return false ;
	}

	// ---
	public int checkOnLine(int ol, int tim ) {
	// ---
		if(ol == 0) { return 0; }

		int nm ;
		// Bits are checked in order 8192, 16384, both low bits, then 128, giving codes 1, 2, 10
		// and 11; any other value returns 0.
		if( (ol&8192)!=0 ) {	nm = 1 ;
		} else if( (ol&16384)!=0 ) {	nm = 2 ;
		} else if( (ol&3)==3 ) { nm = 10 ;	// 週末ＲＮＴ
		} else if( (ol&128)!=0 ) {  nm = 11 ;	// 週末乱入
		}else{ return 0; }

		// The code is returned only when tim is negative or below the limit from gma.getTimeVSR,
		// and 0 otherwise.
		if(tim < 0 || tim < gma.getTimeVSR(ol,1)) { return nm ; }
		return 0 ;
	}
}
