/*
 * Draws the life (heart) row with its refill timer, lays out the result-screen soft keys, shows
 * event info dialogs, keeps a small per-id rematch count list, relays match data to the other
 * side, and saves or restores an interrupted match. It does all of this through the shared
 * recordData array and gameType bit flags. menuHart decides when the life panel needs redrawing
 * and hands drawHart its position through the shared mesvec3 field, which calLostTarget also
 * writes. The send and receive helpers act only when gameType bit 128 is set and the room is still
 * on, and they reset timeShock, which comodeChange counts up as a timeout.
 */
using UnityEngine;

public partial class player : ascPre
{

//====================================================
// <概要>ライフ表示</概要>
//====================================================
public bool menuHart(int sw)
{
	// rev is the current refill timer; comparing it with chargeWork (the value last drawn) is how
	// a change is detected.
	int rev = gma.chargeHart();
	int gt = gma.checkGenTad(false);
	
	if (sw == 0)
	{
		// The panel uses the last seven slots of the dialog's object array (posha through
		// posha+6), so an empty first slot means there is nothing to refresh.
		if (dipaAct == 0 || AW_DROID[dipaAct][AW_DROID[dipaAct].Length-7] == null)
		{
			return false;
		}
	}
	
	// Redraws when forced (sw > 0), when the timer changed, or when checkGenTad reports something
	// nonzero.
	if ((sw > 0)||(chargeWork!=rev)||(gt!=0))
	{
		if (dipaAct > 0)
		{
			mesvec3.x = 320;
			mesvec3.y = AW_SCY[dipaAct]+AW_SCX[dipaAct]*0.5f-60;
			mesvec3.z = AW_PZ[dipaAct]-4;
			drawHart(droidOya,AW_DROID[dipaAct],AW_DROID[dipaAct].Length-7,rev,2);
		}
		// Stores the drawn timer so later calls skip unchanged frames; true is returned even when
		// no dialog was open to draw into.
		chargeWork = rev;
		return true;
	}
	return false;
}
public void drawHart(GameObject oya,GameObject[] rayha,int posha,int dt,int mode)
{
	float lx;
	// Modes 0 and 1 use fixed screen positions, and mode 1 uses 52x50 icons instead of 42x40; mode
	// 2 and above take x, y and z from mesvec3.
	if (mode >= 2) lx = mesvec3.x; else lx = 320;
	
	float ly;
	if (mode == 0) ly = 944; 
	else if (mode == 1) ly = 690+reoffy; else ly = mesvec3.y;
	
	float lz;
	if (mode == 0) lz = 470; 
	else if (mode == 1) lz = 139; else lz = mesvec3.z;
	
	float siz;
	if (mode == 0) siz = 42;
	else if (mode == 1) siz = 52; else siz = 42;
	
	float siy;
	if (mode == 0) siy = 40;
	else if (mode == 1) siy = 50; else siy = 40;

	int dmu = decoInt(recordData[33]);
	
	// Positive timers keep only their low 24 bits; a negative dt survives and selects the "no
	// timer" handling further down.
	if (dt > 0) dt &= 0xffffff;
	// The limit date is bit-packed: year-2000 in bits 0-6, month in bits 7-10, day in bits 11-15,
	// hour in bits 16-20. For example, 24 | 3<<7 | 15<<11 | 10<<16 prints 2024年 3月 15日 10時まで.
	if (gma.needHart(999))
	{
		int ntt = recordData[REC_GENTAD_DEND];
		if (mode == 0 || mode == 2)
		{
			exg.drawText("★期間限定★",lx,ly-44,lz-1,32778,20,18,18,3940352,oya,rayha,posha);
			exg.drawText((ntt&127)+2000+"年 "+((ntt >> 7)&15)+"月 "+((ntt >> 11)&31)+"日 "+((ntt >> 16)&31)+"時まで",lx,ly-26,lz-1,32778,20,18,18,3940352,oya,rayha,posha+1);
			exg.drawText("ライフは減りません",lx,ly-4,lz-1,32778,28,24,24,3940352,oya,rayha,posha+2);
		}
		else
		{
			exg.drawText("★期間限定★",lx,ly-22,lz-1,32778,20,20,20,3940352,oya,rayha,posha);
			exg.drawText((ntt&127)+2000+"年 "+((ntt >> 7)&15)+"月 "+((ntt >> 11)&31)+"日 "+((ntt >> 16)&31)+"時まで",lx,ly,lz-1,32778,20,20,20,3940352,oya,rayha,posha+1);
			exg.drawText("ライフは減りません",lx,ly+24,lz-1,32778,32,32,32,3940352,oya,rayha,posha+2);
		}
		killDroid(rayha,posha+3,4);
	}
	else
	{
		int tuba;
		// In modes 0 and 2, one extra icon width is reserved when lives exceed haFolder, to make
		// room for the "+N" text. The gap is 25/10 (modes 0/2) or 30/15 (mode 1) for 3 or 4 icons,
		// and 0 otherwise.
		tuba = haFolder + ((((mode == 0)||(mode == 2))&&(dmu > haFolder))?1:0);
		float gdp;
		
		if (mode == 0 || mode == 2)
		{
			gdp = ((tuba == 3)?25:((tuba == 4)?10:0));
		}
		else
		{
			gdp = ((tuba == 3)?30:((tuba == 4)?15:0));
		}
		float gpo;
		if (mode == 0 || mode == 2)
		{
			gpo = 5;
		}
		else
		{
			gpo = ((tuba == 3)?-10:((tuba == 4)?0:5));
		}
		// Centres the row on lx. With mode 0, haFolder 3 and 2 lives: txo = 42*3+25*2 = 176, px =
		// 320-88 = 232, so the first icon's centre is at 253.
		float txo = (siz*tuba+gdp*(tuba-1));
		float px = lx-txo*0.5f;
		
		tuba = 0;
		while (tuba < haFolder)
		{
			// The first dmu icons use the filled source cell (x 0) and the rest the empty one (x
			// 56); icon i goes to slot posha+i.
			if (dmu > tuba)
			{
				exg.drawZoomImage(matbox[3],px+siz*0.5f,ly,lz,0,762,52,50,32906,siz,siy,oya,rayha,posha+tuba);
			}
			else
			{
				exg.drawZoomImage(matbox[3],px+siz*0.5f,ly,lz,56,762,52,50,32906,siz,siy,oya,rayha,posha+tuba);
			}
			px += siz+gdp;
			tuba++;
		}
		
		// Surplus lives appear as "+N" in slot posha+5. Mode 1 then clears the timer slot and
		// stops, while the other modes zero dt so the timer reads "--:--".
		if (dmu > haFolder)
		{
			exg.drawText("+"+(dmu-haFolder),px+gpo,ly-((mode==0||mode==2)?6:8),lz,32776,((mode==0||mode==2)?20:32),((mode==0||mode==2)?28:32),((mode==0||mode==2)?28:48),3940352,oya,rayha,posha+5);
			if (mode == 1)
			{
				killDroid(rayha,posha+6,1);
				return;
			}
			dt = 0;
		}
		else
		{
			if (dt < 0)
			{
				killDroid(rayha,posha+5,1);
				if (mode == 1)
				{
					killDroid(rayha,posha+6,1);
					return;
				}
				dt = 0;
			}
		}
		// Modes 0 and 2 put the timer line above the hearts (40 up in mode 0, 48 up in mode 2).
		// Mode 1 puts it 36 below and always formats dt.
		if (mode == 0 || mode == 2)
		exg.drawText("次のライフの補給まで "+((dt != 0)?gsb.makeTimeString(dt):"--:--"),lx,ly-((mode != 0)?48:40),lz,32778,20,24,24,3940352,oya,rayha,posha+6);
		else
		exg.drawText("次のライフの補給まで "+gsb.makeTimeString(dt),lx,ly+36,lz,32778,28,28,28,3940352,oya,rayha,posha+6);
	}
}

//====================================================
// <概要>ライフ数から座標参照</概要>
//====================================================
void calLostTarget() 
{
	// Finds the centre of the heart about to be lost, in the mode 1 layout, and leaves it in
	// mesvec3.
	float lx = 320;
	float wsiz = 52;
	int dmu = decoInt(recordData[33]);
	
	float gdp3 = ((haFolder == 3)?30:((haFolder == 4)?15:0));
	float txo = (wsiz*(float)haFolder+gdp3*(float)(haFolder-1));
	
	float px = lx-txo*0.5f;
	// Clamps to the last icon, and x is the centre of icon dmu-1. With haFolder 3 and 3 lives:
	// index 1, px = 320-108 = 212, x = 212+26+82 = 320. A count of 0 gives index -1, one step left
	// of the row.
	if (dmu >= haFolder) dmu = (haFolder-1);

	mesvec3.x = px+wsiz*0.5f+((float)dmu-1)*(wsiz+gdp3);
	mesvec3.y = 690+reoffy;
	mesvec3.z = 139;
}

//====================================================
// <概要>リザルトボタン描画処理</概要>
//====================================================
public void drawResultTeButton(int side)
{
	// The source x of the button image depends on side.
	exg.drawZoomImage(matbox[6],540,855+reoffy,-1,((side!=1)?1614:1476),432,134,122,49290,134,122,AW_DROID[resultAct][0],AW_DROID[resultAct],28);
}

public void setTurnButton(bool sw)
{
	// Key 2's image (22 or 23) follows rescSide; it is moved into place only when sw is true.
	skeySet(2,((rescSide != 1)?23:22));
	if (sw)
	osc.moveSkey(2,6,540,855+reoffy,0);
}

void drawRescButton(int mod,int re)
{
	// With mod 0, keys 0 and 1 sit at x 100 and 320; a re of 0 also adds the turn button.
	osc.skeySetVolm(null,0,10,130);

	if (mod == 0)
	{
		if (re == 0)
		{
			skeySet(0,15);
			skeySet(1,21);
			osc.moveSkey(0,6,100,855+reoffy,0);
			osc.moveSkey(1,6,320,855+reoffy,0);
			setTurnButton(true);
		}
		else
		{
			if ((gameType & 31) == 17)
			{
				skeySet(0,15);
				skeySet(1,21);
			}
			else
			{
				skeySet(0,15);
				skeySet(1,21);
			}
			osc.moveSkey(0,6,100,855+reoffy,0);
			osc.moveSkey(1,6,320,855+reoffy,0);
		}
		return;
	}
	// rebatBut records why a rematch is refused (1, 2 or 3, or 0 when none) and is read later by
	// makeUnRebat.
	rebatBut = 0;
	
	int nano;
	nano = nanComu();
	
	if (nano < 3)
	{
		// nanComu values 1 and 2 always block a rematch with reason 1.
		if (nano == 1 || nano == 2)
		{
			skeySet(2,14);
			osc.moveSkey(2,6,100,825+reoffy,0);
			
			rebatBut = 1;
			skeySet(1,5136);
			osc.moveSkey(1,6,320,825+reoffy,0);
		}
		else
		{
			// re decides whether key 1 or key 2 takes the left (100) or middle (320) slot.
			if (re <= 0)
			{
				// Reason 2 applies when the game kind (gameType & 31) is 16 or aevFlag has BA_FIRE
				// set.
				if ((gameType & 31) != 16 && (aevFlag&BA_FIRE) == 0)
					skeySet(1,17);
				else
				{
					rebatBut = 2;
					skeySet(1,5137);
				}
				osc.moveSkey(1,6,320,825+reoffy,0);
				
				skeySet(2,14);
				osc.moveSkey(2,6,100,825+reoffy,0);
			}
			else
			{
				if ((gameType & 31) != 16 && (aevFlag&BA_FIRE) == 0)
					skeySet(1,16);
				else
				{
					rebatBut = 2;
					skeySet(1,5136);
				}
				osc.moveSkey(1,6,100,825+reoffy,0);
				
				skeySet(2,19);
				osc.moveSkey(2,6,320,825+reoffy,0);
			}
		}
		skeySet(3,20);
		osc.moveSkey(3,6,540,825+reoffy,0);

		skeySet(5,24);
		tubuKeyJ = 0;
	}
	else
	{
		if (needFriend > 0)
		{
			// Reason 3 applies when recordData[10] holds an active sekisyo index in its upper 16
			// bits.
			if (recordData[10] < 0 || !gma.activeSekisyo(recordData[10]>>16))
			{
				skeySet(1,16);
			}
			else
			{
				rebatBut = 3;
				skeySet(1,5136);
			}
			osc.moveSkey(1,6,320,825+reoffy,0);
			skeySet(0,15);
			osc.moveSkey(0,6,100,825+reoffy,0);
			
			skeySet(5,25);
			tubuKeyJ = 0;
		}
		else
		{
			if (recordData[10] < 0 || !gma.activeSekisyo(recordData[10]>>16))
			{
				skeySet(1,16);
			}
			else
			{
				rebatBut = 3;
				skeySet(1,5136);
			}
			osc.moveSkey(1,6,320,825+reoffy,0);
			skeySet(0,15);
			osc.moveSkey(0,6,100,825+reoffy,0);
		}
	}
}

void makeUnRebat(int time)
{
	// Any rebatBut other than 1 or 2, including 0, selects the third message.
	gma.makePlaneDialog(((rebatBut == 1)?"この戦いは再戦ができません。":(
	(rebatBut == 2)?"この相手とは再戦ができません。":"関所チャレンジ中の乱入対戦は\n再戦ができません。"))
	,320,CAM_SIZE,40,32,32,48,time,0,2819);
}

//====================================================
// <概要>戦勝用処理</概要>
//====================================================
void drawResultSenyu(int dt,bool sw)
{
		exg.drawText(dt+"%",320,414+reoffy,-1,49162,32,32,48,0,AW_DROID[resultAct][0],AW_DROID[resultAct],26);
}


//====================================================
// <概要>イベントのメッセージを表示</概要>
//====================================================
void makeEventDataDialog(int dt,bool sw)
{
	// Slot 0 is left null and slot 1 is the button label. dt indexes STB_EVENT in (title, body)
	// pairs and DTBL_BACK_EVENT in strides of 8, whose first two entries are the source x and y.
	mesBuffer = new string[2];
	
	mesBuffer[1] = "確認";
	int rt = gma.makeItemDialog(mesBuffer,(sw)?CAM_SIZE:2480,40,400,100,130,0,0);
	

	exg.drawText(eda.STB_EVENT[dt*2],-200,28,-1,100,49154,32,32,32,6307840,AW_DROID[rt][1],AW_DROID[rt],12);
	
	exg.drawText(eda.STB_EVENT[dt*2+1],-115,-118,-1,49152,25,28,36,8413184,AW_DROID[rt][1],AW_DROID[rt],13);
	exg.drawZoomImage(matbox[3],-200,-45,-1,100,0,96,96,49290,96*1.7f,96*1.7f,AW_DROID[rt][1],AW_DROID[rt],10);
	exg.drawZoomImage(matbox[23],-200,-45,-2,eda.DTBL_BACK_EVENT[dt*8],eda.DTBL_BACK_EVENT[dt*8+1],
	100,100,49290,153,153,AW_DROID[rt][1],AW_DROID[rt],11);
}

//====================================================
// <概要>2P貼り付けを確認</概要>
//====================================================
void checkEv2P()
{
	// Opens the event dialog for the tapped cell at most once; evTo2P stays latched until the
	// dialog closes (dipaAct returns to 0).
	if (evTo2P == 0)
	{
		if (!passCase)
		{
			if (TAP_UP)
			if (barHold[0] >= 0)
			if (megaFocus == 0)
			{
				int ton = barHold[0];
				int ttb = backBoard[ton];
				// Mask 2031616 covers bits 16-20 (the event field) and 3840 covers bits 8-11,
				// which must be clear or equal BOV_ATYU.
				if ((ttb & 2031616) >= BOV_EVE)
				{
					if (((ttb & 3840) == 0) || ((ttb & 3840) == BOV_ATYU))
					{
						// Event fields 0-13 map through the saved event list (low 16 bits minus
						// 1); any higher field shows event 10.
						ttb = (((backBoard[ton] & 2031616)-BOV_EVE) >> 16);
						if (ttb < 14)
							ttb = (recordData[REC_SV_EVENT+ttb]&0xFFFF)-1;
						else
							ttb = 10;
						makeEventDataDialog(ttb,true);
						evTo2P = 1;
					}
				}
			}
		}
	}
	else
	{
		if (dipaAct == 0)
		{
			evTo2P = 0;
		}
	}
}

void eraseEv2P()
{
	if (evTo2P > 0)
	{
		// Only closes a dialog that checkEv2P opened.
		killAct(dipaAct);
		evTo2P = 0;
	}
}

bool isBreakSekisyo()
{
	int st = recordData[10];
	// Requires recordData[10] to be non-negative, its upper-half index to be active, and bit
	// 4+index of recordData[3] to be set; index 2, for example, tests bit 6.
	return (st >= 0 && gma.activeSekisyo(st >> 16) && (recordData[3] & (1 << (4+(st >> 16))))!=0);
}

//====================================================
// <概要>再戦メッセージ</概要>
//====================================================
string mesRebat()
{
	if (batRebat)
	return "中断データから再開します。\n\n"+gma.getStringSaveData(1);
	return "ライフがありません。\nタイトル画面に戻ります。";
}


//2P側乱入対戦
public int frirenRead(int id)
{
	// The list holds 32 (id, count) pairs from REC_RENLIST; an unknown id returns 0.
	int wp;
	for (wp = 0; wp < 32; wp++)
	{
		if (recordData[REC_RENLIST+wp*2] == id)
		{
			return recordData[REC_RENLIST+wp*2+1];
		}
	}
	return 0;
}

public void frirenWrite(int id,int num)
{
	int wp;
	for (wp = 0; wp < 32; wp ++)
	{
		if (recordData[REC_RENLIST+wp*2] == id)
		{
			// Only the id is zeroed; the stale count is overwritten when the slot is reused.
			recordData[REC_RENLIST+wp*2] = 0;
			break;
		}
	}
	
	frirenSort();
	
	// A count of 0 means removal, so nothing is re-added.
	if (num == 0) return;
	
	for (wp = 0; wp < 32; wp ++)
	{
		if (recordData[REC_RENLIST+wp*2] == 0)
		{
			recordData[REC_RENLIST+wp*2] = id;
			recordData[REC_RENLIST+wp*2+1] = num;
			break;
		}
	}
	// When the list is full, the oldest pair is shifted out and the new pair goes last. The fixed
	// indices 898, 958 and 959 line up with the list only when REC_RENLIST is 896.
	if (wp >= 32)
	{
		System.Array.Copy(recordData,896+2,recordData,REC_RENLIST,31*2);
		recordData[958] = id;
		recordData[959] = num;
	}
}

void frirenSort()
{
	int wp;
	int top = 0;
	// Two-pointer compaction that keeps order: top is the first free pair and wp scans ahead. Ids
	// A,0,B,0,C become A,B,C,0,0.
	for (wp = 2; wp < 64; )
	{
		if (recordData[REC_RENLIST+top] != 0)
		{
			top += 2;
			if (wp < top+2) wp = top+2;
			continue;
		}
		else if (recordData[REC_RENLIST+wp] == 0)
		{
			wp += 2;
		}
		else
		{
			recordData[REC_RENLIST+top] = recordData[REC_RENLIST+wp]; recordData[REC_RENLIST+wp] = 0;
			recordData[REC_RENLIST+top+1] = recordData[REC_RENLIST+wp+1]; recordData[REC_RENLIST+wp+1] = 0;
			wp += 2;
			top += 2;
		}
	}
}

void sendOneData(int sw,int d1)
{
	if ((gameType & 128) == 0)
		return;
	if (gma.checkRoomOff()) return;
	
	pho.sendAnsData(sw,d1);
}

void send4Data(int sw,int d1,int d2,int d3,int d4)
{
	if ((gameType & 128) == 0)
		return;
	if (gma.checkRoomOff()) return;
	
	pho.sendAnsData(sw,d1,d2,d3,d4);
}

void sendCVData(int d1,int d2,int d3,int d4)
{
	// timeShock is reset even when nothing is sent; backCV keeps the last values sent.
	timeShock = 0;
	if ((gameType & 128) == 0)
		return;
	if (gma.checkRoomOff()) return;
	
	pho.sendAnsData(15,d1,d2,d3,d4);
	backCV[0] = d1;
	backCV[1] = d2;
	backCV[2] = d3;
	backCV[3] = d4;

}

bool rcvCVData()
{
	if ((gameType & 128) == 0)
		return false;
	if (gma.checkRoomOff()) return false;
	// A nonzero low nibble of ansCore means an answer arrived.
	if ((pho.ansCore & 0xf) == 0)
		return false;
	
	timeShock = 0;
	gma.getAns(pho.ansCore&0xf);
	return true;
}


bool comodeChange(bool sw)
{
	// Returns at once when bit 4096 is set without 8192.
	if ((gameType & 12288) == 4096)
		return false;

	if (gma.checkRoomOff())
	{
		// Once the room is off, switches to the 4096 mode and issues mamoCommand(256).
		gameType = (gameType&~8192)|4096;
		if ((gameType & 2) == 0)
		gameType |= 16384;
		gma.mamoCommand(256);
		return true;
	}
	if (sw)
	{
		// Counts calls without traffic, because the send and receive helpers reset timeShock; past
		// 2400 it ends the match with matchWait, or 1 when that is not positive.
		if (++timeShock > 2400)
		{
		   gma.offMatch((matchWait <= 0)?1:matchWait);
		}
	}
	return false;
}

void saveBanmen()
{
	// Bit 0 of recordData[5] marks a saved match. Packed fields such as stage + course*65536 are
	// unpacked by continueData with >>16 and & 0xFFFF.
	recordData[5] |= 1;
	
	recordData[REC_SV_STAGE] = seleStage+seleCourse*65536;
	
	recordData[REC_SV_TYPE] = gameType;
	recordData[REC_SV_GORG] = gorgType;
	recordData[REC_SV_GOVER] = overType;
	
	recordData[REC_SV_STSIDE] = stSide;
	recordData[REC_SV_PLSIDE] = plSide;

	recordData[REC_SV_BTURN] = bturn;
	recordData[REC_SV_BTIME] = btime;
	
	recordData[REC_SV_CHARA] = vsChara[1];

	recordData[REC_SV_TIKEI] = stgBack+(stgTenki<<8);
	recordData[REC_SV_DELAY] = stgDelay;
	recordData[REC_SV_ROCK] = biRock[0]+biRock[1]*2+passCount*4;
	
	recordData[REC_SV_SEED] = ranSeed;

	recordData[REC_SV_AI] = noulev[1];
	recordData[REC_SV_HOU] = nouhou[1];
	recordData[REC_SV_BOCAT] = bocat+boNow*256;
	recordData[REC_SV_DOTSZ] = ((int)bsizeX << 16)+(int)bsizeY;
	
	recordData[REC_SV_SUBTUT] = subTuto;
	
	recordData[REC_SV_WINMODE] = winMode;
	
	recordData[REC_SV_WLIST] = wlist1P + (wlist2P << 16);
	recordData[REC_SV_PREITEM] = preItem;
	
	gsb.storeName(vsName[1],recordData,REC_SV_NAME,16);
	
	int wp;
	int rep = 0;
	// REC_SV_TIT is a variable-length list: two values per preItem bit, then one per wlist2P bit.
	for (wp = 0; wp < 16; wp ++)
	{
		if ((preItem & 1<<wp) != 0)
		{
			recordData[REC_SV_TIT+rep] = decoInt(recordData[192+wp]);
			recordData[REC_SV_TIT+rep+1] = decoInt(recordData[224+wp]);
			rep += 2;
		}
	}
	for (wp = 0; wp < 16; wp ++)
	{
		if ((wlist2P & 1<<wp) != 0)
		{
			recordData[REC_SV_TIT+rep] = decoInt(recordData[240+wp]);
			rep++;
		}
	}
	
	// Both 144-cell boards go to fixed blocks at 2048 and 2192.
	for (wp = 0; wp < 144; wp ++) 
	{
		recordData[2048+wp] = backBoard[wp];
		recordData[2192+wp] = komaBoard[wp];
	}
	
	recordData[REC_SV_AEVENT] = aevFlag;
	if ((aevFlag&BA_SETTI) != 0)
	{
		// aevFlag is stored before bit 0x8000000 is cleared, so the saved value keeps that bit.
		aevFlag &= ~0x8000000;
		recordData[REC_SV_EFFECT] = orgItem + (tePoint << 16) + ((isEffect&0xf0) << 20);
		recordData[REC_SV_AIEVENT] = aiEvent;
	}
	
	osc.saveRecord();
}

bool checkSaveGame()
{
	int wp;
	wp = recordData[10];
	if (wp < 0) return false;
	wp &= 0xFFFF;
	// A save exists when recordData[10] is non-negative and its low 16 bits are below 1000.
	return (wp >= 0 && wp < 1000);
}

public void continueData(bool sw)
{
	// Restores only these fields, and gameType only through GTM_COMODE. When the 4480 bits equal
	// exactly 128 it also calls mamoMake, and sw picks which command is sent.
	gameType = (recordData[REC_SV_TYPE]&GTM_COMODE);
	gorgType = recordData[REC_SV_GORG];
	overType = recordData[REC_SV_GOVER];
	seleCourse = recordData[REC_SV_STAGE] >> 16;
	seleStage = recordData[REC_SV_STAGE]&0xFFFF;
	vsMaster = true;
	maxStage = gma.getMaxStage(seleCourse);
	matStage = seleStage+seleCourse*65536;
	if ((gameType & 4480) == 128)
	{
		gma.mamoMake();
		if (sw) gma.mamoCommand(1536);
		else
		gma.mamoCommand(512);
	}
	else
	{
	    if (sw) gma.mamoCommand(1024);
		else
		gma.mamoCommand(256);
	}


}

bool checkSubTuto(int sw,bool wr)
{
	// Only on course 0, stage 0: returns true the first time bit sw is unseen, and wr marks it as
	// seen.
	if (seleStage == 0 && seleCourse == 0)
	{
		if (SEB[9] > 0 || recordData[16] == 0)
		{
			if ((subTuto&(1<<sw)) == 0)
			{
				if (wr)
				subTuto |= 1<<(sw&31);
				return true;
			}
		}
	}
	return false;
}
int sensekiMode(int sw)
{
	// Returns -1 for bit 256, for 4096 with a kind other than 17, and for sw outside 0-1.
	// Otherwise it returns 0 (kind 16, or neither 4096 nor 8192), 3 (not kind 17), 1 (kind 17
	// without bit 64) or 2.
	int nk = (gameType & 31);
	if (nk == 16) return 0;
	if (sw == 0 || sw == 1)
	{
		if ((gameType & 256) != 0) return -1;
		if ((gameType & 12288) == 0) return 0;

		if ((gameType & 4096) != 0 && nk != 17) return -1;
		
		if (nk != 17) return 3;
		if ((gameType & 64) == 0) return 1;
		return 2;
	}
	return -1;
}

int nanComu()
{
	// Returns 4 when 8192 is set. Without 4096 it returns 1 or 0 by bit 256; otherwise 3 when bit
	// 14 or 15 is set, else 2.
	if ((gameType & 8192) != 0) return 4;
	if ((gameType & 4096) == 0)
	{
	return (((gameType & 256) == 0)?0:1);	
	}
	return (((gameType & 49152) != 0)?3:2);
}
}
