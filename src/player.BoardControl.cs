/*
 * Runs a 12×12 board view. It animates river sprites along stored paths, zooms and scrolls the
 * board camera, turns touches into cell selections with a growing highlight, draws pieces and move
 * markers, and picks moves either with a local heuristic or with a ReversiAI instance it polls.
 * The scroll state (megaX/megaY) and the orthographic size (gaOrtho) feed boardScroll, which
 * places gacame; btSync then moves the tilted board camera after it. checkBitan fills checkBoard,
 * which the highlight, the move-area drawing and goThink all read.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public partial class player : ascPre {

	/// <summary>
	/// Each call advances every river by one frame. riverWork[rvs][i] holds a sprite's state: bits
	/// 0-2 are the stage, bits 6-7 the direction and bits 8-15 the cell. The path data comes from
	/// riverArray[rvs][i]: bits 0-7 are the step, bits 16-23 the index of another entry, bits 28-29
	/// its direction.
	/// </summary>
	private void actionRiver() {
		int TE = 60;

		float wpx;
		float wpy;
		float wpr;
		float rot;
		int i;
		
		for (int rvs = 0;rvs < riverLine;rvs ++) {
			int phase = riverPhase[rvs];
			// Several waves run along one river, four steps apart. With riverLong 9 the loop runs
			// for j = 0 and 4, so two waves.
			for (int j = 0;j < riverLong[rvs] - 1;j += 4) {
				int element;
				int peri;
				// The wave phase is advanced before first use, so even the first wave runs four
				// steps ahead of riverPhase. With riverLong 9 the period is 11*60 = 660; at
				// riverPhase 0 the waves sit at 240 and 480, which gives idxp 4 and 8.
				phase = (phase + TE * 4) % ((riverLong[rvs] + 2) * TE);
				int idxp = phase / TE;
				int idxm = phase % TE;
				// Index 0 is never treated as a sprite. It can still be read as a linked entry
				// through the 16-23 index.
				for (i = 1;i < riverArray[rvs].Length;i ++) {
					element = riverArray[rvs][i];
					peri = element & 0xFF;
					
					bool reset = false;
					
					int stat = riverWork[rvs][i] & 7;
					switch(stat) {
					case 0:
						// A sprite spawns only on the first frame of a step (idxm 0) and only when
						// its step number equals the wave's step. reset marks that it was created
						// in this pass.
						if (idxm == 0) {
							reset = true;
							
							if (peri == idxp) {
								int dir = (element >> 28) & 0x3;
								
								int tee = (element >> 16) & 0xff;
								
								// Step 1 always starts in stage 1, which fades in. The direction
								// is this entry's own, and the cell comes from the linked entry.
								if (peri == 1) {
									riverWork[rvs][i] = (riverArray[rvs][tee] & 0xFF00) | (dir << 6) | 1;
									break;
								}
								int dds = (riverArray[rvs][tee] >> 28) & 0x3;
								
								// If the linked entry keeps this direction, the stage is 2
								// (constant alpha). Steps above 2 become stage 1 instead when the
								// entry one link further back turns, except that for steps above 3
								// the entry two links back must also match that turn. A direction
								// change gives stage 3 (fading out) when step 2 or the earlier
								// link already had the new direction; otherwise it gives stage 1.
								if (dir == dds) {
									if (peri > 2) {
										int ddp = (riverArray[rvs][(riverArray[rvs][tee] >> 16) & 0xff] >> 28) & 0x3;
										if (ddp != dds) {
											if (peri == 3 || ddp == ((riverArray[rvs][(riverArray[rvs][(riverArray[rvs][tee] >> 16) & 0xff] >> 16) & 0xff] >> 28) & 0x3)) {
												riverWork[rvs][i] = (riverArray[rvs][tee] & 0xFF00) | (dir << 6) | 1;
												break;
											}
										}
									}
									riverWork[rvs][i] = (riverArray[rvs][tee] & 0xFF00) | (dir << 6) | 2;
									break;
								} else {
									if (peri == 2) {
										riverWork[rvs][i] = (riverArray[rvs][tee] & 0xFF00) | (dds << 6) | 3;
										break;
									}
									int ddp = (riverArray[rvs][(riverArray[rvs][tee] >> 16) & 0xff] >> 28) & 0x3;
									if (ddp == dds) {
										riverWork[rvs][i] = (riverArray[rvs][tee] & 0xFF00) | (dds << 6) | 3;
										break;
									}
									riverWork[rvs][i] = (riverArray[rvs][tee] & 0xFF00) | (dir << 6) | 1;
									break;
								}
							}
						}
						// Sprites that did not spawn are skipped without drawing.
						continue;
					case 1:
					case 2:
					case 3:
						// One step after its own, a stage 1 or 2 sprite moves to stage 4 on its
						// own cell, keeping its direction bits, if bits 24-27 of its entry are
						// below 2. Otherwise, and always for stage 3, it is destroyed.
						if (peri < idxp && peri + 1 == idxp && idxm == 0) {
							if (stat <= 2 && ((riverArray[rvs][i] >> 24) & 0x0f) < 2) {
								riverWork[rvs][i] = (riverWork[rvs][i] & 0xC0) | (riverArray[rvs][i] & 0xFF00) | 4;
								break;
							} else {
								killDroid(riverObject[rvs],i,1);
								riverWork[rvs][i] = 0;
								continue;
							}
						}
						break;
					// A stage 4 sprite lives until the last frame of the next step and is then
					// removed.
					case 4:
						if (peri + 1 == idxp && idxm == TE - 1) {
							killDroid(riverObject[rvs],i,1);
							riverWork[rvs][i] = 0;
							continue;
						}
						break;
					case 7:
						break;
					// Stages 5 and 6 are neither updated nor drawn.
					default:
						continue;
					}
					
					// wpr runs from 0 up to 59/60 within a step and drives both the movement and
					// the fades.
					wpr = (float)idxm/(float)TE;
					
					element = riverWork[rvs][i];
					
					stat = element & 0x7;
					
					int mdir = (element >> 6) & 0x3;
					
					int pos = (element >> 8) & 0xFF;
					
					wpx = calTePosX(pos % 12);
					wpy = calTePosY(pos / 12);
					
					// The sprite slides 70 units across the cell, starting 25 before the cell's
					// position. At wpr 0.5 going in direction 0, x moves by +10.
					switch(mdir) {
					case 0:
						rot = 0;
						wpx += 70 * (float)wpr - 25;
						break;
					case 1:
						rot = 270;
						wpy += 70 * (float)wpr - 25;
						break;
					case 2:
						rot = 180;
						wpx += -70 * (float)wpr + 25;
						break;
					default:
						rot = 90;
						wpy += -70 * (float)wpr + 25;
						break;
					}
					// A newly spawned sprite is rebuilt and rotated. Stage 1 starts invisible and
					// the others start at alpha 85.
					if (reset) {
						exg.drawZoomImage(matbox[23], wpx, 1500, -1, 630, 880, 26, 70, 0x408A, 26, 70, drobal[7], riverObject[rvs], i);
						riverObject[rvs][i].transform.rotation = Quaternion.Euler(0, 0, rot);
						riverObject[rvs][i].renderer.material.renderQueue = 2985;
						setImageColor(riverObject[rvs][i].renderer.material,0x808080,stat == 1 ? 0 : 85,true);
                        overObjectPos(riverObject[rvs][i],14,wpx,wpy,0);
					} else {
						// Stage 1 fades in as wpr*384/3, capped at 85. Stages 3 and 4 fade out as
						// (256 - wpr*384)/3, floored at 0. Stage 2 keeps its alpha.
						if (stat != 1) {
							int mat;
							if (stat == 3 || stat == 4) {
								mat = 256 - (int)(wpr * 256 * 1.5f);
								if (mat < 0) {
									mat = 0;
								}
								setImageColor(riverObject[rvs][i].renderer.material,0x808080,mat / 3,true);
							}
						} else {
							int mat = (int)(wpr * 256 * 1.5f);
							if (mat > 255) {
								mat = 255;
							}
							setImageColor(riverObject[rvs][i].renderer.material,0x808080,mat / 3,true);
						}
                        overObjectPos(riverObject[rvs][i],14,wpx,wpy,0);
					}
				}
			}
			// One frame of the river clock per call, wrapping at (riverLong+2)*TE.
			riverPhase[rvs] = (riverPhase[rvs] + 1) % ((riverLong[rvs] + 2) * TE);
		}
	}
	
	
	/// <summary>
	/// Places the main camera from the scroll offset. When the zoom differs from CAM_SIZE, the
	/// offset is scaled by gaOrtho/CAM_SIZE so the same scroll covers the same board area.
	/// </summary>
	void boardScroll() {
		float nx,ny,nz;
		nx = megaX[0];
		ny = megaY[0];
		nz = gaOrtho;
		// With baoffy 0 this adds 20 to y, so the camera y becomes 80 + ny.
		ny += (100 + baoffy - 60) / 2;
		
		if (nz != CAM_SIZE) {
			nx = nx * nz / CAM_SIZE;
			ny = ny * nz / CAM_SIZE;
		}
		mesvec3.x = 100 - nx;
		mesvec3.y = 60 + ny;
		mesvec3.z = 0;
		gacame.transform.position = mesvec3;
		
		btSync();
	}
	
	

	
	/// <summary>
	/// Casts a ray from btCamera through the screen point osc.naX/osc.naY. It returns the data1 of
	/// the dhold component on the object it hits, or -1 when nothing is hit.
	/// </summary>
	int getBoardPos(float x,float y){
		mesvec3.x = osc.naX;
		mesvec3.y = osc.naY;
		mesvec3.z = 0;
		RaycastHit hit = new RaycastHit();
		if(Physics.Raycast(btCamera.ScreenPointToRay(mesvec3),out hit,btCamera.farClipPlane)){
			dhold link = (dhold)hit.transform.gameObject.GetComponent(typeof(dhold));
			return link.data1;
		}
		return -1;
	}
	
	/// <summary>
	/// Converts a position seen by the board camera into the matching point for the UI camera by
	/// going through viewport coordinates. The result is left in mesvec3 for the caller;
	/// transBoardPos does the reverse.
	/// </summary>
	void transUIPos(Vector3 vin){
		mesvec3 = transUnityPos(vin);
		mesvec3 = btCamera.WorldToViewportPoint(mesvec3);
		mesvec3 = uiCamera.ViewportToWorldPoint(mesvec3);
		mesvec3 = transGamePos(mesvec3);
	}
	
	void transBoardPos(Vector3 vin){
		mesvec3 = transUnityPos(vin);
		mesvec3 = uiCamera.WorldToViewportPoint(mesvec3);
		mesvec3 = btCamera.ViewportToWorldPoint(mesvec3);
		mesvec3 = transGamePos(mesvec3);
	}
	
	/// <summary>
	/// Jumps straight to the boNow zoom with no animation (boMove 0) and resets the touch state.
	/// </summary>
	void initBoardCont() {
		boMove = 0;
		bOrtho = calOrtho(bocat);
		boTarget = calOrtho(boNow);
		setOrtho(boTarget);
		btSync();
		
		// The limits must be computed first, because initMegaPanel receives the scrUn/scrOv
		// values.
		calScrollLimit();
		
		osc.initMegaPanel(0, 0,100 + baoffy + 100,640,600 - baoffy, 0,0,
					scrUnLimX,scrUnLimY,	
					scrOvLimX,scrOvLimY,
					0.4f,80,0.1f);
		
		barPhase[0] = 0;
		barTouch[0] = -1;
		barHold[0] = -1;
	}
	
	
	
	/// <summary>
	/// A hold (1) or a release (2) on a cell records it in barHold. The highlight starts only if
	/// checkBitan marked that cell with bit 0x100. A cancel (-1) clears the hold and closes detail
	/// 0.
	/// </summary>
	void moveBoardCont(bool cont) {
		if(!cont){
			return;
		}
		
		int rest = selectBoard(30, 1);
		switch(rest){
		case 1:
			barHold[0] = boardOnPos;
			if (boardKomaDet == 0 && (checkBoard[boardOnPos] & 0x100) != 0) {
				boardKomaDet = 1;
			}
			break;
		case 2:
			barHold[0] = boardOnPos;
			if (boardKomaDet == 0 && (checkBoard[boardOnPos] & 0x100) != 0) {
				boardKomaDet = 1;
			}
			break;
		case -1:
			if(barHold[0] >= 0) {
				barHold[0] = -1;
				closeDet(0);
			}
			break;
		}
	}
	
	
	/// <summary>
	/// Returns false only when no zoom step is running, the zoom is at level bocat and both scroll
	/// axes report settled.
	/// </summary>
	bool checkBAction() {
		if (boMove != 0) {
			return true;
		}
		if (boNow != bocat) {
			return true;
		}
		if (osc.chuMegaX(0) && osc.chuMegaY(0)) {
			return false;
		}
		return true;
	}
	
	
	/// <summary>
	/// Per-frame board update: zoom changes, camera placement, cell selection and the selection
	/// highlight. When moveX is false the view keeps widening one level at a time until boNow
	/// reaches bocat.
	/// </summary>
	void actionBoard(bool moveX) {
        int ome;
		if (moveX) {
			btime++;
			if (passCase && !passItem) {
				// スペシャルはボードを動かせない
				return;
			}
		}
		
		if (boMove != 0) {
			actionSize();
		} else {
			// A higher level uses boMove -1, which actionSize handles by adding 8 to the ortho
			// size per call. A lower level uses boMove 1 and subtracts 8.
			if(boNow < bocat){
				if (checkST(1) || EVT_PINCH < 0 || !moveX) {
					playSE(35, 0);
					boMove = -1;
					boNow ++;
					calScrollLimit();
					boTarget = calOrtho(boNow);
					setSkeyScale();
				}
			}
			if (boNow > 0) {
				if (moveX) {
					if (checkST(2) || EVT_PINCH > 0) {
						playSE(34, 0);
						boMove = 1;
						boNow --;
						calScrollLimit();
						boTarget = calOrtho(boNow);
						setSkeyScale();
					}
				}
			}
		}
		
		checkST(1);
		checkST(2);
		
		boardScroll();
		
		moveBoardCont(true);
		
		// The low byte of boardKomaDet counts highlight steps. While the touch is down, or while
		// bit 256 is set, it grows to 7. After release it counts back down, and the sprite is
		// removed when it reaches 0.
		if (boardKomaDet > 0) {
            int side;
            float wy;
			if ((boardKomaDet & 256) != 0 || EVT_DOWN) {
				if ((boardKomaDet & 255) == 1) {
					side = vsColor[plSide - 1];
					wy = calTePosYI(boardOnPos / 12);
					exg.drawZoomImage(matbox[20],calTePosX(boardOnPos % 12),wy,calGunZ(wy) - 12f,eda.DTBL_KOMA_BOARD[side * 2],eda.DTBL_KOMA_BOARD[side * 2 + 1],128,128, 0x408A,128,128,drobal[7],boardObject[6],boardOnPos);
					setImageColor(boardObject[6][boardOnPos].renderer.material,0x808080,36);
					boardKomaDet ++;
				} else if ((boardKomaDet & 255) <= 6) {
					int ups2;
					boardKomaDet = (ups2 = boardKomaDet) + 1;
					ups2 &= 255;
					// The step number sets scale and alpha. Step 6 gives scale 1.2 and alpha 255;
					// step 3 gives scale 1.1 and alpha 145.
					float rate = 1 + (ups2 * 0.2f) / 6;
					setImageColor(boardObject[6][boardOnPos].renderer.material, 0x808080, (ups2 + 1) * 255 / 7);
					setSpriteSize(boardObject[6][boardOnPos],128 * rate,128 * rate);
				}
			} else {
				if ((boardKomaDet = boardKomaDet - 1) == 0) {
					killDroid(boardObject[6], boardOnPos, 1);
				} else {
					ome = boardKomaDet;
					float rate = 1 + (ome * 0.2f) / 6;
					setImageColor(boardObject[6][boardOnPos].renderer.material, 0x808080, (ome + 1) * 255 / 7);
					setSpriteSize(boardObject[6][boardOnPos],128 * rate,128 * rate);
				}
			}
		}
	}
	
	/// <summary>
	/// mag is 1.03 + baoffy*0.07/40. With baoffy 40, mag is 1.1, so level 2 gives 660.
	/// </summary>
	float calOrtho(int bo) {
		float mag = baoffy != 0 ? baoffy * 0.07f / 40 + 1.03f : 1.03f;
		return bo == 0 ? 400 * mag : bo == 1 ? CAM_SIZE * mag : bo == 2 ? 600 * mag : 720 * mag;
	}
	
	/// <summary>
	/// The scroll range is ±300 below level bocat-1, ±150 at bocat-1 and 0 at bocat or above, where
	/// the board cannot scroll.
	/// </summary>
	void calScrollLimit() {
		float per = boNow >= bocat - 1 ? boNow >= bocat ? 0 : 150 : 300;
		
		scrOvLimY = per;
		scrOvLimX = per;
		
		scrUnLimX = scrUnLimY = -scrOvLimX;
		
		osc.setMegaLim(0,scrUnLimX,scrUnLimY,scrOvLimX,scrOvLimY);
	}
	
	
	/// <summary>
	/// Maps bits 16-19 of the event record to a zoom level. 0 gives bocat, 1-6 give 0, 7-8 give 1,
	/// 9-10 give 2 and 11-15 give 3.
	/// </summary>
	int getEventSize(int ser) {
		int siz = recordData[REC_SV_EVENT + ser] >> 16 & 0x0f;
		if (siz == 0) {
			return bocat;
		}
		if (siz <= 0x06) {
			return 0;
		}
		if (siz <= 0x08) {
			return 1;
		}
		if (siz <= 0x0a) {
			return 2;
		}
		return 3;
	}
	
	/// <summary>
	/// On the first call, saves the current level and scroll for later restoring. Returns true only
	/// when a zoom animation toward level nes was started; its direction follows whether the ortho
	/// size must shrink (1) or grow (-1).
	/// </summary>
	bool checkAdjustSize(bool first,int nes){
		boMove = 0;
		if (first) {
			adjuOrg = boNow;
			adjuOx = megaX[0];
			adjuOy = megaY[0];
		}
		if (nes < 0 || boNow == nes) {
			return false;
		}
		boNow = nes;
		bOrtho = calOrtho(boNow);	
		calScrollLimit();
		if (gaOrtho == bOrtho) {
			return false;
		}
		
		if (gaOrtho > bOrtho) {
			boMove = 1;
			boTarget = bOrtho;
		} else {
			boMove = -1;
			boTarget = bOrtho;
		}
		
		return true;
	}
	
	/// <summary>
	/// Steps the scroll toward the saved offset, or toward 0,0 when revs is set. The zoom itself is
	/// stepped by actionSize; this only reports boMove 0 once the scroll is within a squared
	/// distance of 20.
	/// </summary>
	bool moveAdjustSize(bool revs) {
		float fx = !revs ? adjuOx : 0;
		float fy = !revs ? adjuOy : 0;
		megaX[0] = chuPos(megaX[0],fx);
		megaY[0] = chuPos(megaY[0],fy);
		if ((megaX[0] - fx) * (megaX[0] - fx) + (megaY[0] - fy) * (megaY[0] - fy) > 20) {
			return false;
		}
		return boMove == 0;
	}
	
	/// <summary>
	/// Centres the view on cell pos, clamped to the scroll limits. adjuOrg -1 records that a scroll
	/// is needed, and later calls with first false return that decision.
	/// </summary>
	bool checkAdjustScroll(bool first,int pos) {
		if (first) {
			if (boNow == bocat) {
				adjuOrg = 0;
				return false;
			}
			
			adjuOx = megaX[0];
			adjuOy = megaY[0];
			
			// Cell columns sit 70 apart and 385 is the centre of the 12 columns. For pos 13 this
			// gives 315*CAM_SIZE/gaOrtho on both axes.
			adjuTx = - (pos % 12 * 70 - 385) * CAM_SIZE / gaOrtho;
			adjuTy = - (pos / 12 * 70 - 385) * CAM_SIZE / gaOrtho;
			
			if (adjuTx < megaUnLimX[0]) {
				adjuTx = megaUnLimX[0];
			} else if (adjuTx > megaOvLimX[0]) {
				adjuTx = megaOvLimX[0];
			}
			if (adjuTy < megaUnLimY[0]) {
				adjuTy = megaUnLimY[0];
			} else if (adjuTy > megaOvLimY[0]) {
				adjuTy = megaOvLimY[0];
			}
			// A target within a squared distance of 3200 (about 56 units) counts as already in
			// view.
			if ((megaX[0] - adjuTx) * (megaX[0] - adjuTx) + (megaY[0] - adjuTy) * (megaY[0] - adjuTy) < 3200) {
				adjuOrg = 0;
				return false;
			}
			adjuOrg = -1;
			return true;
		} else {
			return (adjuOrg != 0);
		}
	}
	
	/// <summary>
	/// Moves toward the saved offset, or toward the target when revs is set. Returns true once
	/// within a squared distance of 20.
	/// </summary>
	bool moveAdjustScroll(bool revs) {
		float fx = !revs ? adjuOx : adjuTx;
		float fy = !revs ? adjuOy : adjuTy;
		megaX[0] = chuPos(megaX[0],fx);
		megaY[0] = chuPos(megaY[0],fy);
		return ((megaX[0] - fx) * (megaX[0] - fx) + (megaY[0] - fy) * (megaY[0] - fy) <= 20);
	}
	
	/// <summary>
	/// Changes the ortho size by 8 per call and snaps to boTarget on the step that would reach or
	/// pass it, which also ends the animation.
	/// </summary>
	void actionSize() {
		if (boMove == 0) {
			return;
		}
		
		float ndo = gaOrtho;
		if (boMove > 0) {
			ndo -= 8;
			if (ndo <= boTarget) {
				boMove = 0;
				setOrtho(boTarget);
				btSync();
			} else {
				setOrtho(ndo);
				boardScroll();
				return;
			}
		} else {
			ndo += 8;
			if (ndo >= boTarget) {
				boMove = 0;
				setOrtho(boTarget);
				btSync();
			} else {
				setOrtho(ndo);
				boardScroll();
				return;
			}
		}
		boardScroll();
	}

	
	/// <summary>
	/// Places the board camera rig at the main camera's x/y, tilted 350° about X. The rig's camera
	/// backs away by 1.72 times the ortho size, so its view tracks the zoom.
	/// </summary>
	void btSync() {
		mesvec3 = gacame.transform.position;
		mesvec3.z = BCAM_BZ;
		cbase.transform.position = mesvec3;
		cbase.transform.localRotation = Quaternion.Euler(350,0,0);
		
		mesvec3.x = 0;
        mesvec3.y = -20;

        mesvec3.z = -(gaCamera.orthographicSize * 1.72f);
		btcame.transform.localPosition = mesvec3;
	}
	
	
	/// <summary>
	/// Clears the selection phase and touch so a touch in progress is not continued after resume.
	/// </summary>
	void pauseBoardCont() {
		osc.pauseMegaPanel(0);
		barPhase[0] = 0;
		barTouch[0] = -1;
	}
	
	void resumeBoardCont() {
		osc.resumeMegaPanel(0);
	}

	
	/// <summary>
	/// Touch state machine for panel 0. It returns 1 when a hold lasts time frames (or at once if
	/// time is 0), 2 on release or tap, -1 on a cancel, and 0 otherwise. Phase 16 behaves like
	/// phase 0.
	/// </summary>
	public int selectBoard(float max,int time) {
		
		int pn = 0;
		
		switch(barPhase[pn]){
		case 0:
		case 16:
			if (EVT_DROP) {
				if (osc.touchArea(pn)) {
					if ((boardOnPos = getBoardPos(tuX,tuY)) >= 0) {
						memoMegaX[pn] = megaX[pn];
						memoMegaY[pn] = megaY[pn];
						barTime[pn] = 0;
						if (time == 0) {
							barPhase[pn] = 2;
							return 1;
						} else {
							barPhase[pn] = 1;
							break;
						}
					}
				}
				barPhase[pn] = 3;
				return -1;
			}
			break;
		case 1:
			if (TAP_TON) {
				if (osc.touchArea(pn)) {
					barPhase[pn] = 16;
					return 2;
				} else {
					barPhase[pn] = 0;
					return -1;
				}
			} else if (EVT_DOWN) {
				if (osc.touchArea(pn)) {
					// Dragging is measured by how far the scroll offset moved since the touch
					// began. Moving more than max on either axis cancels the selection.
					if (megaX[pn] > memoMegaX[pn] + max ||
						megaX[pn] < memoMegaX[pn] - max || 
						megaY[pn] > memoMegaY[pn] + max ||
						megaY[pn] < memoMegaY[pn] - max) {
						barPhase[pn] = 3;
						return -1;
					}
					if (++barTime[pn] >= time) {
						barPhase[pn] = 2;
						return 1;
					}
					return 0;
				} else {
					barPhase[pn] = 3;
					return -1;
				}
			} else {
				barPhase[pn] = 16;
				return 2;
			}
		case 2:
			if (EVT_DOWN) {
				if (osc.touchArea(pn)) {
					if (megaX[pn] > memoMegaX[pn] + max ||
						megaX[pn] < memoMegaX[pn] - max ||
						megaY[pn] > memoMegaY[pn] + max ||
						megaY[pn] < memoMegaY[pn] - max) {
						barPhase[pn] = 3;
						return -1;
					}
					return 0;
				} else {
					barPhase[pn] = 3;
					return -1;
				}
			} else {
				barPhase[pn] = 16;
				return 2;
			}
		// After a cancel or a miss, nothing is selected until the touch is released.
		case 3:
			if (!EVT_DOWN) {
				barPhase[pn] = 0;
			}
			break;
		}
		return 0;
	}
	
	
	/// <summary>
	/// Draws the piece of the given owner, or of komaBoard's owner at the cell when side is 0.
	/// Empty cells draw nothing. The sprite slot is y*12+x.
	/// </summary>
	void drawKoma(int x,int y,int side) {
		float kompos;
		
		int mom = side > 0 ? side : komaBoard[y * 12 + x];
		
		kompos = calTePosYI(y);
		
		if (mom == 0) {
			return;
		}
		mom = vsColor[mom - 1];
		exg.drawZoomImage(matbox[20],calTePosX(x),kompos,calGunZ(kompos),eda.DTBL_KOMA_BOARD[mom * 2],eda.DTBL_KOMA_BOARD[mom * 2 + 1],128,128, 0x408A,128,128,drobal[7],boardObject[6],y * 12 + x);
		boardObject[6][y * 12 + x].transform.localRotation = Quaternion.Euler(350,0,0);
	}
	
	void eraseKoma(int x,int y) {
		killDroid(boardObject[6], y * 12 + x, 1);
	}
	
	/// <summary>
	/// Fills checkBoard for every cell. bitanKoma is called with column j and row i, and a positive
	/// result is stored plus 256, so bit 0x100 marks a playable cell. Returns whether any cell is
	/// playable.
	/// </summary>
	bool checkBitan(int side,bool sw) {
		int i,j,moms;
		bool ret = false;
		
		for (i = 0;i < 12;i ++) {
			for (j = 0;j < 12;j ++) {
				if ((moms = bitanKoma(j,i,side,false,null,sw)) > 0) {
					checkBoard[i * 12 + j] = moms + 256;
					ret = true;
				} else {
					checkBoard[i * 12 + j] = 0;
				}
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// lp is a field, so after the call it holds the matching index, or 144 if none matched.
	/// </summary>
	bool checkBoardAtr(int at) {
		for (lp = 0;lp < 144;lp ++) {
			if ((backBoard[lp] & at) != 0) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Always clears the previous move-area layers. When sw is set it draws two layers from
	/// checkBoard, the second with a higher render queue so it sits on top, and sets its tint at
	/// once.
	/// </summary>
	void drawMoveArea(bool sw) {
		killDroid(drobal,8,2);
		if (!sw) {
			return;
		}
		exg.drawMapChip(matbox[3],0,0,0,0x460046,0,0xC000c,checkBoard,eda.DTBL_MOVEAREA,8,1,0x1000f,0,0,0x404A,drobal[7],drobal,8);
		drobal[8].renderer.material.renderQueue = 3020;
		exg.drawMapChip(matbox[4],0,0,0,0x460046,0,0xC000c,checkBoard,eda.DTBL_MOVEAREA,8,1,0x1000f,1,0,0x404A,drobal[7],drobal,9);
		drobal[9].renderer.material.renderQueue = 3021;
		actionMoveArea();
	}
	
	void actionMoveArea() {
		int wd = vive(48,1);
		if (drobal[9] != null) {
			// Multiplying by 1+256+65536 copies wd into all three colour bytes; wd 0x40 gives grey
			// 0x404040.
			drobal[9].renderer.material.SetColor("_TintColor", makeColor(wd * (1 + 256 + 65536),128));
		}
	}
	

	/// <summary>
	/// Keeps an existing AI instance but re-initialises it for a 12×12 board and the current stage
	/// on each call.
	/// </summary>
	void createAI() {
		if (ai == null) {
			ai = new ReversiAI();
			ai.Create();
		}
		ai.Init(12, 12);
		
		ai.SetStageId(seleStage + 1);
		isThinking = false;
	}

	void destroyAI() {
		if (ai != null) {
			ai.Destroy();

			ai = null;
		}
	}

	void setAI(int side,int lev,int hou) {
		ai.SetAiType(side, lev, hou);
	}
	
	/// <summary>
	/// Polls an asynchronous search. The first call starts it, and -2 means it is still running. If
	/// isExecCalc is already false right after Calc, the move is returned in the same call.
	/// </summary>
	int goThinkN(int side) {
		
		if (!isThinking && !ai.isExecCalc()) {
			// The byte size of one recordData element, used to turn element offsets into BlockCopy
			// byte offsets.
			int pit = Marshal.SizeOf(recordData.GetType().GetElementType());
			
			const int NUM_ITEMID = 16;
			int[] deks = new int[NUM_ITEMID];
			// Side 1 reads 16 decoded values from element 192, any other side from element 224.
			int idx = side == 1 ? 256 - 64 : 256 - 32;
			for (lp = 0;lp < NUM_ITEMID;lp ++) {
				deks[lp] = decoInt(recordData[idx + lp]);
			}
			
			const int NUM_BIN = 14;
			int[] bins = new int[NUM_BIN];
			// Copies 14 raw elements starting at REC_SV_EVENT.
			System.Buffer.BlockCopy(recordData,REC_SV_EVENT * pit,bins,0,NUM_BIN * pit);
			startTime = Time.time;
			isThinking = true;
			
			// side - 1 ^ 1 parses as (side-1)^1, the opponent's index: side 1 uses biRock[0] for
			// itself and biRock[1] for the opponent.
			ai.Calc(side,
					komaBoard,
					backBoard,
					flgCalcGeo,
					flgCalcEve,
					biRock[side - 1] != 0,
					biRock[side - 1 ^ 1] != 0,
					itemLID[side - 1],
					itemUse[side - 1],
					deks,
					bins,
					aisup,
					banrot
				);
			
			// The recalculation flags are passed only once per search.
			flgCalcGeo = false;
			flgCalcEve = false;
		}
		
		if (isThinking && !ai.isExecCalc()) {
			isThinking = false;
			return ai.decidePut();
		}
		return -2;
	}

	int getEventTarget() {
		return ai.getEventTarget();
	}
    
    /// <summary>
    /// Local move picker. It returns -1 on a pass; otherwise it returns a cell from checkBoard,
    /// which it refreshes for plSide.
    /// </summary>
    int goThink(int ix,bool sw) {

        if (passCase) {
			return -1;
		}
		
		// AI
		int plRank = recordData[72]; // ユーザー段位
		int aiType = 0;
		if (sw) {
			// With sw set, rank below 3 gives 0, 3-6 gives 1, 7-10 gives 2 and 11 or more gives 3.
			// Otherwise the type is 3.
			aiType = plRank >= 3 ? (plRank >= 7 ? (plRank >= 11 ? 3 : 2) : 1) : 0;
		} else {
			aiType = 3;
		}
		
		checkBitan(plSide,false);
		
		int[] puts = new int[40];
		int[] choises = new int[40];
		int ii = 0;
		
		int[] work = new int[40];
		// The type's bits choose which preferred cells are collected: bit 1 for cells with
		// backBoard bit 0x100000, bit 2 for cells passing sumiCheck.
		int lsize = makeIIPos(work, aiType);
		sumiBuf = new int[lsize];
		Array.Copy(work,0,sumiBuf,0,lsize);
		
		
		int co = 0;
		ii = 0;
		for (int i = 0;i < 144;i ++) {
			if (checkBoard[i] > 0) {
				puts[co ++] = i;
				
				for (int j = 0;j < sumiBuf.Length;j ++) {
					if (i == sumiBuf[j]) {
						choises[ii ++] = i;
						break;
					}
				}
			}
		}
		// Any legal preferred cell wins, chosen at random among them.
		if (ii > 0) {
			if (ii > 1) {
				shuffleArray(choises,0,ii);
			}
			return choises[0];
		}
		if (aiType >= 2) {
			// When makeRandomInt(100) returns 90 or more, the last legal cell in board order is
			// played.
			if (makeRandomInt(100) >= 90) {
				return puts[co - 1];
			}
			
			if (co > 1) {
				// 取れた数が少ない順に並べる
				for (int i = 0;i < co - 1;i ++) {
					for (int j = i + 1;j < co;j ++) {
						if (checkBoard[puts[i]] > checkBoard[puts[j]]) {
							int work2 = puts[i];
							puts[i] = puts[j];
							puts[j] = work2;
						}
					}
				}
			}
			
			// After sorting by the stored capture value, one of the first 1, 2 or 3 cells is
			// chosen, for under 3, under 6, or more legal cells.
			int num;
			if (co < 3) {
				num = 1;
			} else if (co < 6) {
				num = 2;
			} else {
				num = 3;
			}
			if (num > 1) {
				shuffleArray(puts,0,num);
			}
			return puts[0];
		}
		// Types 0 and 1 pick any legal cell at random.
		shuffleArray(puts,0,co);
		return puts[0];
	}
	
	
	
	/// <summary>
	/// Writes each playable cell at most once into tbuf and returns how many were written.
	/// </summary>
	int makeIIPos(int[] tbuf,int sw) {
		int i;
		int num = 0;
		for (i = 0;i < 144;i ++) {
			if (checkBoard[i] <= 0) {
				continue;
			}
			if ((sw & 1) != 0 && (backBoard[i] & 0x100000) != 0) {
				tbuf[num ++] = i;
				continue;
			}
			if ((sw & 2) != 0 && sumiCheck(backBoard,i)) {
				tbuf[num ++] = i;
				continue;
			}
		}
		return num;
	}
	
	/// <summary>
	/// True for an occupied cell that has exactly one horizontal and one vertical occupied
	/// neighbour, where the diagonal opposite both is empty and at least one of the other two
	/// diagonals is empty or off the board.
	/// </summary>
	bool sumiCheck(int[] board,int pt) {
		int px = pt % 12;
		int py = pt / 12;
		int x = 0;
		int y = 0;
		if ((board[pt] & BA_KOMA) == 0 && komaBoard[pt] == 0) {
			return false;
		}
		if (px < 11) {
			if ((board[pt + 1] & BA_KOMA) != 0 || komaBoard[pt + 1] > 0) {
				x |= 1;
			}
		}
		if (px > 0) {
			if ((board[pt - 1] & BA_KOMA) != 0 || komaBoard[pt - 1] > 0) {
				x |= 2;
			}
		}
		if (py < 11) {
			if ((board[pt + 12] & BA_KOMA) != 0 || komaBoard[pt + 12] > 0) {
				y |= 1;
			}
		}
		if (py > 0) {
			if ((board[pt - 12] & BA_KOMA) != 0 || komaBoard[pt - 12] > 0) {
				y |= 2;
			}
		}
		
		// 隅チェック
		if (x == 0 || y == 0) {
			return false;
		}
		// Two horizontal or two vertical neighbours mean the cell is not at a corner of the group.
		if (x == 3 || y == 3) {
			return false;
		}
		
		// Example: with the right and lower neighbours occupied, the upper-left diagonal must be
		// empty, and the upper-right or lower-left must be empty or off the board.
		if ((y & 1) != 0) {
			if ((x & 1) != 0) {
				if (px > 0 && py > 0) {
					if ((board[pt - 1 - 12] & BA_KOMA) != 0 || komaBoard[pt - 1 - 12] != 0) {
						return false;
					}
				}
				if (px == 11 || py == 0 || ((board[pt + 1 - 12] & BA_KOMA) == 0 && komaBoard[pt + 1 - 12] == 0)) {
					return true;
				}
				if (px == 0 || py == 11 || ((board[pt - 1 + 12] & BA_KOMA) == 0 && komaBoard[pt - 1 + 12] == 0)) {
					return true;
				}
				return false;
			} else {
				if (px < 11 && py > 0) {
					if ((board[pt + 1 - 12] & BA_KOMA) != 0 || komaBoard[pt + 1 - 12] != 0) {
						return false;
					}
				}
				if (px == 11 || py == 11 || ((board[pt + 1 + 12] & BA_KOMA) == 0 && komaBoard[pt + 1 + 12] == 0)) {
					return true;
				}
				if (px == 0 || py == 0 || ((board[pt - 1 - 12] & BA_KOMA) == 0 && komaBoard[pt - 1 - 12] == 0)) {
					return true;
				}
				return false;
			}
		} else {
			if ((x & 1) != 0) {
				if (px > 0 && py < 11) {
					if ((board[pt - 1 + 12] & BA_KOMA) != 0 || komaBoard[pt - 1 + 12] != 0) {
						return false;
					}
				}
				if (px == 11 || py == 11 || ((board[pt + 1 + 12] & BA_KOMA) == 0 && komaBoard[pt + 1 + 12] == 0)) {
					return true;
				}
				if (px == 0 || py == 0 || ((board[pt - 1 - 12] & BA_KOMA) == 0 && komaBoard[pt - 1 - 12] == 0)) {
					return true;
				}
				return false;
			} else {
				if (px < 11 && py < 11) {
					if ((board[pt + 1 + 12] & BA_KOMA) != 0 || komaBoard[pt + 1 + 12] != 0) {
						return false;
					}
				}
				if (px == 11 || py == 0 || ((board[pt + 1 - 12] & BA_KOMA) == 0 && komaBoard[pt + 1 - 12] == 0)) {
					return true;
				}
				if (px == 0 || py == 11 || ((board[pt - 1 + 12] & BA_KOMA) == 0 && komaBoard[pt - 1 + 12] == 0)) {
					return true;
				}
				return false;
			}
		}
	}
	
	/// <summary>
	/// Returns -1 when the low 4 bits of ti are all set. Otherwise it returns ti's index in the
	/// side's item list, or 0 when ti is absent.
	/// </summary>
	int getIdxIList(int side, int ti) {
		int i;
		int kkz = side - 1;		

		if ((ti & 15) == 15) {
			return -1;
		}
		for (i = 0;i < itemLMAX[kkz];i ++) {
			if (itemLID[kkz][i] == ti) {
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Keeps item st inside the visible part of bar side. The offset must lie between OVER and LIM;
	/// outside that range it moves one step toward the range and returns false.
	/// </summary>
	bool scrollItem(int side,int st) {
		int i = side - 1;
		int j = 1 + i;
		int MAX = itemLMAX[i] - 1;
		float LIM = st > 3 ? (st - 3) * -barDev[j] : 0;
		// With barDev 100, ten items and st 5, LIM is -200 and OVER is -500.
		float OVER = MAX < 4 ? 0 : st < MAX - 3 ? st * -barDev[j] : (MAX - 3) * -barDev[j];
		if (megaX[j] > LIM + 0.1f) {
			megaX[j] = chuPos(megaX[j],LIM);
			return false;
		}
		if (megaX[j] < OVER - 0.1f) {
			megaX[j] = chuPos(megaX[j],OVER);
			return false;
		}
		return true;
	}
}
