/*
 * Sets up, draws and plays a 12x12 board kept in two shared 144-cell arrays: backBoard holds
 * packed tile flags and komaBoard holds pieces. initBackData fills both, either from the course
 * table or from a save in recordData. Drawing then has to run in a fixed order: makeChipMap turns
 * backBoard into chip codes in backData, makeOutLine derives edge pieces into futidata and their
 * count futicou, and drawLayBack builds the GameObjects in the boardObject slots. bitanKoma places
 * a piece and converts enclosed lines in eight directions, and countKoma tallies the two sides.
 * makeTenMap compares sumiCheckAI results before and after simulated block shifts and stores the
 * difference in aisup.
 */
using UnityEngine;

public partial class player:ascPre
{
	/// <summary>
	/// With sw 0 it builds a new board from the course table, and with sw 1 or 3 it restores from
	/// recordData; any other value only clears both boards and resets aisup and boardKomaDet.
	/// </summary>
	void initBackData(int sw)
	{
		int a,b,d,g,h,i,m,o,p,r,t,u;
		// When the board is rotated, the piece lookup uses the second group of four TBL_CONV_KOMA
		// entries.
		int ofsc=(ascPre.banrot?4:0);
		int seleStage=ascPre.seleStage;
		fillArray(ascPre.backBoard,0);
		fillArray(ascPre.komaBoard,0);
		boardKomaDet=-1;
		aisup=null;
		if(sw==0)
		{
			aevFlag=subTuto=winMode=fikeysw=aiEvent=ascPre.btime=ascPre.bturn=passCount=0;
			ascPre.biRock[1]=ascPre.biRock[0]=ascPre.SEB[4];
			talkSide=-1;
			short[] TBL_CUD=calBanCourse(ascPre.seleCourse,seleStage);
			// Packs 14 pairs of table entries, starting at index 10, into event slots: the even
			// entry goes in the low 16 bits and the odd entry is shifted into the high 16.
			for(i=0;i<14;i++)
				ascPre.recordData[REC_SV_EVENT+i]=TBL_CUD[10+i*2]+(TBL_CUD[10+i*2+1]<<16);
			// The AI level and style are picked by mode only when gameType has none of the bits in
			// mask 12544; otherwise they are fixed at 2 and 0.
			if((ascPre.gameType&12544)==0)
			{
				if((ascPre.gameType&0x1f)==16)
				{
					noulev[1]=4;
					nouhou[1]=0;
				}
				else if(checkVSGenDou(-1))
				{
					noulev[1]=ascPre.recordData[REC_GENDOU_AI];
					nouhou[1]=ascPre.recordData[REC_GENDOU_HOU];
					aevFlag|=BA_FIRE;
					ascPre.recordData[44]=ascPre.recordData[REC_GENDOU_ID];
					ascPre.recordData[45]=ascPre.recordData[769];
				}
				else if(ascPre.seleCourse<1)
				{
					// Course 0 reads the high bytes of entries 8 and 9, and other courses read the
					// low bytes; with entry 8 = 0x0305, the level is 3 on course 0 and 5
					// elsewhere.
					p=TBL_CUD[8]>>8;
					noulev[1]=p&0xff;
					p=TBL_CUD[9]>>8;
					nouhou[1]=p&0xff;
				}
				else
				{
					p=TBL_CUD[8];
					noulev[1]=p&0xff;
					p=TBL_CUD[9];
					nouhou[1]=p&0xff;
				}
			}
			else
			{
				noulev[1]=2;
				nouhou[1]=0;
			}
			// Entry 0 packs the width (high byte) and height (low byte), and entry 1 packs the
			// start column a and row b; a 0x0806 board gives g=8 and h=6, so bocat is 1.
			h=TBL_CUD[0];
			g=h>>8;
			h&=0xff;
			b=TBL_CUD[1];
			a=b>>8;
			b&=0xff;
			// r is the cell count and the distance from each tile word at index 38 onward to its
			// matching second word t.
			r=g*h;
			if((g<=6)&&(h<=6))ascPre.bocat=0;
			else if((g<=8)&&(h<=8))ascPre.bocat=1;
			else if((g<=10)&&(h<=10))ascPre.bocat=2;
			else ascPre.bocat=3;
			ascPre.boNow=ascPre.bocat;
			bsizeX=g;
			bsizeY=h;
			// d is the corner cell index; rotation mirrors both axes and writes backwards, so a=2,
			// b=3 gives d=38 unrotated and 105 rotated.
			if(ascPre.banrot==false)d=b*12+a;
			else d=(11-b)*12+(11-a);
			o=38;
			u=0;
			for(m=0;m<h;m++)
			{
				for(i=0;i<g;i++)
				{
					// Low 16 bits come from the tile word, t's low byte goes into bits 16-23, and
					// bits 8-9 of t select the piece through TBL_CONV_KOMA.
					t=TBL_CUD[o+r];
					if((t&0x1f)==0x1e)u=1;
					p=(TBL_CUD[o++]&0xffff)+((t&0xff)<<16);
					// Type-0x10 tiles whose column and row parity differ get bit 0x20000000, which
					// makeChipMap shows as 0x4000.
					if(((p&0xf0)==0x10)&&(((i&1)^(m&1))!=0))p|=0x20000000;
					ascPre.backBoard[ascPre.banrot==false?(d+m*12+i):(d-m*12-i)]=p;
					ascPre.komaBoard[ascPre.banrot==false?(d+m*12+i):(d-m*12-i)]=TBL_CONV_KOMA[((t>>8)&3)+ofsc];
				}
			}
			// If any cell had marker 0x1e in bits 16-20, course 0 clears those markers; other
			// courses clear 0x1f fields and turn 0x1e into 0x1f.
			if(u>0)
			{
				if(ascPre.seleCourse==0)
				{
					for(i=0;i<144;i++)
					{
						r=ascPre.backBoard[i];
						if((r&0x1f0000)==0x1e0000)
							ascPre.backBoard[i]=r&(~0x1f0000);
					}
				}
				else
				{
					for(i=0;i<144;i++)
					{
						r=ascPre.backBoard[i];
						if((r&0x1f0000)==0x1f0000)
							ascPre.backBoard[i]=r&(~0x1f0000);
						else if((r&0x1f0000)==0x1e0000)
							ascPre.backBoard[i]=r|0x1f0000;
					}
				}
			}
			// Mask 0xe0 also matches 0x50 tiles; d gathers same-kind neighbours (1 right, 4 left,
			// 2 below, 8 above), so right plus below gives d=3 for TBL_KUBOTI_DATA.
			for(m=0;m<12;m++)
			{
				for(i=0;i<12;i++)
				{
					o=m*12+i;
					p=ascPre.backBoard[o];
					if((p&0xe0)==0x40)
					{
						d=0;
						if((i<11)&&((ascPre.backBoard[o+1]&0xe0)==0x40))d=1;
						if((i>0)&&((ascPre.backBoard[o-1]&0xe0)==0x40))d|=4;
						if((m<11)&&((ascPre.backBoard[o+12]&0xe0)==0x40))d|=2;
						if((m>0)&&((ascPre.backBoard[o-12]&0xe0)==0x40))d|=8;
						ascPre.backBoard[o]=p+TBL_KUBOTI_DATA[d];
					}
				}
			}
			// Same neighbour scheme, but only exact 0x60 tiles join, with offsets from
			// TBL_IKADA_DATA.
			for(m=0;m<12;m++)
			{
				for(i=0;i<12;i++)
				{
					o=m*12+i;
					p=ascPre.backBoard[o];
					if((p&0xf0)==0x60)
					{
						d=0;
						if((i<11)&&((ascPre.backBoard[o+1]&0xf0)==0x60))d=1;
						if((i>0)&&((ascPre.backBoard[o-1]&0xf0)==0x60))d|=4;
						if((m<11)&&((ascPre.backBoard[o+12]&0xf0)==0x60))d|=2;
						if((m>0)&&((ascPre.backBoard[o-12]&0xf0)==0x60))d|=8;
						ascPre.backBoard[o]=p+TBL_IKADA_DATA[d];
					}
				}
			}
		}
		else if((sw==1)||(sw==3))
		{
			// Bit 0 and bit 1 are the two rock flags, and bits 2-3 are passCount.
			p=ascPre.recordData[REC_SV_ROCK];
			ascPre.biRock[0]=p&1;
			ascPre.biRock[1]=(p>>1)&1;
			passCount=(p>>2)&3;
			ascPre.ranSeed=ascPre.recordData[REC_SV_SEED];
			ascPre.bturn=ascPre.recordData[REC_SV_BTURN];
			ascPre.btime=ascPre.recordData[REC_SV_BTIME];
			noulev[1]=ascPre.recordData[REC_SV_AI];
			nouhou[1]=ascPre.recordData[REC_SV_HOU];
			ascPre.bocat=ascPre.recordData[REC_SV_BOCAT]&0xff;
			ascPre.boNow=ascPre.recordData[REC_SV_BOCAT]>>8;
			subTuto=ascPre.recordData[REC_SV_SUBTUT];
			winMode=ascPre.recordData[REC_SV_WINMODE];
			// Width is stored in the high 16 bits and height in the low 16.
			p=ascPre.recordData[REC_SV_DOTSZ];
			bsizeX=p>>16;
			bsizeY=p&0xffff;
			// The saved boards sit at 0x800 and at 0x890, which is 0x800 plus 144.
			for(i=0;i<144;i++)
			{
				ascPre.backBoard[i]=ascPre.recordData[0x800+i];
				ascPre.komaBoard[i]=ascPre.recordData[0x890+i];
			}
			aevFlag=ascPre.recordData[REC_SV_AEVENT];
			// Only sw 1 with BA_SETTI set restores the item state; isEffect takes bits 24-27 into
			// its high nibble, so p=0x05000000 gives 0x50.
			if((sw==1)&&((aevFlag&BA_SETTI)!=0))
			{
				aevFlag&=~0x08000000;
				p=ascPre.recordData[REC_SV_EFFECT];
				ascPre.orgItem=p&0xffff;
				tePoint=(p>>16)&0xff;
				isEffect=(p>>20)&0xf0;
				ascPre.useItem=ascPre.orgItem&0xf;
				aiEvent=ascPre.recordData[REC_SV_AIEVENT];
			}
		}
	}
	/// <summary>
	/// Mirrors a cell through the board centre: 38 (column 2, row 3) maps to 105.
	/// </summary>
	int vsRevPos(int po)
	{
		int a=po%12;
		int b=po/12;
		return (11-b)*12+(11-a);
	}
	/// <summary>
	/// Only event type 7 builds aisup, and sw forces a rebuild. After this runs, 1 means a piece
	/// passes sumiCheckAI only now, 2 means it passes only after the simulated shifts, and 0 means
	/// neither or both.
	/// </summary>
	void makeTenMap(bool sw)
	{
		if(sw) aisup=null;
		if(aisup!=null)return;
		if((aevFlag&0x100)!=0)return;
		if((ascPre.recordData[REC_SV_EVENT]&0xffff)!=7)return;
		aisup=new int[144];
		// da is a scratch copy with BA_KOMA set on occupied cells, and po tracks each cell's
		// starting index so results map back to origins.
		int[] da=new int[144]; 
		int[] po=new int[144];
		System.Array.Copy(ascPre.backBoard,0,da,0,144);
		int j=0;
		for(int i=0;i<144;i++)
		{
			po[i]=i;
			if(ascPre.komaBoard[i]>0)da[i]|=BA_KOMA;
		}
		for(j=0;j<144;j++)
			if(((da[j]&BA_KOMA)!=0)&&sumiCheckAI(da,j))
				aisup[j]=1;
		// Up to four consecutive type-7 events move the cells of group m+1 (bits 12-15) a steps:
		// c=0 right, 1 down, 2 left, 3 up.
		for (int m=0; m<4;m++)
		{
			int c=ascPre.recordData[REC_SV_EVENT+m];
			if((c&0xffff)!=7)break;
			int a=(c>>20)&15;
			c=(c>>24)&15;
			int x=(m+1)<<12;
			if(c>=2)
			{
				int hk=a*((c!=2)?-12:-1);
				// For negative shifts the scan runs upward and for positive shifts downward, so a
				// moved cell is never met again in the same pass.
				for(j=0;j<144;j++)
				{
					if((da[j]&(15<<12))==x)
					{
						da[j+hk]=da[j];da[j]=0;
						po[j+hk]=po[j];po[j]=-1;
					}
				}
			}
			else
			{
				int hk=a*((c!=0)?12:1);
				for(j=143;j>=0;j--)
				{
					if((da[j]&(15<<12))==x)
					{
						da[j+hk]=da[j];da[j]=0;
						po[j+hk]=po[j];po[j]=-1;
					}
				}
			}
		}
		for(j=0;j<144;j++)
		{
			if(((da[j]&BA_KOMA)!=0)&&sumiCheckAI(da,j))
			{
				int dst=po[j];
				if(dst>=0)
				{
					// A piece that passed before and passes again is reset to 0.
					if(aisup[dst]!=0)
						aisup[dst]=0;
					else
						aisup[dst]=2;
				}
			}
		}
	}
	/// <summary>
	/// Passes only when exactly one horizontal and one vertical neighbour are occupied (t1/t2: 1
	/// right or below, 2 left or above). It then rejects if the diagonal opposite both is occupied,
	/// and accepts if either remaining side diagonal is empty or off the board. Example: pt=13 with
	/// right and below occupied and up-left and up-right empty returns true.
	/// </summary>
	bool sumiCheckAI(int[] board,int pt)
	{
		int px=pt%12;
		int py=pt/12;
		int t1=0;
		int t2=0;
		if((px<11)&&((board[pt+1]&BA_KOMA)!=0))t1|=1;
		if((px>0)&&((board[pt-1]&BA_KOMA)!=0))t1|=2;
		if((py<11)&&((board[pt+12]&BA_KOMA)!=0))t2|=1;
		if((py>0)&&((board[pt-12]&BA_KOMA)!=0))t2|=2;
		if((t1==0)||(t2==0)||(t1==3)||(t2==3))return false;
		if((t2&1)!=0)
		{
			if((t1&1)!=0)
			{
				if((px>0)&&(py>0)&&((board[pt-1-12]&BA_KOMA)!=0))
					return false;
				if((px==11)||(py==0)||((board[pt+1-12]&BA_KOMA)==0))
					return true;
				if((px==0)||(py==11)||((board[pt-1+12]&BA_KOMA)==0))
					return true;
				return false;
			}
			else
			{
				if((px<11)&&(py>0)&&((board[pt+1-12]&BA_KOMA)!=0))
					return false;
				if((px==11)||(py==11)||((board[pt+1+12]&BA_KOMA)==0))
					return true;
				if((px==0)||(py==0)||((board[pt-1-12]&BA_KOMA)==0))
					return true;
				return false;
			}
		}
		else
		{
			if((t1&1)!=0)
			{
				if((px>0)&&(py<11)&&((board[pt-1+12]&BA_KOMA)!=0))
					return false;
				if((px==11)||(py==11)||((board[pt+1+12]&BA_KOMA)==0))
					return true;
				if((px==0)||(py==0)||((board[pt-1-12]&BA_KOMA)==0))
					return true;
				return false;
			}
			else
			{
				if((px<11)&&(py<11)&&((board[pt+1+12]&BA_KOMA)!=0))
					return false;
				if((px==11)||(py==0)||((board[pt+1-12]&BA_KOMA)==0))
					return true;
				if((px==0)||(py==11)||((board[pt-1+12]&BA_KOMA)==0))
					return true;
				return false;
			}
		}
	}
	/// <summary>
	/// Occupying a cell clears bits 0x0c000000, as makeChipMap also does for occupied cells.
	/// </summary>
	void setKomaData(int x,int y,int dt)
	{
		int pos=y*12+x;
		ascPre.komaBoard[pos]=dt;
		ascPre.backBoard[pos]&=~0x0c000000;
	}
	void drawAllBack()
	{
		drawAllBack(15,-1);
	}
	/// <summary>
	/// la 2 destroys only slot 3 and la 8 only slot 0; any other value destroys slots 0-5 and
	/// forces all four layer bits. makeChipMap must run before makeOutLine, because the outline
	/// reads backData and sets futicou.
	/// </summary>
	void drawAllBack(int la,int sw)
	{
		if(la==2)
		{
			killDroid(ascPre.boardObject[3]);
			ascPre.boardObject[3]=null;
		}
		else if(la==8)
		{
			killDroid(ascPre.boardObject[0]);
			ascPre.boardObject[0]=null;
		}
		else
		{
			killDroid(ascPre.boardObject[0]);ascPre.boardObject[0]=null;
			killDroid(ascPre.boardObject[1]);ascPre.boardObject[1]=null;
			killDroid(ascPre.boardObject[5]);ascPre.boardObject[5]=null;
			killDroid(ascPre.boardObject[2]);ascPre.boardObject[2]=null;
			killDroid(ascPre.boardObject[3]);ascPre.boardObject[3]=null;
			killDroid(ascPre.boardObject[4]);ascPre.boardObject[4]=null;
			la|=15;
		}
		makeChipMap(ascPre.backData,sw);
		makeOutLine(futidata,ascPre.backData);
		drawLayBack(ascPre.boardObject,0,la);
	}
	/// <summary>
	/// Layer bit 1 fills slots rof+1, +2 and +5, bit 4 fills rof+4, and bit 2 fills rof+3 with two
	/// objects, the second bobbing ±4 around -35 over a 90-tick cycle. Bit 8 fills rof with futicou
	/// models.
	/// </summary>
	void drawLayBack(GameObject[][] droray,int rof,int la)
	{
		if((la&1)!=0)
		{
			droray[rof+1]=new GameObject[1];
			ascPre.exg.drawMapChip(ascPre.matbox[23],0,0,0,0x460046,0,0xc000c,ascPre.backData,eda.DTBL_BACK_BOARD,0,0xff,0x100ff,0,0,0x400a,ascPre.drobal[7],droray[rof+1],0);
			droray[rof+1][0].renderer.material.renderQueue=2980;
			droray[rof+2]=new GameObject[1];
			ascPre.exg.drawMapChip(ascPre.matbox[23],0,0,0,0x460046,0,0xc000c,ascPre.backData,eda.DTBL_BACK_OVER,8,0x3f,0x9001f,8,0,0x404a,ascPre.drobal[7],droray[rof+2],0);
			droray[rof+2][0].renderer.material.renderQueue=2990;
			droray[rof+5]=new GameObject[1];
			ascPre.exg.drawMapChip(ascPre.matbox[22],0,0,0,0x460046,0,0xc000c,ascPre.backData,eda.DTBL_BACK_OVER,14,1,0x10001,0,0,0x404a,ascPre.drobal[7],droray[rof+5],0);
		}
		if((la&4)!=0)
			drawSRPanel(23,-7,eda.DTBL_BACK_OVER,20,15,0x1000b,0,0x40ca,droray,rof+4);
		if((la&2)!=0)
		{
			droray[rof+3]=new GameObject[2];
			ascPre.exg.drawMapChip(ascPre.matbox[26],0,0,0,0x460046,0,0xc000c,ascPre.backData,eda.DTBL_SHADOW_EVENT,16,15,0x1000b,0,0,0x40ca,ascPre.drobal[7],droray[rof+3],0);
			ascPre.exg.drawMapChip(ascPre.matbox[25],0,Mathf.Sin((ascPre.dTiming%90)*Mathf.PI/45)*4-35,0,0x460046,0,0xc000c,ascPre.backData,eda.DTBL_BACK_EVENT,16,15,0x1000b,0,0,0x40ca,ascPre.drobal[7],droray[rof+3],1);
		}
		if((la&8)!=0)
		{
			droray[rof]=new GameObject[futicou];
			drawDodai(ascPre.drobal[7],droray[rof]);
		}
	}
	/// <summary>
	/// The first call, with anc|0x1000, returns how many objects are needed; the slot is only
	/// allocated and drawn when that count is positive.
	/// </summary>
	void drawSRPanel(int mb,float z,float[] ddt,int sht,int msk,int ski,int cco,int anc,GameObject[][] droray,int st)
	{
		int c=ascPre.exg.drawMapChip2(ascPre.matbox[mb],0,0,z,0x460046,0,0xc000c,ascPre.backData,ddt,sht,msk,ski,cco,0,anc+0x1000,ascPre.drobal[7],droray[st],0);
		if(c>0)
		{
			droray[st]=new GameObject[c];
			ascPre.exg.drawMapChip2(ascPre.matbox[mb],0,0,z,0x460046,0,0xc000c,ascPre.backData,ddt,sht,msk,ski,cco,0,anc,ascPre.drobal[7],droray[st],0);
		}
	}
	/// <summary>
	/// sw below 0 shows every cell; 0-127 keeps only cells whose group (bits 12-15) equals sw;
	/// adding 128 hides that group instead, so 129 hides group 1. backBoard is also rewritten in
	/// place with flag bits by tile and overlay type.
	/// </summary>
	void makeChipMap(int[] data,int sw)
	{
		int i,a,c,off=(ascPre.stgTenki==2||ascPre.stgTenki==3?1:0);
		fillArray(data,0);
		bool outSw=((sw&128)==0?false:true);
		if(sw>=128)sw&=127;
		for(i=0;i<144;i++)
		{
			if((a=ascPre.backBoard[i])<=0)continue;
			if(sw>=0)
			{
				if(outSw==true)
				{
					if(((a&0xf000)>>12)==sw)
					{
						data[i]=0;
						continue;
					}
				}
				else if(((a&0xf000)>>12)!=sw)
				{
					data[i]=0;
					continue;
				}
			}
			a&=BOA_ALL;
			switch(a&0xf0)
			{
				case 0x10:
					a|=0x0c000000;
					data[i]=off+1;
					break;
				case 0x20:
					a|=0x0d000000;
					data[i]=3585+off*257;
					break;
				case 0x40:
					a|=0x0c000000;
					data[i]=0x10+(a&0xf);
					break;
				case 0x50:
					data[i]=0x20+(a&0xf);
					break;
				case 0x60:
					a|=0x0c000000;
					data[i]=(0x10+(a&0xf))<<8;
					break;
			}
			c=a&0x1f0000;
			// Event cells other than 0x50 tiles, with overlay 0 or BOV_ATYU, get an event code in
			// bits 16 and up: field 0x1f uses 0xb, and the others index the event slots by
			// (field-BOV_EVE)/65536.
			if((c>=BOV_EVE)&&((a&0xf0)!=0x50))
			{
				if(((a&0xf00)==0)||((a&0xf00)==BOV_ATYU))
				{
					if(c==0x1f0000)
						data[i]|=0xb0000;
					else
					{
						c=(c-BOV_EVE)/65536;
						data[i]|=(ascPre.recordData[REC_SV_EVENT+c]&0xffff)<<16;
					}
				}
			}
			switch(a&0xf00)
			{
				case 0x400:
					a|=0x03000000;
					a&=~0x0c000000;
					data[i]|=off!=0?OVS_DFMASK:OVS_SPMASK;
					break;
				case 0x100:
					a|=0x03000000;
					a&=~0x0c000000;
					data[i]|=0x700000;
					break;
				case 0x500:
					a|=BA_BREAK;
					a&=~0x0d000000;
					data[i]|=OVS_ANIME;
					break;
				case 0x200:
					a|=BA_BREAK;
					a&=~0x0d000000;
					data[i]|=0x800000;
					break;
				case 0x600:
					a|=BA_BREAK;
					a&=~0x0d000000;
					data[i]|=OVS_MULTI;
					break;
				case 0x700:
					break;
				case 0x300:
					a|=0x07000000;
					data[i]|=0x900;
					break;
			}
			if((a&0x20000000)!=0)
				data[i]|=0x4000;
			if(ascPre.komaBoard[i]!=0)
				a&=~0x0c000000;
			ascPre.backBoard[i]=a;
		}
	}
	/// <summary>
	/// G records which of the eight neighbours also show and aren't 0x60 tiles: 0x01 right, 0x02
	/// down-right, 0x04 down, 0x08 down-left, 0x10 left, 0x20 up-left, 0x40 up, 0x80 up-right. Each
	/// nibble of data describes one corner from three of those bits, and some combinations write
	/// nothing.
	/// </summary>
	void makeOutLine(int[] data,int[] disd)
	{
		int a,b,d;
		fillArray(data,0);
		int W=12;
		futicou=0;
		for(b=0;b<12;b++)
		{
			for(a=0;a<12;a++)
			{
				d=b*12+a;
				if(((disd[d]&CUT_MATERIAL)<=0)||((ascPre.backBoard[d]&0xf0)==0x60))continue;
				int G=0;
				if(b>0)
				{
					if((a>0)&&((disd[d-1-W]&CUT_MATERIAL)!=0)&&((ascPre.backBoard[d-1-W]&0xf0)!=0x60))G|=0x20;
					if(((disd[d-W]&CUT_MATERIAL)!=0)&&((ascPre.backBoard[d-W]&0xf0)!=0x60))G|=0x40;
					if((a<11)&&((disd[d+1-W]&CUT_MATERIAL)!=0)&&((ascPre.backBoard[d+1-W]&0xf0)!=0x60))G|=0x80;
				}
				if((a>0)&&((disd[d-1]&CUT_MATERIAL)!=0)&&((ascPre.backBoard[d-1]&0xf0)!=0x60))G|=0x10;
				if((a<11)&&((disd[d+1]&CUT_MATERIAL)!=0)&&((ascPre.backBoard[d+1]&0xf0)!=0x60))G|=0x01;
				if(b<11)
				{
					if((a>0)&&((disd[d-1+W]&CUT_MATERIAL)!=0)&&((ascPre.backBoard[d-1+W]&0xf0)!=0x60))G|=0x08;
					if(((disd[d+W]&CUT_MATERIAL)!=0)&&((ascPre.backBoard[d+W]&0xf0)!=0x60))G|=0x04;
					if((a<11)&&((disd[d+1+W]&CUT_MATERIAL)!=0)&&((ascPre.backBoard[d+1+W]&0xf0)!=0x60))G|=0x02;
				}
				int h;
				if((h=G&0x70)<0x70)
				{
					// futicou is incremented and then undone when nothing is written, so it equals
					// the number of nonzero nibbles; an isolated cell gets 0x1111 and adds 4.
					futicou++;
					if(h==0)data[d]=1;
					else if(h==0x50)data[d]=3;
					else if(h==0x10)data[d]=2;
					else if(h==0x20)data[d]=4;
					else futicou--;
				}
				if((h=G&0xc1)<0xc1)
				{
					futicou++;
					if(h==0x00)data[d]|=0x10;
					else if(h==0x41)data[d]|=0x30;
					else if(h==0x40)data[d]|=0x20;
					else if(h==0x80)data[d]|=0x40;
					else futicou--;
				}
				if((h=G&0x1c)<0x1c)
				{
					futicou++;
					if(h==0x00)data[d]|=0x100;
					else if(h==0x14)data[d]|=0x300;
					else if(h==0x04)data[d]|=0x200;
					else futicou--;
				}
				if((h=G&7)<7)
				{
					futicou++;
					if(h==0x00)data[d]|=0x1000;
					else if(h==0x05)data[d]|=12288;
					else if(h==0x01)data[d]|=0x2000;
					else futicou--;
				}
			}
		}
	}
	/// <summary>
	/// Cell centres are (i-6)*70+35, so the board spans -420 to 420. Each nonzero nibble picks
	/// model N with its own rotation, value 2 shifts 35 units toward the cell edge, and pos
	/// advances once per model to match futicou.
	/// </summary>
	void drawDodai(GameObject oya,GameObject[] droray)
	{
		int i,j,c,d,g;
		int pos=0;
		for(j=0;j<12;j++)
		{
			for(i=0;i<12;i++)
			{
				c=(j*12+i);
				d=futidata[c];
				float px,py;
				px=(i-6)*70+35;
				py=(j-6)*70+35;
				if((g=d&0xf)>0)
				{
					if(g!=2)
						ascPre.exg.makeModel(string.Concat("banmen/stage_model0",g),px,py,1,0x4000,oya,droray,pos++,1,Quaternion.Euler(0,0,180));
					else
						ascPre.exg.makeModel(string.Concat("banmen/stage_model0",g),px-35,py,1,0x4000,oya,droray,pos++,1,Quaternion.Euler(0,0,180));
				}
				if((g=d&0xf0)>0)
				{
					g>>=4;
					if(g!=2)
						ascPre.exg.makeModel(string.Concat("banmen/stage_model0",g),px,py,1,0x4000,oya,droray,pos++,1,Quaternion.Euler(0,0,90));
					else
						ascPre.exg.makeModel(string.Concat("banmen/stage_model0",g),px,py-35,1,0x4000,oya,droray,pos++,1,Quaternion.Euler(0,0,90));
				}
				if((g=d&0xf00)>0)
				{
					g>>=8;
					if(g!=2)
						ascPre.exg.makeModel(string.Concat("banmen/stage_model0",g),px,py,1,0x4000,oya,droray,pos++,1,Quaternion.Euler(0,0,270));
					else
						ascPre.exg.makeModel(string.Concat("banmen/stage_model0",g),px,py+35,1,0x4000,oya,droray,pos++,1,Quaternion.Euler(0,0,270));
				}
				if((g=d&0xf000)>0)
				{
					g>>=12;
					if(g!=2)
						ascPre.exg.makeModel(string.Concat("banmen/stage_model0",g),px,py,1,0x4000,oya,droray,pos++,1,Quaternion.Euler(0,0,0));
					else
						ascPre.exg.makeModel(string.Concat("banmen/stage_model0",g),px+35,py,1,0x4000,oya,droray,pos++,1,Quaternion.Euler(0,0,0));
				}
			}
		}
	}
	/// <summary>
	/// Slot 6 is destroyed but not nulled before each occupied cell is redrawn.
	/// </summary>
	void drawAllKoma()
	{
		killDroid(ascPre.boardObject[6]);
		int i,j,d;
		for(j=0;j<12;j++)
		{
			for(i=0;i<12;i++)
			{
				d=ascPre.komaBoard[j*12+i];
				if(d>0)drawKoma(i,j,-1);
			}
		}
	}
	void drawNumKoma()
	{
		countKoma();
		dispKoma(0,ascPre.komaVolm[0]);
		dispKoma(1,ascPre.komaVolm[1]);
	}
	/// <summary>
	/// Piece value 1 counts for side 0 and any other positive value for side 1.
	/// </summary>
	void countKoma()
	{
		ascPre.komaVolm[0]=ascPre.komaVolm[1]=0;
		for(int i=0;i<144;i++)
		{
			int a=ascPre.komaBoard[i];
			if(a<=0)continue;
			if(a==1)
				ascPre.komaVolm[0]++;
			else
				ascPre.komaVolm[1]++;
		}
	}
	/// <summary>
	/// pos selects the parent objects (55/68 for side 0, 30/43 for side 1); counts below 10, below
	/// 100 and from 100 up use different layout values.
	/// </summary>
	void dispKoma(int pos,int vol)
	{
		ascPre.exg.preSetNumber(ascPre.matbox[3],0xc00a,ascPre.drobal[pos!=0?30:55],ascPre.drobal,pos!=0?43:68,null,0,0);
		ascPre.exg.drawImageNumber(168,79,-50,0x203,vol,ascPre.vsColor[pos]!=0?0x3CA:0x16803CA,0x200030,(vol>=10)?((vol>=100)?0x10001C:0x14001C):0x18001C,4,-4,0xc00a,ascPre.drobal,pos!=0?43:68);
	}
	/// <summary>
	/// Plays at fixPoint for plSide, fills bitanStar per direction and returns the total converted.
	/// </summary>
	int startBitan(bool sw)
	{
		bitaPoint=ascPre.fixPoint;
		tePosX=ascPre.fixPoint%12;
		tePosY=ascPre.fixPoint/12;
		int r=bitanKoma(tePosX,tePosY,ascPre.plSide,true,bitanStar,false);
		initBitan(sw);
		return r;
	}
	/// <summary>
	/// Returns 0 without change when the cell is occupied or not playable: normal play needs
	/// BA_KOMA, and rsw needs tile 0x50. Each direction walks over other-side pieces and counts
	/// them only if it reaches a side piece; an empty cell or the board edge gives 0. Example: side
	/// 1 at (3,3), value 2 at (4,3) and (5,3), and 1 at (6,3) converts 2.
	/// </summary>
	int bitanKoma(int x,int y,int side,bool sw,int[] rv,bool rsw)
	{
		int i,j,sum,pos,ax,ay,g;
		int plc=side;
		sum=0;
		if(rv!=null)fillArray(rv,0);
		if(ascPre.komaBoard[y*12+x]!=0)return 0;
		if(rsw==false)
		{ if((ascPre.backBoard[y*12+x]&BA_KOMA)==0)return 0; }
		else if((ascPre.backBoard[y*12+x]&0xf0)!=0x50)
			return 0;
		if(sw)setKomaData(x,y,side);
		for(i=0;i<8;i++)
		{
			ax=x+TBL_BITANX[i];
			ay=y+TBL_BITANY[i];
			g=0;
			while(true)
			{
				if((ax<0)||(ax>=12)||(ay<0)||(ay>=12)||((pos=ascPre.komaBoard[ay*12+ax])==0))
				{
					g=0;
					if(rv!=null)rv[i]=0;
					break;
				}
				else if(pos==plc)
				{
					if(rv!=null)rv[i]=g;
					sum+=g;
					break;
				}
				ax+=TBL_BITANX[i];
				ay+=TBL_BITANY[i];
				g++;
			}
			if(sw&&(g>0))
			{
				ax=x;
				ay=y;
				for(j=0;j<g;j++)
				{
					ax+=TBL_BITANX[i];
					ay+=TBL_BITANY[i];
					setKomaData(ax,ay,side);
				}
			}
		}
		return sum;
	}
	/// <summary>
	/// bitanStatus becomes 16 only when plSide is 1 and boardKomaDet is positive, otherwise 32, and
	/// 128 when sw is false; boardKomaDet then goes back to -1.
	/// </summary>
	void initBitan(bool sw)
	{
		tePosDotX=calTePosX(tePosX);
		tePosDotY=calTePosYI(tePosY);
		mdAction|=4;
		if(sw)
		{
			bitanObject[0]=new GameObject[][]{new GameObject[14]};
			bitanKobPhase[0]=new int[][]{new int[14]};
			if(ascPre.plSide!=1)
				bitanStatus=32;
			else if(boardKomaDet>0)
				bitanStatus=16;
			else
				bitanStatus=32;
			boardKomaDet=-1;
		}
		else
			bitanStatus=128;
	}
	void startDet()
	{
		boardKomaDet=0;
	}
	/// <summary>
	/// A positive boardKomaDet destroys the boardOnPos object in slot 6 and takes dt; otherwise the
	/// value only drops to dt when dt is lower.
	/// </summary>
	void closeDet(int dt)
	{
		if(boardKomaDet>0)
		{
			killDroid(ascPre.boardObject[6],boardOnPos,1);
			boardKomaDet=dt;
		}
		else if(boardKomaDet>dt)
			boardKomaDet=dt;
	}
}
