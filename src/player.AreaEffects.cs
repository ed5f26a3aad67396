/*
 * Runs timed effects on a 12-by-12 board whose cells are indexed y*12+x: a direction chooser for a
 * moving object, burn, flood and dry animations that spread ring by ring from a start cell, a snow
 * sequence on cells whose 0xf00 field is 0x600, and the river walks that build wave data.
 * backBoard and komaBoard hold the cell state. checkBoard is shared scratch space: the check and
 * make methods fill it with 256 marks or ring numbers, and the move methods read those rings on
 * later calls, so anything that refills it in between changes their timing. Per-effect state sits
 * in the AW_ arrays indexed by ix, and the move methods turn AW_COUNT1 into a local time for each
 * cell.
 */
using UnityEngine;
using System;

public partial class player : ascPre
{
	/// <summary>
	/// Replays the run animation for the direction in AW_COUNT1[ix] (0 = +x, 1 = +y, 2 = -x, 3 =
	/// -y, 128 = none found last time), then picks the next direction unless AW_COUNT2[ix] is
	/// positive. Candidates are tested first with checkEnUsi and, only if none pass, with
	/// checkTuUsi. The candidate list is shuffled and its first entry is stored; if neither pass
	/// finds one, 128 is stored.
	/// </summary>
	private void usiDIR(int ix)
	{

		// ============================================================================ //

		switch (AW_COUNT1[ix]) {
		case  0 :
		case 128 :  exg.goAnime(AW_DROID[ix][1],false,"FRUN_RIGHT"); break;
		case  1 :  exg.goAnime(AW_DROID[ix][1],false,"FRUN_DOWN");  break;
		case  2 :  exg.goAnime(AW_DROID[ix][1],false,"FRUN_LEFT");  break;
		case  3 :  exg.goAnime(AW_DROID[ix][1],false,"FRUN_UP");    break;
		default :  break;
		}
		// A positive AW_COUNT2 keeps the current direction, so only the animation above is
		// refreshed.
		if (AW_COUNT2[ix]>0) return;
		//===
		int    dd0,dd1;
		int    dd2 = AW_COUNT1[ix];
		int    dd3;
		int    chrno = AW_CHRNO[ix];
		int    typeno= AW_TYPENO[ix];
		int[]  dd4   = new int[4];
		//
		dd0 =(dd3 = dd2) >= 0 ? dd3 & 127 : (!banrot ? 0 : 2);
		dd1 = 0;
		if (checkStep(chrno,typeno,dd0,true)) {
			// Going straight is entered twice when the direction is non-negative, which doubles
			// its weight in the shuffle; with the two turns the list holds at most 4 entries, the
			// size of dd4. Example: heading 1 with all sides open gives {1,1,0,2}, so straight
			// wins half the time.
			if (dd3>=0) dd4[dd1++] = dd0;
			dd4[dd1++] = dd0;
		}
		// (dd0+3)%4 and (dd0+1)%4 are the two side turns; turning back, (dd0+2)%4, is offered only
		// when nothing else passed.
		if (checkStep(chrno,typeno,(dd0+3)%4,true)) dd4[dd1++] = (dd0+3)%4;
		if (checkStep(chrno,typeno,(dd0+1)%4,true)) dd4[dd1++] = (dd0+1)%4;
		if ((dd1 == 0)&&(checkStep(chrno,typeno,(dd0+2)%4,true))) dd4[dd1++] = (dd0+2)%4;
		//
		if (dd1>0) {
			shuffleArraySR(dd4,0,dd1);
			AW_COUNT1[ix] = dd4[0];
			return;
		}
		// Second pass: same candidate order, but target cells are judged by checkTuUsi.
		dd1 = 0;
		if (checkStep(chrno,typeno,dd0,false)) {
			if (dd3>=0) dd4[dd1++] = dd0;
			dd4[dd1++] = dd0;
		}
		if (checkStep(chrno,typeno,(dd0+3)%4,false)) dd4[dd1++] = (dd0+3)%4;
		if (checkStep(chrno,typeno,(dd0+1)%4,false)) dd4[dd1++] = (dd0+1)%4;
		if ((dd1 == 0)&&(checkStep(chrno,typeno,(dd0+2)%4,false))) dd4[dd1++] = (dd0+2)%4;
		//
		if (dd1>0) {
			shuffleArraySR(dd4,0,dd1);
			AW_COUNT1[ix] = dd4[0];
			return;
		}
		// No open neighbour in either pass: 128 plays the right-facing animation and counts as
		// direction 0 on the next choice.
		AW_COUNT1[ix] = 128;

		// ============================================================================ //
	}

	/// <summary>
	/// x and y are column and row (usiDIR passes AW_CHRNO and AW_TYPENO). The edge tests stop a
	/// step from wrapping to the next row or leaving 0..143. sw picks checkEnUsi, called with its
	/// own sw false, or checkTuUsi for the target cell.
	/// </summary>
	private bool checkStep(int x,int y,int d,bool sw)
	{

		// ============================================================================ //

		int dtep = y*12+x;

		switch (d) {
		case 0  :  if (x>=11) return false;
				   return (sw ? checkEnUsi(dtep+ 1,false) : checkTuUsi(dtep+ 1));
		case 1  :  if (y>=11) return false;
				   return (sw ? checkEnUsi(dtep+12,false) : checkTuUsi(dtep+12));
		case 2  :  if (x<= 0) return false;
				   return (sw ? checkEnUsi(dtep- 1,false) : checkTuUsi(dtep- 1));
		default :  if (y<= 0) return false;
				   return (sw ? checkEnUsi(dtep-12,false) : checkTuUsi(dtep-12));
		}

		// ============================================================================ //
	}

	/// <summary>
	/// Sets AW_COUNT0[ix] to 30, places AW_DROID[ix][0] at the cell's screen position and turns
	/// AW_DROID[ix][1] toward the stored direction. Directions 0, 128 and 2 add 30 to y and keep
	/// dd4 at 430, which gives depth -30; directions 1 and 3 use 460, which gives depth 0. Other
	/// values set no rotation and also use depth -30.
	/// </summary>
	private void usiVis(int ix)
	{

		// ============================================================================ //

		float dd4 = 430f;
		//===
		AW_COUNT0[ix] = 30;
		AW_PX[ix] = calTePosX(AW_CHRNO[ix]);
		AW_PY[ix] = calTePosY(AW_TYPENO[ix]);
		//
		switch (AW_COUNT1[ix]) {
		case  0 :
		case  128 :  AW_PY[ix]+=30f; AW_DROID[ix][1].transform.rotation = Quaternion.Euler(0f,90f,0f);
					 exg.goAnime(AW_DROID[ix][1],true,"FRUN_RIGHT"); break;
		case  1 :  AW_DROID[ix][1].transform.rotation = Quaternion.Euler(90f,180f,0f);
				   dd4 = 460f; exg.goAnime(AW_DROID[ix][1],true,"FRUN_DOWN");  break;
		case  2 :  AW_PY[ix]+=30f; AW_DROID[ix][1].transform.rotation = Quaternion.Euler(0f,270f,0f);
				   exg.goAnime(AW_DROID[ix][1],true,"FRUN_LEFT");  break;
		case  3 :  AW_DROID[ix][1].transform.rotation = Quaternion.Euler(270f,0f,0f);
				   dd4 = 460f; exg.goAnime(AW_DROID[ix][1],true,"FRUN_UP");    break;
		default :  break;
		}

		overObjectPos(AW_DROID[ix][0],15,AW_PX[ix],AW_PY[ix],dd4-460f);

		// ============================================================================ //
	}

	/// <summary>
	/// For a non-empty cell, passes the 0xf00 field to kudaObj and clears it, then calls breakKoma.
	/// The values 0x200, 0x300, 0x500 and 0x700 are kept as they are. A field of 0 also goes to
	/// kudaObj when other bits are set. A backBoard value of 0 returns before breakKoma.
	/// </summary>
	private void usiSub(int tep,int voi)
	{

		// ============================================================================ //

		int  dd0 = backBoard[tep];

		if (dd0 == 0) return;

		int  dd1 = dd0 & 0xf00;
		//===
		switch (dd1) {
		case 0x300 :  break;
		case 0x700 :  break;
		default    :  if ((dd1!=0x500)&&(dd1!=0x200)) { kudaObj(tep,dd1); dd0 &= ~0xf00; }  break;
		}
		backBoard[tep] = dd0;
		//
		breakKoma(tep,voi);

		// ============================================================================ //
	}

	/// <summary>
	/// True for a positive komaBoard value that differs from plSide, or for any positive value when
	/// sw is set. Otherwise true only for a 0xf00 field of 0x100, 0x400 or 0x600.
	/// </summary>
	private bool checkEnUsi(int tep,bool sw)
	{

		// ============================================================================ //

		int  dd0 = backBoard[tep];
		int  dd1 = dd0 & 0xf00;
		//===
		if ((komaBoard[tep]>0)&&(sw||(komaBoard[tep]!=plSide))) return true;
		//
		switch (dd1) {
		case 0x400 :  break;
		case 0x600 :  break;
		default    :  if (dd1!=0x100) return false; break;
		}
		return true;

		// ============================================================================ //
	}

	/// <summary>
	/// False for a backBoard value of 0. True for a 0xf00 field of 0x300 whatever the other bits.
	/// False for fields 0x200 and 0x500 or for a 0xf0 field of 0x50. True for anything else.
	/// </summary>
	private bool checkTuUsi(int tep)
	{

		// ============================================================================ //

		int  dd0 = backBoard[tep];
		int  dd1 = dd0 & 0xf00;
		//===
		if (dd0 == 0) return false;
		//
		if (dd1 == 0x300) return true;
		if ((dd1 == 0x500)||(dd1 == 0x200)) return false;
		if ((dd0 & 0xf0) == 0x50) return false;

		return true;

		// ============================================================================ //
	}

	/// <summary>
	/// Returns a cell whose 0xf00 field equals BOV_ATYU, or -1 if there is none. Matches are
	/// collected lowest index first, or highest first when banrot is set. Without sw the first one
	/// collected is returned; with sw the list is shuffled and a random match is taken.
	/// </summary>
	private int getATYU(bool sw)
	{

		// ============================================================================ //

		int  dd0,dd1;
		int[] dd2 = new int[144];
		//===
		dd1 = 0;
		if (!banrot) {
			for (dd0=0;dd0<144;dd0++) { if ((backBoard[dd0] & 0xf00) == BOV_ATYU) dd2[dd1++] = dd0; } 
	  	} else {
			for (dd0=143;dd0>=0;dd0--) { if ((backBoard[dd0] & 0xf00) == BOV_ATYU) dd2[dd1++] = dd0; } 
	  	}
		if (dd1 == 0) return -1;
		if (sw) shuffleArraySR(dd2,0,dd1);

		return dd2[0];

		// ============================================================================ //
	}

	/// <summary>
	/// Breadth-first walk from tp over the cells checkBoard marks positive, so the caller must fill
	/// checkBoard first; tp itself is always included. Each cell is zeroed when queued, so it is
	/// visited once and the 144-entry queues cannot overflow. dd1 holds ring numbers: 1 for tp and
	/// one more per step. Afterwards checkBoard holds those rings (0 elsewhere), AW_ARRAY[ix] holds
	/// the cells in visiting order and AW_COUNT3[ix] holds their count.
	/// </summary>
	private void makeBurnArea(int ix,int tp,int mod)
	{

		// ============================================================================ //

		int[] dd0 = new int[144];
		int[] dd1 = new int[144];
		int   dd2 = 0;
		int   dd3 = 0;
		int   dd4 = 1;
		//===
		checkBoard[tp] = 0; dd1[dd3] = dd4; dd0[dd3++] = tp;
		//===
		while (dd3>dd2) {
			dd4 = dd1[dd2];
			tp  = dd0[dd2++];
			//===
			int x   = tp % 12;
			int y   = tp / 12;
			int dd6 = (backBoard[tp] & 0xf00);
			//
			if (mod>0) {
				// With mod above 0, a cell whose 0xf00 field is 0x200, 0x500 or 0x600 still gets a
				// ring but passes the walk no further.
				if ((dd6==0x200)||(dd6==0x500)||(dd6==0x600)) continue;
			}
			//
			if ((x>0)&&(checkBoard[tp-1]>0)) {
				checkBoard[tp-1]=0; dd1[dd3] = dd4 + 1; dd0[dd3++] = tp-1;
			}
			if ((x<11)&&(checkBoard[tp+1]>0)) {
				checkBoard[tp+1]=0; dd1[dd3] = dd4 + 1; dd0[dd3++] = tp+1;
			}
			if ((y>0)&&(checkBoard[tp-12]>0)) {
				checkBoard[tp-12]=0; dd1[dd3] = dd4 + 1; dd0[dd3++] = tp-12;
			}
			if ((y<11)&&(checkBoard[tp+12]>0)) {
				checkBoard[tp+12]=0; dd1[dd3] = dd4 + 1; dd0[dd3++] = tp+12;
			}
		}
		//===
		fillArray(checkBoard,0);
		//
		for (dd2=0;dd2<dd3;dd2++) { checkBoard[dd0[dd2]] = dd1[dd2]; }
		//
		AW_ARRAY[ix] = new int[dd3];
		Array.Copy(dd0,0,AW_ARRAY[ix],0,dd3);
		AW_COUNT3[ix] = dd3;

		// ============================================================================ //
	}

	/// <summary>
	/// Ring d0 starts when AW_COUNT1[ix] reaches 20*d0, and d1 is each cell's time since then.
	/// Example: at counter 45 a ring-2 cell has d1 = 5, while a ring-3 cell still waits. Returns
	/// true while any cell waits, has an object in slot i*2, or has just spawned one. AW_DROID[ix]
	/// needs two slots per cell.
	/// </summary>
	private bool moveBurnArea(int ix)
	{

		// ============================================================================ //

		int   dd0 = 20;
		int   dd1 = AW_COUNT1[ix];
		int   dd2 = dd1 / dd0;
		bool dd8 = false;
		bool dd9 = false;
		//
		for (int i=0;i<AW_COUNT3[ix];i++) {
			int p  = AW_ARRAY[ix][i];
			int d0 = checkBoard[p];
			if (d0>dd2) { dd8 = true; continue; }
			//
			int d1 = dd1 - (d0 * dd0);

			if (AW_DROID[ix][i*2] == null) {

				// Objects appear only at exactly d1 = 0, so the counter must hit every multiple of
				// 20 for each ring to get them.
				if (d1 == 0) {
					dd8 = true;
					exg.makeModel("prefab/effect_fire",
						calTePosX(p % 12),
						calTePosY(p / 12),-5f,0x04000,
						drobal[7],AW_DROID[ix],i*2,1f,Quaternion.Euler(-90f,0f,0f));
					exg.drawZoomImage(matbox[18],
						calTePosX(p % 12),
						calTePosY(p / 12), -5f,0,0,
						64f,64f,0x04080+10,64f,64f,
						drobal[7],AW_DROID[ix],i*2+1);
				}

			} else {
			//===
				dd8 = true;
				// The model in slot i*2 is removed from d1 >= 60 once isLifePar returns false for
				// it; the image in slot i*2+1 is removed from d1 >= 40.
				if ((AW_DROID[ix][i*2]!=null)&&(d1>=60)&&(!isLifePar(AW_DROID[ix][i*2]))) killDroid(AW_DROID[ix],i*2,1);
				//
				if (d1 >= 40) {
					killDroid(AW_DROID[ix],i*2+1,1);
				} else if (d1 <= 6) {
					// For d1 from 0 to 6 the image grows toward scale 4.5, and its tint rises in
					// sixths to 0xaa9696 at d1 = 6; at 7 to 9 neither changes.
					mesvec3.x = mesvec3.y = mesvec3.z = (4.5f * d1 / 6f);
					AW_DROID[ix][i*2+1].transform.localScale = mesvec3;
					AW_DROID[ix][i*2+1].renderer.material.SetColor("_TintColor",
						makeColor((0xaa * d1 / 6 << 16) + (0x96 * d1 / 6 << 8) + 0x96 * d1 / 6,128));
				} else if (d1 >= 10) {
					// From 10 to 39 the tint fades by (40-d1)/30; for example, d1 = 25 gives a red
					// of 0xaa*15/30 = 85.
					AW_DROID[ix][i*2+1].renderer.material.SetColor("_TintColor",
						makeColor((0xaa * (40 - d1) / 30 << 16) + (0x96 * (40 - d1) / 30 << 8) + 0x96 * (40 - d1) / 30,128));
				}
			}
			//
			if (d1 == 12) {
				//
				dd9 = true;
				//
				if (komaBoard[p] > 0) { 

					// At d1 == 12 the cell's komaBoard value is passed to makeAct and then
					// cleared. The new entry gets the cell in AW_COUNT3 and 1 in AW_COUNT4, and
					// when makeAct returns 0 the cell is erased here with eraseKoma.
					int d2 = makeAct(CRUSH_MAIN,5,komaBoard[p]);
					AW_CHSTS[d2] = 0x01000;
					AW_COUNT3[d2] = p; AW_COUNT4[d2] = 1;
					komaBoard[p] = 0; if (d2 == 0) eraseKoma(AW_COUNT3[d2] % 12,AW_COUNT3[d2] / 12);
				}
				//
				int d3 = backBoard[p];
				// Unless the 0xf0 field is already 0x50 or 0x40, the low byte is replaced by 0x10.
				// The 0xf00 field is then cleared unless it was BOV_ATYU, and drawAllBack runs
				// once after the loop.
				int d4 = d3 & 0xf0;
				if ((d4 != 0x50)&&(d4 != 0x40)) { d3 &= ~0x00ff; d3 += 0x10; }
				int d5 = ((d3 & 0x00f00)==BOV_ATYU) ? BOV_ATYU : 0;
				d3 &= ~0x00f00; d3 += d5;
				backBoard[p] = d3;
				//===
			}
		}
		//
		if (dd9) drawAllBack();
		//
		return dd8;
		// ============================================================================ //
	}

	/// <summary>
	/// Same timing scheme as moveBurnArea, but rings start every 10 counts and there is one sprite
	/// slot per entry. Rings are read from checkBoard in the layout makeBurnArea writes for
	/// AW_ARRAY[ix]. With sw false, entry 0, the walk's start cell, is skipped.
	/// </summary>
	private bool moveFloodArea(int ix,bool sw)
	{

		// ============================================================================ //

		int   dd0 = AW_COUNT1[ix];
		int   dd1 = dd0 / 10;
		int   dd2,dd3,dd4,dd5,dd9;
		bool dd8 = false;
		bool ddA = false;
		//
		int  dd6;
		if (sw) { dd6 = 0; } else dd6 = 1;
		//
		for (dd2=dd6;dd2<AW_COUNT3[ix];dd2++) {
			dd3 = AW_ARRAY[ix][dd2];
			dd4 = checkBoard[dd3];
			if (dd4>dd1) { dd8 = true; continue; }
			//
			dd5 = dd0 - (dd4 * 10);
			//===
			if (dd5>=30) {
				if (AW_DROID[ix][dd2] != null) killDroid(AW_DROID[ix],dd2,1);
			} else {
				dd8 = true;
				//
				dd9 = backBoard[dd3] & 0xf00;
				switch (dd9) {
				case 0x200 :  break;
				case 0x500 :  break;
				case 0x600 :  break;
				// No sprite is drawn on a 0xf00 field of 0x200, 0x500 or 0x600. Elsewhere the
				// sprite is made on first reach, then moved every 6 counts through an 8-column
				// sheet of 70x80 frames starting at (280,880); for example, dd5 = 18 gives frame 3
				// at (490,880). It is removed at dd5 >= 30.
				default    :  if (AW_DROID[ix][dd2]==null) {
					exg.drawZoomImage(matbox[23],
						calTePosX(dd3 % 12),
						calTePosY(dd3 / 12) - 5f,-25f,
						280f,880f,70f,80f,0x04080+10,70f,80f,
						drobal[7],AW_DROID[ix],dd2);
								   } else if (dd5 % 6 == 0) {
					   setSpriteCoord(AW_DROID[ix][dd2],
						   (dd5 / 6 % 8) * 70f + 280f,
						   (dd5 / 6 / 8) * 80f + 880f,
						   0f,0f);
								   }  break;
				}
				//
				if (dd5 == 12) {
					//
					ddA = true;
					//
					if ((komaBoard[dd3] > 0)&&(dd9 != 0x300)) { 
						// At dd5 == 12 a piece is crushed as in moveBurnArea, except on a 0xf00
						// field of 0x300.
						int dd7 = makeAct(CRUSH_MAIN,5,komaBoard[dd3]);
						AW_CHSTS[dd7] = 0x01000;
						AW_COUNT3[dd7] = dd3; AW_COUNT4[dd7] = 1;
						komaBoard[dd3] = 0; if (dd7 == 0) eraseKoma(AW_COUNT3[dd7] % 12,AW_COUNT3[dd7] / 12);
					}
					//
					switch (dd9) {
					case 0x200 :
					case 0x500 :
					case 0x600 :
					// Fields 0x200, 0x300, 0x500 and 0x600 are kept, and only the 0xf0 field
					// becomes 0x50; any other cell has both fields cleared before 0x50 is added.
					case 0x300 :  backBoard[dd3] = (backBoard[dd3] & ~0xf0) + 0x50;  break;
					default    :  backBoard[dd3] = (backBoard[dd3] & ~0xff0) + 0x0050; break;
					}
					//===
				}
			}
		}
		//
		if (ddA) drawAllBack();
		//
		return dd8;
		// ============================================================================ //
	}

	/// <summary>
	/// Runs the flood sprite sequence on every entry except the start cell, with the same 10-count
	/// rings and checkBoard dependency. At dd5 == 6 it sets the reached cell's 0xf0 field to 0x40
	/// and leaves pieces alone.
	/// </summary>
	private bool moveDryArea(int ix)
	{

		// ============================================================================ //

		int   dd0 = AW_COUNT1[ix];
		int   dd1 = dd0 / 10;
		int   dd2,dd3,dd4,dd5;
		bool dd8 = false;
		bool dd9 = false;
		//
		for (dd2=1;dd2<AW_COUNT3[ix];dd2++) {
			dd3 = AW_ARRAY[ix][dd2];
			dd4 = checkBoard[dd3];
			if (dd4>dd1) { dd8 = true; continue; }
			//
			dd5 = dd0 - (dd4 * 10);
			//===
			if (dd5>=30) {
				if (AW_DROID[ix][dd2] != null) killDroid(AW_DROID[ix],dd2,1);
			} else {
				dd8 = true;
				switch (backBoard[dd3] & 0xf00) {
				case 0x200 :  break;
				case 0x500 :  break;
				case 0x600 :  break;
				default    :  if (AW_DROID[ix][dd2]==null) {
					exg.drawZoomImage(matbox[23],
						calTePosX(dd3 % 12),
						calTePosY(dd3 / 12) - 5f,-25f,
						280f,880f,70f,80f,0x04080+10,70f,80f,
						drobal[7],AW_DROID[ix],dd2);
								   } else if (dd5 % 6 == 0) {
					   setSpriteCoord(AW_DROID[ix][dd2],
						   (dd5 / 6 % 8) * 70f + 280f,
						   (dd5 / 6 / 8) * 80f + 880f,
						   0f,0f);

								   }  break;
				}
				//
				if (dd5 == 6) {
					//
					dd9 = true;
					//
					backBoard[dd3] = (backBoard[dd3] & ~0xf0) + 0x40;
					//===
				}
			}
		}
		//
		if (dd9) drawAllBack();
		//
		return dd8;
		// ============================================================================ //
	}

	/// <summary>
	/// Goes over every cell once. Bits 0x1f0000 equal to BOV_EVE + serEvent*0x10000 are cleared.
	/// Otherwise a BOV_ATYU 0xf00 field is cleared. Otherwise a cell with field 0x600 is collected.
	/// Because of the else chain, a cell matching an earlier test is never collected. Returns the
	/// count; AW_ARRAY[ix] and AW_COUNT3[ix] receive the result.
	/// </summary>
	private int makeSnowArea(int ix)
	{

		// ============================================================================ //

		int[] dd0  = new int[144];
		int   dd1 = 0;
		int dd2;
		int dd3 = BOV_EVE + serEvent * 0x10000;

		for (dd2=0;dd2<144;dd2++) {
			if ((backBoard[dd2] & 0x1f0000) == dd3) backBoard[dd2] &= ~0x1f0000;
			else
			if ((backBoard[dd2] & 0x00f00) == BOV_ATYU) backBoard[dd2] &= ~0x00f00;
			else
			if ((backBoard[dd2] & 0xf00) == 0x600) dd0[dd1++] = dd2;
		}
		//
		AW_ARRAY[ix] = new int[dd1];
		Array.Copy(dd0,0,AW_ARRAY[ix],0,dd1);
		AW_COUNT3[ix] = dd1;
		//
		return dd1;

		// ============================================================================ //
	}

	/// <summary>
	/// Script on AW_COUNT1[ix] with n = AW_COUNT3[ix]. At 1 an image per cell goes into slots
	/// 0..n-1, and the 0xf00 field of each cell is cleared. At 60 a model per cell goes into slots
	/// n..2n-1. From 80 to 139 the images shake and shrink. At 140 all 2n slots are killed. Returns
	/// false only after 140.
	/// </summary>
	private bool moveSnowArea(int ix)
	{

		// ============================================================================ //

		int  dd0 = AW_COUNT1[ix];

		if (dd0 > 140) return false;

		if (dd0 == 140) { killDroid(AW_DROID[ix],0,AW_COUNT3[ix]*2); return true;}
		//

		if (dd0 == 60) {

			int dd1 = 0;
			int dd2;
			//===
			for (;dd1<AW_COUNT3[ix];dd1++) {
				dd2 = AW_ARRAY[ix][dd1];
				exg.makeModel("prefab/metafab",
					calTePosX(dd2 % 12),
					calTePosY(dd2 / 12) - 5f,-95f,0x04000,
					drobal[7],AW_DROID[ix],dd1 + AW_COUNT3[ix],1f,quazero);
				(AW_DROID[ix][dd1 + AW_COUNT3[ix]]).renderer.material.renderQueue = 3050;
			}
		}
		//
		if (dd0 == 1) {

			int dd1 = 0;
			//
			for (;dd1<AW_COUNT3[ix];dd1++) {

				int dd2 = AW_ARRAY[ix][dd1];

				// AW_FARRAY[ix] needs two floats per cell, x then y; it is not allocated here.
				AW_FARRAY[ix][dd1*2] = calTePosX(dd2 % 12);
				AW_FARRAY[ix][dd1*2+1] = calTePosY(dd2 / 12);

				exg.drawZoomImage(matbox[23],
					AW_FARRAY[ix][dd1*2],
					AW_FARRAY[ix][dd1*2+1],-25f,
					eda.DTBL_BACK_OVER[40],
					eda.DTBL_BACK_OVER[41],100f,100f,0x04080+10,100f,100f,
					drobal[7],AW_DROID[ix],dd1);
				(AW_DROID[ix][dd1]).renderer.material.renderQueue = 3050;
				backBoard[dd2] &= ~0x00f00;
			}
			//
			drawAllBack(1,-1);
		}

		// Before 80, nothing here moves or scales the images.
		if (dd0 < 80) return true;
		//
		if (dd0 < 140) {
			for (int dd1=0;dd1<AW_COUNT3[ix];dd1++) {
				// Each image is offset from its saved position by three times mesvec2, as it
				// stands after this gobou call.
				gobou(dd0,2,0.1f);
				overObjectPos(AW_DROID[ix][dd1],14,
					AW_FARRAY[ix][dd1*2] + mesvec2.x*3,
					AW_FARRAY[ix][dd1*2+1] + mesvec2.y*3,0);
				// The x and y scale is (140-dd0)/60: 1 at 80, 0.5 at 110 and 1/60 at 139.
				mesvec3.x = mesvec3.y = (140 - dd0) / 60f; mesvec3.z = 1f;
				AW_DROID[ix][dd1].transform.localScale = mesvec3;
			}
		}

		return true;

		// ============================================================================ //
	}

	/// <summary>
	/// Zeroes checkBoard, marks with 256 the cells item ite applies to, and returns whether any
	/// were marked; other ite values return false with an empty board. side picks the opposing
	/// komaBoard value: 2 when side is 1, otherwise 1.
	/// </summary>
	private bool checkItemArea(int ite,int side)
	{

		// ============================================================================ //

		int  dd0;
		bool sw = false;

		fillArray(checkBoard,0);

		switch (ite) {
		//===
		case 0 :
			for (dd0=0;dd0<144;dd0++) {
				if ((backBoard[dd0] & BA_FIRE)!=0) { checkBoard[dd0] = 256; sw = true; } 
			}
			return sw;
		//===
		case 1 :
			int sd0 = (side == 1) ? 2 : 1;
			//
			for (dd0=0;dd0<144;dd0++) {
				// Opposing pieces, skipping cells with bit 0x10000000.
				if ((komaBoard[dd0]==sd0) && ((backBoard[dd0] & 0x10000000)==0)) { checkBoard[dd0] = 256; sw = true; } 
			}
			return sw;
		//===
		case 2 :
			for (dd0=0;dd0<144;dd0++) {
				// Any BA_BREAK cell or any cell holding a piece.
				if ((backBoard[dd0] & BA_BREAK) != 0) { checkBoard[dd0] = 256; sw = true; }
				else
				if (komaBoard[dd0] > 0) { checkBoard[dd0] = 256; sw = true; } 
			}
			return sw;
		//===
		case 4 :
			for (dd0=0;dd0<144;dd0++) {
				// checkEnUsi with sw true accepts a piece of either side.
				if (checkEnUsi(dd0,true)) { checkBoard[dd0] = 256; sw = true; } 
			}
			return sw;
		//===
		case 8 :
			sd0 = (side == 1) ? 2 : 1;
			//
			for (dd0=0;dd0<144;dd0++) {
				// BA_SETTI cells or opposing pieces.
				if ((backBoard[dd0] & BA_SETTI) != 0) { checkBoard[dd0] = 256; sw = true; } 
				else
				if (komaBoard[dd0]==sd0) { checkBoard[dd0] = 256; sw = true; } 
			}
			return sw;
		//===
		case 9 :
			sd0 = (side == 1) ? 2 : 1;
			//
			for (dd0=0;dd0<144;dd0++) {
				int sd1 = backBoard[dd0];
				// BA_SETTI cells, cells with 0xf0 field 0x50 and 0xf00 field 0 or 0x300, and any
				// cell with a piece. && binds tighter than ||, so the piece test stands alone.
				if ((sd1 & BA_SETTI) != 0) { checkBoard[dd0] = 256; sw = true; } 
				else
				if (((sd1 & 0xf0) == 0x50) && ((sd1 & 0xf00) == 0 || (sd1 & 0xf00) == 0x300) || (komaBoard[dd0] > 0)) {
					checkBoard[dd0] = 256; sw = true;
				} 
			}
			return sw;
		//===
		case 10 :
			// checkBoard was zeroed above, so only marks that checkBitan leaves there can survive.
			// They are kept only on cells with 0xf0 field 0x50 and 0xf00 field 0.
			if (!checkBitan(side,true)) return false;
			for (dd0=0;dd0<144;dd0++) {
				int sd1 = backBoard[dd0];
				if ((sd1 & 0xf0) != 0x50  || (sd1 & 0xf00) != 0) { checkBoard[dd0] = 0; }
				else if (checkBoard[dd0] > 0) sw = true;

			}
			return sw;
		}

		return false;

		// ============================================================================ //
	}

	/// <summary>
	/// Marks with 256 each cell whose 0xf0 field is 0x40; all other cells end as 0.
	/// </summary>
	private void checkFloodArea()
	{

		// ============================================================================ //

		fillArray(checkBoard,0);

		for (int dd0=0;dd0<144;dd0++) { if ((backBoard[dd0] & 0xf0) == 0x40) checkBoard[dd0] = 256; }


		// ============================================================================ //
	}

	/// <summary>
	/// Marks cells with 0xf0 field 0x50. When tep is 0 or more, it then erases every marked group
	/// reached from a seed, meaning a cell with bit 0x100000 clear and some BMASK_EVN bit set. tep
	/// is never entered, so it stays marked and splits groups.
	/// </summary>
	private void checkRiverArea(int tep)
	{

		// ============================================================================ //

		fillArray(checkBoard,0);

		for (int dd0=0;dd0<144;dd0++) { if ((backBoard[dd0] & 0xf0) == 0x50) checkBoard[dd0] = 256; }
		
		if (tep<0) return;

		for (int dd0=0;dd0<144;dd0++) {
			if (checkBoard[dd0]>0 && ((backBoard[dd0] & 0x100000) == 0) && ((backBoard[dd0] & BMASK_EVN) != 0) && dd0 != tep)  delKK(dd0,tep);			
		}

		// ============================================================================ //
	}

	/// <summary>
	/// Breadth-first erase of checkBoard marks starting from tp; each reached cell is zeroed and
	/// tep is never added. A cell whose 0xf00 field is 0x200, 0x500 or 0x600 is zeroed but does not
	/// pass the walk on. Each cell is queued once, so 144 entries suffice.
	/// </summary>
	private void delKK(int tp, int tep)
	{

		// ============================================================================ //

		int[] dd0   = new int[144];
		int   dd1 = 0;
		int   dd2 = 0;

		checkBoard[tp] = 0; dd0[dd2++] = tp;

		while (dd2>dd1) {
			tp  = dd0[dd1++];
			//===
			switch (backBoard[tp] & 0xf00) {
			case 0x200 :
			case 0x500 :
			case 0x600 :  continue;
			}
			//===
			int x   = tp % 12;
			int y   = tp / 12;
			//
			if ((x>0)&&(checkBoard[tp-1]>0)&&(tp-1 != tep)) {
				checkBoard[tp-1]=0; dd0[dd2++] = tp-1;
			}
			if ((x<11)&&(checkBoard[tp+1]>0)&&(tp+1 != tep)) {
				checkBoard[tp+1]=0; dd0[dd2++] = tp+1;
			}
			if ((y>0)&&(checkBoard[tp-12]>0)&&(tp-12 != tep)) {
				checkBoard[tp-12]=0; dd0[dd2++] = tp-12;
			}
			if ((y<11)&&(checkBoard[tp+12]>0)&&(tp+12 != tep)) {
				checkBoard[tp+12]=0; dd0[dd2++] = tp+12;
			}
		}

		// ============================================================================ //
	}

	/// <summary>
	/// Frees the old river arrays and objects. With sw set it rebuilds them: cells with 0xf0 field
	/// 0x50 and 0xf00 field 0 or 0x300 are marked, up to four seeds are taken in index order, and a
	/// walk from each seed fills riverArray, riverWork and riverObject at one slot per entry.
	/// riverLine ends as the seed count.
	/// </summary>
	private void createRiverWave(bool sw)
	{

		// ============================================================================ //

		int dd0,dd1;
		int[] dd2 = new int[144];
		int[] dd3 = new int[4];

		riverLine = 0; riverPhase = riverLong = null;
		riverArray = null;
		if (riverObject != null) {
			for (dd0=0;dd0<riverObject.Length;dd0++) {
				if (riverObject[dd0] != null) killDroid(riverObject[dd0]);
			}
			riverObject = null;
		}
		//
		if (!sw) return;
		//===
		fillArray(checkBoard,0);
		int dcnt = riverLine = 0;
		for (dd0=0;dd0<144;dd0++) {
			dd1 = backBoard[dd0];
			if ((dd1 & 0xf0) == 0x50) {
				int dd5 = dd1 & 0xf00;
				if (dd5 == 0 || dd5 == 0x300) { checkBoard[dd0] = 256; dcnt++; }
			}
		}
		if (dcnt == 0) return;
		//
		for (dd0=0;dd0<144;dd0++) {
			dd1 = backBoard[dd0];
			// A seed has bit 0x100000 clear and some BMASK_EVN bit set; the loop stops at four,
			// the size of dd3.
			if ((checkBoard[dd0]>0) && ((dd1 & 0x100000) == 0) && ((dd1 & BMASK_EVN) != 0)) {
				dd3[riverLine++] = dd0;
				if (riverLine >= 4) break;
			}
		}
		//
		if (riverLine == 0) return;
		riverPhase = new int[riverLine];
		riverLong = new int[riverLine];
		riverArray = new int[riverLine][];
		riverWork = new int[riverLine][];
		riverObject = new GameObject[riverLine][];
		//

		for (dd0=0;dd0<riverLine;dd0++) {
		//===
			int dsta;
			int dd4,dd5,dd6;
			dsta = 0; dd4 = 0; dd5 = 0;
			// A seed already reached by an earlier walk still starts its own walk, but only cells
			// still marked are added to it.
			dd6 = dd3[dd0];
			// Entries pack the cell in bits 8..15 and the depth in bits 0..7. A child also stores
			// its parent's queue position in bits 16..23 and its step from the parent in the top
			// bits: 0 for +1, 0x20000000 for -1, 0x10000000 for +12 and 0x80000000 for -12.
			dd2[dd4++] = (dd6 << 8);

			while (dd4>dd5) {
				int dd7 = dd2[dd5];
				int ddl =(dd7 & 0xff) + 1;
				dd6 = (dd7 >> 8) & 0xff;
				checkBoard[dd6] = 0;
				// A processed entry gains BA_FIRE once if it is not the seed and once per child
				// found, then is written back in place.
				if (ddl>1) dd7 += BA_FIRE;
				// dsta ends as the deepest depth plus one: a lone seed gives riverLong 1, and a
				// straight chain of three cells gives 3.
				if (dsta<ddl) dsta = ddl;
				int sd0 = dd6 % 12;
				int sd1 = dd6 / 12;
				//
				if ((sd0>0)&&(checkBoard[dd6-1]>0)) {
					dd7 += BA_FIRE; checkBoard[dd6-1]=0; dd2[dd4++] = 0x20000000 + (dd5<<16) + ((dd6-1) << 8) + ddl;
				}
				if ((sd0<11)&&(checkBoard[dd6+1]>0)) {
					dd7 += BA_FIRE; checkBoard[dd6+1]=0; dd2[dd4++] = 0x00000000 + (dd5<<16) + ((dd6+1) << 8) + ddl;
				}
				if ((sd1>0)&&(checkBoard[dd6-12]>0)) {
					// The 0x80000000 step code needs unchecked and makes the entry negative.
					dd7 += BA_FIRE; checkBoard[dd6-12]=0; dd2[dd4++] = unchecked((int)0x80000000) + (dd5<<16) + ((dd6-12) << 8) + ddl;
				}
				if ((sd1<11)&&(checkBoard[dd6+12]>0)) {
					dd7 += BA_FIRE; checkBoard[dd6+12]=0; dd2[dd4++] = 0x10000000 + (dd5<<16) + ((dd6+12) << 8) + ddl;
				}
				dd2[dd5++] = dd7;
			}
			//
			riverLong[dd0] = dsta;
			riverArray[dd0] = new int[dd4];
			riverWork[dd0] = new int[dd4];
			Array.Copy(dd2,0,riverArray[dd0],0,dd4);
			riverObject[dd0] = new GameObject[dd4];
		}

		// ============================================================================ //
	}

}
