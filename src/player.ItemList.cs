/*
 * Manages the two players' item rows. initIList seeds the encoded per-side item counts in
 * recordData, from offset 192 for side 1 and from 224 for side 2, either from course data or from
 * saved values. makeILArray turns the set bits of preItem and the w-lists into a list of item ids
 * for each side, and setIList and drawILItem draw that list into a scrolling panel. Each frame,
 * syncIList maps touches to a held position and returns the chosen id. changeILHold, tutukuIL and
 * hanasuIL start highlight fades that moveILArrow advances, and startPass builds the pass menu and
 * switches the panel between pass and item-picking modes.
 */
using UnityEngine;

public partial class player : ascPre{

	void initIList(bool sw){
		int i,j;
		int dt;

		dt = encoInt(0);
		// Side 2's block is cleared for 32 entries, normal plus extra list, or only 16 when
		// gameType bit 8192 is set.
		fillArray(recordData, 224,(gameType & 8192)!=0?16:32,dt);
		fillArray(recordData, 192,16,dt); // clear To Now Item Volume
		short[] bit = calBanCourse(seleCourse,seleStage);
		if (sw){
				wlist1P = getWList(vsChara[0]);
				wlist2P =  ((gameType & 12544)!=0)?getWList(vsChara[1]):0;
				// Each set bit of preItem takes the next 4-bit count from bit[3] onward, four
				// counts per short: the sixth enabled item (j=5) reads bit[4] >> 4 & 0xF. Both
				// sides start with the same count.
				preItem = bit[2];
				for(j=i=0; i<16; i++){
					if((preItem & 1<<i)!=0){
						dt = bit[3+j/4]>>(j%4)*4 & 0xF;
						recordData[192+i] = encoInt(dt);
						recordData[224+i] = encoInt(dt);
						j++;
					}
				}
		}else{
				wlist1P = getWList(vsChara[0]);
				wlist2P = recordData[REC_SV_WLIST]>>16;
				// Restoring from saved data reads two consecutive REC_SV_TIT values for each
				// enabled item, side 1 then side 2. The extra-list counts for side 2 follow, one
				// for each set bit of wlist2P, so this read order must match the save layout.
				preItem = recordData[REC_SV_PREITEM];
				for(j=i=0; i<16; i++){
					if((preItem & 1<<i)!=0){
						recordData[192+i] = encoInt(recordData[REC_SV_TIT+j]);
						recordData[224+i] = encoInt(recordData[REC_SV_TIT+(j+1)]);
						j+= 2;
					}
				}
				for(i=0; i<16; i++){
					if((wlist2P & (1<<i))!=0){
						recordData[224+16+i] = encoInt(recordData[REC_SV_TIT+j]);
						j++;
					}
				}
		}
		// Both panels restart unscrolled before they are rebuilt and drawn, then stay paused until
		// resumed.
		megaX[1] = 0F;
		megaX[2] = 0F;
		makeILArray(1);
		setIList(1,true);
		makeILArray(2);
		setIList(2,true);
		osc.pauseMegaPanel(1);
		osc.pauseMegaPanel(2);
	}
	/// <summary>
	/// Returns the first list position whose stored count equals encoInt(0), compared without
	/// decoding. It stops with -1 on reaching an extra-list id (16 or more) or the end of the list.
	/// </summary>
	int checkEmptyIList(int side){
		int a = side - 1;
		int p = (side != 1)?224:192;
		int i,dt,dt2;
		dt2 = encoInt(0);
		for(i=0; i<itemLMAX[a]; i++){
			dt = itemLID[a][i];
			if(dt >= 16)
				return -1;
			if(recordData[p+dt] == dt2)
				return i;
		}
		return -1;
	}
	void makeILArray(int side){
		int i,j,dt;
		int a = side - 1;
		bool flag;
		// The extra list is shown only for the side that owns it: side 1 normally, or the side
		// chosen by gameType bit 64 when any of gameType's 12544 bits is set.
		if((gameType & 12544)!=0){
			flag = ((gameType & 64)!=0);
		}else{
			flag = (side == 1);	
		}
		// The id list has a fixed length of 10, so normal plus extra entries must not exceed 10.
		// Only its first itemLMAX entries are meaningful.
		itemLID[a] = new int[10];
		dt = (side != 1)?224:192;
		for(j=i=0; i<16; i++){
			if((preItem & (1<<i))!=0){
				// Normal items enter the list only while their decoded count is not negative.
				// Extra-list ids are stored offset by 16.
				if(decoInt(recordData[dt+i])>=0)
					itemLID[a][j++] = i;
			}
		}
		if(flag){
			int wlp = (side == 1) ? wlist1P : wlist2P;
			for(i=0; i<16; i++){
				if((wlp & (1<<i))!=0){
					itemLID[a][j++] = i + 16;
				}
			}
		}
		itemLMAX[a] = j;
		itemUse[a] = new int[j];
		itemBuy[a] = new int[j];
		itemLig[a] = new int[j];
		// Each list entry owns six GameObject slots: frame, icon, count badge, count text, usable
		// mark and highlight, at pos*6 through pos*6+5.
		itemLGO[a] = new GameObject[j*6];
	}

	/*	IButton */
	void setIList(int side, bool sw){
		int i;
		int lpa = 1+ side -1;
		int a = side - 1;
		int ld = (side != 1)?30:55;
		float yt = (side != 1)?(100F + baoffy):DOWNKEEP;

		if(sw){
			// The bar and mega-panel setup runs only when sw is true. With more than four entries
			// the panel can scroll left by (count-4)*ILSTEP_X: six entries give a limit of
			// -2*ILSTEP_X.
			osc.initBarList(lpa, itemLMAX[a], itemLMAX[a], itemLID[a], 0, null, 0, -1);
			osc.initBarList2( lpa, ILSTEP_X, 0, ILSTEP_X, 20, 0, 4);
			// A scroll force of 0.1 is passed only when the row is unlocked (biRock nonzero) and
			// scrollable; otherwise it is -1.
			float iforce = (biRock[a] != 0 && itemLMAX[a] > 4)?0.1F:-1F;
			osc.initMegaPanel(lpa,230F,yt,380F,100F,megaX[lpa],0F,(itemLMAX[a] > 4)?(-(itemLMAX[a]-4) * ILSTEP_X):0F,0F,0,0F,0.4F,80F,iforce);
			megaUnNotX[lpa] = 20F;
			megaOvNotX[lpa] = 20F;
		}
		// The left and right arrow images are redrawn for both sides at drobal[40], [41], [65] and
		// [66], which are the objects moveILArrow shows and hides as ld+10 and ld+11.
		exg.drawZoomImage(matbox[3],235F,53F,-20F,194F,102F,26F,46F, 53386, 26F,46F, drobal[30],drobal,30+10);
		exg.drawZoomImage(matbox[3],607F,53F,-20F,194F,102F,26F,46F, 53402, 26F,46F, drobal[30],drobal,30+11);
		exg.drawZoomImage(matbox[3],235F,53F,-20F,194F,102F,26F,46F, 53386, 26F,46F, drobal[55],drobal,55+10);
		exg.drawZoomImage(matbox[3],607F,53F,-20F,194F,102F,26F,46F, 53402, 26F,46F, drobal[55],drobal,55+11);
		killDroid(drobal,ld+1,1); //	カーソルを消去
		// The container at ld+1 is recreated under drobal[ld] each call. Item objects and the
		// item-start animation are parented to it, and syncILPanel moves it with the scroll
		// position.
		drobal[ld+1] = new GameObject("ILO");
		drobal[ld+1].transform.parent = drobal[ld].transform;
		overObjectPos(drobal[ld+1],15,280F,50F,0F);
		for(i=0; i<itemLMAX[a]; i++){
			drawILItem(side,i);
		}
		killDroid(drobal,ld+5,4); // ジェノ石描画
		// On a locked row that has a stone count, a separate icon is drawn in slots ld+5 to ld+8.
		// The count appears only when getVolRock is positive or in the 12544 game types; otherwise
		// the alternate badge image is used.
		if(biRock[a] == 0 && checkNinRock(side) > 0){
			exg.drawZoomImage(matbox[3],60F,5F,-45F,100F,0F,96F,96F, 49290,96F,96F,drobal[ld+1],drobal,ld+5);
			int m = gsb.calBICode(15) - 1;
			exg.drawZoomImage(matbox[3],0,0,-1F, eda.DTBL_ITEM_LIST[m*8],eda.DTBL_ITEM_LIST[m*8+1],100F,100F, 49290,90F,90F,drobal[ld+5],drobal,ld+5+1);
			if(getVolRock(side) > 0 || (gameType & 12544)!=0){
				exg.drawZoomImage(matbox[3],22F,30F,-2F,200F,0F,48F,48F, 49290,48F,48F,drobal[ld+5],drobal,ld+5+2);
				exg.drawText(string.Empty + getVolRock(side), 22F,24F,-3F,28F,49162,24F,28F,32F,0xffffff,drobal[ld+5],drobal,ld+5+3);
			}else{
				exg.drawZoomImage(matbox[3],22F,30F,-2F,200F,50F,48F,48F, 49290,48F,48F,drobal[ld+5],drobal,ld+5+2);
			}
		}
		syncILPanel(side);
		moveILArrow(side);
	}
	/* (BACKFUNC) */
	void drawILItem(int side, int pos){
		int a = side - 1;
		int ld = (side != 1)?30:55;
		int j, dt;
		int volm = 0;
		bool flag = false;

		// itemUse records the state found for the entry: 1 or 2 marks it usable (2 in weather 1
		// for kind 0), 4 for kind 10, and 3 for an empty id or a zero count.
		itemBuy[a][pos] = 0;
		itemUse[a][pos] = 0;
		dt = itemLID[a][pos];
		if(dt < 0){
			killDroid(itemLGO[a],pos*6,6);
			itemUse[a][pos] = 3;
			return;
		}
		// Extra-list ids 16 to 31 read from the same block past its first 16 entries: 208 to 223
		// for side 1 and 240 to 255 for side 2.
		volm = decoInt(recordData[((a!=0)?224:192) + dt]);
		// Usability depends only on the low four bits, so an extra-list id follows the same rule
		// as its normal-list kind.
		switch(dt & 0xF){
			case 0:
					if(stgTenki == 1){
						flag = true;
						itemUse[a][pos] = 2;
					}else if(!checkBoardAtr(BA_FIRE)){
						flag = true;
						itemUse[a][pos] = 1;
					}
					break;
			case 1:
					if(komaVolm[a^1] == 0){
						flag = true;
						itemUse[a][pos] = 1;
					}
					break;
			case 8:
			case 9:
					if(!checkBoardAtr(BA_SETTI)){
						flag = true;
						itemUse[a][pos] = 1;
					}
					break;
			case 10:
					// Kind 10 is usable only when none of the 144 backBoard cells has high nibble
					// 5.
					for(j=0; j<144; j++){
						if((backBoard[j]&0xF0) == 0x50)
							break;
					}
					if(j == 144){
						flag = true;
						itemUse[a][pos] = 4;
					}
				break;
		}
		// On a locked row no entry gets the usable mark, although itemUse keeps its value.
		if(biRock[a] == 0)
			flag = false;
		if((volm & 0xFF) == 0)
			itemUse[a][pos] = 3;
		exg.drawZoomImage(matbox[3],pos*ILSTEP_X,5F,-10F,(dt >= 16)?100F:0F,0F,96F,96F, 49290,96F,96F,drobal[ld+1],itemLGO[a],pos*6);
		/*	ITEM絵柄	*/
		j = gsb.calBICode(dt&0xF) - 1;
		exg.drawZoomImage(matbox[3],0,0,-1F, eda.DTBL_ITEM_LIST[j*8],eda.DTBL_ITEM_LIST[j*8+1],100F,100F, 49290,100F,100F,itemLGO[a][pos*6],itemLGO[a],pos*6+1);
		j = 0;
		// An empty extra-list entry for side 1 outside the 12288 game types shows the buy mark in place
		// of a count, and itemBuy is set.
		if(volm == 0){
			if(dt < 16){
			}else if(side == 1 && (gameType & 12288) == 0){
				j = 1;
			}
		}
		if(j == 0){
			exg.drawZoomImage(matbox[3],22F,25F,-2F,200F,0F,48F,48F,  49290,48F,48F,itemLGO[a][pos*6],itemLGO[a],pos*6+2);
			exg.drawText(string.Empty + volm, 22F,19F,-3F,28F,49162,24F,28F,32F,0xffffff,itemLGO[a][pos*6],itemLGO[a],pos*6+3);
		}else{
			itemBuy[a][pos] = 1;
			exg.drawZoomImage(matbox[3],22F,25F,-2F,200F,50F,48F,48F, 49290,48F,48F,itemLGO[a][pos*6],itemLGO[a],pos*6+2);
			killDroid(itemLGO[a],pos*6+3,1);
		}
		// Slot 4 holds the usable mark and is removed when it no longer applies, so redrawing an
		// entry clears stale marks.
		if(flag){
			exg.drawZoomImage(matbox[3],0F,0F,-9F,844F,256F,100F,100F, 49290,100F,100F,itemLGO[a][pos*6],itemLGO[a],pos*6+4);
		}else{
			killDroid(itemLGO[a],pos*6+4,1);
		}
	}
	/*	(SYNCTAIL) */
	void moveILArrow(int side){
		int i,j;
		int a = side - 1;
		int pla = a + 1;
		int ld = (side != 1)?30:55;
		bool power1 = false, power2 = false;
		// The arrows apply only to an unlocked row with more than four entries. The left one shows
		// once scrolled more than 23.5 units left, and the right one while more than 23.5 units
		// remain before the scroll limit.
		if(biRock[a] > 0 && itemLMAX[a] > 4){
			if(megaX[pla] < -(23F + 0.5F)){	/* pow1 */
				power1 = true;
			}
			if(megaX[pla] > (-(itemLMAX[a]-4) * ILSTEP_X + 23F + 0.5F)){	/* pow2 */
				power2 = true;
			}
			if(power1){
				if(!drobal[ld+10].activeSelf){
					drobal[ld+10].SetActive(true);
				}
				overObjectPos(drobal[ld+10],12,289F-54F-vive(12,1),0F,0F);
			}else{
				if(drobal[ld+10].activeSelf){
					drobal[ld+10].SetActive(false);
				}
			}
			if(power2){
				if(!drobal[ld+10+1].activeSelf){
					drobal[ld+10+1].SetActive(true);
				}
				overObjectPos(drobal[ld+10+1],12,607F+vive(12,1),0F,0F);
			}else{
				if(drobal[ld+10+1].activeSelf){
					drobal[ld+10+1].SetActive(false);
				}
			}
		}
		for(i=0; i<itemLMAX[a]; i++){
			if(itemLGO[a][i*6+5] == null)
				continue;
			// A positive itemLig fades the highlight in by 32 per call up to 128: from 16 it goes
			// 48, 80, 112, 128. A negative value fades it out by 16 per call, and the highlight is
			// destroyed on reaching 0: -128 takes eight calls.
			if(itemLig[a][i] > 0){
				if(itemLig[a][i] < 128){
					if((j = itemLig[a][i] += 32) > 128)itemLig[a][i] = j = 128;
					lightIL(a,i,itemLig[a][i]);
				}
			}else{
				if((itemLig[a][i] += 16) >= 0){
					killDroid(itemLGO[a],i*6+5,1);
				}else{
					lightIL(a,i,-itemLig[a][i]);
				}
			}
		}
	}
	void tutukuIL(int side, int pos){
		int ld = (side != 1)?30:55;
		int a = side - 1;
		// An existing highlight that is fading out is turned back into a fade-in from its current
		// level. A new one starts at 16.
		if(itemLGO[a][pos*6+5] != null){
			if(itemLig[a][pos] < 0)
				itemLig[a][pos] *= -1;
		}else{
			exg.drawZoomImage(matbox[4],pos*ILSTEP_X - 1F,4F,-18F,0,0,96F,96F, 49290,96F,96F,drobal[ld+1],itemLGO[a],pos*6+5);
			itemLig[a][pos] = (16);
			lightIL(a,pos,16);
		}
	}
	void lightIL(int lpa,int pos,int dt){
		int a = dt;
		// Multiplying by 0x10101 copies dt into all three color channels, giving a grey of that
		// level at alpha 128.
		itemLGO[lpa][pos*6+5].renderer.material.SetColor("_TintColor",makeColor(a*0x10101,128));
	}
	/* null safe */
	void hanasuIL(int side, int pos){
		int a = side - 1;
		if(itemLGO[a][pos*6+5] != null){
			if(itemLig[a][pos] > 0){
				itemLig[a][pos] *= -1;
			}
		}
	}
	void hanasuIL(int side){
		int a = side - 1;
		int i;
			for(i=0; i<itemLMAX[a]; i++){
				if(itemLGO[a][i*6+5] != null){
					if(itemLig[a][i] > 0){
						itemLig[a][i] *= -1;
					}
				}
			}
	}
	void drawILSolo(int side, int itm){
		drawILItem(side, getIdxIList(side, itm));
	}
	bool checkUseItem(int side){
		int a = side - 1;
		if(biRock[a] == 0){
			// A locked row cannot use items when slot 15 of the extra list is 0 in
			// the 12288 game types.
			if(decoInt(recordData[((side!=1)?224:192)+16+15]) == 0 &&
				((gameType & 12288) != 0 )){
					return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Ids below 1000 are reduced to their low four bits before the lookup. An id not in bbItem
	/// returns 0, which is the same result as a match at index 0.
	/// </summary>
	public int getItemIndex(int dt){
		int i;
		if(dt < 1000){
			dt &= 0xF;
		}
		for(i=0; i<bbItem.Length; i++){
			if(bbItem[i] == dt)
				return i;
		}
		return 0;
	}
	/// <summary>
	/// Side 1 only counts steps and returns false from step 90. Side 2 draws the item at its bar
	/// position at step 0 and grows it from step 1 to 60. From 61 to 89 it fades with alpha
	/// (90-step)*255/30, giving 246 at step 61 and 8 at step 89, and at step 90 it is removed.
	/// </summary>
	bool beginItem(int side, int idx, int step){
		int a = side - 1;
		int lpa = side -1 +1;
		int ld = (side != 1)?30:55;
		int j;
		float k;
		if(side == 1){
			return (step < 90);
		}
		if(step >= 90){
			killDroid(drobal,ld+5,2);
			return false;
		}
		float s = idx*barDev[lpa];
		if(step == 0){
			exg.drawZoomImage(matbox[3],s,0F,-65F,(orgItem>=16)?100F:0F,0F,96F,96F, 49290,96F,96F,drobal[ld+1],drobal,ld+5);
			j = gsb.calBICode(useItem) -1;
			exg.drawZoomImage(matbox[3],s,0,-66F, eda.DTBL_ITEM_LIST[j*8],eda.DTBL_ITEM_LIST[j*8+1],100F,100F, 49290,100F,100F,drobal[ld+1],drobal,ld+5+1);
		}else if(step <= 60){
			// The scale rises as step/60+1 up to 1.5 at step 30 and then holds: step 15 gives
			// 1.25.
			k = (step <= 30)?((step*1F)/60F +1F):1.5F;
			setSpriteSize(drobal[ld+5],96F*k,96F*k);
			setSpriteSize(drobal[ld+5+1],100F*k,100F*k);
		}else{
			setImageColor(drobal[ld+5].renderer.material, 0x808080,(90-step)*255/30,true);
			setImageColor(drobal[ld+5+1].renderer.material, 0x808080,(90-step)*255/30,true);
		}
		return true;
	}
	public string getItemName(int dt){
		if(dt < 1000){
			dt &= 0xF;
			// STB_SHOPITEM holds name and shop text in pairs, so an item's name is at kind*2 and
			// its shop text at kind*2+1.
			if(dt < (eda.STB_SHOPITEM.Length/2)){
				return eda.STB_SHOPITEM[dt*2];
			}
		}else{
			if(dt == EI_SEKISYO){
				return "通行手形";
			}else if(dt == EI_RENSYO){
				return "連勝継続";
			}
		}
		return "未定義";
	}
	string getItemShopStr(int dt){
		dt &= 0xF;
		if(dt < (eda.STB_SHOPITEM.Length/2)){
			return eda.STB_SHOPITEM[dt*2+1];
		}
		return "未定義";
	}
	public int getItemVolm(int item){
		// Kind 14 reads its count from recordData[33] after chargeHart. Other items index from 192
		// with the unmasked id.
		if((item & 0xF) == 14){
			gma.chargeHart();
			return decoInt(recordData[33]);
		}
		return decoInt(recordData[192+item]);
	}
	public bool checkItemMax(int item){
		item &= 0xF;
		int a = getItemIndex(item);
		int v = decoInt((item != 14)?recordData[208+item]:recordData[33]);
		// True while bbVolm[index][0] plus the held count stays within the limit: 28 held plus 3
		// gives 31, over the limit of 30.
		return ((bbVolm[a][0] + v) <= getItemLimit(item));
	}
	public int getItemLimit(int item){
		return ((item & 0xF) != 14)?30:hartLimit;
	}
	bool decBItem(int side, int item){
		int vol = decoInt(recordData[((side!=1)?224:192)+item]);
		recordData[((side!=1)?224:192)+item] = encoInt(--vol);
		// Returns true only when a normal-list item reaches zero. Extra-list items never report
		// being used up.
		return ((item < 16) && (vol == 0));
	}
	int syncIList(int side, bool sw){
		int lpa = 1 + side -1;
		int ld = (side != 1)?30:55;
		overObjectPos(drobal[ld+1],4,megaX[lpa]+230F+50F,0F,0F);
		// Input is read only for the side whose panel has focus.
		if(sw && megaFocus == lpa){ /* whose Bar */
			int pt = osc.selectBarList(lpa); 
			// On side 1 with a stone count, the list is not selectable: a tap inside the panel
			// returns 31, anything else returns -1.
			if(side == 1 && checkNinRock(side) > 0){
				if(TAP_TON && osc.touchArea(1 + side -1))
					return 31;
				return -1;
			}
			// Without a press or tap a non-negative result is turned into -1, which then releases
			// any hold.
			if(!EVT_DOWN && !TAP_TON && pt >= 0){
				pt = -1;
			}
			switch(pt){
				case 1: /* move */
					pt = calILSelPos(lpa);
					changeILHold(lpa,pt);
					break;
				case 2:
					pt = calILSelPos(lpa);
					if(barHold[lpa] != pt){
						changeILHold(lpa,pt);
					}
					// A confirmed selection returns the entry's item id, or -1 if the touch fell
					// outside the visible entries.
					return (pt >= 0)?itemLID[side-1][pt]:pt;
				case -1:
					if(barHold[lpa] >= 0){
						changeILHold(lpa,-1);
					}
					break;
			}
			return -1;
		}
		return -1;
	}
	/*	負荷低減のため、分割		*/
	void syncILPanel(int side){
		int lpa = 1+ side - 1;
		int ld = (side != 1)?30:55;
		overObjectPos(drobal[ld+1],4,megaX[lpa]+230F+50F,0F,0F);
	}
	/*	INTERNAL	*/
	int calILSelPos(int page){
		if(osc.touchArea(page)){
			// The touch x, taken relative to the scrolled panel, is truncated to a column index.
			// It is accepted only inside the visible window barOfs to barOfs+barDMax-1 and below
			// barMax.
			int pt = (int)((tuX - megaX[page] - megaAreaX[page])/ILSTEP_X);
			if(pt >= barOfs[page] && pt <= (barOfs[page]+barDMax[page]-1) && pt < barMax[page]){
				return pt;
			}
		}
		return -1;
	}
	void changeILHold(int side, int pt){
		int lpa = 1 + side - 1;
		// A position outside the list releases every highlight on the side.
		if(pt < 0 || pt >= itemLMAX[side-1]){
			hanasuIL(side);
			return;
		}
		if(barHold[lpa] != pt && barHold[lpa] >= 0){
			hanasuIL(side, barHold[lpa]);
		}
		// A locked row records the hold but shows no highlight.
		if(biRock[side-1] != 0){
			tutukuIL(side, pt);
		}
		barHold[lpa] = pt;
	}
	/*		手繰り部分			*/
	void startPass(int side, int mod){
		exg.resetDialog();
		gma.chargeHart();
		if(mod == 0){
			setSkeyField(0);
			killDroid(drobal,17,1);
			osc.pauseMegaPanel();
			passItem = false;
			if(side == 1){
				playSE(31, 0,-1);
				// The rematch option is offered unless the game type has a 12288 bit or aevFlag
				// has BA_FIRE. The item option is offered only when checkUseItem allows it.
				passSaisen = ((gameType & 12288)!=0 || ((aevFlag & BA_FIRE) != 0))?0:
					1;
				passMenu = (checkUseItem(side)==false)?0:1;
				int g = (passSaisen + passMenu + 3 + 1);
				mesBuffer = new string[g];
				mesBuffer[0] = "戦場" + (seleStage + 1) + "\n" + vsName[side-1] + "の\n打てるところがありません。";
				mesBuffer[1] = "パスする";
				int j = 2;
				if(passMenu > 0){mesBuffer[j++] =  "アイテムを使う";}
				mesBuffer[j++] = "退却";
				// passSaisen changes from a 0/1 flag to the rematch entry's index in mesBuffer,
				// which the soft-key marking below relies on.
				if(passSaisen > 0){passSaisen = j; mesBuffer[j++] = "再戦";}
				gma.makePlaneSelect(mesBuffer,320,CAM_SIZE,70,32,32,40,0,257);
				driveAct(dipaAct);
				menuHart(1);
				// When needHart(2) is false, the rematch key gets bit 0x1000 in softData and
				// skeySetDraw is called on it.
				if(passSaisen > 0 && (gma.needHart(2)==false)){
					softData[passSaisen + skeyArea] |= 0x1000;
					osc.skeySetDraw(passSaisen + skeyArea, 1);
				}
				coudPos = 2;
			}
		}else if(mod == 1){
			osc.resumeMegaPanel(1);
			setSkeyField(8);
			passItem = true;
			exg.makeShadow(0,80,305F, droDia,droDiaIX++);
			exg.drawZoomImage(matbox[16],-40F,912F,290F,0F,484F,774F,48F,0x8000,774F,48F,uicame,droDia,droDiaIX++);
			// Items count as usable when side 1's row is unlocked or checkNinRock(1) is at least
			// 2. Otherwise the banner reads that items cannot be used, in red.
			bool flag = biRock[0]>0 || !(checkNinRock(1) < 2);
			exg.drawText((flag == false)?"アイテムは使えません":"アイテムを選んでください",422F,912F,289F,0x8002,28F,32F,32F,(flag==false)?0xff0000:DBUT_COLOR_P, uicame,droDia,droDiaIX++);
			osc.getSkeyPos(3);
			exg.makeFreeWindow(155,mesvec3.x,mesvec3.y,mesvec3.z-3F,204F,52F,0x808a,uicame,drobal,17);
			hikacan = 300;
			drobal[17].renderer.material.SetColor("_TintColor",makeColor(0,128));
		}else{
			setSkeyField(0);
			coudPos = 0;
			osc.resumeMegaPanel(0);
			osc.pauseMegaPanel(1);
			osc.pauseMegaPanel(2);
			killDroid(drobal,17,1);
		}
	}
}
